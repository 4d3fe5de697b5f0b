// Stand-in for Mono.Android (Xamarin.Android): Android.OS.PowerManager and its wake locks.
using System;
using Android.Content;

namespace Android.OS
{
    [Flags]
    public enum WakeLockFlags
    {
        Partial = 1
    }

    public sealed class PowerManager : Java.Lang.Object
    {
        internal PowerManager()
        {
        }

        public static PowerManager FromContext(Context context)
        {
            return (PowerManager)context.GetSystemService(Context.PowerService);
        }

        public WakeLock NewWakeLock(WakeLockFlags levelAndFlags, string tag)
        {
            return new WakeLock(levelAndFlags, tag);
        }

        public sealed class WakeLock : Java.Lang.Object
        {
            int count;

            internal WakeLock(WakeLockFlags flags, string tag)
            {
                Flags = flags;
                Tag = tag;
            }

            public WakeLockFlags Flags { get; private set; }
            public string Tag { get; private set; }

            public void Acquire()
            {
                lock (this) count++;
            }

            public void Release()
            {
                // Over-release is ignored here; Android throws RuntimeException.
                lock (this)
                    if (count > 0)
                        count--;
            }
        }
    }
}
