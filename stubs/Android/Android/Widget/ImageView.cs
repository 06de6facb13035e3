// Stand-in of Android.Widget.ImageView and ImageButton (Xamarin.Android): the image and its tint are only kept.
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Views;

namespace Android.Widget
{
    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public ColorStateList ImageTintList { get; set; }

        public void SetColorFilter(Color color)
        {
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context)
        {
        }
    }
}
