// Stand-in for MonoDroid.Dialog (the app's customised copy): DialogActivity, its list adapter and DroidResources.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace MonoDroid.Dialog
{
    public class DialogActivity : ListActivity
    {
        bool created;

        public RootElement Root { get; set; }

        // Content view: the app's dialog_activity layout (header strip minuslayout1 holding buttonMain,
        // the divider lineC, the element list and the save button btnSaveE).
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(ResourceTable.IdOf("layout", "dialog_activity"));
            if (Root != null && Root.Caption != null)
                Title = Root.Caption;
            created = true;
            ReloadData();
        }

        protected override void OnListItemClick(ListView l, View v, int position, long id)
        {
            var adapter = ListAdapter as DialogAdapter;
            if (adapter != null)
                adapter.ElementAt(position).Selected();
        }

        public void ReloadData()
        {
            if (Root == null || !created)
                return;
            Root.Context = this;
            ListAdapter = new DialogAdapter(this, Root);
        }
    }

    // One row per visible section header and per element, made by the elements' own GetView.
    class DialogAdapter : BaseAdapter
    {
        readonly Context _context;
        readonly RootElement _root;
        readonly Dictionary<Element, View> _views = new Dictionary<Element, View>();
        readonly ConditionalWeakTable<View, Element> _owner = new ConditionalWeakTable<View, Element>();

        public DialogAdapter(Context context, RootElement root)
        {
            _context = context;
            _root = root;
        }

        List<Element> Rows()
        {
            var rows = new List<Element>();
            foreach (var section in _root.Sections)
            {
                if (!section.Hidden && !string.IsNullOrEmpty(section.Caption))
                    rows.Add(section);
                rows.AddRange(section.Elements);
            }
            return rows;
        }

        public Element ElementAt(int position)
        {
            return Rows()[position];
        }

        public override int Count
        {
            get { return Rows().Count; }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return ElementAt(position);
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var element = ElementAt(position);
            View old;
            _views.TryGetValue(element, out old);
            var view = element.GetView(_context, old, parent);
            _views[element] = view;
            Element known;
            if (!_owner.TryGetValue(view, out known))
            {
                view.Click += (s, e) =>
                {
                    Element el;
                    if (_owner.TryGetValue((View)s, out el))
                        el.Selected();
                };
            }
            _owner.AddOrUpdate(view, element);
            return view;
        }
    }

    public static class DroidResources
    {
        /// <summary>
        /// Builds the row in code on every call and ignores layoutId and convertView, so callers
        /// get a bare EditText in a new LinearLayout; MonoDroid.Dialog instead inflates the layout
        /// named by layoutId and finds the EditText inside it.
        /// </summary>
        public static View LoadMultilineElementLayout(Context context, View convertView, ViewGroup parent, int layoutId, out EditText value)
        {
            var row = new LinearLayout(context);
            value = new EditText(context);
            row.AddView(value);
            return row;
        }

        public static View LoadProgressBarLayout(Context context, View convertView, ViewGroup parent, out ProgressBar progressBar)
        {
            var row = new LinearLayout(context);
            progressBar = new ProgressBar(context);
            row.AddView(progressBar);
            return row;
        }
    }
}
