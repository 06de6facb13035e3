/*
 * Password dialog shown before configuration opens. It parses the typed text as a number, checks
 * it against a temporary password or the operator's PIN from the database, then closes and reports
 * the result to the hosting activity. The listener comes from the context in OnAttach, so the
 * activity must implement IPinEntryListener or no result is delivered. Malformed input shows a
 * toast and keeps the dialog open. A wrong but well-formed PIN closes it and reports false.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using KDS_Android.Pomocnicze;

namespace KDS_Android.Fragmenty
{
    /// <summary>
    /// Okienko z hasłem (PIN-em operatora) przed wejściem do konfiguracji.
    /// </summary>
    public class PinEntryFragment : DialogFragment
    {
        private AppCompatTextView textViewPinTytul;
        private AppCompatEditText editTextPin;
        private AppCompatButton buttonZatwierdzPin;
        private AppCompatButton buttonAnulujPin;

        public interface IPinEntryListener
        {
            void OnPinEntered(bool IsPinOk);
            void OnPinCancel();
        }

        public IPinEntryListener Listener { get; set; }

        public PinEntryFragment()
        {
        }

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            // słuchaczem jest aktywność, która pokazała okienko (MainActivity)
            Listener = context as IPinEntryListener;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.pinentryfragment, container, false);
            textViewPinTytul = view.FindViewById<AppCompatTextView>(Resource.Id.textViewPinTytul);
            editTextPin = view.FindViewById<AppCompatEditText>(Resource.Id.editTextPin);
            buttonZatwierdzPin = view.FindViewById<AppCompatButton>(Resource.Id.buttonZatwierdzPin);
            buttonAnulujPin = view.FindViewById<AppCompatButton>(Resource.Id.buttonAnulujPin);

            textViewPinTytul.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Wpisz hasło");
            buttonZatwierdzPin.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("ZATWIERDŹ");
            buttonAnulujPin.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Anuluj");

            buttonZatwierdzPin.Click += (sender, e) =>
            {
                string Wpisany = editTextPin.Text.Trim();
                // Text of ten or more characters is rejected before parsing, which keeps the value
                // inside int range. Anything int.TryParse refuses, such as empty text or letters,
                // is rejected too. In both cases only a toast is shown.
                if (Wpisany.Length >= 10 || !int.TryParse(Wpisany, out int Pin))
                {
                    Pomocnicza.DisplayToast(NazwyZTlumaczeniem.NazwaPoTlumaczeniu(NazwyZTlumaczeniem.KomunikatPrzyZlymPinie), Activity);
                    return;
                }

                bool CzyPinOk = CzyPoprawnyPin(Wpisany, Pin);
                if (!CzyPinOk)
                {
                    Pomocnicza.DisplayToast(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Błędne hasło"), Activity);
                }
                // Dismiss runs before the callback, so the listener is reached with the dialog
                // already closing.
                Dismiss();
                Listener?.OnPinEntered(CzyPinOk);
            };

            buttonAnulujPin.Click += (sender, e) =>
            {
                Dismiss();
                Listener?.OnPinCancel();
            };

            return view;
        }

        /// <summary>
        /// Hasło do menu jest poprawne, gdy jest hasłem tymczasowym albo gdy zakodowany PIN zgadza się z PIN-em operatora stanowiska z bazy (OPR_PIN).
        /// </summary>
        private static bool CzyPoprawnyPin(string Wpisany, int Pin)
        {
            // The temporary password is compared with the trimmed text. It can only match input
            // that has already passed the numeric check above.
            if (Wpisany == Biezace.TymczasoweHasloDoMenu)
            {
                return true;
            }
            string PinOperatora = SQLDostep.PobierzPINPoOPR(Biezace.OPR_ID);
            // The parsed number goes through Biezace.PIN, and its string form is compared with the
            // trimmed stored PIN. A null or empty stored PIN makes the check false.
            return !string.IsNullOrEmpty(PinOperatora) && Biezace.PIN(Pin).ToString() == PinOperatora.Trim();
        }
    }
}
