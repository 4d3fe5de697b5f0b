// Reached only by agency 3088's home button (MainActivity.cs:2079,2087).
using Android.App;

namespace belreria
{
    [Activity]
    public class PaySlipView : Activity
    {
    }
}
