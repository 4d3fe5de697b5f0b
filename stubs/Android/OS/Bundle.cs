// Stand-in for Mono.Android (Xamarin.Android): Android.OS.Bundle, a key/value store.
using System.Collections.Generic;
using Android.Runtime;

namespace Android.OS
{
    public interface IParcelable : IJavaObject
    {
    }

    public interface IBinder : IJavaObject
    {
    }

    public sealed class Bundle : Java.Lang.Object, IParcelable
    {
        readonly Dictionary<string, object> map = new Dictionary<string, object>();

        public Bundle()
        {
        }

        public Bundle(Bundle b)
        {
            if (b != null)
                PutAll(b);
        }

        public ICollection<string> KeySet()
        {
            // A copy here; Android's keySet returns a live view of the bundle's keys.
            lock (map) return new List<string>(map.Keys);
        }

        public void PutAll(Bundle bundle)
        {
            foreach (var key in bundle.KeySet())
                Put(key, bundle.GetValue(key));
        }

        internal void Put(string key, object value)
        {
            lock (map) map[key] = value;
        }

        internal object GetValue(string key)
        {
            object value;
            lock (map) return map.TryGetValue(key, out value) ? value : null;
        }

        T Get<T>(string key, T defaultValue)
        {
            object value = GetValue(key);
            return value is T t ? t : defaultValue;
        }

        public Java.Lang.Object Get(string key)
        {
            return Java.Lang.Object.Wrap(GetValue(key));
        }

        public void PutString(string key, string value) { Put(key, value); }
        public void PutInt(string key, int value) { Put(key, value); }

        public string GetString(string key)
        {
            object value = GetValue(key);
            return value is Java.Lang.ICharSequence cs ? cs.ToString() : value as string;
        }

        public int GetInt(string key) { return Get(key, 0); }
        public bool GetBoolean(string key) { return Get(key, false); }

        public override string ToString()
        {
            lock (map)
            {
                var parts = new List<string>();
                foreach (var kv in map)
                    parts.Add(kv.Key + "=" + Java.Lang.Object.Wrap(kv.Value));
                return "Bundle[{" + string.Join(", ", parts) + "}]";
            }
        }
    }
}
