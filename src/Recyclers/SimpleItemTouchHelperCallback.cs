/*
 * Bridges ItemTouchHelper to an ITemTouchHelperAdapter. Each drag step over another item calls
 * OnItemMove with both adapter positions, and the adapter's boolean tells ItemTouchHelper whether
 * the move happened.
 */
using AndroidX.RecyclerView.Widget;

namespace KDS_Android.Recyclers
{
    /// <summary>
    /// Przeciąganie rachunków po długim przytrzymaniu: przesunięcie przekazuje adapterowi, bez przesuwania w bok (swipe).
    /// </summary>
    public class SimpleItemTouchHelperCallback : ItemTouchHelper.Callback
    {
        private readonly ITemTouchHelperAdapter p_Adapter;

        public SimpleItemTouchHelperCallback(ITemTouchHelperAdapter adapter)
        {
            p_Adapter = adapter;
        }

        public override bool IsLongPressDragEnabled => true;

        public override bool IsItemViewSwipeEnabled => false;

        public override int GetMovementFlags(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder)
        {
            // All four directions are allowed, so items can be dragged across a grid as well as
            // along a list; the swipe flags are 0.
            int KierunkiPrzeciagania = ItemTouchHelper.Up | ItemTouchHelper.Down | ItemTouchHelper.Left | ItemTouchHelper.Right;
            return MakeMovementFlags(KierunkiPrzeciagania, 0);
        }

        public override bool OnMove(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, RecyclerView.ViewHolder target)
        {
            // AdapterPosition can be -1 (NO_POSITION) while a layout is pending; the adapter
            // receives it unchanged.
            return p_Adapter.OnItemMove(viewHolder.AdapterPosition, target.AdapterPosition);
        }

        public override void OnSwiped(RecyclerView.ViewHolder viewHolder, int direction)
        {
            p_Adapter.OnItemDismiss(viewHolder.AdapterPosition);
        }
    }
}
