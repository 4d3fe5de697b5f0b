// Stand-in for Mono.Android (Xamarin.Android): Android.Text spans, Html, text-change events, input types
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Java.Lang;

namespace Android.Text
{
    [Flags]
    public enum SpanTypes
    {
        InclusiveExclusive = 17,
        InclusiveInclusive = 18,
        ExclusiveExclusive = 33,
        ExclusiveInclusive = 34,
        MarkMark = 17,
        PointPoint = 34
    }

    [Flags]
    public enum InputTypes
    {
        Null = 0,
        ClassText = 1,
        ClassNumber = 2,
        ClassPhone = 3,
        ClassDatetime = 4,
        TextVariationUri = 16,
        NumberVariationPassword = 16,
        DatetimeVariationDate = 16,
        TextVariationEmailAddress = 32,
        TextVariationPersonName = 96,
        TextVariationPostalAddress = 112,
        TextVariationPassword = 128,
        TextVariationVisiblePassword = 144,
        NumberFlagSigned = 4096,
        TextFlagCapCharacters = 4096,
        NumberFlagDecimal = 8192,
        TextFlagCapWords = 8192,
        TextFlagCapSentences = 16384,
        TextFlagMultiLine = 131072,
        TextFlagNoSuggestions = 524288
    }

    public interface ISpanned : ICharSequence
    {
        int GetSpanStart(Java.Lang.Object tag);
        int GetSpanEnd(Java.Lang.Object tag);
        SpanTypes GetSpanFlags(Java.Lang.Object tag);
        Java.Lang.Object[] GetSpans(int start, int end, Type type);
    }

    public interface ISpannable : ISpanned
    {
        void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags);
        void RemoveSpan(Java.Lang.Object what);
    }

    public interface IEditable : ISpannable
    {
        void Clear();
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

        public SpannableStringBuilder() : this("")
        {
        }

        public SpannableStringBuilder(string text)
        {
            this.text = new System.Text.StringBuilder(text ?? "");
        }

        public SpannableStringBuilder(ICharSequence text) : this(text == null ? "" : text.ToString())
        {
            if (text is ISpanned s)
                foreach (var o in s.GetSpans(0, s.Length(), null))
                    SetSpan(o, s.GetSpanStart(o), s.GetSpanEnd(o), s.GetSpanFlags(o));
        }

        public SpannableStringBuilder Append(string s)
        {
            text.Append(s);
            return this;
        }

        public SpannableStringBuilder Append(ICharSequence s)
        {
            int at = text.Length;
            text.Append(s == null ? "null" : s.ToString());
            if (s is ISpanned sp)
                foreach (var o in sp.GetSpans(0, sp.Length(), null))
                    SetSpan(o, at + sp.GetSpanStart(o), at + sp.GetSpanEnd(o), sp.GetSpanFlags(o));
            return this;
        }

        public void Clear()
        {
            text.Clear();
            spans.Clear();
        }

        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
        {
            if (start < 0 || end > text.Length || start > end)
                throw new IndexOutOfRangeException("setSpan (" + start + " ... " + end + ") ends beyond length " + text.Length);
            RemoveSpan(what);
            spans.Add(new Span { What = what, Start = start, End = end, Flags = flags });
        }

        public void RemoveSpan(Java.Lang.Object what)
        {
            spans.RemoveAll(s => s.What == what);
        }

        Span Find(Java.Lang.Object tag)
        {
            return spans.FirstOrDefault(s => s.What == tag);
        }

        public int GetSpanStart(Java.Lang.Object tag) { var s = Find(tag); return s == null ? -1 : s.Start; }
        public int GetSpanEnd(Java.Lang.Object tag) { var s = Find(tag); return s == null ? -1 : s.End; }
        public SpanTypes GetSpanFlags(Java.Lang.Object tag) { var s = Find(tag); return s == null ? 0 : s.Flags; }

        public Java.Lang.Object[] GetSpans(int start, int end, Type type)
        {
            return spans.Where(s => s.Start <= end && s.End >= start && (type == null || type.IsInstanceOfType(s.What)))
                .Select(s => s.What).ToArray();
        }

        public char CharAt(int index)
        {
            return text[index];
        }

        public int Length()
        {
            return text.Length;
        }

        public ICharSequence SubSequenceFormatted(int start, int end)
        {
            return new SpannableStringBuilder(text.ToString(start, end - start));
        }

        public override string ToString()
        {
            return text.ToString();
        }
    }

    public class SpannableString : SpannableStringBuilder
    {
        public SpannableString(string source) : base(source)
        {
        }

        public SpannableString(ICharSequence source) : base(source)
        {
        }
    }

    public static class Html
    {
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
