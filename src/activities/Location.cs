// Reached only by agency 3097 (Profile.OnCreate.cs:92).
using Android.App;

namespace belreria
{
    [Activity]
    public class Location : Activity
    {
    }
}
