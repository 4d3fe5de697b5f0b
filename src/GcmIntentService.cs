/*
 * Handles incoming push messages and device boot. RunIntentInService takes a shared partial wake
 * lock and then starts MyIntentService. Its OnHandleIntent runs on the IntentService worker
 * thread, acts only on the GCM RECEIVE action, and releases that lock when it finishes, so the two
 * methods work as a pair. A received message's extras are saved to shared preferences, and if the
 * message carries an alert it is shown as a notification that opens MainActivity. Separate
 * receivers start SplashActivity after boot and pass GCM intents to GcmService through the
 * Gcm.Client base receiver.
 */
using Android.App;
using Android.Content;
using Android.Net;
using Android.Net.Wifi;
using Android.OS;
using Android.Util;
using Android.Widget;
using System;
using System.Text;
using Android.Support;
using Android.Provider;

using Gcm.Client;
using datamap.proxy;

namespace belreria
{
	[Service]
	public class MyIntentService : IntentService
	{
        /// <summary>
        /// One wake lock serves the whole process and is created lazily under LOCK; each Acquire in
        /// RunIntentInService is matched by a Release in OnHandleIntent.
        /// </summary>
        private static PowerManager.WakeLock sWakeLock;
        private static object LOCK = new object();

        public static void  RunIntentInService(Context context, Intent intent)
        {
            lock (LOCK)
            {
                if (sWakeLock == null)
                {
                    PowerManager pm = PowerManager.FromContext(context);
                    sWakeLock = pm.NewWakeLock(
                        WakeLockFlags.Partial, "My WakeLock Tag");
                }
            }
            // Acquired before the service starts, so the CPU stays awake until OnHandleIntent
            // finishes; this call happens outside the lock.
            sWakeLock.Acquire();

            // Points the incoming intent at this service while keeping its action and extras.
            intent.SetClass(context, typeof(MyIntentService));
            context.StartService(intent);
        }

        protected override void OnHandleIntent(Intent intent)
        {     
            try
            {
                Context context = this.ApplicationContext;
                string action = intent.Action;

                if (action.Equals("com.google.android.c2dm.intent.RECEIVE"))
                {
                    HandleMessage(context, intent);
                }

            }
            finally
            {

                // Placed in finally so the wake lock is released even if handling the message
                // throws.
                lock (LOCK)
                {
                    if (sWakeLock != null)
                        sWakeLock.Release();
                }
            }
        }

		void HandleMessage(Context context, Intent intent)
		{
            // Each extra becomes a "key=value" line; the joined text replaces any earlier value
            // under last_msg in the preferences file named after the package.
            var stringBuilder = new StringBuilder();
            if (intent != null && intent.Extras != null)
            {
                foreach (var key in intent.Extras.KeySet())
                {
                    stringBuilder.AppendLine(key + "=" + intent.Extras.Get(key).ToString());
                }
            }

            var editor = GetSharedPreferences(context.PackageName, FileCreationMode.Private).Edit();
            editor.PutString ("last_msg", stringBuilder.ToString());
            editor.Commit();

            // The notification text comes from the "alert" extra; a message without one posts none.
            if (intent.Extras != null && intent.Extras.Get("alert") != null)
                createNotification(Resources.GetString(Resource.String.app_name), intent.Extras.Get("alert").ToString());

		}

		void createNotification(string title, string desc)
		{
            NotificationManager notificationManager = (NotificationManager)GetSystemService(Context.NotificationService);
            var uiIntent = new Intent(this, typeof(MainActivity));

            // Below API 11 the older Notification constructor and SetLatestEventInfo are used.
            // Newer devices get a builder-made notification with expandable big text and the
            // default sound, lights and vibration.
            if ((int)Build.VERSION.SdkInt < 11)
            {
                Notification notification =
                    new Notification(Resource.Drawable.icon, title);
                notification.Flags |=
                    NotificationFlags.AutoCancel;
                notification.SetLatestEventInfo(
                    this, title, desc,
                     PendingIntent.GetActivity(
                         this, 0, uiIntent, 0));

                // The id is the millisecond part of the current time, from 0 to 999; a later
                // notification posted with the same id replaces the earlier one.
                notificationManager.Notify(
                    DateTime.UtcNow.Millisecond, notification);
            }
            else
            {
                Notification.Builder builder = new Notification.Builder(this);

                Notification.BigTextStyle noti = new Notification.BigTextStyle();
                noti.BigText(desc);
                noti.SetSummaryText("Agency Tag Line");

                builder.SetDefaults(NotificationDefaults.Sound | NotificationDefaults.Lights | NotificationDefaults.Vibrate);

                Notification notification = builder
                .SetContentIntent(PendingIntent.GetActivity(this, 0, uiIntent, 0))
                .SetSmallIcon(Resource.Drawable.icon)
                .SetTicker(desc)
                .SetAutoCancel(true)
                .SetContentTitle(title)
                .SetStyle(noti)
                .Build();

                notificationManager.Notify(DateTime.UtcNow.Millisecond, notification);
            }

		}

	}

    /// <summary>
    /// Starts SplashActivity when the device finishes booting.
    /// </summary>
    [BroadcastReceiver]
    [IntentFilter(new string[] { "android.intent.action.BOOT_COMPLETED" })]
    class BootCompletedBroadcastMessageReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            var startIntent = new Intent(context, typeof(SplashActivity));
            // NewTask is needed because a receiver has no activity task to start the activity
            // into.
            startIntent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
            context.StartActivity(startIntent);
        }
    }
    // Make sure to specify the permission, as this is a public BroadCastReceiver. Permission must match the permission in AndroidManifest
    [BroadcastReceiver(Permission = "com.google.android.c2dm.permission.SEND")]
    
    [IntentFilter(new[] { "com.google.android.c2dm.intent.RECEIVE" }, Categories = new[] { "co.prilara.tellavan" })]
    [IntentFilter(new[] { "com.google.android.c2dm.intent.REGISTRATION" }, Categories = new[] { "co.prilara.tellavan" })]
    [IntentFilter(new[] { "com.google.android.gcm.intent.RETRY" }, Categories = new[] { "co.prilara.tellavan" })]

    public class GcmBroadcastReceiver : GcmBroadcastReceiverBase<GcmService>
    {
        public static string[] SENDER_IDS = new string[] { "YOUR_GCM_SENDER_ID" };
    }
}
