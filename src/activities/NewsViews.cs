// Reached only by agencies 3242, 3088, 3098 and the "Cardiff News" news bar (MainActivity.cs:565,3169, Vacancies.cs:1962).
using Android.App;

namespace belreria
{
    [Activity]
    public class NewsViews : Activity
    {
    }
}
