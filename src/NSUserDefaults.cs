// The app's iOS-style preference store: key/value settings kept in a file of the app's Personal folder.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace belreria
{
    public class NSUserDefaults
    {
        static NSUserDefaults standard;
        static readonly object LOCK = new object();

        readonly string path;
        readonly Dictionary<string, string> values;

        NSUserDefaults(string path)
        {
            this.path = path;
            // A missing file, or a file holding JSON null, gives an empty store.
            values = File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) : null;
            values = values ?? new Dictionary<string, string>();
        }

        public static NSUserDefaults StandardUserDefaults
        {
            get
            {
                // The path is rebuilt on each access. If it differs from the cached instance's
                // path, a new instance is read from the file.
                string file = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "NSUserDefaults.json");
                lock (LOCK)
                {
                    if (standard == null || standard.path != file)
                        standard = new NSUserDefaults(file);
                    return standard;
                }
            }
        }

        public string StringForKey(string key)
        {
            lock (LOCK)
            {
                string value;
                return values.TryGetValue(key, out value) ? value : null;
            }
        }

        public int IntForKey(string key)
        {
            int n;
            // Missing or non-numeric values read as 0.
            return int.TryParse(StringForKey(key), out n) ? n : 0;
        }

        public bool BoolForKey(string key)
        {
            // Only the exact string "true" counts as true; anything else, or a missing key, is
            // false.
            return StringForKey(key) == "true";
        }

        public void SetString(string value, string key)
        {
            lock (LOCK)
            {
                // A null value removes the key instead of storing null.
                if (value == null)
                    values.Remove(key);
                else
                    values[key] = value;
                // Every change rewrites the whole file under the lock, so writes from concurrent
                // setters cannot interleave.
                File.WriteAllText(path, JsonConvert.SerializeObject(values, Formatting.Indented));
            }
        }

        public void SetInt(int value, string key)
        {
            SetString(value.ToString(), key);
        }

        public void SetBool(bool value, string key)
        {
            SetString(value ? "true" : "false", key);
        }

        public void RemoveObject(string key)
        {
            SetString(null, key);
        }
    }
}
