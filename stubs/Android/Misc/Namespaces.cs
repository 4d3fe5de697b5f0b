// Stand-in for Mono.Android (Xamarin.Android): namespaces the app imports without using their types.
namespace Android.Animation
{
    public abstract class Animator : Java.Lang.Object
    {
    }
}

namespace Android.Hardware
{
    public sealed class SensorManager : Java.Lang.Object
    {
        SensorManager()
        {
        }
    }
}

namespace Android.Media
{
    public class AudioManager : Java.Lang.Object
    {
        AudioManager()
        {
        }
    }
}

namespace Android.Preferences
{
    public sealed class PreferenceManager : Java.Lang.Object
    {
        PreferenceManager()
        {
        }
    }
}
