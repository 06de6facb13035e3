// Stand-in of AndroidX.RecyclerView.Widget.LinearLayoutManager and GridLayoutManager (Xamarin.AndroidX.RecyclerView):
// how a RecyclerView places its items is only looks, so they keep what they are given.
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
            SpanCount = spanCount;
        }

        public int SpanCount { get; set; }
    }
}
