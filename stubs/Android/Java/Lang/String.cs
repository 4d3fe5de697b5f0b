// Stand-in for Mono.Android (Xamarin.Android): Java.Lang.ICharSequence and Java.Lang.String.
using System;
using Android.Runtime;

namespace Java.Lang
{
    public interface ICharSequence : IJavaObject, IDisposable
    {
        int Length();
        string ToString();
    }

    public class String : Object, ICharSequence
    {
        readonly string value;

        public String(string value)
        {
            this.value = value ?? "";
        }

        public int Length()
        {
            return value.Length;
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
