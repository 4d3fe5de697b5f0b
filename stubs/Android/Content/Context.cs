// Stand-in for Mono.Android (Xamarin.Android): Android.Content.Context and ContextWrapper.
using System;
using System.IO;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string ConnectivityService = "connectivity";
        public const string InputMethodService = "input_method";
        public const string LayoutInflaterService = "layout_inflater";
        public const string NotificationService = "notification";
        public const string TelephonyService = "phone";
        public const string PowerService = "power";

        static readonly AssetManager assets = new AssetManager();
        static readonly Resources resources = new Resources();
        static readonly ContentResolver resolver = new ContentResolver();
        static readonly PowerManager power = new PowerManager();

        protected Context()
        {
        }

        protected Context(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public virtual AssetManager Assets
        {
            get { return assets; }
        }

        public virtual Resources Resources
        {
            get { return resources; }
        }

        public virtual ContentResolver ContentResolver
        {
            get { return resolver; }
        }

        public virtual PackageManager PackageManager
        {
            get { return new PackageManager(); }
        }

        public virtual Context ApplicationContext
        {
            get { return (Context)DeviceHost.App ?? this; }
        }

        public virtual string PackageName
        {
            get { return DeviceHost.PackageName; }
        }

        public virtual Java.IO.File FilesDir
        {
            get
            {
                Directory.CreateDirectory(DeviceHost.DataDir);
                return new Java.IO.File(DeviceHost.DataDir);
            }
        }

        public string GetString(int resId)
        {
            return Resources.GetString(resId);
        }

        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            return SharedPreferences.Get(name);
        }

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case ConnectivityService:
                    return new Android.Net.ConnectivityManager();
                case TelephonyService:
                    return new Android.Telephony.TelephonyManager();
                case NotificationService:
                    return new NotificationManager();
                case InputMethodService:
                    return new Android.Views.InputMethods.InputMethodManager();
                case PowerService:
                    return power;
                case LayoutInflaterService:
                    return Android.Views.LayoutInflater.From(this);
            }
            return null;
        }

        public virtual Stream OpenFileInput(string name)
        {
            return File.OpenRead(Path.Combine(FilesDir.Path, name));
        }

        public virtual Stream OpenFileOutput(string name, FileCreationMode mode)
        {
            string path = Path.Combine(FilesDir.Path, name);
            return new FileStream(path, (mode & FileCreationMode.Append) != 0 ? FileMode.Append : FileMode.Create, FileAccess.Write);
        }

        public virtual Permission CheckSelfPermission(string permission)
        {
            return DeviceHost.IsGranted(permission) ? Permission.Granted : Permission.Denied;
        }

        public virtual void StartActivity(Intent intent)
        {
            DeviceHost.StartActivity(intent, this, -1);
        }

        public virtual void StartActivity(Type type)
        {
            StartActivity(new Intent(this, type));
        }

        public virtual ComponentName StartService(Intent service)
        {
            return DeviceHost.StartService(service);
        }
    }

    /// <summary>
    /// Overrides none of Context's members, so calls reach the shared defaults rather than the
    /// wrapped context, unlike Android's ContextWrapper, which forwards each call to its base.
    /// </summary>
    public class ContextWrapper : Context
    {
        Context baseContext;

        public ContextWrapper(Context @base)
        {
            baseContext = @base;
        }

        protected ContextWrapper(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public Context BaseContext
        {
            // Falls back to ApplicationContext when no base is attached; Android returns null
            // then.
            get { return baseContext ?? ApplicationContext; }
        }

        protected virtual void AttachBaseContext(Context @base)
        {
            // Replacing an already attached base is allowed here; Android throws
            // IllegalStateException when a base context is already set.
            baseContext = @base;
        }

        internal void Attach(Context @base)
        {
            AttachBaseContext(@base);
        }
    }

    public enum FileCreationMode
    {
        Private = 0,
        Append = 32
    }

    public class ActivityNotFoundException : Java.Lang.RuntimeException
    {
        public ActivityNotFoundException(string message)
            : base(message)
        {
        }
    }
}
