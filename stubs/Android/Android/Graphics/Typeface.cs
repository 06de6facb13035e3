// Stand-in of Android.Graphics.Typeface, TypefaceStyle and PaintFlags (Xamarin.Android): looks only.
using Android.Content.Res;

namespace Android.Graphics
{
    public class Typeface : Java.Lang.Object
    {
        /// <summary>
        /// Ignores both arguments; Android loads the font file from the asset.
        /// </summary>
        public static Typeface CreateFromAsset(AssetManager mgr, string path) => new Typeface();
    }

    public enum TypefaceStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldItalic = 3
    }

    [System.Flags]
    public enum PaintFlags
    {
        UnderlineText = 8,
        StrikeThruText = 16
    }
}
