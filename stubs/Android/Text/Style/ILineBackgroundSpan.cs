// Stand-in for Mono.Android (Xamarin.Android): Android.Text.Style
using Android.Graphics;
using Java.Lang;

namespace Android.Text.Style
{
    public interface ILineBackgroundSpan : Android.Runtime.IJavaObject
    {
        void DrawBackground(Canvas c, Paint p, int left, int right, int top, int baseline, int bottom, ICharSequence text, int start, int end, int lnum);
    }
}
