// Reached only when Vacancies.bFilters is set, by agency 2989 and agency 3246's onboarding (MainActivity.cs:295,1969, search.cs:301).
using Android.App;

namespace belreria
{
    [Activity]
    public class catfilterlist : Activity
    {
    }
}
