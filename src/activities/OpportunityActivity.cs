// Reached only by home layout 11 and agency 3221 (MainActivity.cs:1201,2646).
using Android.App;

namespace belreria
{
    [Activity]
    public class OpportunityActivity : Activity
    {
    }
}
