// Stand-in for Mono.Android (Xamarin.Android): Android.Text spans, Html, text-change events, input types
using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using Java.Lang;

namespace Android.Text
{
    [Flags]
    public enum SpanTypes
    {
        ExclusiveExclusive = 33
    }

    [Flags]
    public enum InputTypes
    {
        Null = 0,
        ClassText = 1,
        ClassNumber = 2,
        ClassPhone = 3,
        TextVariationEmailAddress = 32,
        TextVariationPersonName = 96,
        TextVariationPassword = 128
    }

    public interface ISpanned : ICharSequence
    {
    }

    public interface ISpannable : ISpanned
    {
        void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags);
    }

    public interface IEditable : ISpannable
    {
    }

    public class SpannableStringBuilder : Java.Lang.Object, IEditable
    {
        class Span
        {
            public Java.Lang.Object What;
            public int Start, End;
            public SpanTypes Flags;
        }

        readonly System.Text.StringBuilder text;
        readonly List<Span> spans = new List<Span>();

        public SpannableStringBuilder(string text)
        {
            this.text = new System.Text.StringBuilder(text ?? "");
        }

        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
        {
            // Out-of-range spans throw System.IndexOutOfRangeException here, where Android throws
            // Java.Lang.IndexOutOfBoundsException.
            if (start < 0 || end > text.Length || start > end)
                throw new IndexOutOfRangeException("setSpan (" + start + " ... " + end + ") ends beyond length " + text.Length);
            RemoveSpan(what);
            spans.Add(new Span { What = what, Start = start, End = end, Flags = flags });
        }

        public void RemoveSpan(Java.Lang.Object what)
        {
            spans.RemoveAll(s => s.What == what);
        }

        public int Length()
        {
            return text.Length;
        }

        public override string ToString()
        {
            return text.ToString();
        }
    }

    public static class Html
    {
        /// <summary>
        /// Tags are stripped down to plain text with line breaks, and no spans are set, so bold
        /// text, links and other formatting are lost, unlike Android, which keeps them as spans.
        /// For example, "&lt;b&gt;Hi&lt;/b&gt;&lt;br&gt;there" gives "Hi\nthere".
        /// </summary>
        public static ISpanned FromHtml(string source)
        {
            if (source == null)
                return new SpannableStringBuilder("");
            string s = Regex.Replace(source, @"\s+", " ");
            s = Regex.Replace(s, @"<(script|style)[^>]*>.*?</\1\s*>", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            s = Regex.Replace(s, @"<br\s*/?>", "\n", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"</?(p|div|h[1-6]|li|ul|ol|tr|table)(\s[^>]*)?>", "\n\n", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"<[^>]*>", "");
            s = WebUtility.HtmlDecode(s);
            s = Regex.Replace(s, @" *\n *", "\n");
            s = Regex.Replace(s, @"\n{3,}", "\n\n");
            return new SpannableStringBuilder(s.Trim('\n'));
        }
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text, int start, int before, int after)
        {
            Text = text;
            Start = start;
            BeforeCount = before;
            AfterCount = after;
        }

        public IEnumerable<char> Text { get; private set; }
        public int Start { get; private set; }
        public int BeforeCount { get; private set; }
        public int AfterCount { get; private set; }
    }

    public class AfterTextChangedEventArgs : EventArgs
    {
        public AfterTextChangedEventArgs(IEditable editable)
        {
            Editable = editable;
        }

        public IEditable Editable { get; private set; }
    }
}
