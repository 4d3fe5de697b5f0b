// Stand-in for Mono.Android (Xamarin.Android): Android.Manifest and the framework resource ids of Android.Resource.
namespace Android
{
    public sealed class Manifest : Java.Lang.Object
    {
        public sealed class Permission : Java.Lang.Object
        {
            public const string Camera = "android.permission.CAMERA";
            public const string CallPhone = "android.permission.CALL_PHONE";
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }

    public sealed class Resource : Java.Lang.Object
    {
        public sealed class Drawable : Java.Lang.Object
        {
            public const int IcMenuScan = 0x01080075;
        }

        public sealed class Id : Java.Lang.Object
        {
            public const int List = 0x0102000a;
        }

        public sealed class String : Java.Lang.Object
        {
            public const int Cancel = 0x01040000;
            public const int No = 0x01040009;
            public const int Ok = 0x0104000a;
            public const int Yes = 0x01040013;

            internal static string Text(int id)
            {
                switch (id)
                {
                    case Cancel: return "Cancel";
                    case No: return "No";
                    case Ok: return "OK";
                    case Yes: return "Yes";
                }
                return null;
            }
        }
    }
}
