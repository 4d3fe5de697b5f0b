// Stand-in for Mono.Android (Xamarin.Android): Android.Views.Window
using Android.Content;
using Android.Widget;

namespace Android.Views
{
    public class Window : Java.Lang.Object
    {
        public const int IdAndroidContent = 16908290;

        FrameLayout decor;
        FrameLayout content;

        public Window(Context context)
        {
            Context = context;
        }

        public Context Context { get; private set; }
        public WindowManagerFlags Flags { get; private set; }
        public int Features { get; private set; }

        public View DecorViewRoot
        {
            get { return content != null && content.ChildCount > 0 ? content.GetChildAt(0) : null; }
            set { SetContentView(value); }
        }

        public View DecorView
        {
            get
            {
                if (decor == null)
                {
                    decor = new FrameLayout(Context);
                    content = new FrameLayout(Context) { Id = IdAndroidContent };
                    decor.AddView(content);
                }
                return decor;
            }
        }

        public View PeekDecorView()
        {
            return decor;
        }

        public View CurrentFocus { get { return decor == null ? null : decor.FindFocus(); } }

        public void SetContentView(View view)
        {
            var d = DecorView;
            content.RemoveAllViews();
            if (view != null)
                content.AddView(view, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
        }

        public void SetContentView(int layoutResID)
        {
            var d = DecorView;
            content.RemoveAllViews();
            LayoutInflater.From(Context).Inflate(layoutResID, content, true);
        }

        public View FindViewById(int id)
        {
            return decor == null ? null : decor.FindViewById(id);
        }

        public void AddFlags(WindowManagerFlags flags)
        {
            Flags |= flags;
        }

        public bool RequestFeature(WindowFeatures featureId)
        {
            // Always accepted and true, even after content is set; Android throws once content has
            // been added to the window.
            Features |= 1 << (int)featureId;
            return true;
        }
    }
}
