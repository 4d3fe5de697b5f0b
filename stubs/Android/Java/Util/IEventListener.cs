// Stand-in for Mono.Android (Xamarin.Android): Java.Util (imported by the app; none of its types is used).
namespace Java.Util
{
    public interface IEventListener : Android.Runtime.IJavaObject
    {
    }
}
