// Reached only by agencies 3280, 3258, 3118, 3141 (NewAvailability.cs:329).
using Android.App;

namespace belreria
{
    [Activity]
    public class AvailTime : Activity
    {
    }
}
