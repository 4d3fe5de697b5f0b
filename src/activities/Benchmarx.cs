// Reached only by agency 3139 (MainActivity.cs:1748).
using Android.App;

namespace belreria
{
    [Activity]
    public class Benchmarx : Activity
    {
    }
}
