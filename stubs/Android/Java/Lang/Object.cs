// Stand-in for Mono.Android (Xamarin.Android): Java.Lang.Object, base of every bound Java type.
using System;
using Android.Runtime;

namespace Java.Lang
{
    public class Object : IJavaObject, IDisposable
    {
        public Object()
        {
        }

        public Object(IntPtr javaReference, JniHandleOwnership transfer)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        internal static Object Wrap(object value)
        {
            if (value == null || value is Object)
                return (Object)value;
            if (value is string s)
                return new String(s);
            if (value is int i)
                return new Integer(i);
            if (value is long l)
                return new Long(l);
            if (value is bool b)
                return new Boolean(b);
            return new Boxed(value);
        }

        public static implicit operator Object(int value) { return new Integer(value); }
    }

    sealed class Boxed : Object
    {
        internal readonly object Value;

        internal Boxed(object value)
        {
            Value = value;
        }

        public override string ToString()
        {
            if (Value is System.Collections.IEnumerable e && !(Value is string))
                return "[" + string.Join(", ", System.Linq.Enumerable.Cast<object>(e)) + "]";
            return Convert.ToString(Value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
