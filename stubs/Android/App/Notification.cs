// Stand-in for Mono.Android (Xamarin.Android): Android.App notifications (Notification(+Builder, BigTextStyle), NotificationManager, PendingIntent).
using System;
using Android.Content;

namespace Android.App
{
    [Flags]
    public enum NotificationDefaults
    {
        Sound = 1,
        Vibrate = 2,
        Lights = 4
    }

    [Flags]
    public enum NotificationFlags
    {
        AutoCancel = 16
    }

    [Flags]
    public enum PendingIntentFlags
    {
    }

    public sealed class PendingIntent : Java.Lang.Object
    {
        /// <summary>
        /// The flags argument is dropped, and PendingIntentFlags has no members here, so flags that
        /// in Android update or cancel an existing matching PendingIntent have no effect.
        /// </summary>
        PendingIntent(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            Context = context;
            RequestCode = requestCode;
            Intent = intent;
        }

        internal Context Context { get; private set; }
        internal int RequestCode { get; private set; }
        internal Intent Intent { get; private set; }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return new PendingIntent(context, requestCode, intent, flags);
        }

        public void Send()
        {
            var intent = new Intent(Intent);
            intent.AddFlags(ActivityFlags.NewTask);
            DeviceHost.StartActivity(intent, DeviceHost.App, -1);
        }
    }

    public class Notification : Java.Lang.Object
    {
        public Notification()
        {
        }

        public Notification(int icon, string tickerText)
        {
            Icon = icon;
            TickerText = tickerText;
        }

        public int Icon { get; set; }
        public string TickerText { get; set; }
        public NotificationFlags Flags { get; set; }
        public NotificationDefaults Defaults { get; set; }
        public PendingIntent ContentIntent { get; set; }
        public string ContentTitle { get; set; }
        public string ContentText { get; set; }

        public void SetLatestEventInfo(Context context, string contentTitle, string contentText, PendingIntent contentIntent)
        {
            ContentTitle = contentTitle;
            ContentText = contentText;
            ContentIntent = contentIntent;
        }

        public abstract class Style : Java.Lang.Object
        {
            internal abstract void Apply(Notification notification);
        }

        public class BigTextStyle : Style
        {
            string bigText;
            string summary;

            public BigTextStyle BigText(string cs)
            {
                bigText = cs;
                return this;
            }

            public BigTextStyle SetSummaryText(string cs)
            {
                summary = cs;
                return this;
            }

            internal override void Apply(Notification notification)
            {
                // Big text replaces ContentText on the built notification; Android keeps it
                // separate, so the collapsed notification still shows the ordinary content text.
                if (bigText != null)
                    notification.ContentText = bigText;
                if (summary != null)
                    notification.SummaryText = summary;
            }
        }

        public string SummaryText { get; set; }

        public class Builder : Java.Lang.Object
        {
            readonly Notification notification = new Notification();
            Style style;

            public Builder(Context context)
            {
            }

            public Builder SetAutoCancel(bool autoCancel)
            {
                if (autoCancel)
                    notification.Flags |= NotificationFlags.AutoCancel;
                else
                    notification.Flags &= ~NotificationFlags.AutoCancel;
                return this;
            }

            public Builder SetContentIntent(PendingIntent intent) { notification.ContentIntent = intent; return this; }
            public Builder SetContentTitle(string title) { notification.ContentTitle = title; return this; }
            public Builder SetDefaults(NotificationDefaults defaults) { notification.Defaults = defaults; return this; }
            public Builder SetSmallIcon(int icon) { notification.Icon = icon; return this; }
            public Builder SetTicker(string tickerText) { notification.TickerText = tickerText; return this; }
            public Builder SetStyle(Style style) { this.style = style; return this; }

            public Notification Build()
            {
                var built = new Notification
                {
                    Icon = notification.Icon,
                    TickerText = notification.TickerText,
                    Flags = notification.Flags,
                    Defaults = notification.Defaults,
                    ContentIntent = notification.ContentIntent,
                    ContentTitle = notification.ContentTitle,
                    ContentText = notification.ContentText
                };
                if (style != null)
                    style.Apply(built);
                return built;
            }
        }
    }

    public class NotificationManager : Java.Lang.Object
    {
        internal NotificationManager()
        {
        }

        public void Notify(int id, Notification notification)
        {
            DeviceHost.Notify(id, notification);
        }
    }
}
