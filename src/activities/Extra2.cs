// Reached only when Vacancies.bExtra and Vacancies.bExtra2 are set (Profile.OnCreate.cs:462).
using Android.App;

namespace belreria
{
    [Activity]
    public class Extra2 : Activity
    {
    }
}
