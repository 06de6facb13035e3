namespace KDS_Android.Recyclers
{
    /// <summary>
    /// Adapter, którego elementy można przesuwać (przeciąganiem) i usuwać z listy
    /// </summary>
    public interface ITemTouchHelperAdapter
    {
        //true = przenieslo, false = nie przenieslo
        bool OnItemMove(int fromPosition, int toPosition);

        void OnItemDismiss(int position);
    }
}
