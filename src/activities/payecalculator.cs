// Reached only by agency 3065 (MainActivity.cs:2315) and when Vacancies.bPayslip is set (AgencyJobItem.cs:491).
using Android.App;

namespace belreria
{
    [Activity]
    public class payecalculator : Activity
    {
    }
}
