// Reached only by agency 3065 (MainActivity.cs:2381).
using Android.App;

namespace belreria
{
    [Activity]
    public class Expenses : Activity
    {
    }
}
