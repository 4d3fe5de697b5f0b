// Reached only by agency 3196 (Profile.2.cs:464, authdrop.cs:149,167,603).
using Android.App;

namespace belreria
{
    [Activity]
    public class ExtraGeneral247 : Activity
    {
    }
}
