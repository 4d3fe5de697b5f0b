// The app's own MonoDroid.Dialog elements that the first commit uses but does not hold.
using System;
using System.IO;
using Android.App;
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

    /// <summary>
    /// Caption and chosen value; a tap offers Items in a list dialog and runs ValueSelected after
    /// a choice.
    /// </summary>
    public class PickerElement : StringElement
    {
        public Action ValueSelected;

        public PickerElement(string caption, string value, string[] items, bool b)
            : base(caption, value)
        {
            Items = items;
            Click = Pick;
        }

        public string[] Items { get; set; }

        private void Pick()
        {
            var items = Items ?? new string[0];
            var alert = new AlertDialog.Builder(GetContext());
            alert.SetTitle(Caption);
            alert.SetItems(items, (s, e) =>
            {
                Value = items[e.Which];
                if (ValueSelected != null)
                    ValueSelected();
                var activity = GetContext() as DialogActivity;
                if (activity != null)
                    activity.ReloadData();
            });
            alert.Show();
        }
    }

    /// <summary>
    /// Industry row: title with its entry counts as value; a tap runs the given action.
    /// </summary>
    public class SelectionElement : StringElement
    {
        public SelectionElement(string caption, string value, Action tapped, int industryId)
            : base(caption, value)
        {
            Click = tapped;
            IndustryID = industryId;
        }

        public int IndustryID { get; set; }
    }

    /// <summary>
    /// Brochure row: shows the title; Value holds the contact body read by the tap action.
    /// </summary>
    public class BrochureElement : Element
    {
        public BrochureElement(string caption, string value, Action tapped)
            : base(caption)
        {
            Value = value;
            Click = tapped;
        }

        public string Value { get; set; }
    }

    /// <summary>
    /// One uploaded document by name; a tap opens the local copy when there is one.
    /// </summary>
    public class MyDocumentElement : StringElement
    {
        private readonly string path;
        private readonly Context ctx;

        public MyDocumentElement(int size, string name, int id, string path, Context ctx)
            : base(name)
        {
            this.path = path;
            this.ctx = ctx;
            Click = Open;
        }

        private void Open()
        {
            if (!File.Exists(path))
                return;
            var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("file://" + path));
            ctx.StartActivity(intent);
        }
    }
}
