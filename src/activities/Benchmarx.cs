// Reached only by agency 3139 (MainActivity.cs:1753).
using Android.App;

namespace belreria
{
    [Activity]
    public class Benchmarx : Activity
    {
    }
}
