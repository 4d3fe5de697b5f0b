// Reached only by agencies 3242, 3088, 3098 and the "Cardiff News" news bar (MainActivity.cs:568,3202, Vacancies.cs:1967).
using Android.App;

namespace belreria
{
    [Activity]
    public class NewsViews : Activity
    {
    }
}
