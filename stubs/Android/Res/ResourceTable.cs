// Stand-in for Mono.Android (Xamarin.Android): the app's resource table (ids from the generated Resource class, files from Resources/)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Android.Content.Res
{
    public static class ResourceTable
    {
        static readonly object gate = new object();
        static readonly Dictionary<int, KeyValuePair<string, string>> byId = new Dictionary<int, KeyValuePair<string, string>>();
        static readonly Dictionary<string, int> byName = new Dictionary<string, int>();
        static readonly Dictionary<string, string> strings = new Dictionary<string, string>();
        static readonly Dictionary<string, string> colors = new Dictionary<string, string>();
        static bool loaded;

        public static string ResDir { get; private set; }

        public static void Load(Type resourceClass, string resDir)
        {
            lock (gate)
            {
                loaded = true;
                ResDir = resDir;
                byId.Clear();
                byName.Clear();
                strings.Clear();
                colors.Clear();
                if (resourceClass != null)
                    foreach (var nested in resourceClass.GetNestedTypes())
                    {
                        string type = nested.Name.ToLowerInvariant();
                        foreach (var f in nested.GetFields(BindingFlags.Public | BindingFlags.Static))
                            if (f.FieldType == typeof(int))
                            {
                                int id = (int)f.GetValue(null);
                                byId[id] = new KeyValuePair<string, string>(type, f.Name);
                                byName[type + "/" + f.Name] = id;
                            }
                    }
                string values = resDir == null ? null : System.IO.Path.Combine(resDir, "values");
                if (values != null && Directory.Exists(values))
                    foreach (var file in Directory.GetFiles(values, "*.xml"))
                        foreach (var e in XDocument.Load(file).Root.Elements())
                        {
                            string name = (string)e.Attribute("name");
                            if (name == null)
                                continue;
                            if (e.Name.LocalName == "string")
                                strings[name] = Unescape(e.Value);
                            else if (e.Name.LocalName == "color")
                                colors[name] = e.Value.Trim();
                        }
            }
        }

        /// <summary>
        /// Ids come from whichever loaded type named Resource has the most fields in its Layout
        /// class, and values are read from a Resources folder beside the app, unlike Android, which
        /// reads the resources compiled into the package.
        /// </summary>
        static void EnsureLoaded()
        {
            if (loaded)
                return;
            lock (gate)
            {
                if (loaded)
                    return;
                Type found = null;
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (asm == typeof(ResourceTable).Assembly || asm.IsDynamic)
                        continue;
                    Type[] types;
                    try
                    {
                        types = asm.GetTypes();
                    }
                    catch (ReflectionTypeLoadException ex)
                    {
                        types = ex.Types.Where(t => t != null).ToArray();
                    }
                    foreach (var t in types)
                        if (t.Name == "Resource" && t.GetNestedType("Layout") != null
                            && (found == null || t.GetNestedType("Layout").GetFields().Length > found.GetNestedType("Layout").GetFields().Length))
                            found = t;
                }
                Load(found, System.IO.Path.Combine(AppContext.BaseDirectory, "Resources"));
            }
        }

        static string Unescape(string s)
        {
            s = s.Trim();
            if (s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"')
                s = s.Substring(1, s.Length - 2);
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 'n' ? '\n' : c == 't' ? '\t' : c);
                }
                else
                    sb.Append(s[i]);
            }
            return sb.ToString();
        }

        public static string NameOf(int id)
        {
            EnsureLoaded();
            KeyValuePair<string, string> e;
            if (byId.TryGetValue(id, out e))
                return e.Value;
            foreach (var f in typeof(Android.Resource.Id).GetFields())
                if (f.IsLiteral && (int)f.GetValue(null) == id)
                    return "android:" + f.Name.ToLowerInvariant();
            return null;
        }

        public static string TypeOf(int id)
        {
            EnsureLoaded();
            KeyValuePair<string, string> e;
            return byId.TryGetValue(id, out e) ? e.Key : null;
        }

        public static int IdOf(string type, string name)
        {
            EnsureLoaded();
            int id;
            if (name.StartsWith("android:"))
            {
                var f = type == "id" ? typeof(Android.Resource.Id).GetField(name.Substring(8), BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase) : null;
                return f == null ? 0 : (int)f.GetValue(null);
            }
            return byName.TryGetValue(type + "/" + name, out id) ? id : 0;
        }

        public static string GetString(int id)
        {
            EnsureLoaded();
            string s = Android.Resource.String.Text(id);
            if (s != null)
                return s;
            string name = TypeOf(id) == "string" ? NameOf(id) : null;
            if (name == null || !strings.TryGetValue(name, out s))
                throw new Java.Lang.RuntimeException("String resource ID #0x" + id.ToString("x"));
            return s;
        }

        public static Color GetColor(int id)
        {
            EnsureLoaded();
            string name = TypeOf(id) == "color" ? NameOf(id) : null;
            string v;
            if (name == null || !colors.TryGetValue(name, out v))
                throw new Java.Lang.RuntimeException("Color resource ID #0x" + id.ToString("x"));
            return ParseValueColor(v);
        }

        internal static Color ParseValueColor(string v)
        {
            if (v.StartsWith("@color/"))
                return GetColor(IdOf("color", v.Substring(7)));
            if (v.StartsWith("@android:color/"))
                return Color.ParseColor(v.Substring(15).Replace("_", ""));
            if (v.Length == 4 || v.Length == 5)
                v = "#" + string.Concat(v.Substring(1).Select(c => new string(c, 2)));
            return Color.ParseColor(v);
        }

        public static string LayoutPath(int layoutId)
        {
            return FilePath(layoutId, "layout", ".xml");
        }

        public static string DrawablePath(int id)
        {
            return FilePath(id, TypeOf(id) ?? "drawable", null);
        }

        static string FilePath(int id, string type, string ext)
        {
            EnsureLoaded();
            string name = TypeOf(id) == type ? NameOf(id) : null;
            if (name == null || ResDir == null || !Directory.Exists(ResDir))
                return null;
            // The unqualified folder is searched first, and qualified folders such as
            // drawable-hdpi follow in the order the file system lists them. Nothing is matched
            // against the device configuration, as Android does.
            var dirs = Directory.GetDirectories(ResDir)
                .Where(d => { var n = System.IO.Path.GetFileName(d); return n == type || n.StartsWith(type + "-"); })
                .OrderBy(d => System.IO.Path.GetFileName(d) == type ? 0 : 1);
            foreach (var d in dirs)
                foreach (var f in Directory.GetFiles(d))
                    if (string.Equals(System.IO.Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase)
                        && (ext == null || f.EndsWith(ext, StringComparison.OrdinalIgnoreCase)))
                        return f;
            return null;
        }

        public static Drawable GetDrawable(int id)
        {
            EnsureLoaded();
            Drawable d;
            if (TypeOf(id) == "color")
                d = new ColorDrawable(GetColor(id));
            else
            {
                string path = DrawablePath(id);
                if (path == null)
                    throw new Java.Lang.RuntimeException("Drawable resource ID #0x" + id.ToString("x"));
                // Any XML drawable becomes an empty GradientDrawable without the file being read,
                // unlike Android, which parses shapes, selectors and other drawable XML.
                if (path.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
                    d = new GradientDrawable();
                else
                    d = new BitmapDrawable(BitmapFactory.DecodeFile(path));
            }
            d.ResourceId = id;
            return d;
        }
    }
}
