// Stand-in for Mono.Android (Xamarin.Android): Android.OS.Build and BuildVersionCodes.
namespace Android.OS
{
    public enum BuildVersionCodes
    {
        Honeycomb = 11,
        IceCreamSandwich = 14,
        IceCreamSandwichMr1 = 15,
        Tiramisu = 33
    }

    /// <summary>
    /// Always Tiramisu in this stub; Android reports the running device's API level.
    /// </summary>
    public class Build : Java.Lang.Object
    {
        public class VERSION : Java.Lang.Object
        {
            public static BuildVersionCodes SdkInt { get { return BuildVersionCodes.Tiramisu; } }
        }
    }
}
