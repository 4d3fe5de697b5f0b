// Stand-in for Mono.Android (Xamarin.Android): Android.Widget.TextView, EditText, Button, CompoundButton, CheckBox
using System;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Util;
using Android.Views;
using Java.Lang;

namespace Android.Widget
{
    public class TextView : View
    {
        public enum BufferType
        {
            Normal
        }

        string text = "";

        public TextView(Context context) : base(context)
        {
            TextSize = 14f;
            CurrentTextColor = Color.Black.ToArgb();
        }

        public TextView(Context context, IAttributeSet attrs) : this(context)
        {
        }

        public event EventHandler<TextChangedEventArgs> BeforeTextChanged;
        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;

        public string Text
        {
            get { return text; }
            set { SetText(value, BufferType.Normal); }
        }

        public string Hint { get; set; }
        public float TextSize { get; set; }
        public int CurrentTextColor { get; private set; }
        public Typeface Typeface { get; set; }
        public InputTypes InputType { get; set; }
        public int Lines { get; private set; }
        public int FixedHeight { get; private set; }

        public void SetText(int resid)
        {
            SetText(Android.Content.Res.ResourceTable.GetString(resid), BufferType.Normal);
        }

        public void SetText(string text, BufferType type)
        {
            Change(text ?? "");
        }

        public void SetText(ICharSequence text, BufferType type)
        {
            Change(text == null ? "" : text.ToString());
        }

        void Change(string value)
        {
            string old = text;
            var before = BeforeTextChanged;
            if (before != null)
                before(this, new TextChangedEventArgs(old, 0, old.Length, value.Length));
            text = value;
            var changed = TextChanged;
            if (changed != null)
                changed(this, new TextChangedEventArgs(value, 0, old.Length, value.Length));
            var after = AfterTextChanged;
            if (after != null)
                after(this, new AfterTextChangedEventArgs(new SpannableStringBuilder(value)));
        }

        public void SetTextColor(Color color)
        {
            CurrentTextColor = color.ToArgb();
        }

        public void SetTextSize(ComplexUnitType unit, float size)
        {
            // The unit is ignored, so TextSize keeps the raw number; Android converts it by the
            // unit and TextSize then gives pixels.
            TextSize = size;
        }

        public void SetTypeface(Typeface tf, TypefaceStyle style)
        {
            Typeface = Typeface.Create(tf, style);
        }

        public void SetLines(int lines)
        {
            Lines = lines;
        }

        public void SetHeight(int pixels)
        {
            FixedHeight = pixels;
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
            Focusable = true;
            FocusableInTouchMode = true;
            Clickable = true;
        }

        public EditText(Context context, IAttributeSet attrs) : this(context)
        {
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
            Clickable = true;
            Focusable = true;
        }

        public Button(Context context, IAttributeSet attrs) : this(context)
        {
        }
    }

    public abstract class CompoundButton : Button
    {
        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked)
            {
                IsChecked = isChecked;
            }

            public bool IsChecked { get; private set; }
        }

        bool isChecked;

        protected CompoundButton(Context context) : base(context)
        {
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public bool Checked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value)
                    return;
                isChecked = value;
                var h = CheckedChange;
                if (h != null)
                    h(this, new CheckedChangeEventArgs(value));
            }
        }

        public void Toggle()
        {
            Checked = !Checked;
        }

        public override bool PerformClick()
        {
            Toggle();
            // Always true here; Android returns whether a click listener ran.
            return base.PerformClick() || true;
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context)
        {
        }
    }
}
