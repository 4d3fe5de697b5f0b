// Stand-in for Mono.Android (Xamarin.Android): builds view trees from the app's layout XML (used by LayoutInflater)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Graphics;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Content.Res
{
    internal static class LayoutBuilder
    {
        const string AndroidNs = "http://schemas.android.com/apk/res/android";
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        public static View Inflate(Context context, int layoutId, ViewGroup root, bool attach)
        {
            string path = ResourceTable.LayoutPath(layoutId);
            if (path == null)
                throw new InflateException("Layout resource ID #0x" + layoutId.ToString("x") + " not found");
            var top = XDocument.Load(path).Root;
            if (top.Name.LocalName == "merge")
            {
                if (root == null || !attach)
                    throw new InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
                AddChildren(context, top, root);
                return root;
            }
            var view = Build(context, top, root);
            if (root != null && attach)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }

        static View Build(Context context, XElement e, ViewGroup parent)
        {
            string name = e.Name.LocalName;
            if (name == "include")
            {
                string layout = (string)e.Attribute("layout");
                int id = layout != null && layout.StartsWith("@layout/") ? ResourceTable.IdOf("layout", layout.Substring(8)) : 0;
                if (id != 0 && ResourceTable.LayoutPath(id) != null)
                {
                    var included = XDocument.Load(ResourceTable.LayoutPath(id)).Root;
                    View v;
                    if (included.Name.LocalName == "merge")
                    {
                        AddChildren(context, included, parent);
                        return null;
                    }
                    v = Build(context, included, parent);
                    var attrId = A(e, "id");
                    if (attrId != null)
                        v.Id = IdRef(attrId);
                    var vis = A(e, "visibility");
                    if (vis != null)
                        v.Visibility = Visibility(vis);
                    return v;
                }
            }
            if ((name == "view" || name == "fragment") && e.Attribute("class") != null)
                name = (string)e.Attribute("class");
            if (name == "fragment" && A(e, "name") != null)
                name = A(e, "name");
            var view = Create(context, name, e);
            Apply(view, e, parent);
            if (view is ViewGroup g)
                AddChildren(context, e, g);
            return view;
        }

        static void AddChildren(Context context, XElement e, ViewGroup group)
        {
            foreach (var c in e.Elements())
            {
                if (c.Name.LocalName == "requestFocus")
                    continue;
                var v = Build(context, c, group);
                if (v != null)
                    group.AddView(v);
            }
        }

        static View Create(Context context, string name, XElement e)
        {
            var type = Resolve(name);
            if (type == null)
                type = e.HasElements ? typeof(FrameLayout) : typeof(View);
            var attrs = new XmlAttributeSet(e);
            foreach (var args in new[] { new object[] { context, attrs }, new object[] { context } })
            {
                var ctor = type.GetConstructor(args.Select(a => a is Context ? typeof(Context) : typeof(IAttributeSet)).ToArray());
                if (ctor != null)
                    return (View)Invoke(ctor, args);
            }
            foreach (var ctor in type.GetConstructors().OrderBy(c => c.GetParameters().Length))
            {
                var ps = ctor.GetParameters();
                if (ps.Length == 0 || ps[0].ParameterType != typeof(Context))
                    continue;
                var args = ps.Select((p, i) => i == 0 ? context : p.ParameterType == typeof(IAttributeSet) ? attrs
                    : p.HasDefaultValue ? p.DefaultValue : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
                return (View)Invoke(ctor, args);
            }
            throw new InflateException("Binary XML: Error inflating class " + name);
        }

        static object Invoke(ConstructorInfo ctor, object[] args)
        {
            try
            {
                return ctor.Invoke(args);
            }
            catch (TargetInvocationException ex)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }

        static Type Resolve(string name)
        {
            lock (types)
            {
                Type t;
                if (types.TryGetValue(name, out t))
                    return t;
                var own = typeof(View).Assembly;
                if (!name.Contains('.'))
                {
                    foreach (var ns in new[] { "Android.Widget.", "Android.Views.", "Android.Webkit." })
                        if ((t = own.GetType(ns + name)) != null && !t.IsAbstract)
                            break;
                }
                else
                {
                    foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                    {
                        if (asm.IsDynamic)
                            continue;
                        t = asm.GetType(name, false, true);
                        if (t != null)
                            break;
                    }
                }
                if (t != null && (t.IsAbstract || !typeof(View).IsAssignableFrom(t)))
                    t = null;
                types[name] = t;
                return t;
            }
        }

        static string A(XElement e, string name)
        {
            var a = e.Attribute(XName.Get(name, AndroidNs)) ?? e.Attributes().FirstOrDefault(x => x.Name.LocalName == name && x.Name.NamespaceName == "");
            return a == null ? null : a.Value;
        }

        static int IdRef(string v)
        {
            if (v.StartsWith("@+id/"))
                return ResourceTable.IdOf("id", v.Substring(5));
            if (v.StartsWith("@id/"))
                return ResourceTable.IdOf("id", v.Substring(4));
            if (v.StartsWith("@android:id/"))
                return ResourceTable.IdOf("id", "android:" + v.Substring(12));
            return 0;
        }

        static string Text(string v)
        {
            if (v.StartsWith("@string/"))
                return ResourceTable.GetString(ResourceTable.IdOf("string", v.Substring(8)));
            if (v.StartsWith("@android:string/"))
            {
                string n = v.Substring(16);
                return n.Length == 0 ? n : char.ToUpperInvariant(n[0]) + n.Substring(1);
            }
            return v.Replace("\\n", "\n").Replace("\\'", "'").Replace("\\\"", "\"");
        }

        static ViewStates Visibility(string v)
        {
            return v == "gone" ? ViewStates.Gone : v == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
        }

        static int Size(string v)
        {
            if (v == null || v == "wrap_content")
                return ViewGroup.LayoutParams.WrapContent;
            if (v == "match_parent" || v == "fill_parent")
                return ViewGroup.LayoutParams.MatchParent;
            return (int)Dimension(v);
        }

        static float Dimension(string v)
        {
            string num = new string(v.TakeWhile(c => char.IsDigit(c) || c == '.' || c == '-').ToArray());
            float f;
            return float.TryParse(num, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0;
        }

        static GravityFlags Gravity(string v)
        {
            GravityFlags g = GravityFlags.NoGravity;
            foreach (var part in v.Split('|'))
            {
                GravityFlags one;
                if (Enum.TryParse(part.Replace("_", ""), true, out one))
                    g |= one;
            }
            return g;
        }

        static InputTypes InputType(string v)
        {
            InputTypes t = InputTypes.Null;
            foreach (var part in v.Split('|'))
                switch (part)
                {
                    case "text": t |= InputTypes.ClassText; break;
                    case "number": t |= InputTypes.ClassNumber; break;
                    case "numberDecimal": t |= InputTypes.ClassNumber | InputTypes.NumberFlagDecimal; break;
                    case "phone": t |= InputTypes.ClassPhone; break;
                    case "date": t |= InputTypes.ClassDatetime | InputTypes.DatetimeVariationDate; break;
                    case "textPassword": t |= InputTypes.ClassText | InputTypes.TextVariationPassword; break;
                    case "numberPassword": t |= InputTypes.ClassNumber | InputTypes.NumberVariationPassword; break;
                    case "textEmailAddress": t |= InputTypes.ClassText | InputTypes.TextVariationEmailAddress; break;
                    case "textMultiLine": t |= InputTypes.ClassText | InputTypes.TextFlagMultiLine; break;
                    case "textCapSentences": t |= InputTypes.ClassText | InputTypes.TextFlagCapSentences; break;
                    case "textPersonName": t |= InputTypes.ClassText | InputTypes.TextVariationPersonName; break;
                    case "textUri": t |= InputTypes.ClassText | InputTypes.TextVariationUri; break;
                }
            return t;
        }

        static void Apply(View view, XElement e, ViewGroup parent)
        {
            string v;
            if ((v = A(e, "id")) != null)
                view.Id = IdRef(v);
            if ((v = A(e, "visibility")) != null)
                view.Visibility = Visibility(v);
            if ((v = A(e, "enabled")) != null)
                view.Enabled = v != "false";
            if ((v = A(e, "clickable")) != null)
                view.Clickable = v == "true";
            if ((v = A(e, "focusable")) != null)
                view.Focusable = v == "true";
            if ((v = A(e, "contentDescription")) != null)
                view.ContentDescription = Text(v);
            if ((v = A(e, "tag")) != null)
                view.Tag = new Java.Lang.String(Text(v));
            if ((v = A(e, "background")) != null)
            {
                if (v.StartsWith("@drawable/") || v.StartsWith("@mipmap/"))
                    view.SetBackgroundResource(ResourceTable.IdOf(v.Substring(1, v.IndexOf('/') - 1), v.Substring(v.IndexOf('/') + 1)));
                else if (v.StartsWith("#") || v.StartsWith("@color/") || v.StartsWith("@android:color/"))
                    view.SetBackgroundColor(ResourceTable.ParseValueColor(v));
            }
            var lp = parent == null ? new ViewGroup.MarginLayoutParams(Size(A(e, "layout_width")), Size(A(e, "layout_height")))
                : parent.CreateLayoutParams(Size(A(e, "layout_width")), Size(A(e, "layout_height")));
            if (lp is ViewGroup.MarginLayoutParams m)
            {
                int all = (int)Dimension(A(e, "layout_margin") ?? "0");
                m.SetMargins((int)Dimension(A(e, "layout_marginLeft") ?? A(e, "layout_marginStart") ?? all.ToString()),
                    (int)Dimension(A(e, "layout_marginTop") ?? all.ToString()),
                    (int)Dimension(A(e, "layout_marginRight") ?? A(e, "layout_marginEnd") ?? all.ToString()),
                    (int)Dimension(A(e, "layout_marginBottom") ?? all.ToString()));
            }
            if (lp is LinearLayout.LayoutParams ll)
            {
                ll.Weight = Dimension(A(e, "layout_weight") ?? "0");
                if ((v = A(e, "layout_gravity")) != null)
                    ll.Gravity = Gravity(v);
            }
            view.LayoutParameters = lp;
            if ((v = A(e, "onClick")) != null && view.Context != null)
            {
                string method = v;
                view.Click += (s, a) => CallOnClick(view, method);
            }
            if (view is LinearLayout lin)
            {
                lin.Orientation = A(e, "orientation") == "vertical" || view is TableLayout ? Android.Widget.Orientation.Vertical : Android.Widget.Orientation.Horizontal;
                if ((v = A(e, "gravity")) != null)
                    lin.SetGravity(Gravity(v));
            }
            if (view is ImageView img && (v = A(e, "src")) != null && v.Contains('/') && v.StartsWith("@"))
                img.SetImageResource(ResourceTable.IdOf(v.Substring(1, v.IndexOf('/') - 1), v.Substring(v.IndexOf('/') + 1)));
            if (view is TextView tv)
            {
                if ((v = A(e, "text")) != null)
                    tv.Text = Text(v);
                if ((v = A(e, "hint")) != null)
                    tv.Hint = Text(v);
                if ((v = A(e, "textColor")) != null && (v.StartsWith("#") || v.StartsWith("@color/")))
                    tv.SetTextColor(ResourceTable.ParseValueColor(v));
                if ((v = A(e, "textSize")) != null)
                    tv.SetTextSize(v.EndsWith("sp") ? ComplexUnitType.Sp : v.EndsWith("px") ? ComplexUnitType.Px : v.EndsWith("pt") ? ComplexUnitType.Pt : ComplexUnitType.Dip, Dimension(v));
                if ((v = A(e, "textStyle")) != null)
                    tv.SetTypeface(null, v.Contains("bold") && v.Contains("italic") ? TypefaceStyle.BoldItalic : v.Contains("bold") ? TypefaceStyle.Bold : v.Contains("italic") ? TypefaceStyle.Italic : TypefaceStyle.Normal);
                if ((v = A(e, "gravity")) != null)
                    tv.Gravity = Gravity(v);
                if ((v = A(e, "inputType")) != null)
                    tv.InputType = InputType(v);
                if ((v = A(e, "lines")) != null)
                    tv.SetLines((int)Dimension(v));
                if ((v = A(e, "maxLines")) != null)
                    tv.SetMaxLines((int)Dimension(v));
                if (A(e, "singleLine") == "true")
                    tv.SetSingleLine(true);
            }
            if (view is CompoundButton cb && A(e, "checked") == "true")
                cb.Checked = true;
            if (view is ProgressBar pb)
            {
                pb.Indeterminate = A(e, "indeterminate") == "true";
                if ((v = A(e, "max")) != null)
                    pb.Max = (int)Dimension(v);
                if ((v = A(e, "progress")) != null)
                    pb.Progress = (int)Dimension(v);
            }
            if (view is ListView list && (v = A(e, "dividerHeight")) != null)
                list.DividerHeight = (int)Dimension(v);
        }

        static void CallOnClick(View view, string name)
        {
            var target = view.Context;
            foreach (var mi in target.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
            {
                var ps = mi.GetParameters();
                if (ps.Length != 1 || !ps[0].ParameterType.IsAssignableFrom(view.GetType()))
                    continue;
                bool match = mi.Name == name || mi.GetCustomAttributes(false).Any(a => a.GetType().Name == "ExportAttribute"
                    && (a.GetType().GetProperty("Name")?.GetValue(a) as string) == name);
                if (!match)
                    continue;
                try
                {
                    mi.Invoke(target, new object[] { view });
                }
                catch (TargetInvocationException ex)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                }
                return;
            }
            throw new InvalidOperationException("Could not find method " + name + "(View) in the activity class " + target.GetType().Name + " for onClick handler");
        }
    }

    internal class XmlAttributeSet : Java.Lang.Object, IAttributeSet
    {
        readonly XAttribute[] attrs;

        public XmlAttributeSet(XElement e)
        {
            attrs = e.Attributes().Where(a => !a.IsNamespaceDeclaration).ToArray();
        }

        public int AttributeCount { get { return attrs.Length; } }

        public string GetAttributeName(int index)
        {
            return attrs[index].Name.LocalName;
        }

        public string GetAttributeValue(int index)
        {
            return attrs[index].Value;
        }

        public string GetAttributeValue(string namespaceURI, string attribute)
        {
            var a = attrs.FirstOrDefault(x => x.Name.LocalName == attribute && (namespaceURI == null || x.Name.NamespaceName == namespaceURI));
            return a == null ? null : a.Value;
        }

        public bool GetAttributeBooleanValue(string namespaceURI, string attribute, bool defaultValue)
        {
            var v = GetAttributeValue(namespaceURI, attribute);
            return v == null ? defaultValue : v == "true";
        }

        public int GetAttributeIntValue(string namespaceURI, string attribute, int defaultValue)
        {
            int i;
            return int.TryParse(GetAttributeValue(namespaceURI, attribute), out i) ? i : defaultValue;
        }

        public int GetAttributeResourceValue(string namespaceURI, string attribute, int defaultValue)
        {
            var v = GetAttributeValue(namespaceURI, attribute);
            int slash = v == null ? -1 : v.IndexOf('/');
            if (slash < 0 || !v.StartsWith("@"))
                return defaultValue;
            int id = ResourceTable.IdOf(v.Substring(1, slash - 1).TrimStart('+'), v.Substring(slash + 1));
            return id == 0 ? defaultValue : id;
        }
    }
}

namespace Android.Util
{
    public interface IAttributeSet : Android.Runtime.IJavaObject
    {
        int AttributeCount { get; }
        string GetAttributeName(int index);
        string GetAttributeValue(int index);
        string GetAttributeValue(string namespaceURI, string attribute);
        bool GetAttributeBooleanValue(string namespaceURI, string attribute, bool defaultValue);
        int GetAttributeIntValue(string namespaceURI, string attribute, int defaultValue);
        int GetAttributeResourceValue(string namespaceURI, string attribute, int defaultValue);
    }
}
