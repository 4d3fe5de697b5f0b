// Stand-in for Mono.Android (Xamarin.Android): builds view trees from the app's layout XML (used by LayoutInflater)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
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
            var view = Create(context, name, e);
            Apply(view, e, parent);
            if (view is ViewGroup g)
                AddChildren(context, e, g);
            return view;
        }

        static void AddChildren(Context context, XElement e, ViewGroup group)
        {
            foreach (var c in e.Elements())
                group.AddView(Build(context, c, group));
        }

        /// <summary>
        /// An unknown tag becomes a FrameLayout if it has child elements, otherwise a plain View,
        /// and every view gets an empty attribute set. Android's inflater instead throws
        /// InflateException for a class it cannot find, and it passes the tag's real attributes to
        /// the constructor.
        /// </summary>
        static View Create(Context context, string name, XElement e)
        {
            var type = Resolve(name);
            if (type == null)
                type = e.HasElements ? typeof(FrameLayout) : typeof(View);
            var attrs = new XmlAttributeSet();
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
                // "@android:string/ok" gives "Ok", the capitalized resource name, not the
                // framework's own string text as on Android.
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

        /// <summary>
        /// Unit suffixes are dropped, so "16dp" or "16sp" gives 16 pixels, unlike Android, which
        /// scales dp and sp by the display density.
        /// </summary>
        static float Dimension(string v)
        {
            string num = new string(v.TakeWhile(c => char.IsDigit(c) || c == '.' || c == '-').ToArray());
            float f;
            return float.TryParse(num, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0;
        }

        /// <summary>
        /// Only these four inputType names are recognized and any other name adds no flag, where
        /// Android maps every documented value.
        /// </summary>
        static InputTypes InputType(string v)
        {
            InputTypes t = InputTypes.Null;
            foreach (var part in v.Split('|'))
                switch (part)
                {
                    case "phone": t |= InputTypes.ClassPhone; break;
                    case "textPassword": t |= InputTypes.ClassText | InputTypes.TextVariationPassword; break;
                    case "textEmailAddress": t |= InputTypes.ClassText | InputTypes.TextVariationEmailAddress; break;
                    case "textPersonName": t |= InputTypes.ClassText | InputTypes.TextVariationPersonName; break;
                }
            return t;
        }

        /// <summary>
        /// Only id, visibility, contentDescription, layout size and weight, orientation, text, hint
        /// and inputType are read, while Android applies every attribute the view supports. A view
        /// inflated without a parent gets MarginLayoutParams here, whereas Android leaves its
        /// layout params unset.
        /// </summary>
        static void Apply(View view, XElement e, ViewGroup parent)
        {
            string v;
            if ((v = A(e, "id")) != null)
                view.Id = IdRef(v);
            if ((v = A(e, "visibility")) != null)
                view.Visibility = Visibility(v);
            if ((v = A(e, "contentDescription")) != null)
                view.ContentDescription = Text(v);
            var lp = parent == null ? new ViewGroup.MarginLayoutParams(Size(A(e, "layout_width")), Size(A(e, "layout_height")))
                : parent.CreateLayoutParams(Size(A(e, "layout_width")), Size(A(e, "layout_height")));
            if (lp is LinearLayout.LayoutParams ll)
                ll.Weight = Dimension(A(e, "layout_weight") ?? "0");
            view.LayoutParameters = lp;
            if (view is LinearLayout lin)
                lin.Orientation = A(e, "orientation") == "vertical" || view is TableLayout ? Android.Widget.Orientation.Vertical : Android.Widget.Orientation.Horizontal;
            if (view is TextView tv)
            {
                if ((v = A(e, "text")) != null)
                    tv.Text = Text(v);
                if ((v = A(e, "hint")) != null)
                    tv.Hint = Text(v);
                if ((v = A(e, "inputType")) != null)
                    tv.InputType = InputType(v);
            }
        }
    }

    internal class XmlAttributeSet : Java.Lang.Object, IAttributeSet
    {
    }
}

namespace Android.Util
{
    public interface IAttributeSet : Android.Runtime.IJavaObject
    {
    }
}
