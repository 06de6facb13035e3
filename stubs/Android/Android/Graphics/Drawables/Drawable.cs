// Stand-in of Android.Graphics.Drawables.Drawable and ColorDrawable (Xamarin.Android): ColorDrawable keeps its
// colour (read back from View.Background); tints are only kept.
using Android.Content.Res;

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
        public ColorStateList TintList { get; private set; }

        public void SetTintList(ColorStateList tint)
        {
            TintList = tint;
        }
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }
}
