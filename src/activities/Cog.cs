// Reached only by agency 3061's Select menu (Vacancies.cs:1750).
using Android.App;

namespace belreria
{
    [Activity]
    public class Cog : Activity
    {
    }
}
