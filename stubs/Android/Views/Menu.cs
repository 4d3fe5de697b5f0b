// Stand-in for Mono.Android (Xamarin.Android): Android.Views.IMenu, IMenuItem and the concrete menu kept for the device
using System.Collections.Generic;
using System.Linq;
using Android.Graphics.Drawables;
using Java.Lang;

namespace Android.Views
{
    public interface IMenu : Android.Runtime.IJavaObject, System.IDisposable
    {
        IMenuItem Add(string title);
        IMenuItem Add(int groupId, int itemId, int order, string title);
    }

    public interface IMenuItem : Android.Runtime.IJavaObject, System.IDisposable
    {
        int ItemId { get; }
        ICharSequence TitleFormatted { get; }
        IMenuItem SetIcon(int iconRes);
        IMenuItem SetShowAsAction(ShowAsAction actionEnum);
    }

    public class Menu : Object, IMenu
    {
        readonly List<MenuItem> items = new List<MenuItem>();

        public IList<MenuItem> Items
        {
            get { return items.OrderBy(i => i.Order).ToList(); }
        }

        public IList<MenuItem> VisibleItems
        {
            get { return Items.Where(i => i.IsVisible).ToList(); }
        }

        public IMenuItem Add(string title)
        {
            return Add(0, 0, 0, title);
        }

        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var item = new MenuItem(groupId, itemId, order, title);
            items.Add(item);
            return item;
        }
    }

    public class MenuItem : Object, IMenuItem
    {
        public MenuItem(int groupId, int itemId, int order, string title)
        {
            GroupId = groupId;
            ItemId = itemId;
            Order = order;
            Title = title;
            IsVisible = true;
            IsEnabled = true;
        }

        public int ItemId { get; private set; }
        public int GroupId { get; private set; }
        public int Order { get; private set; }
        public string Title { get; private set; }
        public int IconResource { get; private set; }
        public Drawable Icon { get; private set; }
        public ShowAsAction ShowAsAction { get; private set; }
        public bool IsVisible { get; private set; }
        public bool IsEnabled { get; private set; }

        public ICharSequence TitleFormatted
        {
            get { return Title == null ? null : new String(Title); }
        }

        public IMenuItem SetIcon(int iconRes)
        {
            IconResource = iconRes;
            // The drawable is loaded at once, so a bad id throws here, while Android's menu item
            // loads it only when the icon is read.
            Icon = iconRes == 0 ? null : Android.Content.Res.ResourceTable.GetDrawable(iconRes);
            return this;
        }

        public IMenuItem SetShowAsAction(ShowAsAction actionEnum)
        {
            ShowAsAction = actionEnum;
            return this;
        }

        public override string ToString()
        {
            return Title;
        }
    }
}
