// Stand-in for the Dropbox Chooser binding (Dropins.Chooser.Android): asks another app for a Dropbox file through an activity result.
using Android.App;
using Android.Content;

namespace Dropins.Chooser.Android
{
    public class DBChooser
    {
        public enum ResultType
        {
            PreviewLink,
            DirectLink,
            FileContent
        }

        readonly string appKey;
        ResultType type = ResultType.PreviewLink;

        public DBChooser(string appKey)
        {
            this.appKey = appKey;
        }

        public DBChooser ForResultType(ResultType resultType)
        {
            type = resultType;
            return this;
        }

        public void Launch(Activity activity, int requestCode)
        {
            string action = type == ResultType.DirectLink ? "com.dropbox.android.intent.action.GET_DIRECT"
                : type == ResultType.FileContent ? "com.dropbox.android.intent.action.GET_CONTENT"
                : "com.dropbox.android.intent.action.GET_PREVIEW";
            var intent = new Intent(action);
            intent.PutExtra("EXTRA_APP_KEY", appKey);
            activity.StartActivityForResult(intent, requestCode);
        }

        // The chosen file: its link is the result's data (or its "uri" extra), its name the
        // "name" extra or else the link's last path segment.
        public class Result
        {
            public Result(Intent intent)
            {
                Link = intent.Data;
                if (Link == null && intent.GetStringExtra("uri") != null)
                    Link = global::Android.Net.Uri.Parse(intent.GetStringExtra("uri"));
                Name = intent.GetStringExtra("name");
                if (Name == null && Link != null)
                {
                    string s = Link.ToString().TrimEnd('/');
                    Name = global::System.Uri.UnescapeDataString(s.Substring(s.LastIndexOf('/') + 1));
                }
            }

            public global::Android.Net.Uri Link { get; private set; }
            public string Name { get; private set; }
        }
    }
}
