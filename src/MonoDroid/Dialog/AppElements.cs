// More of the app's own MonoDroid.Dialog elements, beside those in Elements.cs.
using System;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace MonoDroid.Dialog
{
    /// <summary>
    /// Check box row; Do runs after each change of Value.
    /// </summary>
    public class TickElement : Element
    {
        private CheckBox _check;
        private LinearLayout _row;

        public TickElement(string caption, bool value)
            : base(caption)
        {
            Value = value;
        }

        public bool Value { get; set; }
        public Action Do { get; set; }

        public override View GetView(Context context, View convertView, ViewGroup parent)
        {
            if (convertView == null || convertView != _row)
            {
                _row = new LinearLayout(context);
                _check = new CheckBox(context);
                _check.CheckedChange += (s, e) =>
                {
                    if (Value == e.IsChecked)
                        return;
                    Value = e.IsChecked;
                    if (Do != null)
                        Do();
                };
                _row.AddView(_check);
            }
            _check.Text = Caption;
            _check.Checked = Value;
            return _row;
        }

        public override void Selected()
        {
            if (_check != null)
            {
                _check.Checked = !Value;
                return;
            }
            Value = !Value;
            if (Do != null)
                Do();
        }
    }

    // Reached only by CallBackInfo (home layouts 3 and 33) and ExtraGeneral (agency 3108 and Vacancies.bExtra).
    public class PickerElement : StringElement
    {
        public Action ValueSelected;

        public PickerElement(string caption, string value, string[] items, bool b)
            : base(caption, value)
        {
        }

        public string[] Items { get; set; }
    }

    // Reached only by IndustrySelection, which home layouts 1, 3 and 33 open.
    public class SelectionElement : StringElement
    {
        public SelectionElement(string caption, string value, Action tapped, int industryId)
            : base(caption, value)
        {
        }

        public int IndustryID { get; set; }
    }

    // Reached only by Brochures (agency 3098, menu Select).
    public class BrochureElement : Element
    {
        public BrochureElement(string caption, string value, Action tapped)
            : base(caption)
        {
        }

        public string Value { get; set; }
    }

    // Reached only by MyDocuments, which home layouts 1, 3, 12 and 33 and the menu of agencies 3023/3061/3079 open.
    public class MyDocumentElement : StringElement
    {
        public MyDocumentElement(int size, string name, int id, string path, Context ctx)
            : base(name)
        {
        }
    }
}
