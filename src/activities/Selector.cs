// Reached only by agencies 3023 and 3079's Select menu (Vacancies.cs:1749).
using Android.App;

namespace belreria
{
    [Activity]
    public class Selector : Activity
    {
    }
}
