// Stand-in of AndroidX.AppCompat.Widget.LinearLayoutCompat (Xamarin.AndroidX.AppCompat): a view group; the
// arrangement of its children is only looks.
using Android.Content;
using Android.Views;

namespace AndroidX.AppCompat.Widget
{
    public class LinearLayoutCompat : ViewGroup
    {
        public LinearLayoutCompat(Context context) : base(context)
        {
        }
    }
}
