// Stand-in for Mono.Android (Xamarin.Android): ISharedPreferences kept as Android's XML file in DataDir/shared_prefs.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using Android.App;
using Android.Runtime;

namespace Android.Content
{
    public interface ISharedPreferences : IJavaObject
    {
        ISharedPreferencesEditor Edit();
        string GetString(string key, string defValue);
    }

    public interface ISharedPreferencesEditor : IJavaObject
    {
        bool Commit();
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor Remove(string key);
    }

    sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        static readonly Dictionary<string, SharedPreferences> open = new Dictionary<string, SharedPreferences>();

        readonly string file;
        readonly Dictionary<string, object> map = new Dictionary<string, object>();

        SharedPreferences(string file)
        {
            this.file = file;
            if (!File.Exists(file))
                return;
            foreach (var e in XDocument.Load(file).Root.Elements())
            {
                string name = (string)e.Attribute("name");
                string value = (string)e.Attribute("value");
                switch (e.Name.LocalName)
                {
                    case "string": map[name] = e.Value; break;
                    case "int": map[name] = int.Parse(value, CultureInfo.InvariantCulture); break;
                    case "long": map[name] = long.Parse(value, CultureInfo.InvariantCulture); break;
                    case "float": map[name] = float.Parse(value, CultureInfo.InvariantCulture); break;
                    // Only these five scalar tags are read. Android also stores string sets as set
                    // elements, which this stub skips on load and so drops from the file at the
                    // next Commit.
                    case "boolean": map[name] = value == "true"; break;
                }
            }
        }

        internal static SharedPreferences Get(string name)
        {
            string file = Path.Combine(DeviceHost.DataDir, "shared_prefs", name + ".xml");
            lock (open)
            {
                SharedPreferences prefs;
                if (!open.TryGetValue(file, out prefs))
                    open[file] = prefs = new SharedPreferences(file);
                return prefs;
            }
        }

        internal static void Reset()
        {
            lock (open)
                open.Clear();
        }

        T Read<T>(string key, T defValue)
        {
            object value;
            // A stored value of another type gives defValue here, while Android's getters throw
            // ClassCastException when the key holds a value of another type.
            lock (map) return map.TryGetValue(key, out value) && value is T t ? t : defValue;
        }
        public string GetString(string key, string defValue) { return Read(key, defValue); }

        public ISharedPreferencesEditor Edit()
        {
            return new Editor(this);
        }

        void Write()
        {
            var root = new XElement("map");
            foreach (var kv in map)
            {
                var name = new XAttribute("name", kv.Key);
                if (kv.Value is string s)
                    root.Add(new XElement("string", name, s));
                else
                {
                    string tag = kv.Value is int ? "int" : kv.Value is long ? "long" : kv.Value is float ? "float" : "boolean";
                    string value = kv.Value is bool b ? (b ? "true" : "false") : System.Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                    root.Add(new XElement(tag, name, new XAttribute("value", value)));
                }
            }
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            new XDocument(new XDeclaration("1.0", "utf-8", "yes"), root).Save(file);
        }

        sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            readonly SharedPreferences prefs;
            readonly Dictionary<string, object> changes = new Dictionary<string, object>();
            readonly object removed = new object();
            bool clear;

            internal Editor(SharedPreferences prefs)
            {
                this.prefs = prefs;
            }

            ISharedPreferencesEditor Put(string key, object value)
            {
                lock (changes) changes[key] = value ?? removed;
                return this;
            }
            public ISharedPreferencesEditor PutString(string key, string value) { return Put(key, value); }
            public ISharedPreferencesEditor Remove(string key) { return Put(key, removed); }

            public bool Commit()
            {
                lock (prefs.map)
                {
                    if (clear)
                        prefs.map.Clear();
                    lock (changes)
                    {
                        foreach (var kv in changes)
                        {
                            if (kv.Value == removed)
                                prefs.map.Remove(kv.Key);
                            else
                                prefs.map[kv.Key] = kv.Value;
                        }
                        changes.Clear();
                    }
                    clear = false;
                    // A failed save throws out of Commit here, while Android's commit returns
                    // false when the write to disk fails.
                    prefs.Write();
                }
                return true;
            }
        }
    }
}
