// Stand-in for Mono.Android (Xamarin.Android): Android.App.Application, Service, IntentService and the manifest attributes.
using System;
using System.Collections.Generic;
using System.Threading;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public class Application : ContextWrapper
    {
        static Application fallback;

        public Application()
            : base(null)
        {
        }

        public Application(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public static Context Context
        {
            get
            {
                if (DeviceHost.App != null)
                    return DeviceHost.App;
                return fallback ?? (fallback = new Application());
            }
        }

        public override Context ApplicationContext
        {
            get { return this; }
        }

        public virtual void OnCreate()
        {
        }
    }

    public enum StartCommandResult
    {
        Sticky = 1,
        NotSticky = 2
    }

    /// <summary>
    /// Declares no members, unlike Android, which defines Redelivery and Retry flags for this enum.
    /// </summary>
    [Flags]
    public enum StartCommandFlags
    {
    }

    public abstract class Service : ContextWrapper
    {
        protected Service()
            : base(null)
        {
        }

        public virtual void OnCreate()
        {
        }

        public virtual StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId)
        {
            return StartCommandResult.Sticky;
        }

        public virtual void OnDestroy()
        {
        }

        public void StopSelf()
        {
            DeviceHost.StopService(this);
        }
    }

    public abstract class IntentService : Service
    {
        readonly Queue<Intent> work = new Queue<Intent>();
        bool running;

        protected IntentService()
        {
        }

        public override StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId)
        {
            lock (work)
            {
                work.Enqueue(intent);
                if (running)
                    return StartCommandResult.NotSticky;
                running = true;
            }
            // A worker thread of the pool, which the device waits for as for the app's other workers.
            ThreadPool.QueueUserWorkItem(_ => Run());
            return StartCommandResult.NotSticky;
        }

        /// <summary>
        /// Unlike Android's IntentService, which handles intents one by one on its own looper
        /// thread and stops by start id after each, this drains the queue on a thread-pool thread,
        /// rethrows a handler's exception on the main looper, and stops the service only once the
        /// queue runs dry.
        /// </summary>
        void Run()
        {
            while (true)
            {
                Intent intent;
                lock (work)
                {
                    if (work.Count == 0)
                    {
                        running = false;
                        break;
                    }
                    intent = work.Dequeue();
                }
                try
                {
                    OnHandleIntent(intent);
                }
                catch (System.Exception ex)
                {
                    var captured = System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex);
                    Looper.MainLooper.Enqueue(() => captured.Throw(), 0);
                }
            }
            Looper.MainLooper.Enqueue(() => { lock (work) if (!running) StopSelf(); }, 0);
        }

        protected abstract void OnHandleIntent(Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public SoftInput WindowSoftInputMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = false)]
    public sealed class ApplicationAttribute : Attribute
    {
        public string Label { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ServiceAttribute : Attribute
    {
    }
}
