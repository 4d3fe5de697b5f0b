// The app's push service (Gcm.Client): keeps the registration token and hands each push to MyIntentService.
using System;
using Android.App;
using Android.Content;
using Gcm.Client;

namespace belreria
{
    [Service]
    public class GcmService : GcmServiceBase
    {
        public GcmService() : base(GcmBroadcastReceiver.SENDER_IDS)
        {
        }

        protected override void OnRegistered(Context context, string registrationId)
        {
            // Sent to the agency as "PushToken" with the next register or update.
            Vacancies.Token = registrationId;
        }

        protected override void OnUnRegistered(Context context, string registrationId)
        {
            Vacancies.Token = "";
        }

        protected override void OnMessage(Context context, Intent intent)
        {
            MyIntentService.RunIntentInService(context, intent);
        }

        protected override void OnError(Context context, string errorId)
        {
            Console.WriteLine("GCM error: " + errorId);
        }
    }
}
