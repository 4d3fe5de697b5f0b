// Reached only by agencies 3278, 3269, 3188, 3251, 3252 (Profile.OnCreate.cs) and the uncalled Profile.showPickerRows.
using Android.App;

namespace belreria
{
    [Activity]
    public class AttributeView : Activity
    {
    }
}
