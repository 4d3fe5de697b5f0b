// Reached only by agencies 3283, 3257, 3278 (NewAvailability.cs:323).
using Android.App;

namespace belreria
{
    [Activity]
    public class PresentAvail : Activity
    {
    }
}
