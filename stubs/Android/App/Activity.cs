// Stand-in for Mono.Android (Xamarin.Android): Android.App.Activity, driven by DeviceHost's activity stack.
using System;
using System.Collections.Generic;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        Ok = -1
    }

    public class Activity : ContextWrapper
    {
        internal enum State { Initialized, Created, Started, Resumed, Paused, Stopped, Destroyed }

        internal State state;
        internal bool finishing;
        internal Activity resultTo;
        internal int requestCode = -1;
        internal Result resultCode = Result.Canceled;
        internal Intent resultData;
        internal readonly List<Action> pendingResults = new List<Action>();
        readonly Dictionary<int, Dialog> managedDialogs = new Dictionary<int, Dialog>();
        Window window;
        string title;

        public Activity()
            : base(null)
        {
        }

        public Intent Intent { get; set; }

        public ScreenOrientation RequestedOrientation { get; set; } = ScreenOrientation.Unspecified;

        public Application Application
        {
            get { return DeviceHost.App; }
        }

        public Window Window
        {
            get { return window ?? (window = new Window(this)); }
        }

        public LayoutInflater LayoutInflater
        {
            get { return LayoutInflater.From(this); }
        }

        public View CurrentFocus
        {
            get { return Window.CurrentFocus ?? Window.DecorViewRoot; }
        }

        public string Title
        {
            get { return title ?? (title = DeviceHost.Label(GetType().GetCustomAttribute<ActivityAttribute>()?.Label) ?? DeviceHost.AppLabel); }
            set { title = value; }
        }

        public bool RequestWindowFeature(WindowFeatures featureId)
        {
            return Window.RequestFeature(featureId);
        }

        public void SetContentView(int layoutResID)
        {
            Window.SetContentView(layoutResID);
            OnContentChanged();
        }

        public void SetContentView(View view)
        {
            Window.SetContentView(view);
            OnContentChanged();
        }

        public virtual void OnContentChanged()
        {
        }

        public View FindViewById(int id)
        {
            return Window.FindViewById(id);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)FindViewById(id);
        }

        public void RunOnUiThread(Action action)
        {
            if (DeviceHost.IsUiThread)
                action();
            else
                Looper.MainLooper.Enqueue(action, 0);
        }

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            DeviceHost.StartActivity(intent, this, requestCode);
        }

        public void SetResult(Result resultCode, Intent data)
        {
            this.resultCode = resultCode;
            resultData = data;
        }

        public virtual void Finish()
        {
            DeviceHost.Finish(this);
        }

        public void FinishAffinity()
        {
            DeviceHost.FinishAffinity(this);
        }

        public void RequestPermissions(string[] permissions, int requestCode)
        {
            DeviceHost.RequestPermissions(this, permissions, requestCode);
        }

        public void ShowDialog(int id)
        {
            ShowDialog(id, null);
        }

        public bool ShowDialog(int id, Bundle args)
        {
            Dialog dialog;
            if (!managedDialogs.TryGetValue(id, out dialog))
            {
                dialog = OnCreateDialog(id, args);
                if (dialog == null)
                    return false;
                managedDialogs[id] = dialog;
            }
            OnPrepareDialog(id, dialog, args);
            dialog.Show();
            return true;
        }

        internal void CloseManagedDialogs()
        {
            foreach (var dialog in managedDialogs.Values)
                if (dialog.IsShowing)
                    dialog.Dismiss();
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnRestart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
        }

        protected virtual void OnSaveInstanceState(Bundle outState)
        {
        }

        protected virtual void OnRestoreInstanceState(Bundle savedInstanceState)
        {
        }

        protected virtual Dialog OnCreateDialog(int id)
        {
            return null;
        }

        protected virtual Dialog OnCreateDialog(int id, Bundle args)
        {
            return OnCreateDialog(id);
        }

        protected virtual void OnPrepareDialog(int id, Dialog dialog)
        {
        }

        protected virtual void OnPrepareDialog(int id, Dialog dialog, Bundle args)
        {
            OnPrepareDialog(id, dialog);
        }

        public virtual bool OnCreateOptionsMenu(IMenu menu)
        {
            return true;
        }

        public virtual bool OnPrepareOptionsMenu(IMenu menu)
        {
            return true;
        }

        public virtual bool OnOptionsItemSelected(IMenuItem item)
        {
            return false;
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        /// <summary>
        /// Back acts on key down here. For current target levels, Android only starts tracking on
        /// key down and calls OnBackPressed on the matching key up.
        /// </summary>
        public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.Back)
            {
                OnBackPressed();
                return true;
            }
            return false;
        }

        public virtual bool OnKeyUp(Keycode keyCode, KeyEvent e)
        {
            return false;
        }

        public virtual bool DispatchKeyEvent(KeyEvent e)
        {
            return e.Action == KeyEventActions.Down ? OnKeyDown(e.KeyCode, e) : OnKeyUp(e.KeyCode, e);
        }

        public virtual void OnConfigurationChanged(Configuration newConfig)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
        }

        internal void Attach(Intent intent, Activity resultTo, int requestCode)
        {
            Intent = intent;
            this.resultTo = resultTo;
            this.requestCode = requestCode;
            Attach(DeviceHost.App);
        }

        internal void PerformCreate(Bundle state) { this.state = State.Created; OnCreate(state); }
        internal void PerformStart() { state = State.Started; OnStart(); }
        internal void PerformRestart() { OnRestart(); }
        internal void PerformResume() { state = State.Resumed; OnResume(); }
        internal void PerformPause() { state = State.Paused; OnPause(); }
        /// <summary>
        /// The bundle is dropped here. Android keeps it and hands it to OnCreate and
        /// OnRestoreInstanceState when it recreates the activity.
        /// </summary>
        internal void PerformSaveState() { OnSaveInstanceState(new Bundle()); }
        internal void PerformStop() { state = State.Stopped; OnStop(); }
        internal void PerformDestroy() { state = State.Destroyed; CloseManagedDialogs(); OnDestroy(); }
        internal void PerformNewIntent(Intent intent) { OnNewIntent(intent); }
        internal void PerformActivityResult(int code, Result result, Intent data) { OnActivityResult(code, result, data); }
        internal void PerformPermissionsResult(int code, string[] permissions, Permission[] results) { OnRequestPermissionsResult(code, permissions, results); }
    }

    public class ListActivity : Activity
    {
        Android.Widget.ListView list;

        public Android.Widget.ListView ListView
        {
            get
            {
                if (list == null)
                {
                    list = FindViewById(Android.Resource.Id.List) as Android.Widget.ListView;
                    // When the content set has no list with this id, this stub swaps in a new
                    // ListView. Android's ListActivity throws instead.
                    if (list == null)
                    {
                        var created = new Android.Widget.ListView(this) { Id = Android.Resource.Id.List };
                        SetContentView(created);
                        list = created;
                    }
                    list.ItemClick += (s, e) => OnListItemClick(list, e.View, e.Position, e.Id);
                }
                return list;
            }
        }

        public override void OnContentChanged()
        {
            base.OnContentChanged();
            list = null;
        }

        public Android.Widget.IListAdapter ListAdapter
        {
            get { return ListView.Adapter; }
            set { ListView.Adapter = value; }
        }

        protected virtual void OnListItemClick(Android.Widget.ListView l, View v, int position, long id)
        {
        }
    }
}
