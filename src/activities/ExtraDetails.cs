// Reached only when Vacancies.bExtra is set (Profile.OnCreate.cs:472).
using Android.App;

namespace belreria
{
    [Activity]
    public class ExtraDetails : Activity
    {
    }
}
