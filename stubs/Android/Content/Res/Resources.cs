// Stand-in for Mono.Android (Xamarin.Android): Android.Content.Res (Resources, AssetManager, Configuration) over ResourceTable.
using System;
using System.IO;
using Android.Graphics.Drawables;
using Android.Util;

namespace Android.Content.Res
{
    public enum Orientation
    {
        Portrait = 1,
        Landscape = 2
    }

    public class Configuration : Java.Lang.Object
    {
        public Orientation Orientation { get; set; } = Orientation.Portrait;
    }

    public class AssetManager : Java.Lang.Object
    {
        internal AssetManager()
        {
        }

        /// <summary>
        /// Assets are plain files in an Assets folder under AppContext.BaseDirectory, not entries
        /// packed into an APK.
        /// </summary>
        public Stream Open(string fileName)
        {
            return File.OpenRead(Path.Combine(AppContext.BaseDirectory, "Assets", fileName));
        }
    }

    public class Resources : Java.Lang.Object
    {
        readonly DisplayMetrics metrics = new DisplayMetrics();

        internal Resources()
        {
        }

        public DisplayMetrics DisplayMetrics
        {
            get { return metrics; }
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
