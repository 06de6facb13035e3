// Stand-in of Android.Widget.CompoundButton (Xamarin.Android): Checked fires CheckedChange when it changes; a
// click toggles it first, as a tap does.
using System;
using Android.Content;

namespace Android.Widget
{
    public abstract class CompoundButton : Button
    {
        bool zaznaczony;

        protected CompoundButton(Context context) : base(context)
        {
        }

        public bool Checked
        {
            get => zaznaczony;
            set
            {
                if (zaznaczony == value)
                    return;
                zaznaczony = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        /// <summary>
        /// Returns true even with no Click listener; Android returns whether a listener handled the
        /// click.
        /// </summary>
        public override bool PerformClick()
        {
            Checked = !Checked;
            base.PerformClick();
            return true;
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked)
            {
                IsChecked = isChecked;
            }

            public bool IsChecked { get; }
        }
    }
}
