// Reached only when Vacancies.bFilters is set, by agency 2989 and agency 3246's onboarding (MainActivity.cs:299,1981, search.cs:303).
using Android.App;

namespace belreria
{
    [Activity]
    public class catfilterlist : Activity
    {
    }
}
