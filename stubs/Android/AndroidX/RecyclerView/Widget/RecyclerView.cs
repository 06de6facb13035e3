// Stand-in of AndroidX.RecyclerView.Widget.RecyclerView with its nested Adapter, ViewHolder, LayoutManager and
// OnScrollListener (Xamarin.AndroidX.RecyclerView): the list shows every item of its adapter, each a holder made by
// OnCreateViewHolder and bound by OnBindViewHolder, whose item views are its children in order (so the host prints
// them and clicks reach the app). The adapter's Notify* calls rebind, add, remove or move the holders; a change of
// the whole data set recycles every holder (OnViewRecycled) and binds them again, reusing holders of the same type.
// Scrolling only tells the scroll listeners; the layout manager is looks.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;

namespace AndroidX.RecyclerView.Widget
{
    public class RecyclerView : ViewGroup
    {
        const int NoPosition = -1;

        Adapter adapter;
        // The holder of each position of the adapter.
        readonly List<ViewHolder> uchwyty = new List<ViewHolder>();
        readonly List<OnScrollListener> sluchaczePrzewijania = new List<OnScrollListener>();
        readonly HashSet<ViewHolder> nieaktualne = new HashSet<ViewHolder>();
        Dictionary<int, Queue<ViewHolder>> pula;
        internal int wstrzymane;
        internal ItemTouchHelper Dotyk;

        public RecyclerView(Context context) : base(context)
        {
        }

        public bool HasFixedSize { get; set; }

        public void SetLayoutManager(LayoutManager layout)
        {
        }

        public void SetAdapter(Adapter adapter)
        {
            if (this.adapter != null)
            {
                Usun(0, uchwyty.Count);
                this.adapter.Listy.Remove(this);
            }
            this.adapter = adapter;
            if (adapter != null)
            {
                adapter.Listy.Add(this);
                Wstaw(0, adapter.ItemCount);
            }
        }

        public ViewHolder FindViewHolderForLayoutPosition(int position) => position >= 0 && position < uchwyty.Count ? uchwyty[position] : null;

        public void AddOnScrollListener(OnScrollListener listener)
        {
            sluchaczePrzewijania.Add(listener);
        }

        public void SmoothScrollBy(int dx, int dy)
        {
            foreach (var s in sluchaczePrzewijania.ToList())
                s.OnScrolled(this, dx, dy);
        }

        // Not Android's: the host's long press on the item holding this view and its drag to the position given;
        // false when nothing moved (no ItemTouchHelper attached, or the app's callback refused).
        public bool DragItem(View view, int toPosition)
        {
            while (view != null && view.Parent != this)
                view = view.Parent as View;
            var h = uchwyty.FirstOrDefault(u => u != null && u.ItemView == view);
            return h != null && Dotyk != null && Dotyk.Przeciagnij(this, h, toPosition);
        }

        void Zwiaz(ViewHolder h, int pozycja)
        {
            h.LayoutPosition = pozycja;
            h.ItemViewType = adapter.GetItemViewType(pozycja);
            adapter.OnBindViewHolder(h, pozycja);
        }

        // Makes the holders still missing and binds those out of date, at their positions in the adapter as it is
        // now; puts the item views in order. While DiffUtil dispatches its updates this waits for the last one.
        internal void Uloz()
        {
            if (wstrzymane > 0)
                return;
            for (int i = 0; i < uchwyty.Count; i++)
            {
                var h = uchwyty[i];
                bool nowy = h == null;
                if (nowy)
                {
                    int typ = adapter.GetItemViewType(i);
                    h = pula != null && pula.TryGetValue(typ, out var q) && q.Count > 0 ? q.Dequeue() : adapter.OnCreateViewHolder(this, typ);
                    uchwyty[i] = h;
                }
                if (nowy || nieaktualne.Remove(h))
                    Zwiaz(h, i);
                h.LayoutPosition = i;
                if (GetChildAt(i) != h.ItemView)
                    AddView(h.ItemView, i);
                if (nowy)
                    adapter.OnViewAttachedToWindow(h);
            }
        }

        internal void Wstaw(int start, int ile)
        {
            uchwyty.InsertRange(start, new ViewHolder[ile]);
            Uloz();
        }

        internal void Usun(int start, int ile)
        {
            foreach (var h in uchwyty.GetRange(start, ile))
                if (h != null)
                {
                    RemoveView(h.ItemView);
                    adapter.OnViewRecycled(h);
                    h.LayoutPosition = NoPosition;
                }
            uchwyty.RemoveRange(start, ile);
            Uloz();
        }

        internal void Zmien(int start, int ile)
        {
            foreach (var h in uchwyty.GetRange(start, ile))
                if (h != null)
                    nieaktualne.Add(h);
            Uloz();
        }

        internal void Przenies(int z, int na)
        {
            var h = uchwyty[z];
            uchwyty.RemoveAt(z);
            uchwyty.Insert(na, h);
            Uloz();
        }

        // The whole data set changed: every holder is recycled and the items are bound again, each taking a
        // recycled holder of its type if there is one.
        internal void WszystkoOdNowa()
        {
            pula = new Dictionary<int, Queue<ViewHolder>>();
            foreach (var h in uchwyty)
            {
                RemoveView(h.ItemView);
                adapter.OnViewRecycled(h);
                if (!pula.TryGetValue(h.ItemViewType, out var q))
                    pula[h.ItemViewType] = q = new Queue<ViewHolder>();
                q.Enqueue(h);
            }
            uchwyty.Clear();
            uchwyty.AddRange(new ViewHolder[adapter.ItemCount]);
            Uloz();
            pula = null;
        }

        public abstract class Adapter : Java.Lang.Object
        {
            // The lists showing this adapter.
            internal readonly List<RecyclerView> Listy = new List<RecyclerView>();

            public abstract int ItemCount { get; }

            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);

            public abstract void OnBindViewHolder(ViewHolder holder, int position);

            public virtual int GetItemViewType(int position) => 0;

            public virtual long GetItemId(int position) => -1;

            public bool HasStableIds { get; set; }

            public virtual void OnViewRecycled(Java.Lang.Object holder)
            {
            }

            public virtual void OnViewAttachedToWindow(Java.Lang.Object holder)
            {
            }

            public void NotifyDataSetChanged()
            {
                foreach (var l in Listy.ToList())
                    l.WszystkoOdNowa();
            }

            public void NotifyItemRangeChanged(int positionStart, int itemCount)
            {
                foreach (var l in Listy.ToList())
                    l.Zmien(positionStart, itemCount);
            }

            public void NotifyItemRangeInserted(int positionStart, int itemCount)
            {
                foreach (var l in Listy.ToList())
                    l.Wstaw(positionStart, itemCount);
            }

            public void NotifyItemRangeRemoved(int positionStart, int itemCount)
            {
                foreach (var l in Listy.ToList())
                    l.Usun(positionStart, itemCount);
            }

            public void NotifyItemMoved(int fromPosition, int toPosition)
            {
                foreach (var l in Listy.ToList())
                    l.Przenies(fromPosition, toPosition);
            }
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            public ViewHolder(View itemView)
            {
                ItemView = itemView ?? throw new ArgumentException("itemView may not be null");
            }

            internal View ItemView { get; }

            internal int LayoutPosition { get; set; } = NoPosition;

            public int AdapterPosition => LayoutPosition;

            internal int ItemViewType { get; set; }
        }

        public abstract class LayoutManager : Java.Lang.Object
        {
        }

        public abstract class OnScrollListener : Java.Lang.Object
        {
            public virtual void OnScrolled(RecyclerView recyclerView, int dx, int dy)
            {
            }
        }
    }
}
