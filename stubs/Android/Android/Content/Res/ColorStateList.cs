// Stand-in of Android.Content.Res.ColorStateList (Xamarin.Android): one colour; ValueOf gives a new list each time.
using Android.Graphics;

namespace Android.Content.Res
{
    public class ColorStateList : Java.Lang.Object
    {
        public ColorStateList(int[][] states, int[] colors)
        {
            DefaultColor = colors.Length > 0 ? colors[0] : 0;
        }

        public int DefaultColor { get; }

        public static ColorStateList ValueOf(Color color) => new ColorStateList(new[] { new int[0] }, new[] { color.ToArgb() });
    }
}
