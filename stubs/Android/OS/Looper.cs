// Stand-in for Mono.Android (Xamarin.Android): Android.OS.Looper and Handler over the device's UI queue.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Android.OS
{
    public sealed class Looper : Java.Lang.Object
    {
        static readonly Looper main = new Looper();
        static readonly Stopwatch clock = Stopwatch.StartNew();

        readonly List<Work> queue = new List<Work>();
        long offset;
        long sequence;

        class Work
        {
            public long Due;
            public long Seq;
            public Action Action;
        }

        Looper()
        {
        }

        public static Looper MainLooper
        {
            get { return main; }
        }

        internal long Now
        {
            get { return clock.ElapsedMilliseconds + Interlocked.Read(ref offset); }
        }

        internal void Advance(long milliseconds)
        {
            Interlocked.Add(ref offset, milliseconds);
        }

        internal void Enqueue(Action action, long delayMillis)
        {
            lock (queue)
                queue.Add(new Work { Due = Now + Math.Max(0, delayMillis), Seq = sequence++, Action = action });
        }

        internal void Clear()
        {
            lock (queue)
                queue.Clear();
        }

        internal int RunPending()
        {
            int ran = 0;
            while (true)
            {
                Work next = null;
                lock (queue)
                {
                    long now = Now;
                    foreach (var w in queue)
                        if (w.Due <= now && (next == null || w.Due < next.Due || (w.Due == next.Due && w.Seq < next.Seq)))
                            next = w;
                    if (next == null)
                        return ran;
                    queue.Remove(next);
                }
                next.Action();
                ran++;
            }
        }
    }

    public class Handler : Java.Lang.Object
    {
        readonly Looper looper;

        /// <summary>
        /// Always the main looper here; Android uses the calling thread's looper.
        /// </summary>
        public Handler()
            : this(Looper.MainLooper)
        {
        }

        public Handler(Looper looper)
        {
            // A null looper falls back to the main one here; Android throws NullPointerException.
            this.looper = looper ?? Looper.MainLooper;
        }

        public bool Post(Action action)
        {
            looper.Enqueue(action, 0);
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            looper.Enqueue(action, delayMillis);
            return true;
        }
    }
}
