// Reached only by agencies 3278, 3245, 3221, 3188, 3251, 3252, 3142, 3032, 3121 (Profile.OnCreate.cs) and the uncalled Profile.showPickerRows.
using Android.App;

namespace belreria
{
    [Activity]
    public class Position : Activity
    {
    }
}
