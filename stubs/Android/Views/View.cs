// Stand-in for Mono.Android (Xamarin.Android): Android.Views.View
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;

namespace Android.Views
{
    public interface IViewParent
    {
    }

    public class View : Java.Lang.Object
    {
        public interface IOnTouchListener : Android.Runtime.IJavaObject, IDisposable
        {
            bool OnTouch(View v, MotionEvent e);
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }
            public MotionEvent Event { get; private set; }
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus)
            {
                HasFocus = hasFocus;
            }

            public bool HasFocus { get; private set; }
        }

        public const int NoId = -1;

        EventHandler click;
        bool focused;

        public View(Context context)
        {
            Context = context;
            Id = NoId;
            Enabled = true;
        }

        public View(Context context, IAttributeSet attrs) : this(context)
        {
        }

        public Context Context { get; private set; }
        public int Id { get; set; }
        public virtual ViewStates Visibility { get; set; }
        public virtual bool Enabled { get; set; }
        public bool Clickable { get; set; }
        public bool Focusable { get; set; }
        public bool FocusableInTouchMode { get; set; }
        public string ContentDescription { get; set; }
        public Java.Lang.Object Tag { get; set; }
        public IViewParent Parent { get; internal set; }
        public Drawable Background { get; set; }
        public int BackgroundResource { get; private set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public LayerType LayerType { get; private set; }
        /// <summary>
        /// Always null here, even for a view in a window; Android returns the window's token once
        /// the view is attached.
        /// </summary>
        public IBinder WindowToken { get { return null; } }
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public int PaddingStart { get { return PaddingLeft; } }
        public int PaddingEnd { get { return PaddingRight; } }

        public View RootView
        {
            get
            {
                View v = this;
                while (v.Parent is View p)
                    v = p;
                return v;
            }
        }

        public event EventHandler Click
        {
            add { click += value; Clickable = true; }
            remove { click -= value; }
        }
        public event EventHandler<TouchEventArgs> Touch;
        public event EventHandler<FocusChangeEventArgs> FocusChange;

        public virtual bool PerformClick()
        {
            bool done = false;
            if (click != null)
            {
                click(this, EventArgs.Empty);
                done = true;
            }
            return done;
        }

        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            var h = Touch;
            if (Enabled && h != null)
            {
                var a = new TouchEventArgs(true, e);
                h(this, a);
                if (a.Handled)
                    return true;
            }
            return OnTouchEvent(e);
        }

        public virtual bool OnTouchEvent(MotionEvent e)
        {
            // A disabled view gives false here, so the touch passes on; in Android a disabled view
            // that is clickable still consumes the touch without clicking.
            if (!Clickable || !Enabled)
                return false;
            if (e.Action == MotionEventActions.Up)
                PerformClick();
            return true;
        }

        public bool Tap()
        {
            long now = System.Environment.TickCount64;
            bool down = DispatchTouchEvent(MotionEvent.Obtain(now, now, MotionEventActions.Down, 0, 0, 0));
            bool up = DispatchTouchEvent(MotionEvent.Obtain(now, now + 50, MotionEventActions.Up, 0, 0, 0));
            return down || up;
        }

        public bool RequestFocus()
        {
            // Focusable and FocusableInTouchMode are not checked here; Android refuses focus to a
            // view that is not focusable.
            if (Visibility != ViewStates.Visible || !Enabled)
                return false;
            var old = RootView.FindFocus();
            if (old == this)
                return true;
            if (old != null)
                old.SetFocused(false);
            SetFocused(true);
            return true;
        }

        void SetFocused(bool value)
        {
            focused = value;
            var h = FocusChange;
            if (h != null)
                h(this, new FocusChangeEventArgs(value));
        }

        public virtual View FindFocus()
        {
            return focused ? this : null;
        }

        public View FindViewById(int id)
        {
            // An id of NoId matches any view whose Id was never set, since Id starts as NoId;
            // Android returns null for NoId.
            return FindViewTraversal(id);
        }

        internal virtual View FindViewTraversal(int id)
        {
            return id == Id ? this : null;
        }

        public void SetBackgroundColor(Color color)
        {
            Background = new ColorDrawable(color);
            BackgroundResource = 0;
        }

        public void SetBackgroundResource(int resid)
        {
            Background = resid == 0 ? null : Android.Content.Res.ResourceTable.GetDrawable(resid);
            BackgroundResource = resid;
        }

        public void SetBackgroundDrawable(Drawable background)
        {
            Background = background;
            BackgroundResource = 0;
        }

        public void SetLayerType(LayerType layerType, Paint paint)
        {
            LayerType = layerType;
        }

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        public void SetPaddingRelative(int start, int top, int end, int bottom)
        {
            SetPadding(start, top, end, bottom);
        }
    }
}
