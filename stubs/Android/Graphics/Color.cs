// Stand-in for Mono.Android (Xamarin.Android): Android.Graphics.Color
using System;
using System.Globalization;

namespace Android.Graphics
{
    public struct Color : IEquatable<Color>
    {
        readonly int argb;

        public Color(int argb)
        {
            this.argb = argb;
        }

        public byte A { get { return (byte)(argb >> 24); } }
        public byte R { get { return (byte)(argb >> 16); } }
        public byte G { get { return (byte)(argb >> 8); } }
        public byte B { get { return (byte)argb; } }

        public int ToArgb()
        {
            return argb;
        }

        public static Color ParseColor(string colorString)
        {
            if (!string.IsNullOrEmpty(colorString) && colorString[0] == '#')
            {
                string hex = colorString.Substring(1);
                uint v;
                if ((hex.Length == 6 || hex.Length == 8) && uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out v))
                    return new Color(hex.Length == 6 ? (int)(v | 0xff000000) : (int)v);
            }
            else if (colorString != null)
            {
                switch (colorString.ToLowerInvariant())
                {
                    case "black": return Black;
                    case "darkgray": case "darkgrey": return DarkGray;
                    case "gray": case "grey": return Gray;
                    case "lightgray": case "lightgrey": return LightGray;
                    case "white": return White;
                    case "red": return Red;
                    case "green": return Green;
                    case "blue": return Blue;
                    case "yellow": return Yellow;
                    case "cyan": case "aqua": return Cyan;
                    case "magenta": case "fuchsia": return Magenta;
                    case "transparent": return Transparent;
                }
            }
            throw new ArgumentException("Unknown color");
        }

        public static Color Transparent { get { return new Color(0); } }
        public static Color Black { get { return new Color(unchecked((int)0xff000000)); } }
        public static Color DarkGray { get { return new Color(unchecked((int)0xff444444)); } }
        public static Color Gray { get { return new Color(unchecked((int)0xff888888)); } }
        public static Color LightGray { get { return new Color(unchecked((int)0xffcccccc)); } }
        public static Color White { get { return new Color(unchecked((int)0xffffffff)); } }
        public static Color Red { get { return new Color(unchecked((int)0xffff0000)); } }
        public static Color Green { get { return new Color(unchecked((int)0xff00ff00)); } }
        public static Color Blue { get { return new Color(unchecked((int)0xff0000ff)); } }
        public static Color Yellow { get { return new Color(unchecked((int)0xffffff00)); } }
        public static Color Cyan { get { return new Color(unchecked((int)0xff00ffff)); } }
        public static Color Magenta { get { return new Color(unchecked((int)0xffff00ff)); } }

        public bool Equals(Color other)
        {
            return argb == other.argb;
        }

        public override bool Equals(object obj)
        {
            return obj is Color c && c.argb == argb;
        }

        public override int GetHashCode()
        {
            return argb;
        }

        public override string ToString()
        {
            return string.Format("Color [A={0}, R={1}, G={2}, B={3}]", A, R, G, B);
        }
    }
}
