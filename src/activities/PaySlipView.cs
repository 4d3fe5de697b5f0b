// Reached only by agency 3088's home button (MainActivity.cs:2067,2075).
using Android.App;

namespace belreria
{
    [Activity]
    public class PaySlipView : Activity
    {
    }
}
