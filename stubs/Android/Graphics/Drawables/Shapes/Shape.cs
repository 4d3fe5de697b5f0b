// Stand-in for Mono.Android (Xamarin.Android): Android.Graphics.Drawables.Shapes (imported by the app, no member used)
namespace Android.Graphics.Drawables.Shapes
{
    public abstract class Shape : Java.Lang.Object
    {
    }
}
