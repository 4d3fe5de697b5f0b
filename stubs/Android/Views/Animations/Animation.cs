// Stand-in for Mono.Android (Xamarin.Android): Android.Views.Animations (imported by the app, no member used)
namespace Android.Views.Animations
{
    public abstract class Animation : Java.Lang.Object
    {
    }
}
