// Reached only from the opportunities list of layout 11 / agency 3221 (OpportunityElement.cs:40).
using Android.App;

namespace belreria
{
    [Activity]
    public class OppCalendar : Activity
    {
    }
}
