// Stand-in for Mono.Android (Xamarin.Android): Java.IO.File over the host file system.
using System.IO;

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        readonly string path;

        public File(string pathname)
        {
            path = pathname;
        }

        public File(string parent, string child)
        {
            path = parent == null ? child : System.IO.Path.Combine(parent, child);
        }

        public File(File parent, string child)
            : this(parent == null ? null : parent.path, child)
        {
        }

        public string Path
        {
            get { return path; }
        }

        public string AbsolutePath
        {
            get { return System.IO.Path.GetFullPath(path); }
        }

        public bool Exists()
        {
            return System.IO.File.Exists(path) || Directory.Exists(path);
        }

        public bool Mkdirs()
        {
            if (Exists())
                return false;
            Directory.CreateDirectory(path);
            return true;
        }

        public override string ToString()
        {
            return path;
        }
    }
}
