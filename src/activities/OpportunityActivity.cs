// Reached only by home layout 11 and agency 3221 (MainActivity.cs:1204,2665).
using Android.App;

namespace belreria
{
    [Activity]
    public class OpportunityActivity : Activity
    {
    }
}
