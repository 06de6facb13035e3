using AndroidX.RecyclerView.Widget;

namespace KDS_Android.Recyclers
{
    /// <summary>
    /// Słuchacz rozpoczęcia przeciągania rachunku na liście rachunków
    /// </summary>
    public interface IOnStartDragListener
    {
        void OnStartDrag(RecyclerView.ViewHolder viewHolder);
    }
}
