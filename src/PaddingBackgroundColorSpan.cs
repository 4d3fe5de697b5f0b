/*
 * Draws a solid padded background behind each line of spanned text, sized to the measured width of
 * that line's characters rather than to the full line box.
 */
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using Android.App;
using System;

using Android.OS;
using Android.Views;

using belreria;
using Android.Widget;
using Android.Graphics.Drawables.Shapes;


namespace belreria
{
    public class PaddingBackgroundColorSpan :
        Java.Lang.Object, ILineBackgroundSpan
    {
        Android.Graphics.Color mBackgroundColor;
        int mPadding;
        /// <summary>
        /// A single Rect is reused for every DrawBackground call and reset each time with Set.
        /// </summary>
        Rect mBgRect;

        public PaddingBackgroundColorSpan(
            Android.Graphics.Color backgroundColor, int padding)
        {
            mBackgroundColor = backgroundColor;
            mPadding = padding;
            mBgRect = new Rect();
        }

        public new void Dispose()
        {
        }

        public void DrawBackground(
            Canvas c, Paint p, int left, int right,
            int top, int baseline, int bottom,
            Java.Lang.ICharSequence text, int start, int end,
            int lnum)
        {
            int width = (int)System.Math.Round(p.MeasureText(
                text, start, end));
            Android.Graphics.Color paintColor = p.Color;
            // For example, with padding 10, the first line gets a rect from (left-10, top-5) to
            // (left+width+10, bottom+5). Later lines start at top+5, exactly where the previous
            // line's rect ended, so adjacent backgrounds meet without overlapping.
            mBgRect.Set(left - mPadding,
                    top - (lnum == 0 ? mPadding / 2 : -(mPadding / 2)),
                    left + width + mPadding,
                    bottom + mPadding / 2);
            p.Color = mBackgroundColor;
            c.DrawRect(mBgRect, p);
            // The caller's Paint colour is restored, so the background colour does not carry over
            // into later drawing with the same Paint.
            p.Color = paintColor;
        }
    }
}
