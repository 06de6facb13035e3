// Stand-in of Google.Flexbox.FlexboxLayoutManager, FlexDirection, FlexWrap and JustifyContent
// (Xamarin.Google.Android.Flexbox): how a RecyclerView places its items is only looks, so it keeps what it is given.
using Android.Content;
using AndroidX.RecyclerView.Widget;

namespace Google.Flexbox
{
    public class FlexboxLayoutManager : RecyclerView.LayoutManager
    {
        /// <summary>
        /// Direction and wrap are ignored here, unlike the Flexbox library.
        /// </summary>
        public FlexboxLayoutManager(Context context, int flexDirection, int flexWrap)
        {
        }

        public int JustifyContent { get; set; }
    }

    public static class FlexDirection
    {
        public const int Column = 2;
    }

    public static class FlexWrap
    {
        public const int Wrap = 1;
    }

    public static class JustifyContent
    {
        public const int FlexStart = 0;
    }
}
