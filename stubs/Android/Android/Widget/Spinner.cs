// Stand-in of Android.Widget.AdapterView, AbsSpinner and Spinner (Xamarin.Android): the selected position over
// the adapter; SetSelection fires ItemSelected when the selection differs from the one last reported.
using System;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public abstract class AdapterView : ViewGroup
    {
        int zgloszona = -1;

        protected AdapterView(Context context) : base(context)
        {
        }

        public int SelectedItemPosition { get; protected set; } = -1;

        public long SelectedItemId => SelectedItemPosition;

        public abstract Java.Lang.Object SelectedItem { get; }

        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        /// <summary>
        /// Reports at once and only through SetSelection; Android reports later, at layout,
        /// including the first selection an adapter brings.
        /// </summary>
        protected void ZglosWybor()
        {
            if (SelectedItemPosition == zgloszona || SelectedItemPosition < 0)
                return;
            zgloszona = SelectedItemPosition;
            ItemSelected?.Invoke(this, new ItemSelectedEventArgs());
        }

        /// <summary>
        /// Carries nothing here; Xamarin's carries Parent, View, Position and Id.
        /// </summary>
        public class ItemSelectedEventArgs : EventArgs
        {
        }
    }

    public abstract class AbsSpinner : AdapterView
    {
        ISpinnerAdapter adapter;

        protected AbsSpinner(Context context) : base(context)
        {
        }

        public ISpinnerAdapter Adapter
        {
            get => adapter;
            set
            {
                adapter = value;
                SelectedItemPosition = value != null && value.Count > 0 ? 0 : -1;
            }
        }

        public int Count => adapter?.Count ?? 0;

        public override Java.Lang.Object SelectedItem => SelectedItemPosition >= 0 ? adapter.GetItem(SelectedItemPosition) : null;

        public void SetSelection(int position)
        {
            if (position < 0 || position >= Count)
                return;
            SelectedItemPosition = position;
            ZglosWybor();
        }
    }

    public class Spinner : AbsSpinner
    {
        public Spinner(Context context) : base(context)
        {
        }
    }
}
