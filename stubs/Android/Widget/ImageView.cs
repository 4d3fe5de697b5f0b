// Stand-in for Mono.Android (Xamarin.Android): Android.Widget.ImageView, ImageButton, ProgressBar, VideoView
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public ImageView(Context context, IAttributeSet attrs) : this(context)
        {
        }

        public Drawable Drawable { get; private set; }
        public int ImageResource { get; private set; }
        public Android.Net.Uri ImageUri { get; private set; }
        public Color? FilterColor { get; private set; }
        public PorterDuff.Mode FilterMode { get; private set; }

        public void SetImageResource(int resId)
        {
            Drawable = resId == 0 ? null : Android.Content.Res.ResourceTable.GetDrawable(resId);
            ImageResource = resId;
            ImageUri = null;
        }

        public void SetImageBitmap(Bitmap bm)
        {
            SetImageDrawable(bm == null ? null : new BitmapDrawable(bm));
        }

        public void SetImageDrawable(Drawable drawable)
        {
            Drawable = drawable;
            ImageResource = 0;
            ImageUri = null;
        }

        public void SetImageURI(Android.Net.Uri uri)
        {
            // The image is not loaded, so Drawable becomes null; Android decodes the image at the
            // URI into the drawable.
            Drawable = null;
            ImageResource = 0;
            ImageUri = uri;
        }

        public void SetColorFilter(Color color, PorterDuff.Mode mode)
        {
            FilterColor = color;
            FilterMode = mode;
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context)
        {
            Clickable = true;
            Focusable = true;
        }

        public ImageButton(Context context, IAttributeSet attrs) : this(context)
        {
        }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context)
        {
            Max = 100;
        }
        public int Max { get; set; }
    }

    public class VideoView : View
    {
        public VideoView(Context context) : base(context)
        {
        }

        public VideoView(Context context, IAttributeSet attrs) : this(context)
        {
        }

        public Android.Net.Uri VideoUri { get; private set; }
        public bool IsPlaying { get; private set; }

        public void SetVideoURI(Android.Net.Uri uri)
        {
            VideoUri = uri;
        }

        public void Start()
        {
            IsPlaying = VideoUri != null;
        }
    }
}
