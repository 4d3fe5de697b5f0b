// Stand-in for Mono.Android (Xamarin.Android): Android.Content.PM (package manager, permissions, orientation enums).
using System;
using System.Collections.Generic;

namespace Android.Content.PM
{
    [Flags]
    public enum PackageInfoFlags
    {
        MatchDefaultOnly = 65536
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Portrait = 1
    }

    public enum LaunchMode
    {
        SingleTop = 1
    }

    public class ResolveInfo : Java.Lang.Object
    {
        internal ResolveInfo(Intent intent)
        {
            Intent = intent;
        }

        internal Intent Intent { get; private set; }
    }

    public class PackageManager : Java.Lang.Object
    {
        internal PackageManager()
        {
        }

        public IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags)
        {
            // Always one match holding the intent itself; Android lists only installed matching
            // activities, possibly none.
            return new List<ResolveInfo> { new ResolveInfo(intent) };
        }
    }
}
