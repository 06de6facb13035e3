// Stand-in of Android.Views.Window (Xamarin.Android): the decor view holding an activity's or dialog's content.
using Android.Content;
using Android.Graphics.Drawables;
using Android.Widget;

namespace Android.Views
{
    public class Window : Java.Lang.Object
    {
        internal Window(Context context)
        {
            Content = new FrameLayout(context);
        }

        // The content frame; SetContentView puts the layout in it.
        public FrameLayout Content { get; }

        public View DecorView => Content;

        public Drawable BackgroundDrawable { get; private set; }

        public void SetBackgroundDrawable(Drawable drawable)
        {
            BackgroundDrawable = drawable;
        }
    }
}
