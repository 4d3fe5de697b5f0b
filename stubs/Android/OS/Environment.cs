// Stand-in for Mono.Android (Xamarin.Android): Android.OS.Environment (external storage inside the device's data folder).
namespace Android.OS
{
    public class Environment : Java.Lang.Object
    {
        public static string DirectoryDocuments { get { return "Documents"; } }

        public static Java.IO.File ExternalStorageDirectory
        {
            get { return new Java.IO.File(System.IO.Path.Combine(Android.App.DeviceHost.DataDir, "sdcard")); }
        }

        public static Java.IO.File GetExternalStoragePublicDirectory(string type)
        {
            return new Java.IO.File(ExternalStorageDirectory, type);
        }
    }

    public sealed class Process : Java.Lang.Object
    {
        public static int MyPid()
        {
            return System.Environment.ProcessId;
        }

        public static void KillProcess(int pid)
        {
            // Other pids are ignored here; Android sends them a kill signal.
            if (pid == MyPid())
                Android.App.DeviceHost.Kill();
        }
    }
}
