// Stand-in for Mono.Android (Xamarin.Android): Android.Provider (Settings.Secure, MediaStore, DocumentsContract).
using Android.Content;

namespace Android.Provider
{
    public sealed class Settings : Java.Lang.Object
    {
        Settings()
        {
        }

        public sealed class Secure : Java.Lang.Object
        {
            public const string AndroidId = "android_id";

            Secure()
            {
            }

            public static string GetString(ContentResolver resolver, string name)
            {
                // Only android_id is answered here, other names give null; Android reads the
                // stored setting.
                return name == AndroidId ? Android.App.DeviceHost.AndroidId : null;
            }
        }
    }

    public sealed class MediaStore : Java.Lang.Object
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
        public const string ActionVideoCapture = "android.media.action.VIDEO_CAPTURE";
        public const string ExtraOutput = "output";
        public const string ExtraVideoQuality = "android.intent.extra.videoQuality";

        MediaStore()
        {
        }

        public sealed class Images : Java.Lang.Object
        {
            public sealed class Media : Java.Lang.Object
            {
                public static Android.Net.Uri ExternalContentUri { get { return Android.Net.Uri.Parse("content://media/external/images/media"); } }

                public static class InterfaceConsts
                {
                    public const string Data = "_data";
                }
            }
        }

        public sealed class Video : Java.Lang.Object
        {
            public sealed class Media : Java.Lang.Object
            {
                public static Android.Net.Uri ExternalContentUri { get { return Android.Net.Uri.Parse("content://media/external/video/media"); } }
                public static Android.Net.Uri InternalContentUri { get { return Android.Net.Uri.Parse("content://media/internal/video/media"); } }
            }
        }

        public sealed class Audio : Java.Lang.Object
        {
            public sealed class Media : Java.Lang.Object
            {
                public static Android.Net.Uri ExternalContentUri { get { return Android.Net.Uri.Parse("content://media/external/audio/media"); } }
            }
        }
    }

    public sealed class DocumentsContract : Java.Lang.Object
    {
        DocumentsContract()
        {
        }

        public static bool IsDocumentUri(Context context, Android.Net.Uri uri)
        {
            if (uri == null || uri.Scheme != "content")
                return false;
            var segments = uri.PathSegments;
            // Tree-based document URIs count as false here, and the authority is not checked;
            // Android accepts those and checks the provider.
            return segments.Count == 2 && segments[0] == "document";
        }

        public static string GetDocumentId(Android.Net.Uri documentUri)
        {
            var segments = documentUri.PathSegments;
            if (segments.Count < 2 || segments[0] != "document")
                throw new Java.Lang.RuntimeException("Invalid URI: " + documentUri);
            return segments[1];
        }
    }
}
