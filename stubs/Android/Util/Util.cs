// Stand-in for Mono.Android (Xamarin.Android): Android.Util (DisplayMetrics, ComplexUnitType).

namespace Android.Util
{
    public enum ComplexUnitType
    {
        Dip = 1,
        Pt = 3
    }

    /// <summary>
    /// These values are fixed defaults and are not read from the device.
    /// </summary>
    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; } = 2f;
        public int WidthPixels { get; set; } = 720;
        public int HeightPixels { get; set; } = 1280;
        public float Ydpi { get; set; } = 320f;
    }
}
