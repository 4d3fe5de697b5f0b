// Stand-in for Mono.Android (Xamarin.Android): Android.Views.ViewGroup
using System.Collections.Generic;
using Android.Content;
using Android.Util;

namespace Android.Views
{
    public abstract class ViewGroup : View, IViewParent
    {
        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height)
            {
            }

            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }

            public void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left;
                TopMargin = top;
                RightMargin = right;
                BottomMargin = bottom;
            }
        }

        readonly List<View> children = new List<View>();

        protected ViewGroup(Context context) : base(context)
        {
        }

        protected ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public virtual int ChildCount { get { return children.Count; } }

        public virtual View GetChildAt(int index)
        {
            return index >= 0 && index < children.Count ? children[index] : null;
        }

        public void AddView(View child)
        {
            AddView(child, -1, child.LayoutParameters);
        }

        public void AddView(View child, int index)
        {
            AddView(child, index, child.LayoutParameters);
        }

        public void AddView(View child, LayoutParams @params)
        {
            AddView(child, -1, @params);
        }

        public virtual void AddView(View child, int index, LayoutParams @params)
        {
            // A child with a parent is moved here, unlike Android, which throws.
            if (child.Parent is ViewGroup old)
                old.children.Remove(child);
            child.LayoutParameters = @params ?? CreateLayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
            child.Parent = this;
            // An index past the end appends, where Android throws.
            if (index < 0 || index > children.Count)
                children.Add(child);
            else
                children.Insert(index, child);
        }

        public void RemoveView(View view)
        {
            if (children.Remove(view))
                view.Parent = null;
        }

        public virtual void RemoveAllViews()
        {
            foreach (var c in children)
                c.Parent = null;
            children.Clear();
        }

        internal virtual LayoutParams CreateLayoutParams(int width, int height)
        {
            return new MarginLayoutParams(width, height);
        }

        public override View FindFocus()
        {
            var f = base.FindFocus();
            for (int i = 0; f == null && i < children.Count; i++)
                f = children[i].FindFocus();
            return f;
        }

        internal override View FindViewTraversal(int id)
        {
            if (id == Id)
                return this;
            foreach (var c in children)
            {
                var v = c.FindViewTraversal(id);
                if (v != null)
                    return v;
            }
            return null;
        }
    }
}
