// Reached only by agency 3097 (Profile.2.cs:92).
using Android.App;

namespace belreria
{
    [Activity]
    public class Location : Activity
    {
    }
}
