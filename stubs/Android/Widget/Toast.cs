// Stand-in for Mono.Android (Xamarin.Android): Android.Widget.Toast and PopupMenu (shown through Android.App.DeviceHost)
using System;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }

    public class Toast : Java.Lang.Object
    {
        public Toast(Context context)
        {
            Context = context;
        }

        public Context Context { get; private set; }
        public string Text { get; private set; }
        public ToastLength Duration { get; set; }
        public GravityFlags Gravity { get; private set; }

        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            return new Toast(context) { Text = text, Duration = duration };
        }

        /// <summary>
        /// The offsets are ignored and only the gravity is kept, and Show never reads it, whereas
        /// an Android toast is placed by its gravity and both offsets.
        /// </summary>
        public void SetGravity(GravityFlags gravity, int xOffset, int yOffset)
        {
            Gravity = gravity;
        }

        public void Show()
        {
            // Only Text reaches DeviceHost, so Duration and Gravity play no part in showing; an
            // Android toast uses its duration to set how long it stays on screen.
            Android.App.DeviceHost.ShowToast(Text);
        }
    }

    public class PopupMenu : Java.Lang.Object
    {
        public class MenuItemClickEventArgs : EventArgs
        {
            public MenuItemClickEventArgs(bool handled, IMenuItem item)
            {
                Handled = handled;
                Item = item;
            }

            public bool Handled { get; set; }
            public IMenuItem Item { get; private set; }
        }

        readonly Menu menu = new Menu();

        public PopupMenu(Context context, View anchor)
        {
            Context = context;
            Anchor = anchor;
        }

        public Context Context { get; private set; }
        public View Anchor { get; private set; }
        public IMenu Menu { get { return menu; } }
        public bool IsShowing { get; private set; }

        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;
        public event EventHandler DismissEvent;

        public void Show()
        {
            IsShowing = true;
            Android.App.DeviceHost.PopupShown(this);
        }

        public void Dismiss()
        {
            if (!IsShowing)
                return;
            IsShowing = false;
            var h = DismissEvent;
            if (h != null)
                h(this, EventArgs.Empty);
        }

        public bool PerformMenuItemClick(IMenuItem item)
        {
            var h = MenuItemClick;
            bool handled = false;
            if (h != null)
            {
                var e = new MenuItemClickEventArgs(true, item);
                h(this, e);
                handled = e.Handled;
            }
            Dismiss();
            return handled;
        }
    }
}
