// Reached only by agency 3196 (Profile.OnCreate.cs:464, authdrop.cs:151,170,607).
using Android.App;

namespace belreria
{
    [Activity]
    public class ExtraGeneral247 : Activity
    {
    }
}
