// Stand-in for Mono.Android (Xamarin.Android): Android.Views.KeyEvent and MotionEvent

namespace Android.Views
{
    public class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code)
        {
            Action = action;
            KeyCode = code;
        }

        public KeyEventActions Action { get; private set; }
        public Keycode KeyCode { get; private set; }
    }

    public class MotionEvent : Java.Lang.Object
    {
        float x;

        MotionEvent()
        {
        }

        /// <summary>
        /// The y coordinate and metaState are dropped, so only GetX is available, unlike Android,
        /// which keeps both.
        /// </summary>
        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState)
        {
            return new MotionEvent { DownTime = downTime, EventTime = eventTime, Action = action, x = x };
        }

        public MotionEventActions Action { get; private set; }
        public long DownTime { get; private set; }
        public long EventTime { get; private set; }

        public float GetX()
        {
            return x;
        }
    }
}

namespace Android.Views
{
    public class InflateException : Java.Lang.RuntimeException
    {
        public InflateException(string message) : base(message)
        {
        }
    }
}
