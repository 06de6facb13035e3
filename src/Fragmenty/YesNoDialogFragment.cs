/*
 * Dialog that shows a question passed in the arguments Bundle with translated Yes and No buttons.
 * Either button closes the dialog and calls the matching Listener method. Listener is not taken
 * from OnAttach here, so the caller must assign it after NewInstance; otherwise a click only
 * closes the dialog.
 */
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;

namespace KDS_Android.Fragmenty
{
    /// <summary>
    /// Okienko z pytaniem i odpowiedziami "Tak" / "Nie".
    /// </summary>
    public class YesNoDialogFragment : DialogFragment
    {
        private const string ARG_Pytanie = "pytanie";
        private string TrescPytania = string.Empty;

        private AppCompatTextView textViewPytanie;
        private AppCompatButton buttonTak;
        private AppCompatButton buttonNie;

        public interface IYesNoDialogListener
        {
            void OnDialogYesClick();
            void OnDialogNoClick();
        }

        public IYesNoDialogListener Listener { get; set; }

        public static YesNoDialogFragment NewInstance(string TrescPytania)
        {
            var fragment = new YesNoDialogFragment();
            var args = new Bundle();
            args.PutString(ARG_Pytanie, TrescPytania);
            fragment.Arguments = args;
            return fragment;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (Arguments != null)
            {
                TrescPytania = Arguments.GetString(ARG_Pytanie);
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.yesnodialogfragment, container, false);
            textViewPytanie = view.FindViewById<AppCompatTextView>(Resource.Id.textViewPytanie);
            buttonTak = view.FindViewById<AppCompatButton>(Resource.Id.buttonTak);
            buttonNie = view.FindViewById<AppCompatButton>(Resource.Id.buttonNie);

            // The question text is shown exactly as the caller passed it, while the button labels
            // go through translation.
            textViewPytanie.Text = TrescPytania;
            buttonTak.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Tak");
            buttonNie.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Nie");

            buttonTak.Click += (sender, e) =>
            {
                // The dialog closes before the listener is called, for both answers.
                Dismiss();
                Listener?.OnDialogYesClick();
            };

            buttonNie.Click += (sender, e) =>
            {
                Dismiss();
                Listener?.OnDialogNoClick();
            };

            return view;
        }
    }
}
