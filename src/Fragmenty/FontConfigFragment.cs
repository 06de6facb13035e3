/*
 * Shows a dialog for choosing a font size and toggling bold, underline and italic for one field,
 * which is identified by a position index and titled with a field description. NewInstance stores
 * both values in the fragment's arguments bundle, OnCreate reads them back, and OnCreateView
 * builds the controls, sets translated labels and wires the two buttons. Both buttons send the
 * current switch states to Listener and close the dialog; cancel is marked only by passing a size
 * of -1.
 */
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using Android.Widget;
using Android.Views.InputMethods;
using Android.Util;
using Android.Content;
using Android.Media;
using Newtonsoft.Json;

using System;

namespace KDS_Android.Fragmenty
{
    public class FontConfigFragment : DialogFragment
    {
        private const string ARG_POSITION = "position";
        private const string ARG_Opis = "opispola";
        /// <summary>
        /// Returned unchanged to the listener so the caller can tell which field the chosen
        /// settings belong to.
        /// </summary>
        private int position;

        private Spinner spinnerFontSize;
        private SwitchCompat switchBold;
        private SwitchCompat switchUnderline;
        private SwitchCompat switchKursywa;
        private AppCompatButton buttonSubmit;
        private AppCompatButton buttonCancel;
        public AppCompatTextView textViewTitle;
        public AppCompatTextView textViewFontSize;
        public AppCompatTextView textViewBold;
        public AppCompatTextView textViewUnderline;
        public AppCompatTextView textViewItalic;

        /// <summary>
        /// Implemented by the host; a size of -1 means the cancel button was pressed, while any
        /// other size was taken from the spinner.
        /// </summary>
        public interface IFontConfigListener
        {
            void OnFontConfigSubmitted(int position, int size, bool bold, bool underline, bool kursywa);
        }

        /// <summary>
        /// Optional; when null, either button just closes the dialog without reporting anything.
        /// </summary>
        public IFontConfigListener Listener { get; set; }

        /// <summary>
        /// Values are passed through Arguments rather than set on fields because Android recreates
        /// fragments with the parameterless constructor and restores only the bundle.
        /// </summary>
        public static FontConfigFragment NewInstance(int position, string OpisPola)
        {
            var fragment = new FontConfigFragment();
            var args = new Bundle();
            args.PutInt(ARG_POSITION, position);
            args.PutString(ARG_Opis, OpisPola);
            fragment.Arguments = args;
            return fragment;
        }


        private string OpisPola = string.Empty;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // A fragment created directly with the constructor has no arguments, so position stays
            // 0 and OpisPola stays empty.
            if (Arguments != null)
            {
                position = Arguments.GetInt(ARG_POSITION);
                OpisPola = Arguments.GetString(ARG_Opis);
            }
            
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_font_configuration, container, false);
            textViewTitle = view.FindViewById<AppCompatTextView>(Resource.Id.textViewTitle);
            textViewFontSize = view.FindViewById<AppCompatTextView>(Resource.Id.textViewFontSize);
            textViewBold = view.FindViewById<AppCompatTextView>(Resource.Id.textViewBold);
            textViewUnderline = view.FindViewById<AppCompatTextView>(Resource.Id.textViewUnderline);
            textViewItalic = view.FindViewById<AppCompatTextView>(Resource.Id.textViewItalic);
            spinnerFontSize = view.FindViewById<Spinner>(Resource.Id.spinnerFontSize);
            switchBold = view.FindViewById<SwitchCompat>(Resource.Id.switchBold);
            switchUnderline = view.FindViewById<SwitchCompat>(Resource.Id.switchUnderline);
            switchKursywa = view.FindViewById<SwitchCompat>(Resource.Id.switchKursywa);
            buttonSubmit = view.FindViewById<AppCompatButton>(Resource.Id.buttonSubmit);
            buttonCancel = view.FindViewById<AppCompatButton>(Resource.Id.buttonCancel);
            // The title shows the description passed to NewInstance as given, untranslated, unlike
            // the other labels.
            textViewTitle.Text = OpisPola;
            textViewFontSize.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Wielkość fontu");
            textViewBold.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Pogrubienie");
            textViewUnderline.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Podkreślenie");
            textViewItalic.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Kursywa");
            buttonSubmit.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("ZATWIERDŹ");
            buttonCancel.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Wyjdź");
            // Spinner entries come from the FontSizes string-array resource, and the text of the
            // selected entry is parsed as the size on submit.
            var adapter = ArrayAdapter.CreateFromResource(Context, Resource.Array.FontSizes, Android.Resource.Layout.SimpleSpinnerItem);
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            spinnerFontSize.Adapter = adapter;

            buttonSubmit.Click += (sender, e) =>
            {
                // If the selected text is not a plain integer, for example "12px", TryParse fails
                // and the size falls back to 9.
                if (!int.TryParse(spinnerFontSize.SelectedItem.ToString(), out int size))
                {
                    size = 9;
                }
                bool bold = switchBold.Checked;
                bool underline = switchUnderline.Checked;
                bool kursywa = switchKursywa.Checked;
                Listener?.OnFontConfigSubmitted(position, size, bold, underline, kursywa);
                Dismiss();
            };

            buttonCancel.Click += (sender, e) =>
            {               
                // The switch values are still sent with -1, so the listener must check the size
                // before applying them.
                int size = -1;
                bool bold = switchBold.Checked;
                bool underline = switchUnderline.Checked;
                bool kursywa = switchKursywa.Checked;
                Listener?.OnFontConfigSubmitted(position, size, bold, underline,kursywa);
                Dismiss();
            };



            return view;
        }
    }
}
