// Stand-in for Mono.Android (Xamarin.Android): Android.Text.Method
namespace Android.Text.Method
{
    public interface IMovementMethod : Android.Runtime.IJavaObject
    {
    }

    public class ScrollingMovementMethod : Java.Lang.Object, IMovementMethod
    {
        public static IMovementMethod Instance { get; } = new ScrollingMovementMethod();
    }

    public class LinkMovementMethod : ScrollingMovementMethod
    {
        public static new IMovementMethod Instance { get; } = new LinkMovementMethod();
    }
}
