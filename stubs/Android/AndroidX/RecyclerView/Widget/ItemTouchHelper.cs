// Stand-in of AndroidX.RecyclerView.Widget.ItemTouchHelper and ItemTouchHelper.Callback
// (Xamarin.AndroidX.RecyclerView): drag and swipe are touch gestures, which the stand-in host has none of; the
// helper keeps its callback and list, and StartDrag keeps the holder being dragged.
namespace AndroidX.RecyclerView.Widget
{
    public class ItemTouchHelper : Java.Lang.Object
    {
        public const int Up = 1, Down = 2, Left = 4, Right = 8;

        readonly Callback wywolania;
        RecyclerView lista;
        RecyclerView.ViewHolder przeciagany;

        public ItemTouchHelper(Callback callback)
        {
            wywolania = callback;
        }

        public void AttachToRecyclerView(RecyclerView recyclerView)
        {
            lista = recyclerView;
        }

        public void StartDrag(RecyclerView.ViewHolder viewHolder)
        {
            przeciagany = viewHolder;
        }

        public abstract class Callback : Java.Lang.Object
        {
            public virtual bool IsLongPressDragEnabled => true;

            public virtual bool IsItemViewSwipeEnabled => true;

            public abstract int GetMovementFlags(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder);

            public abstract bool OnMove(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, RecyclerView.ViewHolder target);

            public abstract void OnSwiped(RecyclerView.ViewHolder viewHolder, int direction);

            // One byte of directions per state: idle (both), swipe, drag.
            public static int MakeMovementFlags(int dragFlags, int swipeFlags) => (swipeFlags | dragFlags) | (swipeFlags << 8) | (dragFlags << 16);
        }
    }
}
