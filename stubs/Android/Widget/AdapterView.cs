// Stand-in for Mono.Android (Xamarin.Android): Android.Widget adapters, AdapterView, ListView
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public interface IAdapter : Android.Runtime.IJavaObject, IDisposable
    {
        int Count { get; }
        long GetItemId(int position);
        int GetItemViewType(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }

    public interface IListAdapter : IAdapter
    {
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
    {
        public event EventHandler DataSetChanged;

        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public virtual int GetItemViewType(int position)
        {
            return 0;
        }

        public virtual void NotifyDataSetChanged()
        {
            var h = DataSetChanged;
            if (h != null)
                h(this, EventArgs.Empty);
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

        protected AdapterView(Context context) : base(context)
        {
        }

        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        public virtual bool PerformItemClick(View view, int position, long id)
        {
            var h = ItemClick;
            if (h == null)
                return false;
            h(this, new ItemClickEventArgs(this, view, position, id));
            return true;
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
            // A row view is made for every item, not only for the rows that fit on screen as
            // Android does.
            for (int i = 0; i < n; i++)
            {
                int type = adapter.GetItemViewType(i);
                // An old row is reused only from the same position and only if its type still
                // matches; Android's recycler hands back any spare row of the same type.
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
            // A null view is replaced here by the row at position; Android passes the given view
            // on unchanged.
            if (view == null)
                view = GetChildAt(position);
            return base.PerformItemClick(view, position, id);
        }
    }
}
