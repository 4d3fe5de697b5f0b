// Stand-in for the Gcm.Client component: the broadcast receiver that hands GCM intents to the app's GcmServiceBase service.
using Android.App;
using Android.Content;

namespace Gcm.Client
{
    static class Constants
    {
        public const string INTENT_FROM_GCM_MESSAGE = "com.google.android.c2dm.intent.RECEIVE";
        public const string INTENT_FROM_GCM_REGISTRATION_CALLBACK = "com.google.android.c2dm.intent.REGISTRATION";
        public const string EXTRA_REGISTRATION_ID = "registration_id";
        public const string EXTRA_UNREGISTERED = "unregistered";
        public const string EXTRA_ERROR = "error";
    }

    public abstract class GcmBroadcastReceiverBase<TService> : BroadcastReceiver where TService : GcmServiceBase
    {
        public override void OnReceive(Context context, Intent intent)
        {
            intent.SetClass(context, typeof(TService));
            context.StartService(intent);
        }
    }

    public abstract class GcmServiceBase : IntentService
    {
        protected GcmServiceBase(params string[] senderIds)
        {
            SenderIds = senderIds;
        }

        public string[] SenderIds { get; private set; }

        protected override void OnHandleIntent(Intent intent)
        {
            Context context = ApplicationContext;
            if (intent.Action == Constants.INTENT_FROM_GCM_MESSAGE)
            {
                OnMessage(context, intent);
            }
            else if (intent.Action == Constants.INTENT_FROM_GCM_REGISTRATION_CALLBACK)
            {
                string id = intent.GetStringExtra(Constants.EXTRA_REGISTRATION_ID);
                string error = intent.GetStringExtra(Constants.EXTRA_ERROR);
                if (!string.IsNullOrEmpty(error))
                {
                    OnError(context, error);
                }
                else if (intent.GetStringExtra(Constants.EXTRA_UNREGISTERED) != null)
                {
                    string old = GcmClient.GetRegistrationId(context);
                    GcmClient.SetRegistrationId(context, "");
                    OnUnRegistered(context, old);
                }
                else if (!string.IsNullOrEmpty(id))
                {
                    GcmClient.SetRegistrationId(context, id);
                    OnRegistered(context, id);
                }
            }
        }

        protected abstract void OnMessage(Context context, Intent intent);
        protected abstract void OnError(Context context, string errorId);
        protected abstract void OnRegistered(Context context, string registrationId);
        protected abstract void OnUnRegistered(Context context, string registrationId);
    }

    // Registration state kept in the app's shared preferences; a registration id arrives as a
    // REGISTRATION intent delivered to the receiver.
    public static class GcmClient
    {
        const string Prefs = "com.google.android.gcm";

        // The push service's answer: a new registration id for this install, broadcast to the app's receiver.
        public static void Register(Context context, params string[] senderIds)
        {
            var intent = new Intent(Constants.INTENT_FROM_GCM_REGISTRATION_CALLBACK);
            // Context and senderIds are ignored, and every call broadcasts a fresh random id at
            // once, whereas the real client sends a registration request for those sender ids to
            // Google's service and the id comes back later.
            intent.PutExtra(Constants.EXTRA_REGISTRATION_ID, System.Guid.NewGuid().ToString("N"));
            DeviceHost.Broadcast(intent);
        }

        public static string GetRegistrationId(Context context)
        {
            return context.GetSharedPreferences(Prefs, FileCreationMode.Private).GetString("regId", "");
        }

        internal static void SetRegistrationId(Context context, string id)
        {
            var editor = context.GetSharedPreferences(Prefs, FileCreationMode.Private).Edit();
            editor.PutString("regId", id);
            editor.Commit();
        }
    }
}
