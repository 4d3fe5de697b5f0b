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
        IMenuItem Add(int titleRes);
        IMenuItem Add(int groupId, int itemId, int order, string title);
        IMenuItem Add(int groupId, int itemId, int order, int titleRes);
        void Clear();
        int Size();
        IMenuItem GetItem(int index);
        IMenuItem FindItem(int id);
        void RemoveItem(int id);
        bool HasVisibleItems { get; }
        void SetGroupVisible(int group, bool visible);
    }

    public interface IMenuItem : Android.Runtime.IJavaObject, System.IDisposable
    {
        int ItemId { get; }
        int GroupId { get; }
        int Order { get; }
        ICharSequence TitleFormatted { get; }
        Drawable Icon { get; }
        bool IsVisible { get; }
        bool IsEnabled { get; }
        bool IsCheckable { get; }
        bool IsChecked { get; }
        IMenuItem SetTitle(string title);
        IMenuItem SetTitle(int title);
        IMenuItem SetIcon(int iconRes);
        IMenuItem SetIcon(Drawable icon);
        IMenuItem SetShowAsAction(ShowAsAction actionEnum);
        IMenuItem SetShowAsActionFlags(ShowAsAction actionEnum);
        IMenuItem SetVisible(bool visible);
        IMenuItem SetEnabled(bool enabled);
        IMenuItem SetCheckable(bool checkable);
        IMenuItem SetChecked(bool @checked);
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

        public IMenuItem Add(int titleRes)
        {
            return Add(0, 0, 0, titleRes);
        }

        public IMenuItem Add(int groupId, int itemId, int order, int titleRes)
        {
            return Add(groupId, itemId, order, Android.Content.Res.ResourceTable.GetString(titleRes));
        }

        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var item = new MenuItem(groupId, itemId, order, title);
            items.Add(item);
            return item;
        }

        public void Clear()
        {
            items.Clear();
        }

        public int Size()
        {
            return items.Count;
        }

        public IMenuItem GetItem(int index)
        {
            return Items[index];
        }

        public IMenuItem FindItem(int id)
        {
            return items.FirstOrDefault(i => i.ItemId == id);
        }

        public void RemoveItem(int id)
        {
            items.RemoveAll(i => i.ItemId == id);
        }

        public bool HasVisibleItems { get { return items.Any(i => i.IsVisible); } }

        public void SetGroupVisible(int group, bool visible)
        {
            foreach (var i in items.Where(i => i.GroupId == group))
                i.SetVisible(visible);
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
        public bool IsCheckable { get; private set; }
        public bool IsChecked { get; private set; }

        public ICharSequence TitleFormatted
        {
            get { return Title == null ? null : new String(Title); }
        }

        public IMenuItem SetTitle(string title)
        {
            Title = title;
            return this;
        }

        public IMenuItem SetTitle(int title)
        {
            Title = Android.Content.Res.ResourceTable.GetString(title);
            return this;
        }

        public IMenuItem SetIcon(int iconRes)
        {
            IconResource = iconRes;
            Icon = iconRes == 0 ? null : Android.Content.Res.ResourceTable.GetDrawable(iconRes);
            return this;
        }

        public IMenuItem SetIcon(Drawable icon)
        {
            IconResource = 0;
            Icon = icon;
            return this;
        }

        public IMenuItem SetShowAsAction(ShowAsAction actionEnum)
        {
            ShowAsAction = actionEnum;
            return this;
        }

        public IMenuItem SetShowAsActionFlags(ShowAsAction actionEnum)
        {
            return SetShowAsAction(actionEnum);
        }

        public IMenuItem SetVisible(bool visible)
        {
            IsVisible = visible;
            return this;
        }

        public IMenuItem SetEnabled(bool enabled)
        {
            IsEnabled = enabled;
            return this;
        }

        public IMenuItem SetCheckable(bool checkable)
        {
            IsCheckable = checkable;
            return this;
        }

        public IMenuItem SetChecked(bool @checked)
        {
            IsChecked = @checked;
            return this;
        }

        public override string ToString()
        {
            return Title;
        }
    }
}
