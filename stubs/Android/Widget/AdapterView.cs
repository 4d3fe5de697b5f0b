// Stand-in for Mono.Android (Xamarin.Android): Android.Widget adapters, AdapterView, ListView
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public interface IAdapter : Android.Runtime.IJavaObject, IDisposable
    {
        int Count { get; }
        bool HasStableIds { get; }
        bool IsEmpty { get; }
        int ViewTypeCount { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        int GetItemViewType(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }

    public interface IListAdapter : IAdapter
    {
        bool AreAllItemsEnabled();
        bool IsEnabled(int position);
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
    {
        public event EventHandler DataSetChanged;

        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public virtual bool HasStableIds { get { return false; } }
        public virtual bool IsEmpty { get { return Count == 0; } }
        public virtual int ViewTypeCount { get { return 1; } }

        public virtual int GetItemViewType(int position)
        {
            return 0;
        }

        public virtual bool AreAllItemsEnabled()
        {
            return true;
        }

        public virtual bool IsEnabled(int position)
        {
            return true;
        }

        public virtual void NotifyDataSetChanged()
        {
            var h = DataSetChanged;
            if (h != null)
                h(this, EventArgs.Empty);
        }

        public virtual void NotifyDataSetInvalidated()
        {
            NotifyDataSetChanged();
        }
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }

        public override Java.Lang.Object GetItem(int position)
        {
            return Java.Lang.Object.Wrap(this[position]);
        }
    }

    public class ArrayAdapter<T> : BaseAdapter<T>
    {
        readonly Context context;
        readonly int resource;
        readonly List<T> objects;

        public ArrayAdapter(Context context, int textViewResourceId) : this(context, textViewResourceId, new List<T>())
        {
        }

        public ArrayAdapter(Context context, int textViewResourceId, T[] objects) : this(context, textViewResourceId, new List<T>(objects))
        {
        }

        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects)
        {
            this.context = context;
            resource = textViewResourceId;
            this.objects = new List<T>(objects);
        }

        public Context Context { get { return context; } }
        public override int Count { get { return objects.Count; } }
        public override T this[int position] { get { return objects[position]; } }

        public void Add(T item)
        {
            objects.Add(item);
            NotifyDataSetChanged();
        }

        public void Clear()
        {
            objects.Clear();
            NotifyDataSetChanged();
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView;
            if (view == null)
                view = Android.Content.Res.ResourceTable.LayoutPath(resource) != null
                    ? LayoutInflater.From(context).Inflate(resource, parent, false)
                    : new TextView(context);
            var tv = view as TextView ?? FindText(view);
            if (tv != null)
                tv.Text = objects[position] == null ? "" : objects[position].ToString();
            return view;
        }

        static TextView FindText(View v)
        {
            if (v is TextView t)
                return t;
            if (v is ViewGroup g)
                for (int i = 0; i < g.ChildCount; i++)
                {
                    var r = FindText(g.GetChildAt(i));
                    if (r != null)
                        return r;
                }
            return null;
        }
    }

    public abstract class AdapterView : ViewGroup
    {
        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; private set; }
            public View View { get; private set; }
            public int Position { get; private set; }
            public long Id { get; private set; }
        }

        public class ItemLongClickEventArgs : ItemClickEventArgs
        {
            public ItemLongClickEventArgs(bool handled, AdapterView parent, View view, int position, long id) : base(parent, view, position, id)
            {
                Handled = handled;
            }

            public bool Handled { get; set; }
        }

        protected AdapterView(Context context) : base(context)
        {
        }

        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemLongClickEventArgs> ItemLongClick;

        public abstract IAdapter RawAdapter { get; set; }
        public int SelectedItemPosition { get; private set; } = -1;
        public int Count { get { return RawAdapter == null ? 0 : RawAdapter.Count; } }

        public Java.Lang.Object GetItemAtPosition(int position)
        {
            return RawAdapter == null || position < 0 ? null : RawAdapter.GetItem(position);
        }

        public long GetItemIdAtPosition(int position)
        {
            return RawAdapter == null || position < 0 ? long.MinValue : RawAdapter.GetItemId(position);
        }

        public virtual void SetSelection(int position)
        {
            SelectedItemPosition = position;
        }

        public virtual bool PerformItemClick(View view, int position, long id)
        {
            var h = ItemClick;
            if (h == null)
                return false;
            h(this, new ItemClickEventArgs(this, view, position, id));
            return true;
        }

        public bool PerformItemLongClick(View view, int position, long id)
        {
            var h = ItemLongClick;
            if (h == null)
                return false;
            var e = new ItemLongClickEventArgs(true, this, view, position, id);
            h(this, e);
            return e.Handled;
        }
    }

    public abstract class AbsListView : AdapterView
    {
        protected AbsListView(Context context) : base(context)
        {
        }

        protected AbsListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public bool FastScrollEnabled { get; set; }
        public bool TextFilterEnabled { get; set; }
        public bool ScrollingCacheEnabled { get; set; }
        public Android.Graphics.Color CacheColorHint { get; set; }

        public void SmoothScrollToPosition(int position)
        {
            SetSelection(position);
        }
    }

    public class ListView : AbsListView
    {
        IListAdapter adapter;
        bool dirty;
        List<int> rowTypes = new List<int>();

        public ListView(Context context) : base(context)
        {
        }

        public ListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public int DividerHeight { get; set; }
        public Drawable Divider { get; set; }
        public bool ItemsCanFocus { get; set; }

        public IListAdapter Adapter
        {
            get { return adapter; }
            set
            {
                if (adapter is BaseAdapter old)
                    old.DataSetChanged -= OnDataSetChanged;
                adapter = value;
                if (adapter is BaseAdapter b)
                    b.DataSetChanged += OnDataSetChanged;
                base.RemoveAllViews();
                dirty = true;
            }
        }

        public override IAdapter RawAdapter
        {
            get { return Adapter; }
            set { Adapter = (IListAdapter)value; }
        }

        void OnDataSetChanged(object sender, EventArgs e)
        {
            dirty = true;
        }

        public IList<View> Rows
        {
            get
            {
                Refresh();
                var list = new List<View>();
                for (int i = 0; i < base.ChildCount; i++)
                    list.Add(base.GetChildAt(i));
                return list;
            }
        }

        public void Refresh()
        {
            if (!dirty)
                return;
            dirty = false;
            var old = new List<View>();
            for (int i = 0; i < base.ChildCount; i++)
                old.Add(base.GetChildAt(i));
            var oldTypes = rowTypes;
            rowTypes = new List<int>();
            base.RemoveAllViews();
            int n = adapter == null ? 0 : adapter.Count;
            for (int i = 0; i < n; i++)
            {
                int type = adapter.GetItemViewType(i);
                var convert = i < old.Count && i < oldTypes.Count && oldTypes[i] == type ? old[i] : null;
                var row = adapter.GetView(i, convert, this);
                if (row == null)
                    continue;
                AddView(row, -1, row.LayoutParameters ?? CreateLayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent));
                rowTypes.Add(type);
            }
        }

        public override int ChildCount
        {
            get
            {
                Refresh();
                return base.ChildCount;
            }
        }

        public override View GetChildAt(int index)
        {
            Refresh();
            return base.GetChildAt(index);
        }

        public override bool PerformItemClick(View view, int position, long id)
        {
            if (view == null)
                view = GetChildAt(position);
            return base.PerformItemClick(view, position, id);
        }
    }
}
