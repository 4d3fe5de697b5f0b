// Reached only by agency 3088's home button (MainActivity.cs:1898,1906).
using Android.App;

namespace belreria
{
    [Activity]
    public class TimesheetView : Activity
    {
    }
}
