// Stand-in of AndroidX.Fragment.App.DialogFragment (Xamarin.AndroidX.Fragment): a fragment shown in a dialog.
// Show adds it to the manager under its tag; its view (OnCreateView) becomes the content of the Dialog made by
// the stand-in, shown while the fragment is started (so it is in AppHost.Dialogs, which the host prints);
// Dismiss, or the dialog being dismissed or cancelled, removes the fragment (or pops its back stack entry).
using Android.App;
using Android.Views;

namespace AndroidX.Fragment.App
{
    public class DialogFragment : Fragment
    {
        int numerNaStosie = -1;
        bool zamkniety, widokZniszczony, ukrywa;
        bool anulowalny = true;

        public DialogFragment()
        {
        }

        internal Dialog Dialog { get; private set; }

        public bool Cancelable
        {
            get => anulowalny;
            set
            {
                anulowalny = value;
                Dialog?.SetCancelable(value);
            }
        }

        public void Show(FragmentManager manager, string tag)
        {
            zamkniety = false;
            manager.BeginTransaction().Add(this, tag).Commit();
        }

        public int Show(FragmentTransaction transaction, string tag)
        {
            zamkniety = false;
            widokZniszczony = false;
            transaction.Add(this, tag);
            numerNaStosie = transaction.Commit();
            return numerNaStosie;
        }

        public virtual void Dismiss()
        {
            if (zamkniety)
                return;
            zamkniety = true;
            Dialog?.Dismiss();
            if (FragmentManager == null)
                return;
            if (numerNaStosie >= 0)
            {
                var menedzer = FragmentManager;
                int numer = numerNaStosie;
                numerNaStosie = -1;
                menedzer.ZdejmijDo(numer);
            }
            else
                FragmentManager.BeginTransaction().Remove(this).Commit();
        }

        internal override void UtworzWidok(ViewGroup kontener)
        {
            widokZniszczony = false;
            Dialog = new Dialog(Activity);
            View = OnCreateView(LayoutInflater.From(Activity), null, null);
            if (View != null)
                Dialog.SetContentView(View);
            Dialog.SetCancelable(anulowalny);
            // Dismissed (or cancelled) by the user: the fragment goes too.
            Dialog.DismissEvent += (s, e) =>
            {
                if (!ukrywa && !widokZniszczony)
                    Dismiss();
            };
        }

        internal override void PoStarcie()
        {
            Dialog?.Show();
        }

        internal override void PrzedZatrzymaniem()
        {
            ukrywa = true;
            Dialog?.Hide();
            ukrywa = false;
        }

        internal override void ZniszczWidok()
        {
            OnDestroyView();
            widokZniszczony = true;
            Dialog?.Dismiss();
            Dialog = null;
            View = null;
        }
    }
}
