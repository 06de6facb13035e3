// Stand-in of AndroidX.AppCompat.Widget.SwitchCompat (Xamarin.AndroidX.AppCompat): a CompoundButton (Checked,
// CheckedChange, a click toggles); its thumb and track drawables only keep their tint.
using Android.Content;
using Android.Graphics.Drawables;
using Android.Widget;

namespace AndroidX.AppCompat.Widget
{
    public class SwitchCompat : CompoundButton
    {
        public SwitchCompat(Context context) : base(context)
        {
        }

        public Drawable ThumbDrawable { get; } = new Czesc();

        public Drawable TrackDrawable { get; } = new Czesc();

        sealed class Czesc : Drawable
        {
        }
    }
}
