// Stand-in for Mono.Android (Xamarin.Android): the hook the text device drives - activity stack, UI queue, dialogs, toasts, notifications, sent intents.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public sealed class SentIntent
    {
        internal SentIntent(Activity from, Intent intent, int requestCode)
        {
            From = from;
            Intent = intent;
            RequestCode = requestCode;
        }

        public Activity From { get; private set; }
        public Intent Intent { get; private set; }
        public int RequestCode { get; private set; }
        public bool Answered { get; internal set; }

        public override string ToString()
        {
            return Intent + (RequestCode >= 0 ? " for result " + RequestCode : "");
        }
    }

    public sealed class PostedNotification
    {
        public int Id { get; internal set; }
        public string Title { get; internal set; }
        public string Text { get; internal set; }
        public Intent Intent { get; internal set; }
        public Notification Notification { get; internal set; }
    }

    public static class DeviceHost
    {
        static readonly List<Activity> stack = new List<Activity>();
        static readonly List<Dialog> dialogs = new List<Dialog>();
        static readonly Dictionary<Type, Service> services = new Dictionary<Type, Service>();
        static readonly HashSet<string> granted = new HashSet<string>();
        static readonly List<string> media = new List<string>();
        static readonly string[] dangerous =
        {
            Manifest.Permission.Camera, Manifest.Permission.CallPhone, Manifest.Permission.ReadExternalStorage, Manifest.Permission.WriteExternalStorage,
            "android.permission.READ_PHONE_STATE", "android.permission.ACCESS_FINE_LOCATION", "android.permission.ACCESS_COARSE_LOCATION",
            "android.permission.RECORD_AUDIO", "android.permission.READ_CONTACTS"
        };
        static int uiThreadId;
        static int startId;
        static string packageName;

        public static readonly List<string> Toasts = new List<string>();
        public static readonly List<PostedNotification> Notifications = new List<PostedNotification>();
        public static readonly List<SentIntent> SentIntents = new List<SentIntent>();

        public static Application App { get; private set; }
        public static string DataDir { get; set; } = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
        public static bool Connected { get; set; } = true;
        public static SentIntent PendingResult { get; private set; }
        public static object Popup { get; private set; }
        public static bool Killed { get; private set; }

        public static string PackageName
        {
            get { return packageName ?? PackageNameOrDefault; }
            set { packageName = value; }
        }

        internal static string PackageNameOrDefault
        {
            get { return App == null ? "app" : (App.GetType().Namespace ?? App.GetType().Name).ToLowerInvariant(); }
        }

        public static Activity Top
        {
            get { lock (stack) return stack.Count == 0 ? null : stack[stack.Count - 1]; }
        }

        public static IReadOnlyList<Activity> Stack
        {
            get { lock (stack) return stack.ToArray(); }
        }

        public static IReadOnlyList<Dialog> Dialogs
        {
            get { lock (dialogs) return dialogs.ToArray(); }
        }

        // The dialogs on the top screen: its own, and those of no activity.
        public static IEnumerable<Dialog> OpenDialogs
        {
            get { return Dialogs.Where(d => d.IsShowing && (!(d.Context is Activity) || d.Context == Top)); }
        }

        public static bool IsUiThread
        {
            get { return uiThreadId == 0 || System.Environment.CurrentManagedThreadId == uiThreadId; }
        }

        /// <summary>
        /// Unlike Android, which derives this value per app signing key and user, this makes eight
        /// random bytes as lowercase hex once. It keeps them in a file under DataDir, so the same
        /// id survives later Start calls for as long as that file stays.
        /// </summary>
        public static string AndroidId
        {
            get
            {
                string file = Path.Combine(DataDir, ".android_id");
                lock (granted)
                {
                    if (File.Exists(file))
                        return File.ReadAllText(file).Trim();
                    var bytes = new byte[8];
                    System.Security.Cryptography.RandomNumberGenerator.Fill(bytes);
                    string id = Convert.ToHexString(bytes).ToLowerInvariant();
                    Directory.CreateDirectory(DataDir);
                    File.WriteAllText(file, id);
                    return id;
                }
            }
        }

        public static void Start(Application app, Type launcher)
        {
            uiThreadId = System.Environment.CurrentManagedThreadId;
            Looper.MainLooper.Clear();
            lock (stack) stack.Clear();
            lock (dialogs) dialogs.Clear();
            lock (Toasts) Toasts.Clear();
            lock (Notifications) Notifications.Clear();
            lock (SentIntents) SentIntents.Clear();
            services.Clear();
            SharedPreferences.Reset();
            PendingResult = null;
            Popup = null;
            Killed = false;
            Android.Net.Network.Install();
            App = app;
            app.OnCreate();
            var intent = new Intent(app, launcher).SetAction(Intent.ActionMain).AddCategory(Intent.CategoryLauncher).AddFlags(ActivityFlags.NewTask);
            StartActivity(intent, app, -1);
            RunPending();
        }

        public static int RunPending()
        {
            if (uiThreadId == 0)
                uiThreadId = System.Environment.CurrentManagedThreadId;
            return Looper.MainLooper.RunPending();
        }

        public static int Wait(int milliseconds)
        {
            Looper.MainLooper.Advance(milliseconds);
            return RunPending();
        }

        public static void ShowToast(string text)
        {
            lock (Toasts) Toasts.Add(text);
        }

        public static void DialogShown(Dialog dialog)
        {
            lock (dialogs)
                if (!dialogs.Contains(dialog))
                    dialogs.Add(dialog);
        }

        public static void DialogClosed(Dialog dialog)
        {
            lock (dialogs) dialogs.Remove(dialog);
        }

        public static void PopupShown(object popup)
        {
            Popup = popup;
        }

        internal static string MediaPath(long id)
        {
            lock (media) return id >= 1 && id <= media.Count ? media[(int)id - 1] : null;
        }

        /// <summary>
        /// A pending result stands for the user backing out of another app, so it answers Canceled
        /// to the caller instead of reaching the top activity.
        /// </summary>
        public static void Back()
        {
            var open = OpenDialogs.LastOrDefault();
            if (open != null)
            {
                if (open.Cancelable)
                    open.Cancel();
                return;
            }
            if (Popup is Android.Widget.PopupMenu popup && popup.IsShowing)
            {
                popup.Dismiss();
                return;
            }
            if (PendingResult != null)
            {
                AnswerResult(Result.Canceled, null);
                return;
            }
            var top = Top;
            if (top != null)
                top.DispatchKeyEvent(new KeyEvent(KeyEventActions.Down, Keycode.Back));
        }

        public static void AnswerResult(Result resultCode, Intent data)
        {
            var sent = PendingResult;
            if (sent == null)
                throw new InvalidOperationException("No activity result is pending.");
            PendingResult = null;
            sent.Answered = true;
            var caller = sent.From;
            if (caller == null || caller.finishing || caller.state == Activity.State.Destroyed)
                return;
            caller.pendingResults.Add(() => caller.PerformActivityResult(sent.RequestCode, resultCode, data));
            if (caller == Top)
                Resume(caller);
        }

        public static void OpenNotification(PostedNotification notification)
        {
            if ((notification.Notification.Flags & NotificationFlags.AutoCancel) != 0)
                lock (Notifications) Notifications.Remove(notification);
            if (notification.Notification.ContentIntent != null)
                notification.Notification.ContentIntent.Send();
        }

        // Hands an intent to each of the app's receivers whose filter names its action, on the UI thread, as a broadcast.
        public static void Broadcast(Intent intent)
        {
            foreach (var t in App.GetType().Assembly.GetTypes().Where(t => typeof(BroadcastReceiver).IsAssignableFrom(t) && !t.IsAbstract))
                if (t.GetCustomAttributes<IntentFilterAttribute>(false).Any(f => f.Actions.Contains(intent.Action)))
                    Looper.MainLooper.Enqueue(() => ((BroadcastReceiver)Activator.CreateInstance(t)).OnReceive(App, intent), 0);
        }

        internal static void Notify(int id, Notification notification)
        {
            var posted = new PostedNotification
            {
                Id = id,
                Title = notification.ContentTitle ?? notification.TickerText,
                Text = notification.ContentText,
                Intent = notification.ContentIntent == null ? null : notification.ContentIntent.Intent,
                Notification = notification
            };
            lock (Notifications)
            {
                int i = Notifications.FindIndex(n => n.Id == id);
                if (i >= 0)
                    Notifications[i] = posted;
                else
                    Notifications.Add(posted);
            }
        }

        internal static void Kill()
        {
            Killed = true;
            lock (stack) stack.Clear();
            lock (dialogs) dialogs.Clear();
            Looper.MainLooper.Clear();
        }

        internal static string Label(string label)
        {
            if (label != null && label.StartsWith("@string/"))
                return Android.Content.Res.ResourceTable.GetString(Android.Content.Res.ResourceTable.IdOf("string", label.Substring(8)));
            return label;
        }

        internal static string AppLabel
        {
            get { return (App == null ? null : Label(App.GetType().GetCustomAttribute<ApplicationAttribute>()?.Label)) ?? PackageName; }
        }

        internal static bool IsGranted(string permission)
        {
            lock (granted) return granted.Contains(permission) || Array.IndexOf(dangerous, permission) < 0;
        }

        /// <summary>
        /// Android prompts the user, who may deny. Here every requested permission is granted with
        /// no prompt. The results array is left at default values, and they reach the activity on a
        /// later turn of the main looper.
        /// </summary>
        internal static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            Looper.MainLooper.Enqueue(() =>
            {
                var results = new Permission[permissions.Length];
                lock (granted)
                    foreach (var p in permissions)
                        granted.Add(p);
                activity.PerformPermissionsResult(requestCode, permissions, results);
            }, 0);
        }

        /// <summary>
        /// Android's startService returns at once and runs onCreate and onStartCommand later on the
        /// main thread. On the UI thread this stub runs them inside the call. From any other thread
        /// it posts the start, but still returns the component before the service exists.
        /// </summary>
        internal static ComponentName StartService(Intent intent)
        {
            if (!IsUiThread)
            {
                Looper.MainLooper.Enqueue(() => StartService(intent), 0);
                return intent.Component;
            }
            var type = intent.ComponentType;
            if (type == null)
                return null;
            Service service;
            if (!services.TryGetValue(type, out service))
            {
                service = (Service)Activator.CreateInstance(type);
                service.Attach(App);
                services[type] = service;
                service.OnCreate();
            }
            service.OnStartCommand(intent, 0, ++startId);
            return intent.Component;
        }

        internal static void StopService(Service service)
        {
            Service running;
            if (services.TryGetValue(service.GetType(), out running) && running == service)
            {
                services.Remove(service.GetType());
                service.OnDestroy();
            }
        }

        static void Push(Activity activity)
        {
            lock (stack) stack.Add(activity);
        }

        static void Remove(Activity activity)
        {
            lock (stack) stack.Remove(activity);
        }

        static T Attribute<T>(Type type) where T : System.Attribute
        {
            return type.GetCustomAttribute<T>();
        }

        /// <summary>
        /// Unlike Android, an intent that names no activity class is never resolved or handed to
        /// another app. It is recorded in SentIntents. When a result is requested, the caller is
        /// paused and stopped until AnswerResult or Back answers it.
        /// </summary>
        internal static void StartActivity(Intent intent, Context from, int requestCode)
        {
            // No app opens a VIEW of data without a scheme (plain text): Android throws to the caller.
            if (intent.ComponentType == null && intent.Action == Intent.ActionView && intent.Data != null && string.IsNullOrEmpty(intent.Data.Scheme))
                throw new ActivityNotFoundException("No Activity found to handle " + intent);
            if (!IsUiThread)
            {
                Looper.MainLooper.Enqueue(() => StartActivity(intent, from, requestCode), 0);
                return;
            }
            var caller = from as Activity;
            var type = intent.ComponentType;
            if (type == null)
            {
                var sent = new SentIntent(caller ?? Top, intent, requestCode);
                lock (SentIntents) SentIntents.Add(sent);
                if (requestCode >= 0 && sent.From != null)
                {
                    PendingResult = sent;
                    Background(sent.From);
                }
                return;
            }
            var flags = intent.Flags;
            var attribute = Attribute<ActivityAttribute>(type);
            bool singleTop = (flags & ActivityFlags.SingleTop) != 0 || (attribute != null && attribute.LaunchMode == LaunchMode.SingleTop);
            var top = Top;
            Activity existing;
            lock (stack) existing = stack.LastOrDefault(a => a.GetType() == type && !a.finishing);

            if ((flags & ActivityFlags.ClearTask) != 0 && (flags & ActivityFlags.NewTask) != 0)
            {
                foreach (var a in Stack.Reverse())
                    Destroy(a, true);
            }
            else if ((flags & ActivityFlags.ClearTop) != 0 && existing != null)
            {
                List<Activity> above;
                lock (stack) above = stack.Skip(stack.IndexOf(existing) + 1).Reverse().ToList();
                if (top != null && top.state == Activity.State.Resumed)
                    top.PerformPause();
                foreach (var a in above)
                    Remove(a);
                if (singleTop)
                {
                    existing.PerformNewIntent(intent);
                    Resume(existing);
                    foreach (var a in above)
                        Destroy(a, true);
                    return;
                }
                foreach (var a in above)
                    Destroy(a, true);
                Destroy(existing, true);
            }
            else if ((flags & ActivityFlags.ReorderToFront) != 0 && existing != null && existing != top)
            {
                if (top != null && top.state == Activity.State.Resumed)
                    top.PerformPause();
                Remove(existing);
                Push(existing);
                existing.PerformNewIntent(intent);
                Resume(existing);
                StopBehind(top);
                return;
            }
            else if (singleTop && top != null && top.GetType() == type && !top.finishing)
            {
                if (top.state == Activity.State.Resumed)
                    top.PerformPause();
                top.PerformNewIntent(intent);
                Resume(top);
                return;
            }
            Launch(type, intent, requestCode >= 0 ? caller : null, requestCode);
        }

        /// <summary>
        /// Android schedules onCreate, onStart and onResume after the caller's current message.
        /// This runs them inside the startActivity call, so the caller resumes only after the new
        /// activity is on top. The order is: the old top is paused before the new one is created,
        /// and it is stopped only after the new one has resumed.
        /// </summary>
        static void Launch(Type type, Intent intent, Activity resultTo, int requestCode)
        {
            var previous = Top;
            var activity = (Activity)Activator.CreateInstance(type);
            activity.Attach(intent, resultTo, requestCode);
            if (previous != null && previous.state == Activity.State.Resumed)
                previous.PerformPause();
            Push(activity);
            activity.PerformCreate(null);
            if (Top == activity && !activity.finishing)
                activity.PerformStart();
            if (Top == activity && !activity.finishing)
                Resume(activity);
            StopBehind(previous);
        }

        static void StopBehind(Activity previous)
        {
            if (previous == null || previous == Top || previous.finishing)
                return;
            if (previous.state == Activity.State.Resumed)
                previous.PerformPause();
            if (previous.state == Activity.State.Paused || previous.state == Activity.State.Started)
            {
                previous.PerformSaveState();
                previous.PerformStop();
            }
            var attribute = Attribute<ActivityAttribute>(previous.GetType());
            if (attribute != null && attribute.NoHistory || (previous.Intent != null && (previous.Intent.Flags & ActivityFlags.NoHistory) != 0))
                Finish(previous);
        }

        static void Background(Activity activity)
        {
            if (activity.state == Activity.State.Resumed)
                activity.PerformPause();
            if (activity.state == Activity.State.Paused || activity.state == Activity.State.Started)
            {
                activity.PerformSaveState();
                activity.PerformStop();
            }
        }

        static void Resume(Activity activity)
        {
            if (activity.state == Activity.State.Stopped)
            {
                activity.PerformRestart();
                activity.PerformStart();
            }
            else if (activity.state == Activity.State.Created)
                activity.PerformStart();
            while (activity.pendingResults.Count > 0 && !activity.finishing)
            {
                var deliver = activity.pendingResults[0];
                activity.pendingResults.RemoveAt(0);
                deliver();
            }
            if (Top == activity && !activity.finishing && activity.state != Activity.State.Resumed)
                activity.PerformResume();
        }

        static void QueueResult(Activity activity)
        {
            var caller = activity.resultTo;
            if (caller == null || activity.requestCode < 0 || caller.finishing || caller.state == Activity.State.Destroyed)
                return;
            int code = activity.requestCode;
            Result result = activity.resultCode;
            Intent data = activity.resultData;
            caller.pendingResults.Add(() => caller.PerformActivityResult(code, result, data));
        }

        static void Destroy(Activity activity, bool sendResult)
        {
            activity.finishing = true;
            if (sendResult)
                QueueResult(activity);
            Remove(activity);
            Teardown(activity);
        }

        static void Teardown(Activity activity)
        {
            if (activity.state == Activity.State.Resumed)
                activity.PerformPause();
            if (activity.state == Activity.State.Paused || activity.state == Activity.State.Started)
                activity.PerformStop();
            if (activity.state != Activity.State.Destroyed && activity.state != Activity.State.Initialized)
                activity.PerformDestroy();
            foreach (var dialog in Dialogs)
                if (dialog.Context == activity)
                    dialog.Hide();
        }

        /// <summary>
        /// Android's finish only marks the activity and tears it down later. Here, on the UI
        /// thread, the whole teardown happens in the call: pause, resume of the activity below,
        /// then stop and destroy.
        /// </summary>
        internal static void Finish(Activity activity)
        {
            if (!IsUiThread)
            {
                Looper.MainLooper.Enqueue(() => Finish(activity), 0);
                return;
            }
            if (activity.finishing)
                return;
            bool wasTop = Top == activity;
            activity.finishing = true;
            QueueResult(activity);
            if (activity.state == Activity.State.Resumed)
                activity.PerformPause();
            Remove(activity);
            var below = Top;
            if (wasTop && below != null)
                Resume(below);
            Teardown(activity);
        }

        /// <summary>
        /// Android finishes only the activities below that share this one's task affinity. This
        /// ignores affinity and finishes every activity from this one down to the bottom of the
        /// stack, with no results queued.
        /// </summary>
        internal static void FinishAffinity(Activity activity)
        {
            if (!IsUiThread)
            {
                Looper.MainLooper.Enqueue(() => FinishAffinity(activity), 0);
                return;
            }
            List<Activity> below;
            lock (stack)
            {
                int i = stack.IndexOf(activity);
                below = i < 0 ? new List<Activity> { activity } : stack.Take(i + 1).Reverse().ToList();
            }
            foreach (var a in below)
                a.finishing = true;
            foreach (var a in below)
                Destroy(a, false);
        }
    }
}
