// Reached only when Vacancies.bExtra is set (Profile.2.cs:472).
using Android.App;

namespace belreria
{
    [Activity]
    public class ExtraDetails : Activity
    {
    }
}
