// Stand-in for Mono.Android (Xamarin.Android): Java.Lang.Object, base of every bound Java type.
using System;
using System.Threading;
using Android.Runtime;

namespace Java.Lang
{
    public class Object : IJavaObject, IDisposable
    {
        static long lastHandle;
        IntPtr handle;

        public Object()
        {
            handle = new IntPtr(Interlocked.Increment(ref lastHandle));
        }

        public Object(IntPtr javaReference, JniHandleOwnership transfer)
        {
            handle = javaReference != IntPtr.Zero ? javaReference : new IntPtr(Interlocked.Increment(ref lastHandle));
        }

        public IntPtr Handle
        {
            get { return handle; }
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

        internal static object Unwrap(Object value)
        {
            if (value is String s)
                return s.ToString();
            if (value is Integer i)
                return i.IntValue();
            if (value is Long l)
                return l.LongValue();
            if (value is Boolean b)
                return b.BooleanValue();
            if (value is Boxed x)
                return x.Value;
            return value;
        }

        public static implicit operator Object(int value) { return new Integer(value); }
        public static implicit operator Object(long value) { return new Long(value); }
        public static implicit operator Object(bool value) { return new Boolean(value); }
        public static implicit operator Object(double value) { return new Boxed(value); }
        public static implicit operator Object(string value) { return value == null ? null : new String(value); }

        public static explicit operator int(Object value) { return Convert.ToInt32(Unwrap(value)); }
        public static explicit operator long(Object value) { return Convert.ToInt64(Unwrap(value)); }
        public static explicit operator bool(Object value) { return Convert.ToBoolean(Unwrap(value)); }
        public static explicit operator double(Object value) { return Convert.ToDouble(Unwrap(value)); }
        public static explicit operator string(Object value) { return value == null ? null : value.ToString(); }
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
