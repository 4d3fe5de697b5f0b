// Stand-in for Mono.Android (Xamarin.Android): Android.Text.Method
namespace Android.Text.Method
{
    public interface IMovementMethod : Android.Runtime.IJavaObject
    {
    }
}
