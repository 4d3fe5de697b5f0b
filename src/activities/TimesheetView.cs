// Reached only by agency 3088's home button (MainActivity.cs:1910,1918).
using Android.App;

namespace belreria
{
    [Activity]
    public class TimesheetView : Activity
    {
    }
}
