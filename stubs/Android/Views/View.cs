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
        IViewParent Parent { get; }
    }

    public class View : Java.Lang.Object
    {
        public interface IOnTouchListener : Android.Runtime.IJavaObject, IDisposable
        {
            bool OnTouch(View v, MotionEvent e);
        }

        public interface IOnClickListener : Android.Runtime.IJavaObject, IDisposable
        {
            void OnClick(View v);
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

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled)
            {
                Handled = handled;
            }

            public bool Handled { get; set; }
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
        IOnTouchListener touchListener;
        IOnClickListener clickListener;

        public View(Context context)
        {
            Context = context;
            Id = NoId;
            Enabled = true;
        }

        public View(Context context, IAttributeSet attrs) : this(context)
        {
        }

        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context)
        {
        }

        public Context Context { get; private set; }
        public int Id { get; set; }
        public Java.Lang.Object Tag { get; set; }
        public virtual ViewStates Visibility { get; set; }
        public virtual bool Enabled { get; set; }
        public bool Clickable { get; set; }
        public bool LongClickable { get; set; }
        public bool Focusable { get; set; }
        public bool FocusableInTouchMode { get; set; }
        public bool Selected { get; set; }
        public float Alpha { get; set; } = 1f;
        public string ContentDescription { get; set; }
        public IViewParent Parent { get; internal set; }
        public Drawable Background { get; set; }
        public int BackgroundResource { get; private set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public LayerType LayerType { get; private set; }
        public IBinder WindowToken { get { return null; } }
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public int PaddingStart { get { return PaddingLeft; } }
        public int PaddingEnd { get { return PaddingRight; } }
        public int Width { get { return LayoutParameters != null && LayoutParameters.Width > 0 ? LayoutParameters.Width : 0; } }
        public int Height { get { return LayoutParameters != null && LayoutParameters.Height > 0 ? LayoutParameters.Height : 0; } }
        public int MeasuredWidth { get { return Width; } }
        public int MeasuredHeight { get { return Height; } }
        public bool IsFocused { get { return focused; } }
        public bool HasFocus { get { return FindFocus() != null; } }
        public bool IsShown { get { return Visibility == ViewStates.Visible && (!(Parent is View p) || p.IsShown); } }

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

        public event EventHandler<LongClickEventArgs> LongClick;
        public event EventHandler<TouchEventArgs> Touch;
        public event EventHandler<FocusChangeEventArgs> FocusChange;

        public void SetOnClickListener(IOnClickListener l)
        {
            clickListener = l;
            Clickable = true;
        }

        public void SetOnTouchListener(IOnTouchListener l)
        {
            touchListener = l;
        }

        public virtual bool PerformClick()
        {
            bool done = false;
            if (clickListener != null)
            {
                clickListener.OnClick(this);
                done = true;
            }
            if (click != null)
            {
                click(this, EventArgs.Empty);
                done = true;
            }
            return done;
        }

        public bool PerformLongClick()
        {
            var h = LongClick;
            if (h == null)
                return false;
            var e = new LongClickEventArgs(true);
            h(this, e);
            return e.Handled;
        }

        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            if (Enabled && touchListener != null && touchListener.OnTouch(this, e))
                return true;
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

        public void ClearFocus()
        {
            if (focused)
                SetFocused(false);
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
            return FindViewTraversal(id);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)FindViewTraversal(id);
        }

        internal virtual View FindViewTraversal(int id)
        {
            return id == Id ? this : null;
        }

        public View FindViewWithTag(Java.Lang.Object tag)
        {
            return FindViewWithTagTraversal(tag);
        }

        internal virtual View FindViewWithTagTraversal(Java.Lang.Object tag)
        {
            return tag != null && Tag != null && tag.ToString() == Tag.ToString() ? this : null;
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

        public void SetMinimumHeight(int minHeight)
        {
        }

        public void SetMinimumWidth(int minWidth)
        {
        }

        public void Invalidate()
        {
        }

        public void PostInvalidate()
        {
        }

        public void RequestLayout()
        {
        }

        public bool Post(Action action)
        {
            return new Handler(Looper.MainLooper).Post(action);
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            return new Handler(Looper.MainLooper).PostDelayed(action, delayMillis);
        }

        public void Measure(int widthMeasureSpec, int heightMeasureSpec)
        {
            OnMeasure(widthMeasureSpec, heightMeasureSpec);
        }

        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
        }

        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight)
        {
        }

        protected virtual void OnDraw(Canvas canvas)
        {
        }

        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
        }

        public virtual void Draw(Canvas canvas)
        {
            OnDraw(canvas);
        }
    }
}
