// Stand-in for Mono.Android (Xamarin.Android): Android.Graphics.Drawables
using System.IO;
using Android.Content.Res;

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
        public int ResourceId { get; set; }
        public Color? FilterColor { get; private set; }
        public PorterDuff.Mode FilterMode { get; private set; }
        public int Alpha { get; set; } = 255;
        public Rect Bounds { get; } = new Rect();
        public virtual int IntrinsicWidth { get { return -1; } }
        public virtual int IntrinsicHeight { get { return -1; } }

        public void SetColorFilter(Color color, PorterDuff.Mode mode)
        {
            FilterColor = color;
            FilterMode = mode;
        }

        public void ClearColorFilter()
        {
            FilterColor = null;
        }

        public void SetAlpha(int alpha)
        {
            Alpha = alpha;
        }

        public void SetBounds(int left, int top, int right, int bottom)
        {
            Bounds.Set(left, top, right, bottom);
        }

        public Drawable Mutate()
        {
            return this;
        }

        public virtual void Draw(Canvas canvas)
        {
        }

        public static Drawable CreateFromPath(string pathName)
        {
            var b = BitmapFactory.DecodeFile(pathName);
            return b == null ? null : new BitmapDrawable(b);
        }

        public static Drawable CreateFromStream(Stream stream, string srcName)
        {
            var b = BitmapFactory.DecodeStream(stream);
            return b == null ? null : new BitmapDrawable(b);
        }
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public BitmapDrawable(Resources res, Bitmap bitmap) : this(bitmap)
        {
        }

        public Bitmap Bitmap { get; private set; }
        public override int IntrinsicWidth { get { return Bitmap == null ? -1 : Bitmap.Width; } }
        public override int IntrinsicHeight { get { return Bitmap == null ? -1 : Bitmap.Height; } }
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable()
        {
        }

        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }

    public class GradientDrawable : Drawable
    {
        public Color Color { get; private set; }
        public float CornerRadius { get; private set; }

        public void SetColor(Color color)
        {
            Color = color;
        }

        public void SetCornerRadius(float radius)
        {
            CornerRadius = radius;
        }

        public void SetStroke(int width, Color color)
        {
        }
    }
}
