// Reached only by agency 3196 (Profile.OnCreate.cs:464, authdrop.cs:149,167,603).
using Android.App;

namespace belreria
{
    [Activity]
    public class ExtraGeneral247 : Activity
    {
    }
}
