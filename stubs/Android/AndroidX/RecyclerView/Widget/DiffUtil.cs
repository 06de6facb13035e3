// Stand-in of AndroidX.RecyclerView.Widget.DiffUtil, DiffUtil.Callback and DiffUtil.DiffResult
// (Xamarin.AndroidX.RecyclerView): CalculateDiff matches the old and new lists by AreItemsTheSame (a longest common
// subsequence) and asks AreContentsTheSame of every matched pair, and of items that only moved;
// DispatchUpdatesTo tells the adapter the removals, insertions and changes, last position first, and the lists bind
// the items once all are told, at their new positions.
using System.Collections.Generic;

namespace AndroidX.RecyclerView.Widget
{
    public class DiffUtil : Java.Lang.Object
    {
        public static DiffResult CalculateDiff(Callback cb)
        {
            int n = cb.OldListSize, m = cb.NewListSize;
            var dlugosc = new int[n + 1, m + 1];
            for (int i = n - 1; i >= 0; i--)
                for (int j = m - 1; j >= 0; j--)
                    dlugosc[i, j] = cb.AreItemsTheSame(i, j) ? dlugosc[i + 1, j + 1] + 1 : System.Math.Max(dlugosc[i + 1, j], dlugosc[i, j + 1]);

            var pary = new List<(int stary, int nowy, bool zmieniony)>();
            var usuniete = new List<int>();
            var dodane = new List<int>();
            int a = 0, b = 0;
            while (a < n && b < m)
            {
                if (dlugosc[a, b] == dlugosc[a + 1, b + 1] + 1 && cb.AreItemsTheSame(a, b))
                {
                    pary.Add((a, b, !cb.AreContentsTheSame(a, b)));
                    a++;
                    b++;
                }
                else if (dlugosc[a + 1, b] >= dlugosc[a, b + 1])
                    usuniete.Add(a++);
                else
                    dodane.Add(b++);
            }
            while (a < n)
                usuniete.Add(a++);
            while (b < m)
                dodane.Add(b++);

            // An item removed in one place and inserted in another has moved.
            var wolne = new List<int>(dodane);
            foreach (int u in usuniete)
            {
                int d = wolne.FindIndex(x => cb.AreItemsTheSame(u, x));
                if (d >= 0)
                {
                    cb.AreContentsTheSame(u, wolne[d]);
                    wolne.RemoveAt(d);
                }
            }
            return new DiffResult(pary, n, m);
        }

        public abstract class Callback : Java.Lang.Object
        {
            public abstract int OldListSize { get; }

            public abstract int NewListSize { get; }

            public abstract bool AreItemsTheSame(int oldItemPosition, int newItemPosition);

            public abstract bool AreContentsTheSame(int oldItemPosition, int newItemPosition);
        }

        public class DiffResult : Java.Lang.Object
        {
            readonly List<(int stary, int nowy, bool zmieniony)> pary;
            readonly int staryRozmiar, nowyRozmiar;

            internal DiffResult(List<(int, int, bool)> pary, int staryRozmiar, int nowyRozmiar)
            {
                this.pary = pary;
                this.staryRozmiar = staryRozmiar;
                this.nowyRozmiar = nowyRozmiar;
            }

            // From the end back, so that every position given is still right in the list as it is at that moment.
            public void DispatchUpdatesTo(RecyclerView.Adapter adapter)
            {
                foreach (var l in adapter.Listy)
                    l.wstrzymane++;
                int stareDo = staryRozmiar, noweDo = nowyRozmiar;
                for (int k = pary.Count; k >= 0; k--)
                {
                    int stary = k > 0 ? pary[k - 1].stary : -1;
                    int nowy = k > 0 ? pary[k - 1].nowy : -1;
                    if (stareDo - stary - 1 > 0)
                        adapter.NotifyItemRangeRemoved(stary + 1, stareDo - stary - 1);
                    if (noweDo - nowy - 1 > 0)
                        adapter.NotifyItemRangeInserted(stary + 1, noweDo - nowy - 1);
                    if (k > 0 && pary[k - 1].zmieniony)
                        adapter.NotifyItemRangeChanged(stary, 1);
                    stareDo = stary;
                    noweDo = nowy;
                }
                foreach (var l in adapter.Listy)
                {
                    l.wstrzymane--;
                    l.Uloz();
                }
            }
        }
    }
}
