// Stand-in of Android.Graphics.Drawables.Drawable and ColorDrawable (Xamarin.Android): ColorDrawable keeps its
// colour (read back from View.Background); tints do nothing.
using Android.Content.Res;

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
        public void SetTintList(ColorStateList tint)
        {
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
