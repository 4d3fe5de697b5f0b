// Stand-in for MonoDroid.Dialog (the app's customised copy): the element tree and its row views.
using System;
using System.Collections;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Views;
using Android.Widget;

namespace MonoDroid.Dialog
{
    public class Element : Java.Lang.Object
    {
        public Element(string caption)
        {
            Caption = caption;
        }

        public string Caption { get; set; }
        public Element Parent { get; set; }
        public Action Click { get; set; }
        public int LayoutId { get; set; }

        public virtual View GetView(Context context, View convertView, ViewGroup parent)
        {
            var view = convertView as TextView ?? new TextView(context);
            view.Text = Caption;
            return view;
        }

        public virtual string Summary()
        {
            return "";
        }

        public virtual void Selected()
        {
            if (Click != null)
                Click();
        }

        public Context GetContext()
        {
            Element root = this;
            while (root.Parent != null)
                root = root.Parent;
            var re = root as RootElement;
            return re == null ? null : re.Context;
        }
    }

    public class Group
    {
        public string Key;

        public Group(string key)
        {
            Key = key;
        }
    }

    public class RadioGroup : Group
    {
        public int Selected;

        public RadioGroup(string key, int selected) : base(key)
        {
            Selected = selected;
        }
    }

    public class Section : Element, IEnumerable<Element>
    {
        public List<Element> Elements = new List<Element>();

        public Section() : base("")
        {
        }

        public Section(string caption) : base(caption)
        {
        }

        public bool Hidden { get; set; }

        public Element this[int idx]
        {
            get { return Elements[idx]; }
        }

        public void Add(Element element)
        {
            if (element == null)
                return;
            element.Parent = this;
            Elements.Add(element);
        }

        public void Add(IEnumerable<Element> elements)
        {
            foreach (var e in elements)
                Add(e);
        }

        public void Remove(Element e)
        {
            if (Elements.Remove(e))
                e.Parent = null;
        }

        public IEnumerator<Element> GetEnumerator()
        {
            return Elements.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override View GetView(Context context, View convertView, ViewGroup parent)
        {
            var view = convertView as TextView ?? new TextView(context);
            view.Text = Caption;
            view.SetTypeface(null, TypefaceStyle.Bold);
            return view;
        }
    }

    public class RootElement : Element, IEnumerable<Section>
    {
        public List<Section> Sections = new List<Section>();
        public Group _group;

        public RootElement(string caption) : base(caption)
        {
        }

        public RootElement(string caption, Group group) : base(caption)
        {
            _group = group;
        }

        public Context Context { get; set; }

        public Section this[int idx]
        {
            get { return Sections[idx]; }
        }

        public void Add(Section section)
        {
            if (section == null)
                return;
            section.Parent = this;
            Sections.Add(section);
        }

        public IEnumerator<Section> GetEnumerator()
        {
            return Sections.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class StringElement : Element
    {
        public Color color = Color.Black;
        public bool bBold;
        public bool bUnder;
        public int nAlign;
        TextView _caption;
        TextView _value;

        public StringElement(string caption) : base(caption)
        {
        }

        public StringElement(string caption, string value) : base(caption)
        {
            Value = value;
        }

        public StringElement(string caption, Action clicked) : base(caption)
        {
            Click = clicked;
        }

        public string Value { get; set; }
        public int FontSize { get; set; }

        public override View GetView(Context context, View convertView, ViewGroup parent)
        {
            var row = convertView as LinearLayout;
            if (row == null || _caption == null || _caption.Parent != row)
            {
                row = new LinearLayout(context);
                row.Orientation = Orientation.Horizontal;
                _caption = new TextView(context);
                _value = new TextView(context);
                row.AddView(_caption);
                row.AddView(_value);
            }
            _caption.Text = Caption;
            _caption.SetTextColor(color);
            _caption.SetTypeface(null, bBold ? TypefaceStyle.Bold : TypefaceStyle.Normal);
            if (FontSize > 0)
                _caption.SetTextSize(Android.Util.ComplexUnitType.Dip, FontSize);
            _value.Text = Value;
            _value.Visibility = string.IsNullOrEmpty(Value) ? ViewStates.Gone : ViewStates.Visible;
            return row;
        }

        public override string Summary()
        {
            return Value;
        }
    }

    public class EntryElement : Element
    {
        protected EditText _entry;
        EditText _bound;
        string _value;

        public EntryElement(string caption, string value) : base(caption)
        {
            _value = value;
        }

        public EntryElement(string caption, string value, int layoutId) : base(caption)
        {
            _value = value;
            // LayoutId is stored, but GetView never uses it and builds its label and EditText row
            // in code. MonoDroid.Dialog inflates that layout for the row.
            LayoutId = layoutId;
        }

        public EntryElement(string caption, string hint, string value, bool password, bool singleLine) : base(caption)
        {
            Hint = hint;
            _value = value;
            Password = password;
        }

        public string Hint { get; set; }
        public bool Password { get; set; }
        public bool Numeric { get; set; }
        public bool EmailAddress { get; set; }

        public string Value
        {
            get
            {
                Bind();
                return _value;
            }
            set
            {
                _value = value;
                if (_entry != null && _entry.Text != value)
                    _entry.Text = value;
            }
        }

        // Keeps Value in step with whatever EditText the element currently shows.
        void Bind()
        {
            if (_entry == null || _entry == _bound)
                return;
            var entry = _entry;
            _bound = entry;
            entry.TextChanged += (s, e) =>
            {
                if (_entry == entry)
                    _value = entry.Text;
            };
        }

        public override View GetView(Context context, View convertView, ViewGroup parent)
        {
            var row = convertView as LinearLayout;
            if (row == null || _entry == null || _entry.Parent != row)
            {
                row = new LinearLayout(context);
                row.Orientation = Orientation.Horizontal;
                var label = new TextView(context);
                label.Text = Caption;
                row.AddView(label);
                _entry = new EditText(context);
                row.AddView(_entry);
            }
            _entry.Hint = Hint;
            _entry.InputType = Numeric ? InputTypes.ClassNumber : Password ? InputTypes.ClassText | InputTypes.TextVariationPassword
                : EmailAddress ? InputTypes.ClassText | InputTypes.TextVariationEmailAddress : InputTypes.ClassText;
            _entry.Text = Value;
            return row;
        }

        public override string Summary()
        {
            return Value;
        }
    }

    public class ImageElement : Element
    {
        Bitmap _image;

        public ImageElement(Bitmap image) : base("")
        {
            _image = image;
        }

        public int IndustryID { get; set; }

        public override View GetView(Context context, View convertView, ViewGroup parent)
        {
            var view = convertView as ImageView ?? new ImageView(context);
            view.SetImageBitmap(_image);
            return view;
        }
    }
}
