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

    public class Binder : Java.Lang.Object, IBinder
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

        public bool IsEmpty
        {
            get { lock (map) return map.Count == 0; }
        }

        public int Size()
        {
            lock (map) return map.Count;
        }

        public bool ContainsKey(string key)
        {
            lock (map) return map.ContainsKey(key);
        }

        public ICollection<string> KeySet()
        {
            lock (map) return new List<string>(map.Keys);
        }

        public void Clear()
        {
            lock (map) map.Clear();
        }

        public void Remove(string key)
        {
            lock (map) map.Remove(key);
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
        public void PutLong(string key, long value) { Put(key, value); }
        public void PutBoolean(string key, bool value) { Put(key, value); }
        public void PutDouble(string key, double value) { Put(key, value); }
        public void PutStringArray(string key, string[] value) { Put(key, value); }
        public void PutCharSequence(string key, Java.Lang.ICharSequence value) { Put(key, value); }
        public void PutParcelable(string key, IParcelable value) { Put(key, value); }
        public void PutBundle(string key, Bundle value) { Put(key, value); }

        public string GetString(string key)
        {
            object value = GetValue(key);
            return value is Java.Lang.ICharSequence cs ? cs.ToString() : value as string;
        }

        public string GetString(string key, string defaultValue)
        {
            return GetString(key) ?? defaultValue;
        }

        public int GetInt(string key) { return Get(key, 0); }
        public int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public long GetLong(string key) { return Get(key, 0L); }
        public long GetLong(string key, long defaultValue) { return Get(key, defaultValue); }
        public bool GetBoolean(string key) { return Get(key, false); }
        public bool GetBoolean(string key, bool defaultValue) { return Get(key, defaultValue); }
        public double GetDouble(string key) { return Get(key, 0.0); }
        public string[] GetStringArray(string key) { return Get<string[]>(key, null); }
        public Java.Lang.ICharSequence GetCharSequence(string key) { return GetValue(key) as Java.Lang.ICharSequence ?? (GetValue(key) is string s ? new Java.Lang.String(s) : null); }
        public Java.Lang.Object GetParcelable(string key) { return GetValue(key) as Java.Lang.Object; }
        public Bundle GetBundle(string key) { return Get<Bundle>(key, null); }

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
