// Stand-in of Android.Graphics.Color (Xamarin.Android): an ARGB value; ParseColor reads #RRGGBB, #AARRGGBB and
// colour names and throws on anything else.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Android.Graphics
{
    public struct Color : IEquatable<Color>
    {
        readonly uint argb;

        public Color(int argb)
        {
            this.argb = unchecked((uint)argb);
        }

        public Color(int r, int g, int b) : this(r, g, b, 255)
        {
        }

        public Color(int r, int g, int b, int a)
        {
            argb = (uint)(a & 255) << 24 | (uint)(r & 255) << 16 | (uint)(g & 255) << 8 | (uint)(b & 255);
        }

        public byte A => (byte)(argb >> 24);
        public byte R => (byte)(argb >> 16);
        public byte G => (byte)(argb >> 8);
        public byte B => (byte)argb;

        public int ToArgb() => unchecked((int)argb);

        public static Color Argb(int alpha, int red, int green, int blue) => new Color(red, green, blue, alpha);

        static readonly Dictionary<string, uint> nazwy = new Dictionary<string, uint>
        {
            ["black"] = 0xFF000000, ["darkgray"] = 0xFF444444, ["gray"] = 0xFF888888, ["lightgray"] = 0xFFCCCCCC,
            ["white"] = 0xFFFFFFFF, ["red"] = 0xFFFF0000, ["green"] = 0xFF00FF00, ["blue"] = 0xFF0000FF,
            ["yellow"] = 0xFFFFFF00, ["cyan"] = 0xFF00FFFF, ["magenta"] = 0xFFFF00FF, ["aqua"] = 0xFF00FFFF,
            ["fuchsia"] = 0xFFFF00FF, ["darkgrey"] = 0xFF444444, ["grey"] = 0xFF888888, ["lightgrey"] = 0xFFCCCCCC,
            ["lime"] = 0xFF00FF00, ["maroon"] = 0xFF800000, ["navy"] = 0xFF000080, ["olive"] = 0xFF808000,
            ["purple"] = 0xFF800080, ["silver"] = 0xFFC0C0C0, ["teal"] = 0xFF008080, ["transparent"] = 0
        };

        public static Color ParseColor(string colorString)
        {
            if (colorString != null && colorString.Length > 0 && colorString[0] == '#'
                && (colorString.Length == 7 || colorString.Length == 9)
                && uint.TryParse(colorString.Substring(1), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out uint wartosc))
                return new Color(unchecked((int)(colorString.Length == 7 ? wartosc | 0xFF000000 : wartosc)));
            if (colorString != null && nazwy.TryGetValue(colorString.ToLowerInvariant(), out uint nazwany))
                return new Color(unchecked((int)nazwany));
            // An unknown colour throws System.ArgumentException in this stub, unlike
            // Xamarin.Android, where it surfaces as Java.Lang.IllegalArgumentException.
            throw new ArgumentException("Unknown color");
        }

        public static implicit operator int(Color color) => color.ToArgb();

        public static bool operator ==(Color a, Color b) => a.argb == b.argb;
        public static bool operator !=(Color a, Color b) => a.argb != b.argb;
        public bool Equals(Color other) => argb == other.argb;
        public override bool Equals(object obj) => obj is Color c && Equals(c);
        public override int GetHashCode() => (int)argb;

        static Color Z(uint argb) => new Color(unchecked((int)argb));

        public static Color Black => Z(0xFF000000);
        public static Color Blue => Z(0xFF0000FF);
        public static Color DarkGreen => Z(0xFF006400);
        public static Color DeepPink => Z(0xFFFF1493);
        public static Color LightGray => Z(0xFFD3D3D3);
        public static Color LightGreen => Z(0xFF90EE90);
        public static Color OrangeRed => Z(0xFFFF4500);
        public static Color Red => Z(0xFFFF0000);
        public static Color Transparent => Z(0x00FFFFFF);
        public static Color White => Z(0xFFFFFFFF);
        public static Color Yellow => Z(0xFFFFFF00);
    }
}
