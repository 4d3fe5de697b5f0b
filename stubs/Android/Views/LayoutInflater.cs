// Stand-in for Mono.Android (Xamarin.Android): Android.Views.LayoutInflater (inflates the app's layout XML)
using Android.Content;

namespace Android.Views
{
    public class LayoutInflater : Java.Lang.Object
    {
        internal LayoutInflater(Context context)
        {
            Context = context;
        }

        public Context Context { get; private set; }

        /// <summary>
        /// This returns a new inflater on each call rather than the context's system service.
        /// </summary>
        public static LayoutInflater From(Context context)
        {
            return new LayoutInflater(context);
        }

        public View Inflate(int resource, ViewGroup root)
        {
            return Inflate(resource, root, root != null);
        }

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            return Android.Content.Res.LayoutBuilder.Inflate(Context, resource, root, attachToRoot);
        }
    }
}
