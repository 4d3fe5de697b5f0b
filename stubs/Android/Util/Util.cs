// Stand-in for Mono.Android (Xamarin.Android): Android.Util (Log, DisplayMetrics, ComplexUnitType, TypedValue).
using System;

namespace Android.Util
{
    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2,
        Pt = 3,
        In = 4,
        Mm = 5
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; } = 2f;
        public int DensityDpi { get; set; } = 320;
        public float ScaledDensity { get; set; } = 2f;
        public int WidthPixels { get; set; } = 720;
        public int HeightPixels { get; set; } = 1280;
        public float Xdpi { get; set; } = 320f;
        public float Ydpi { get; set; } = 320f;
    }

    public static class TypedValue
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
        {
            switch (unit)
            {
                case ComplexUnitType.Dip: return value * metrics.Density;
                case ComplexUnitType.Sp: return value * metrics.ScaledDensity;
                case ComplexUnitType.Pt: return value * metrics.Xdpi / 72f;
                case ComplexUnitType.In: return value * metrics.Xdpi;
                case ComplexUnitType.Mm: return value * metrics.Xdpi / 25.4f;
            }
            return value;
        }
    }

    public enum LogPriority
    {
        Verbose = 2,
        Debug = 3,
        Info = 4,
        Warn = 5,
        Error = 6,
        Assert = 7
    }

    public sealed class Log : Java.Lang.Object
    {
        Log()
        {
        }

        public static int WriteLine(LogPriority priority, string tag, string msg)
        {
            Console.Error.WriteLine("{0}/{1}: {2}", priority.ToString()[0], tag, msg);
            return 0;
        }

        public static int Debug(string tag, string msg) { return WriteLine(LogPriority.Debug, tag, msg); }
        public static int Info(string tag, string msg) { return WriteLine(LogPriority.Info, tag, msg); }
        public static int Warn(string tag, string msg) { return WriteLine(LogPriority.Warn, tag, msg); }
        public static int Error(string tag, string msg) { return WriteLine(LogPriority.Error, tag, msg); }
    }
}
