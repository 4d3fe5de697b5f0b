// Stand-in for Mono.Android (Xamarin.Android): Java.Lang.ICharSequence and Java.Lang.String.
using System;
using Android.Runtime;

namespace Java.Lang
{
    public interface ICharSequence : IJavaObject, IDisposable
    {
        char CharAt(int index);
        int Length();
        ICharSequence SubSequenceFormatted(int start, int end);
        string ToString();
    }

    public class String : Object, ICharSequence
    {
        readonly string value;

        public String()
            : this("")
        {
        }

        public String(string value)
        {
            this.value = value ?? "";
        }

        public char CharAt(int index)
        {
            return value[index];
        }

        public int Length()
        {
            return value.Length;
        }

        public ICharSequence SubSequenceFormatted(int start, int end)
        {
            return new String(value.Substring(start, end - start));
        }

        public override string ToString()
        {
            return value;
        }

        public override bool Equals(object obj)
        {
            return obj is String o && o.value == value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }
}
