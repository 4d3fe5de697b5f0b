// Reached only by agency 3065 (MainActivity.cs:2369).
using Android.App;

namespace belreria
{
    [Activity]
    public class Expenses : Activity
    {
    }
}
