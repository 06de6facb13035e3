// Stand-in of AndroidX.RecyclerView.Widget.LinearLayoutManager and GridLayoutManager (Xamarin.AndroidX.RecyclerView):
// how a RecyclerView places its items is only looks, so they do nothing.
using Android.Content;

namespace AndroidX.RecyclerView.Widget
{
    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public LinearLayoutManager(Context context)
        {
        }
    }

    public class GridLayoutManager : LinearLayoutManager
    {
        public GridLayoutManager(Context context, int spanCount) : base(context)
        {
        }
    }
}
