// Stand-in for Mono.Android (Xamarin.Android): Android.Content.Res (Resources, AssetManager, Configuration) over ResourceTable.
using System;
using System.IO;
using Android.Graphics.Drawables;
using Android.Util;

namespace Android.Content.Res
{
    public enum Orientation
    {
        Undefined = 0,
        Portrait = 1,
        Landscape = 2,
        Square = 3
    }

    public class Configuration : Java.Lang.Object
    {
        public Orientation Orientation { get; set; } = Orientation.Portrait;
        public float FontScale { get; set; } = 1f;
    }

    public class AssetManager : Java.Lang.Object
    {
        internal AssetManager()
        {
        }

        public Stream Open(string fileName)
        {
            return File.OpenRead(Path.Combine(AppContext.BaseDirectory, "Assets", fileName));
        }

        public string[] List(string path)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Assets", path);
            if (!Directory.Exists(dir))
                return new string[0];
            return Array.ConvertAll(Directory.GetFileSystemEntries(dir), Path.GetFileName);
        }
    }

    public class Resources : Java.Lang.Object
    {
        readonly DisplayMetrics metrics = new DisplayMetrics();
        readonly Configuration configuration = new Configuration();

        internal Resources()
        {
        }

        public DisplayMetrics DisplayMetrics
        {
            get { return metrics; }
        }

        public Configuration Configuration
        {
            get { return configuration; }
        }

        public string GetString(int id)
        {
            string text = Android.Resource.String.Text(id);
            return text ?? ResourceTable.GetString(id);
        }

        public Drawable GetDrawable(int id)
        {
            return ResourceTable.GetDrawable(id);
        }
    }
}
