// Stand-in of AndroidX.ConstraintLayout.Widget.ConstraintLayout (Xamarin.AndroidX.ConstraintLayout): a view group;
// the constraints placing its children are only looks.
using Android.Content;
using Android.Views;

namespace AndroidX.ConstraintLayout.Widget
{
    public class ConstraintLayout : ViewGroup
    {
        public ConstraintLayout(Context context) : base(context)
        {
        }
    }
}
