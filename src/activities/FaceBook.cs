// Reached only by agency 3246's onboarding (SocialLogo.cs:76).
using Android.App;

namespace belreria
{
    [Activity]
    public class FaceBook : Activity
    {
    }
}
