// Stand-in of AndroidX.RecyclerView.Widget.ItemTouchHelper and ItemTouchHelper.Callback
// (Xamarin.AndroidX.RecyclerView): attached to a list, it carries out the host's long press and drag of an item
// (RecyclerView.DragItem) as on a device: while the item passes over its neighbours one by one, the callback's
// OnMove is asked to move it there. Swiping is a gesture the host has not; StartDrag is never reached by the app.
namespace AndroidX.RecyclerView.Widget
{
    public class ItemTouchHelper : Java.Lang.Object
    {
        public const int Up = 1, Down = 2, Left = 4, Right = 8;

        readonly Callback wywolania;

        public ItemTouchHelper(Callback callback)
        {
            wywolania = callback;
        }

        public void AttachToRecyclerView(RecyclerView recyclerView)
        {
            recyclerView.Dotyk = this;
        }

        internal bool Przeciagnij(RecyclerView lista, RecyclerView.ViewHolder h, int doPozycji)
        {
            if (!wywolania.IsLongPressDragEnabled || (wywolania.GetMovementFlags(lista, h) >> 16 & 0xff) == 0)
                return false;
            bool przesuniety = false;
            while (h.AdapterPosition != doPozycji)
            {
                int z = h.AdapterPosition;
                var cel = lista.FindViewHolderForLayoutPosition(z + (doPozycji > z ? 1 : -1));
                if (cel == null || !wywolania.OnMove(lista, h, cel) || h.AdapterPosition == z)
                    break;
                przesuniety = true;
            }
            return przesuniety;
        }

        public void StartDrag(RecyclerView.ViewHolder viewHolder)
        {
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
