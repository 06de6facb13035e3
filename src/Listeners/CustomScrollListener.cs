using AndroidX.RecyclerView.Widget;

namespace KDS_Android.Listeners
{
    /// <summary>
    /// Klasa pomocnicza do identyfikacji zachowynaia sie użtykownika w recyclerViewie
    /// </summary>
    public class CustomScrollListener : RecyclerView.OnScrollListener
    {
        /// <summary>
        /// Nadpisana metoda wiertualna, wywoływana podczas przewijania w recyclerView
        /// </summary>
        /// <param name="recyclerView">Recyclerview tego samego obiektu</param>
        /// <param name="dx">Różnica przesunięcia w osi X względem ostatniego wywołania</param>
        /// <param name="dy">Różnica przesunięcia w osi Y względem ostatniego wywołania</param>
        public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
        {
            base.OnScrolled(recyclerView, dx, dy);
            // Runs on every scroll callback, whatever dx and dy are, so any scrolling is recorded
            // as user activity, the same as a click.
            Biezace.ZmienCzasOstatnieKlikniecie();
        }
    }
}
