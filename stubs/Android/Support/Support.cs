// Stand-in for Mono.Android (Xamarin.Android): Android.Support.V4 (only the names the app imports or aliases).

namespace Android.Support.V4.App
{
    public class Fragment : Java.Lang.Object
    {
    }

    public class DialogFragment : Fragment
    {
    }
}

namespace Android.Support.V4.Content
{
    public class ContextCompat : Java.Lang.Object
    {
    }
}
