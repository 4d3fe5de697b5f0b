/*
 * Defines list-row elements for a MonoDroid.Dialog form and the attributes that mark fields for
 * such forms. Each element's GetView either builds a new Android row or reuses the convertView the
 * list passes back, and it finds the row's child views by position, so later lookups depend on the
 * order in which children are added. A recycled row holds the element it is bound to in its Tag,
 * and click and text handlers read that Tag when the event fires. The image elements decode asset
 * bitmaps through the shared Vacancies.options object, and a click on a myTick row writes
 * Vacancies.documenttype. The attribute classes only hold the values passed to them.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Android.Animation;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using belreria;

namespace MonoDroid.Dialog
{
    /// <summary>
    /// A row with a title, a level image on the left and a tick image on the right. Clicking the
    /// row stores nType in Vacancies.documenttype and then runs the caller's action.
    /// </summary>
    public class myTick : Element
    {
        private const int dimx = 48;
        private const int dimy = 44;
        /// <summary>
        /// The row's type. It picks the level image in GetView and is copied to
        /// Vacancies.documenttype on click.
        /// </summary>
        private int nType;
        private const int roundPx = 12;
        private TextView _textView;
        private ImageView _imageView;
        private ImageView _imageView2;

        /// <summary>
        /// The click handler reads nType when it runs, not when it is built, so changing value
        /// after construction also changes what a later click stores.
        /// </summary>
        public int value
        {
            get { return nType; }
            set {
                nType = value;
            }
        }

        private string strTitle = "";
        /// <summary>
        /// The row's click handler, kept in a field so that GetView can remove exactly this
        /// delegate from a row when the row is recycled.
        /// </summary>
        private EventHandler act2;

        /// <summary>
        /// ct is not used here, because the row is built later in GetView. The handler sets
        /// Vacancies.documenttype before act runs, so act can read the type of the row that was
        /// tapped.
        /// </summary>
        public myTick(string strX, Action act, int i, Context ct)
            : base("")
        {
            nType = i;
            strTitle = strX;
            act2 = (a, b) =>
            {
                Vacancies.documenttype = nType;
                act();
            };
        }

        public override View GetView(Context context, View convertView, ViewGroup parent)
        {
            // The casts below rely on a recycled row having been built by this method, with its
            // children in the order level image, title, tick.
            var relLayout1 = convertView as RelativeLayout;
            bool bNew = false;

            if (relLayout1 == null)
            {
                // bNew records that the three children still need adding. They are added once, at
                // the end, so a recycled row does not gain a second set of views.
                bNew = true;
                relLayout1 = new RelativeLayout(context);
                _imageView = new ImageView(context);
                _textView = new TextView(context);
                _imageView2 = new ImageView(context);
            }
            else
            {
                _imageView = (ImageView)relLayout1.GetChildAt(0);
                _textView = (TextView)relLayout1.GetChildAt(1);
                _imageView2 = (ImageView)relLayout1.GetChildAt(2);

                // Removing the handler of the element the row was last bound to (its Tag) before
                // adding this element's own leaves one click handler, the one of the element the
                // row shows now.
                var old = relLayout1.Tag as myTick;
                if (old != null)
                    relLayout1.Click -= old.act2;
            }

            relLayout1.Click += act2;
            // Storing this element lets the next element that receives the row find this handler
            // and remove it.
            relLayout1.Tag = this;

            // Padding and background are set on every bind, so a recycled row looks the same as a
            // new one.
            relLayout1.SetPadding(0, 4, 0, 4);
            relLayout1.SetBackgroundColor(Color.LightGray);

            // The left image gets a level picture only when Vacancies.nAgency equals 3156. A value
            // outside 0 to 6 sets nothing, so the image keeps the background it already had.
            if (Vacancies.nAgency == 3156)
            {
                int n = this.value;
                switch (n)
                {
                    case 0:
                        _imageView.SetBackgroundResource(Resource.Drawable.level0);
                        break;
                    case 1:
                        _imageView.SetBackgroundResource(Resource.Drawable.level1);
                        break;
                    case 2:
                        _imageView.SetBackgroundResource(Resource.Drawable.level2);
                        break;
                    case 3:
                        _imageView.SetBackgroundResource(Resource.Drawable.level3);
                        break;
                    case 4:
                        _imageView.SetBackgroundResource(Resource.Drawable.level4);
                        break;
                    case 5:
                        _imageView.SetBackgroundResource(Resource.Drawable.level5);
                        break;
                    case 6:
                        _imageView.SetBackgroundResource(Resource.Drawable.level6);
                        break;
                }
            }

            // The tick image is set on every bind, whatever the agency or value.
            _imageView2.SetBackgroundResource(Resource.Drawable.Tick);

            // set _textView output
            _textView.Text = this.strTitle;
            // The title is drawn at 10 dip, bold and black, on the light gray background set
            // above.
            _textView.SetTextSize(Android.Util.ComplexUnitType.Dip, 10);
            _textView.SetTypeface(null, TypefaceStyle.Bold);
            _textView.SetTextColor(Color.Black);

            if (bNew)
            {
                // The views are added in this order so that GetChildAt(0), (1) and (2) find the
                // level image, title and tick on reuse. The image and the title are both aligned
                // to the parent's left, so the title's left margin of 90 is the only thing keeping
                // it clear of the image.
                var param2 = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
                param2.SetMargins(5, 2, 5, 2);
                param2.AddRule(LayoutRules.AlignParentLeft);
                relLayout1.AddView(_imageView, param2);

                
                var param = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.WrapContent);
                param.SetMargins(90, 2, 5, 2);
                param.AddRule(LayoutRules.AlignParentLeft);
                relLayout1.AddView(_textView, param);

                var param3 = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
                param3.SetMargins(5, 5, 5, 5);
                param3.AddRule(LayoutRules.AlignParentRight);
                relLayout1.AddView(_imageView2, param3);
            }

            return relLayout1;
        }
    }

    /// <summary>
    /// A row with two tappable images, one at each side. Each image runs its own action and records
    /// which side was tapped in bclicked.
    /// </summary>
    public class DoubleImageButtonElement : Element
    {
        private const int dimx = 48;
        private const int dimy = 44;
        private const int roundPx = 12;
        /// <summary>
        /// Set to 1 after the left image is tapped and to 2 after the right one. It stays 0 until
        /// either image is tapped.
        /// </summary>
        public int bclicked;

        private Action act1;
        private Action act2;
        private Bitmap _image;
        private Bitmap _image2;
        private ImageView _imageView;
        private ImageView _imageView2;

        /// <summary>
        /// Setting the bitmap also shows it at once in the image view this element last created or
        /// found, if GetView has run.
        /// </summary>
        public Bitmap Value
        {
            get { return _image; }
            set
            {
                _image = value;
                if (_imageView != null)
                    _imageView.SetImageBitmap(_image);
            }
        }

        public Bitmap Value2
        {
            get { return _image2; }
            set
            {
                _image2 = value;
                if (_imageView2 != null)
                    _imageView2.SetImageBitmap(_image2);
            }
        }

        /// <summary>
        /// strX and strY are asset paths, and opening a path that does not exist throws from the
        /// constructor. The options object is shared through Vacancies, so InSampleSize is set to 1
        /// each time, which decodes both images at full size.
        /// </summary>
        public DoubleImageButtonElement(string strX, Action act, string strY, Action act2,Context ct) : base("") 
        {
            if (Vacancies.options == null) Vacancies.options = new BitmapFactory.Options();
            Vacancies.options.InSampleSize = 1;
            Stream image = ct.Assets.Open(strX);
            Bitmap bmp = BitmapFactory.DecodeStream(image, null, Vacancies.options);
            image.Close();

            _image = bmp;
            Stream image2 = ct.Assets.Open(strY);
            Bitmap bmp2 = BitmapFactory.DecodeStream(image2, null, Vacancies.options);
            image2.Close();
            _image2 = bmp2;
            act1 = act;
            this.act2 = act2;
        }

        /// <summary>
        /// Both decoded bitmaps are released only on an explicit dispose, and then the base class
        /// releases its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _image.Dispose();
                _image2.Dispose();
            }
            base.Dispose(disposing);
        }

        public override View GetView(Context context, View convertView, ViewGroup parent)
        {
            var img = _image;

            var relLayout1 = convertView as RelativeLayout;
            if (relLayout1 == null)
            {
                relLayout1 = new RelativeLayout(context);
                _imageView = new ImageView(context);
                // The click handlers are attached only here, when the views are first created, so
                // each image view has exactly one handler.
                _imageView.Clickable = true;
                // Click handlers are wired only when the views are first created. A recycled
                // layout keeps them, and they act on the element it is bound to now (its Tag).
                _imageView.Click += (a, b) =>
                    {
                        var el = (DoubleImageButtonElement)relLayout1.Tag;
                        el.bclicked = 1;
                        if (el.act1 != null)
                            el.act1();
                    };
                _imageView2 = new ImageView(context);
                _imageView2.Clickable = true;
                
                _imageView2.Click += (a, b) =>
                {
                    var el = (DoubleImageButtonElement)relLayout1.Tag;
                    el.bclicked = 2;
                    if (el.act2 != null)
                        el.act2();
                };
            }
            else
            {
                _imageView = (ImageView)relLayout1.GetChildAt(0);
                _imageView2 = (ImageView)relLayout1.GetChildAt(1);
            }
            // The Tag is set on every bind, so the handlers attached by the element that first
            // built the row act on the element shown now.
            relLayout1.Tag = this;

            _imageView.SetImageBitmap(img);
            _imageView2.SetImageBitmap(this._image2);

            RelativeLayout.LayoutParams param = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
            param.SetMargins(5, 2, 5, 2);
            param.AddRule(LayoutRules.AlignParentLeft);
            // Both image views are taken out of the layout they sit in, which on reuse is this
            // same layout. They are added back left first, then right, so GetChildAt(0) and (1)
            // keep finding them, and the new layout rules replace the old ones.
            if (_imageView.Parent != null && _imageView.Parent is ViewGroup)
            {
                ((ViewGroup)_imageView.Parent).RemoveView(_imageView);
            }
            if (_imageView2.Parent != null && _imageView2.Parent is ViewGroup)
                ((ViewGroup)_imageView2.Parent).RemoveView(_imageView2);
            relLayout1.AddView(_imageView, param);

            RelativeLayout.LayoutParams param2 = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
            param2.SetMargins(5, 2, 5, 2);
            param2.AddRule(LayoutRules.AlignParentRight);
            relLayout1.AddView(_imageView2, param2);

            return relLayout1;
        }
    }

    /// <summary>
    /// A row showing one asset image. With an empty Caption the image is shown alone, centred on
    /// the tint colour; otherwise the caption is placed at the right edge. A tap runs the action
    /// given to the constructor through the base Click.
    /// </summary>
    public class ImageButtonElement : Element
    {
        private const int dimx = 48;
        private const int dimy = 44;
        private const int roundPx = 12;
        private Bitmap _image;
        private TextView _textView;
        private ImageView _imageView;

        public Bitmap Value
        {
            get { return _image; }
            set
            {
                _image = value;
                if (_imageView != null)
                    _imageView.SetImageBitmap(_image);
            }
        }

        /// <summary>
        /// Loads strX from the app's assets at full size through the shared options. The caption
        /// starts empty, so GetView shows the image-only layout until Caption is set.
        /// </summary>
        public ImageButtonElement(string strX, Action act, Context ct)
            : base("")
        {
            if (Vacancies.options == null) Vacancies.options = new BitmapFactory.Options();
            Vacancies.options.InSampleSize = 1;
            Stream image = ct.Assets.Open(strX);
            Bitmap bmp = BitmapFactory.DecodeStream(image, null, Vacancies.options);
            image.Close();
            _image = bmp;
            Click = act;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _image.Dispose();
            }
            base.Dispose(disposing);
        }

        public override View GetView(Context context, View convertView, ViewGroup parent)
        {
            var img = _image;

            // The layout is chosen again on each call, so changing Caption switches the form of
            // the row the next time it is drawn.
            if (string.IsNullOrEmpty(Caption))
            {
                var relLayout1 = convertView as RelativeLayout;
                if (relLayout1 == null)
                {
                    relLayout1 = new RelativeLayout(context);
                    _imageView = new ImageView(context);
                }
                else
                {
                    _imageView = (ImageView)relLayout1.GetChildAt(0);
                }

                _imageView.SetImageBitmap(img);
                RelativeLayout.LayoutParams param = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
                param.SetMargins(5, 5, 5, 5);
                param.AddRule(LayoutRules.CenterHorizontal);
                param.AddRule(LayoutRules.CenterVertical);

                // Removing the image from its old parent, which on reuse is this layout, and
                // adding it back keeps it as child 0 and applies the centring rules.
                if (_imageView.Parent != null && _imageView.Parent is ViewGroup)
                    ((ViewGroup)_imageView.Parent).RemoveView(_imageView);
                relLayout1.AddView(_imageView, param);

                // The tint background is set only in the image-only form.
                relLayout1.SetBackgroundColor(Vacancies.TintColor);
                
                return relLayout1;
            }
            else
            {

                var relLayout1 = convertView as RelativeLayout;
                if (relLayout1 == null)
                {
                    relLayout1 = new RelativeLayout(context);
                    _textView = new TextView(context);
                    _imageView = new ImageView(context);
                }
                else
                {
                    _imageView = (ImageView)relLayout1.GetChildAt(0);
                    _textView = (TextView)relLayout1.GetChildAt(1);
                }

                _textView.Text = Caption;
                _textView.SetTextColor(Color.Black);
                _textView.SetTextSize(ComplexUnitType.Dip, 16);
                _imageView.SetImageBitmap(img);
                RelativeLayout.LayoutParams param = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
                param.SetMargins(5, 2, 5, 2);
                param.AddRule(LayoutRules.AlignLeft);

                RelativeLayout.LayoutParams param2 = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
                param2.SetMargins(5, 2, 5, 2);
                param2.AddRule(LayoutRules.AlignParentRight);
                param2.AddRule(LayoutRules.CenterVertical);

                // Both views are taken out of the image's old parent before being added back, so
                // the image stays child 0 and the caption child 1 for the next reuse.
                if (_imageView.Parent != null && _imageView.Parent is ViewGroup)
                {
                    var oldParent = (ViewGroup)_imageView.Parent;
                    oldParent.RemoveView(_imageView);
                    oldParent.RemoveView(_textView);
                }
                relLayout1.AddView(_imageView, param);
                relLayout1.AddView(_textView, param2);

                return relLayout1;
            }
        }
    }


    /// <summary>
    /// A text entry several lines tall, with an optional cap on its length and its own font size.
    /// </summary>
    public class MultilineElement : EntryElement
    {
        /// <summary>
        /// Lines sets the number of visible lines and is 3 unless changed. MaxLength caps the text,
        /// and FontSize is applied in dip.
        /// </summary>
        public int Lines { get; set; }
        public int MaxLength { get; set; }
        public int FontSize = 16;

        public MultilineElement(string caption, string value) : base(caption, value, 16)
        {
            Lines = 3;
        }

        public override View GetView(Context context, View convertView, ViewGroup parent)
        {
            // LoadMultilineElementLayout returns the row and hands back its edit box through
            // _entry. If it gives no box, the row is returned with none of the settings below.
            var v = DroidResources.LoadMultilineElementLayout(context, convertView, parent, LayoutId, out _entry);

            if (_entry != null)
            {
                _entry.SetLines(Lines);
                _entry.SetTextSize(Android.Util.ComplexUnitType.Dip, FontSize);
                // Text and hint are set again on every bind, so a reused box shows this element's
                // value, with the caption as its placeholder.
                _entry.Text = Value;
                _entry.Hint = Caption;
                // A MaxLength of zero or less means no limit. Longer text is cut to its first
                // MaxLength characters, so with MaxLength 200, pasting 250 characters keeps 200.
                // Setting Text raises TextChanged again, but the length then equals MaxLength, so
                // the cut stops there. The box gets one handler, the first time an element binds
                // it; it cuts to the MaxLength of the element the box is bound to now (its Tag).
                if (!(_entry.Tag is MultilineElement))
                _entry.TextChanged += (sender, e) =>
                {
                    var el = (MultilineElement)((View)sender).Tag;
                    if (el.MaxLength > 0 && el._entry.Text.Length > el.MaxLength)
                        el._entry.Text = el._entry.Text.Substring(0, el.MaxLength);
                };
                _entry.Tag = this;
            }

            return v;
        }

    }

    /// <summary>
    /// A row that shows a progress bar built by DroidResources. The caption is kept by the base
    /// element.
    /// </summary>
    public class ProgressBarElement : Element
    {
        public ProgressBarElement(string caption)
            : base(caption)
        {
        }

        public override View GetView(Context context, View convertView, ViewGroup parent)
        {
            ProgressBar view;
            // All of the layout work, including any reuse of convertView, is left to
            // DroidResources.
            return DroidResources.LoadProgressBarLayout(context, convertView, parent, out view);
        }
    }



    /// <summary>
    /// A string row meant to sit in a section whose parent RootElement has a RadioGroup as its
    /// _group.
    /// </summary>
    public class RadioElement : StringElement
    {
        public string Group;
        /// <summary>
        /// Internal, so only code in this assembly can set it.
        /// </summary>
        internal int RadioIdx;

        public RadioElement(string caption, string group)
            : base(caption)
        {
            Group = group;
        }

        public RadioElement(string caption)
            : base(caption)
        {
        }

        public override View GetView(Context context, View convertView, ViewGroup parent)
        {
            // The element two levels up is cast to RootElement, and the cast throws if it is some
            // other type. If its _group is null or is not a RadioGroup, no row is drawn and an
            // exception is thrown instead.
            if (!(((RootElement)Parent.Parent)._group is RadioGroup))
                throw new Exception("The RootElement's Group is null or is not a RadioGroup");

            return base.GetView(context, convertView, parent);
        }

        /// <summary>
        /// The caption itself serves as the summary text.
        /// </summary>
        public override string Summary()
        {
            return Caption;
        }
    }

    /// <summary>
    /// A string row that stores an index and flags for the caller and runs clicked when tapped. Its
    /// drawing is left entirely to StringElement.
    /// </summary>
    public class RadioElement3 : StringElement
    {
        public string Group;
        public int nIdx;
        public bool bOn;
        public bool bUnderline;

        /// <summary>
        /// nIndex is stored as given, and clicked becomes the base Click action.
        /// </summary>
        public RadioElement3(string caption, int nIndex, Action clicked)
            : base(caption)
        {
            nIdx = nIndex;
            Click = clicked;
        }

        public override View GetView(Context context, View convertView, ViewGroup parent)
        {
            return base.GetView(context, convertView, parent);
        }

        public override string Summary()
        {
            return Caption;
        }
    }

    /// <summary>
    /// A string row with an on flag and a group name for the caller. It runs clicked when tapped,
    /// and StringElement draws it.
    /// </summary>
    public class PickElement : StringElement
    {
        public string Group;
        public bool bOn;

        public PickElement(string caption, Action clicked)
            : base(caption)
        {
            Click = clicked;
        }

        public override View GetView(Context context, View convertView, ViewGroup parent)
        {
            return base.GetView(context, convertView, parent);
        }

        public override string Summary()
        {
            return Caption;
        }
    }

}

namespace MonoDroid.Dialog
{
    /// <summary>
    /// This attribute can be applied to Date, DateTime and String fields on a class to pick through an Entry
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property, Inherited = false)]
    public class EntryAttribute : System.Attribute
    {
        /// <summary>
        /// The placeholder text for the entry. The parameterless constructor leaves it null.
        /// </summary>
        public string Placeholder;

        public EntryAttribute()
            : this(null)
        {
        }

        public EntryAttribute(string placeholder)
        {
            this.Placeholder = placeholder;
        }
    }

    /// <summary>
    /// This attribute can be applied to Date, DateTime fields on a class to pick a date through a DateElement
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property, Inherited = false)]
    public class DateAttribute : System.Attribute
    {
        public DateAttribute()
        {
        }
    }

    /// <summary>
    /// This attribute can be applied to Date, DateTime fields on a class to pick a time through a TimeElement
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property, Inherited = false)]
    public class TimeAttribute : System.Attribute
    {
        public TimeAttribute()
        {
        }
    }

    /// <summary>
    /// This attribute can be applied to bool fields on a class to pick booleans with the CheckboxElement
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property, Inherited = false)]
    public class CheckboxAttribute : System.Attribute
    {
        public CheckboxAttribute()
        {
        }
    }
    /// <summary>
    /// This attribute can be applied to String fields on a class to pick through a multiline EntryElement
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property, Inherited = false)]
    public class MultilineAttribute : System.Attribute
    {
        public MultilineAttribute()
        {
        }
    }

    /// <summary>
    /// This attribute can be applied to String fields on a class to pick HTML snippets through the HtmlElement
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property, Inherited = false)]
    public class HtmlAttribute : System.Attribute
    {
        public HtmlAttribute()
        {
        }
    }

    /// <summary>
    /// This attribute can be applied to fields that you want to skip from being visible
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property, Inherited = false)]
    public class SkipAttribute : System.Attribute
    {
        public SkipAttribute()
        {
        }
    }

    /// <summary>
    /// This attribute can be applied to anything that will return a string to show
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property, Inherited = false)]
    public class StringAttribute : System.Attribute
    {
        public StringAttribute()
        {
        }
    }

    /// <summary>
    /// This attribute can be applied to String fields on a class to pick through a password EntryElement
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property, Inherited = false)]
    public class PasswordAttribute : EntryAttribute
    {
        /// <summary>
        /// Because it derives from EntryAttribute, a password field also matches any check for
        /// EntryAttribute and carries the same Placeholder.
        /// </summary>
        public PasswordAttribute(string placeholder)
            : base(placeholder)
        {
        }
    }

    /// <summary>
    /// Alignment is held as an object, so any value can be passed, and nothing here checks its
    /// type.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property, Inherited = false)]
    public class AlignmentAttribute : System.Attribute
    {
        public object Alignment;

        public AlignmentAttribute(object alignment)
        {
            this.Alignment = alignment;
        }
    }

    /// <summary>
    /// This attribute can be applied to fields that return an int that represents the selected index in a RadioGroup.
    /// The value pointed by the Target should be of type RadioGroup.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property, Inherited = false)]
    public class RadioSelectionAttribute : System.Attribute
    {
        /// <summary>
        /// The name of the member that holds the RadioGroup, stored as a string exactly as given.
        /// </summary>
        public string Target;

        public RadioSelectionAttribute(string target)
        {
            this.Target = target;
        }
    }

    /// <summary>
    /// attaches a tap event to the element
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property, Inherited = false)]
    public class OnTapAttribute : System.Attribute
    {
        /// <summary>
        /// The name of the method to run on tap, stored as a string.
        /// </summary>
        public string Method;

        public OnTapAttribute(string method)
        {
            Method = method;
        }
    }

    /// <summary>
    /// Defines an element's caption
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property, Inherited = false)]
    public class CaptionAttribute : System.Attribute
    {
        public string Caption;

        public CaptionAttribute(string caption)
        {
            Caption = caption;
        }
    }

    /// <summary>
    /// Defines a new section
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property, Inherited = false)]
    public class SectionAttribute : System.Attribute
    {
        /// <summary>
        /// Caption and Footer stay null unless a constructor sets them. The parameterless form
        /// marks a section with neither.
        /// </summary>
        public string Caption;
        public string Footer;

        public SectionAttribute()
        {
        }

        public SectionAttribute(string caption)
        {
            Caption = caption;
        }

        public SectionAttribute(string caption,string footer)
        {
            Caption = caption;
            Footer = footer;
        }
    }

    /// <summary>
    /// It has no AttributeUsage, so the language defaults apply: it may be placed on any target,
    /// once per member, and it is inherited. Low and High are stored as given, and ShowCaption
    /// stays false unless it is set as a named argument.
    /// </summary>
    public class RangeAttribute : System.Attribute
    {
        public int High;
        public int Low;
        public bool ShowCaption;

        public RangeAttribute(int low, int high)
        {
            Low = low;
            High = high;
        }
    }
}
