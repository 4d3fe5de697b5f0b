// The app's numeric badge: a TextView added beside its target view (in the target's parent), hidden until show().
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;

namespace belreria
{
    public class BadgeView : TextView
    {
        public static Color DEFAULT_BADGE_COLOR = Color.Red;

        public BadgeView(Context context, View target, Color badgeColor) : base(context)
        {
            SetBackgroundColor(badgeColor);
            SetTextColor(Color.White);
            Visibility = ViewStates.Gone;
            ViewGroup parent = target == null ? null : target.Parent as ViewGroup;
            if (parent != null)
                parent.AddView(this);
        }

        public void show()
        {
            Visibility = ViewStates.Visible;
        }

        public void hide()
        {
            Visibility = ViewStates.Gone;
        }
    }
}
