// Reached only by an hlink://#similar job link, which no page of this build produces (AgencyJobItem.cs:1260).
using Android.App;

namespace belreria
{
    [Activity]
    public class Similar : Activity
    {
    }
}
