// Stand-in for Mono.Android (Xamarin.Android): Java.Net (imported by the app; none of its types is used).
namespace Java.Net
{
    public class URLEncoder : Java.Lang.Object
    {
    }
}
