/*
 * Dialog that shows a weight, lets the user edit it and hands the parsed decimal to the hosting
 * activity. The starting value travels as an invariant-culture string in the arguments Bundle.
 * OnCreate parses it back and OnCreateView fills the edit box with it. Save closes the dialog and
 * calls OnSaveClicked only if the text parses. Cancel always closes it and calls OnCancelClicked.
 * The listener comes from the context in OnAttach, so the activity must implement
 * IWeightDialogListener.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using System.Globalization;

namespace KDS_Android.Fragmenty
{
    /// <summary>
    /// Okienko z wagą odczytaną z wagi (lub 0 przy wpisywaniu ręcznym), którą kucharz może poprawić lub wpisać i zapisać na zaznaczonej linijce.
    /// </summary>
    public class WeightFragment : DialogFragment
    {
        private const string ARG_Waga = "waga";
        private decimal Waga = decimal.Zero;

        private AppCompatTextView textViewWagaTytul;
        private AppCompatEditText editTextWaga;
        private AppCompatButton buttonZapiszWage;
        private AppCompatButton buttonAnulujWage;

        public interface IWeightDialogListener
        {
            void OnSaveClicked(decimal weight);
            void OnCancelClicked();
        }

        public IWeightDialogListener Listener { get; set; }

        public static WeightFragment NewInstance(decimal Waga)
        {
            var fragment = new WeightFragment();
            var args = new Bundle();
            // Written with the invariant culture so the value uses a dot on any device locale, for
            // example 1.25, and parses back exactly in OnCreate.
            args.PutString(ARG_Waga, Waga.ToString(CultureInfo.InvariantCulture));
            fragment.Arguments = args;
            return fragment;
        }

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            // słuchaczem jest aktywność, która pokazała okienko (MainActivity)
            Listener = context as IWeightDialogListener;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // okienko zamyka się tylko przyciskami, żeby odświeżanie zawsze zostało odblokowane
            Cancelable = false;
            if (Arguments != null)
            {
                // If the argument is missing or unreadable, TryParse writes zero, so the box
                // starts at 0.
                decimal.TryParse(Arguments.GetString(ARG_Waga), NumberStyles.Number, CultureInfo.InvariantCulture, out Waga);
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.weightfragment, container, false);
            textViewWagaTytul = view.FindViewById<AppCompatTextView>(Resource.Id.textViewWagaTytul);
            editTextWaga = view.FindViewById<AppCompatEditText>(Resource.Id.editTextWaga);
            buttonZapiszWage = view.FindViewById<AppCompatButton>(Resource.Id.buttonZapiszWage);
            buttonAnulujWage = view.FindViewById<AppCompatButton>(Resource.Id.buttonAnulujWage);

            textViewWagaTytul.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Waga");
            buttonZapiszWage.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Zapisz");
            buttonAnulujWage.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Anuluj");
            // Shown in invariant form, so the box uses a dot even on locales with a decimal comma.
            editTextWaga.Text = Waga.ToString(CultureInfo.InvariantCulture);

            buttonZapiszWage.Click += (sender, e) =>
            {
                // przecinek i kropka jako separator dziesiętny
                if (!decimal.TryParse(editTextWaga.Text.Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out decimal NowaWaga))
                {
                    // Text that does not parse keeps the dialog open with no message. For example,
                    // "1,5" becomes "1.5" and saves as 1.5, while "1,234.5" turns into "1.234.5"
                    // and is rejected.
                    return;
                }
                Dismiss();
                Listener?.OnSaveClicked(NowaWaga);
            };

            buttonAnulujWage.Click += (sender, e) =>
            {
                Dismiss();
                Listener?.OnCancelClicked();
            };

            return view;
        }
    }
}
