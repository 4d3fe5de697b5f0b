// Reached only when Vacancies.bCitz shows the citizen row (Profile.OnCreate.cs:514).
using Android.App;

namespace belreria
{
    [Activity]
    public class citizen : Activity
    {
    }
}
