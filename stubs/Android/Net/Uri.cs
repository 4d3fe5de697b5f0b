// Stand-in for Mono.Android (Xamarin.Android): Android.Net.Uri (RFC 2396 style parsing, as android.net.Uri).
using System.Collections.Generic;
using Android.OS;

namespace Android.Net
{
    public class Uri : Java.Lang.Object, IParcelable
    {
        readonly string text;

        Uri(string text)
        {
            this.text = text;
            int colon = text.IndexOf(':');
            int stop = text.IndexOfAny(new[] { '/', '?', '#' });
            string rest = text;
            if (colon > 0 && (stop < 0 || colon < stop))
            {
                Scheme = text.Substring(0, colon);
                rest = text.Substring(colon + 1);
            }
            int hash = rest.IndexOf('#');
            if (hash >= 0)
            {
                Fragment = Decode(rest.Substring(hash + 1));
                rest = rest.Substring(0, hash);
            }
            SchemeSpecificPart = Decode(rest);
            if (Scheme != null && !rest.StartsWith("/"))
                return;
            int q = rest.IndexOf('?');
            if (q >= 0)
            {
                Query = Decode(rest.Substring(q + 1));
                EncodedQuery = rest.Substring(q + 1);
                rest = rest.Substring(0, q);
            }
            if (rest.StartsWith("//"))
            {
                int slash = rest.IndexOf('/', 2);
                Authority = Decode(slash < 0 ? rest.Substring(2) : rest.Substring(2, slash - 2));
                rest = slash < 0 ? "" : rest.Substring(slash);
            }
            Path = Decode(rest);
        }

        static string Decode(string s)
        {
            return System.Uri.UnescapeDataString(s);
        }

        public string Scheme { get; private set; }
        public string SchemeSpecificPart { get; private set; }
        public string Authority { get; private set; }
        public string Path { get; private set; }
        public string Query { get; private set; }
        public string EncodedQuery { get; private set; }
        public string Fragment { get; private set; }

        public IList<string> PathSegments
        {
            get { return Path == null ? new List<string>() : new List<string>(Path.Split(new[] { '/' }, System.StringSplitOptions.RemoveEmptyEntries)); }
        }

        public string LastPathSegment
        {
            get
            {
                var segments = PathSegments;
                return segments.Count == 0 ? null : segments[segments.Count - 1];
            }
        }

        public static Uri Parse(string uriString)
        {
            return new Uri(uriString);
        }

        public static Uri FromFile(Java.IO.File file)
        {
            return new Uri("file://" + System.Uri.EscapeUriString(System.IO.Path.GetFullPath(file.Path).Replace('\\', '/')));
        }

        public override string ToString()
        {
            return text;
        }

        public override bool Equals(object obj)
        {
            return obj is Uri u && u.text == text;
        }

        public override int GetHashCode()
        {
            return text.GetHashCode();
        }
    }
}
