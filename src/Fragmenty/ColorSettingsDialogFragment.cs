/*
 * Shows a dialog for setting the colours of bills: four colour swatches, two minute thresholds,
 * and a spinner that chooses what the colour change counts from. OnCreateView loads each swatch
 * colour from the LiteDB configuration under its lock and paints it as the swatch background.
 * Tapping a swatch records it in selectedTextView and opens a palette dialog, and picking a
 * palette button repaints that swatch. Until OK is pressed the swatch backgrounds are the only
 * store of the chosen colours. BtnOk_Click reads them back as hex, writes every setting to the
 * configuration and the shared Pomocnicza and Biezace fields, then reports 1 to Listener, while
 * Cancel reports 2 and saves nothing.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using KDS_Android.Pomocnicze;
using System;
using System.Collections.Generic;
using DialogFragment = AndroidX.Fragment.App.DialogFragment;

namespace KDS_Android.Fragmenty
{
    public class ColorSettingsDialogFragment : DialogFragment
    {
        /// <summary>
        /// Holds the palette dialog built by ColorPicker so that WybranyKolor can close it; each
        /// new palette replaces the reference.
        /// </summary>
        private AlertDialog DialogColor;
        public ColorSettingsDialogFragment()
        {
        }

        /// <summary>
        /// Callback contract used by the buttons: OnColorSelected receives 1 after every setting
        /// was saved successfully and 2 when the user cancels.
        /// </summary>
        public interface IColorSettingsListener
        {
            void OnColorSelected(int selectedColor);
        }

        /// <summary>
        /// Optional; both button handlers check it for null, so the dialog works with no listener
        /// set.
        /// </summary>
        public IColorSettingsListener Listener { get; set; }
        private Spinner TypeSpinner;
        private TextView defaultColorLabel;
        private TextView secondColorLabel;
        private TextView thirdColorLabel;
        private TextView lineHighlightColorLabel;
        private TextView POJakimCzasieDrugi;
        private TextView POJakimCzasieTrzeci;
        private EditText secondColorTime;
        private EditText thirdColorTime;
        private TextView KolorPodswietleniaLinijki;
        private TextView TrzeciKolor;
        private TextView DrugiKolor;
        private TextView PierwszyKolor;

        /// <summary>
        /// The swatch that the next palette pick will repaint; OpenColorPicker sets it before the
        /// palette is shown, and WybranyKolor reads it.
        /// </summary>
        private TextView selectedTextView;
        private Button btnOk, btnCancel;

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);


        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            var view = inflater.Inflate(Resource.Layout.layout_ustawieniakolorow, container, false);

            TypeSpinner = view.FindViewById<Spinner>(Resource.Id.typeSpinner);
            // The order of these entries is the spinner position, and both the switch at the end
            // of OnCreateView and the one in BtnOk_Click map positions 0 to 4 to the same modes in
            // this order, so reordering the list requires changing both switches.
            var data = new List<string> {
                    NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Stały kolor rachunków"),
                    NazwyZTlumaczeniem.NazwaPoTlumaczeniu ("Od dodania rachunku"),
                    NazwyZTlumaczeniem.NazwaPoTlumaczeniu ("Do wydania rachunku"),
                    NazwyZTlumaczeniem.NazwaPoTlumaczeniu ("Od zabonowania najstarszej niewydanej pozycji"),
                    NazwyZTlumaczeniem.NazwaPoTlumaczeniu ("Od zabonowania najnowszej niewydanej pozycji")
                    };

            // Tworzymy ArrayAdapter z tą samą listą
            var adapter = new ArrayAdapter<string>(Context, Resource.Layout.layout_spinner, data);
            adapter.SetDropDownViewResource(Resource.Layout.layout_spinner_dropdown);
            TypeSpinner.Adapter = adapter;




            // Inicjalizacja przycisków
            btnOk = view.FindViewById<Button>(Resource.Id.btnOk);
            btnCancel = view.FindViewById<Button>(Resource.Id.btnCancel);

            btnOk.Click += BtnOk_Click;
            btnCancel.Click += BtnCancel_Click;
            btnOk.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("OK");
            btnCancel.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Anuluj");

            defaultColorLabel = view.FindViewById<TextView>(Resource.Id.tvDomyslnyKolor);
            defaultColorLabel.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Domyślny kolor rachunku :");
            secondColorLabel = view.FindViewById<TextView>(Resource.Id.secondColorLabel);
            secondColorLabel.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Drugi kolor rachunku");
            thirdColorLabel = view.FindViewById<TextView>(Resource.Id.thirdColorLabel);
            thirdColorLabel.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Trzeci kolor rachunku");
            lineHighlightColorLabel = view.FindViewById<TextView>(Resource.Id.lineHighlightColorLabel);
            lineHighlightColorLabel.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Kolor podświtlenia linijki");
            POJakimCzasieDrugi = view.FindViewById<TextView>(Resource.Id.POJakimCzasieDrugi);
            POJakimCzasieDrugi.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Po jakim czasie drugi kolor (min)");
            POJakimCzasieTrzeci = view.FindViewById<TextView>(Resource.Id.POJakimCzasieTrzeci);
            POJakimCzasieTrzeci.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Po jakim czasie trzeci kolor (min)");

            secondColorTime = view.FindViewById<EditText>(Resource.Id.secondColorTime);
            thirdColorTime = view.FindViewById<EditText>(Resource.Id.thirdColorTime);



            KolorPodswietleniaLinijki = view.FindViewById<TextView>(Resource.Id.KolorPodswietleniaLinijki);
            TrzeciKolor = view.FindViewById<TextView>(Resource.Id.TrzeciKolor);
            DrugiKolor = view.FindViewById<TextView>(Resource.Id.DrugiKolor);
            PierwszyKolor = view.FindViewById<TextView>(Resource.Id.PierwszyKolor);
            // Each lambda passes its own swatch, so one picker routine serves all four colour
            // fields.
            PierwszyKolor.Click += (sender, e) => OpenColorPicker(PierwszyKolor);
            DrugiKolor.Click += (sender, e) => OpenColorPicker(DrugiKolor);
            TrzeciKolor.Click += (sender, e) => OpenColorPicker(TrzeciKolor);
            KolorPodswietleniaLinijki.Click += (sender, e) => OpenColorPicker(KolorPodswietleniaLinijki);


            TypeSpinner.Focusable = true;
            TypeSpinner.FocusableInTouchMode = true;
            TypeSpinner.Clickable = true;

            secondColorTime.Focusable = true;
            secondColorTime.FocusableInTouchMode = true;
            secondColorTime.Clickable = true;

            thirdColorTime.Clickable = true;
            thirdColorTime.Focusable = true;
            thirdColorTime.FocusableInTouchMode = true;



            // Text colours come from the shared Pomocnicza values, while the backgrounds set
            // further down come from the stored configuration.
            PierwszyKolor.SetTextColor(Pomocnicza.DomyslnyKolorRachunkuC);
            DrugiKolor.SetTextColor(Pomocnicza.DrugiKolorRachunkuC);
            TrzeciKolor.SetTextColor(Pomocnicza.TrzeciKolorRachunkuC);
            KolorPodswietleniaLinijki.SetTextColor(Pomocnicza.KolorPodswietleniaLinijki);


            // These tints are replaced inside the lock below by the colours read from the
            // configuration, so the stored values are what the user sees.
            PierwszyKolor.BackgroundTintList = Pomocnicza.DomyslnyKolorRachunku;
            DrugiKolor.BackgroundTintList = Pomocnicza.DrugiKolorRachunku;
            TrzeciKolor.BackgroundTintList = Pomocnicza.TrzeciKolorRachunku;
            KolorPodswietleniaLinijki.BackgroundTintList = Pomocnicza.KolorPodswietleniaLinijki;

            string sKolor = string.Empty;
            Color col = Color.White;
            // The four reads happen under the configuration lock, so they come from one consistent
            // state of the settings.
            lock (ObslugaLiteDB.Singleton.LockKonfiguracji)
            {

                sKolor = ObslugaLiteDB.Singleton.PobierzLinijkeKonfiguracji<string>(EnumDefinicjaLinijkiKonfiguracji.DomyslnyKolorRachunku);
                // ParseColor throws on an empty or malformed string, and then the swatch falls
                // back to white; for example, a missing setting shows a white swatch and is saved
                // as "#ffffff" if OK is pressed.
                try
                {
                    col = Color.ParseColor(sKolor);
                }
                catch
                {
                    col = Color.White;
                }
                PierwszyKolor.BackgroundTintList = ColorStateList.ValueOf(col);
                // SetBackgroundColor makes the background a ColorDrawable, which BtnOk_Click casts
                // to read the colour back; the tint is set to the same colour.
                PierwszyKolor.SetBackgroundColor(col);

                sKolor = ObslugaLiteDB.Singleton.PobierzLinijkeKonfiguracji<string>(EnumDefinicjaLinijkiKonfiguracji.DrugiKolorRachunku);
                try
                {
                    col = Color.ParseColor(sKolor);
                }
                catch
                {
                    col = Color.White;
                }
                DrugiKolor.BackgroundTintList = ColorStateList.ValueOf(col);
                DrugiKolor.SetBackgroundColor(col);

                sKolor = ObslugaLiteDB.Singleton.PobierzLinijkeKonfiguracji<string>(EnumDefinicjaLinijkiKonfiguracji.TrzeciKolorRachunku);
                try
                {
                    col = Color.ParseColor(sKolor);
                }
                catch
                {
                    col = Color.White;
                }
                TrzeciKolor.BackgroundTintList = ColorStateList.ValueOf(col);
                TrzeciKolor.SetBackgroundColor(col);



                // The highlight swatch is loaded from the KolorPodkresleniaLinijki key, which is
                // the same key BtnOk_Click writes it to.
                sKolor = ObslugaLiteDB.Singleton.PobierzLinijkeKonfiguracji<string>(EnumDefinicjaLinijkiKonfiguracji.KolorPodkresleniaLinijki);
                try
                {
                    col = Color.ParseColor(sKolor);
                }
                catch
                {
                    col = Color.White;
                }
                KolorPodswietleniaLinijki.BackgroundTintList = ColorStateList.ValueOf(col);
                KolorPodswietleniaLinijki.SetBackgroundColor(col);


            }


            // A value of 0 counts as unset and shows the defaults of 10 and 20 minutes instead.
            secondColorTime.Text = Biezace.CzasDrugiKolorRachunku != 0 ? Biezace.CzasDrugiKolorRachunku.ToString() : "10";

            thirdColorTime.Text = Biezace.CzasTrzeciKolorRachunku != 0 ? Biezace.CzasTrzeciKolorRachunku.ToString() : "20";
            // Maps the current mode to its spinner position in the list order; any mode not listed
            // here selects position 0.
            switch (Biezace.JakZmieniamyRachunki)
            {
                case EnumPoCzymZmieniamyRachunki.PoCzasieOdDodaniaRachunku:
                    TypeSpinner.SetSelection(1);
                    break;
                case EnumPoCzymZmieniamyRachunki.DoWydaniaRachunku:
                    TypeSpinner.SetSelection(2);
                    break;
                case EnumPoCzymZmieniamyRachunki.PoCzasieOdZabonowaniaNajstarszejNiewydanejLinijki:
                    TypeSpinner.SetSelection(3);
                    break;
                case EnumPoCzymZmieniamyRachunki.PoCzasieOdZabonowaniaNajnowszejNiewydanejLinijki:
                    TypeSpinner.SetSelection(4);
                    break;
                case EnumPoCzymZmieniamyRachunki.StalyKolorRachunkow:
                default:
                    TypeSpinner.SetSelection(0);
                    break;
            }



            return view;
        }

        // Obsługa kliknięcia przycisku Anuluj
        private void BtnCancel_Click(object sender, EventArgs e)
        {
            // Wywołaj zdarzenie anulowania lub przekaż obecny stan
            if (Listener != null)
            {
                // Only the cancel signal is sent here; no configuration or shared field is
                // changed.
                Listener.OnColorSelected(2); // 2 - sygnał anulowania
            }
            Dismiss(); // Zamyka bieżący widok
        }

        // Obsługa kliknięcia przycisku OK
        private void BtnOk_Click(object sender, EventArgs e)
        {
            // Zatwierdzamy wszystkie zmiany, np. zapis w bazie danych
            string sCzasDrugiKolorRachunku = secondColorTime.Text;
            string sCzasTrzeciKolorRachunku = thirdColorTime.Text;
            // The colour is read from the swatch's ColorDrawable and turned into lowercase
            // "#rrggbb"; for example, pure red becomes "#FF0000" and then "#ff0000".
            string sDomyslnyKolor = ColorToHex(((ColorDrawable)PierwszyKolor.Background).Color).ToLower();
            string sDrugiKolor = ColorToHex(((ColorDrawable)DrugiKolor.Background).Color).ToLower();
            string sTrzeciKolor = ColorToHex(((ColorDrawable)TrzeciKolor.Background).Color).ToLower();
            string sKolorPodswietleniaLinijki = ColorToHex(((ColorDrawable)KolorPodswietleniaLinijki.Background).Color).ToLower();

            // Any exception in the block shows a toast and returns without closing the dialog;
            // settings written before the failing step stay written.
            try
            {

                ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.DomyslnyKolorRachunku, sDomyslnyKolor));
                // After each colour is written to the configuration, it is parsed back into the
                // shared Pomocnicza values that OnCreateView uses for the swatch text colours.
                Pomocnicza.DomyslnyKolorRachunkuC = Color.ParseColor(sDomyslnyKolor);
                Pomocnicza.DomyslnyKolorRachunku = Android.Content.Res.ColorStateList.ValueOf(Pomocnicza.DomyslnyKolorRachunkuC);

                ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.DrugiKolorRachunku, sDrugiKolor));
                Pomocnicza.DrugiKolorRachunkuC = Color.ParseColor(sDrugiKolor);
                Pomocnicza.DrugiKolorRachunku = Android.Content.Res.ColorStateList.ValueOf(Pomocnicza.DrugiKolorRachunkuC);

                ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.TrzeciKolorRachunku, sTrzeciKolor));
                Pomocnicza.TrzeciKolorRachunkuC = Color.ParseColor(sTrzeciKolor);
                Pomocnicza.TrzeciKolorRachunku = Android.Content.Res.ColorStateList.ValueOf(Pomocnicza.TrzeciKolorRachunkuC);

                ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.KolorPodkresleniaLinijki, sKolorPodswietleniaLinijki));
                // The highlight colour has only a ColorStateList field, with no separate Color
                // value.
                Pomocnicza.KolorPodswietleniaLinijki = Android.Content.Res.ColorStateList.ValueOf(Color.ParseColor(sKolorPodswietleniaLinijki));

                // The second-colour minutes go to the CzasTrzeciejZmianyKoloru key and the
                // third-colour minutes go to CzasCzwartejZmianyKoloru, each stored as the raw text
                // from its field.
                ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.CzasTrzeciejZmianyKoloru, sCzasDrugiKolorRachunku));

                ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.CzasCzwartejZmianyKoloru, sCzasTrzeciKolorRachunku));





                int KodSposobuZmiany = 0;
                // ArrayAdapter reports an item's position as its id, so SelectedItemId equals the
                // spinner position 0 to 4, and the numeric code saved below equals that position.
                switch (TypeSpinner.SelectedItemId)
                {
                    case 1:
                        Biezace.JakZmieniamyRachunki = EnumPoCzymZmieniamyRachunki.PoCzasieOdDodaniaRachunku;
                        KodSposobuZmiany = 1;
                        break;
                    case 2:
                        Biezace.JakZmieniamyRachunki = EnumPoCzymZmieniamyRachunki.DoWydaniaRachunku;
                        KodSposobuZmiany = 2;
                        break;
                    case 3:
                        Biezace.JakZmieniamyRachunki = EnumPoCzymZmieniamyRachunki.PoCzasieOdZabonowaniaNajstarszejNiewydanejLinijki;
                        KodSposobuZmiany = 3;
                        break;
                    case 4:
                        Biezace.JakZmieniamyRachunki = EnumPoCzymZmieniamyRachunki.PoCzasieOdZabonowaniaNajnowszejNiewydanejLinijki;
                        KodSposobuZmiany = 4;
                        break;
                    case 0:
                    default:
                        Biezace.JakZmieniamyRachunki = EnumPoCzymZmieniamyRachunki.StalyKolorRachunkow;
                        KodSposobuZmiany = 0;
                        break;
                }
                ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.SposobZmianyKolorowRachunkow, KodSposobuZmiany.ToString()));

                // Runs only after every setting above has been written, and before the listener is
                // notified.
                ObslugaLiteDB.Singleton.WyczyscListyKonfiguracji();




                // Wywołaj zdarzenie OK z przekazaniem kolorów lub innych zmian
                if (Listener != null)
                {
                    // The confirm signal is reached only if all the writes above succeeded.
                    Listener.OnColorSelected(1); // 1 - sygnał potwierdzenia
                }

            }
            catch (Exception ex)
            {
                Toast.MakeText(Context, "Error saving configuration: " + ex.Message, ToastLength.Short).Show();
                return;
            }

            // This is reached only on success; the catch block returns before it, so the user can
            // correct the input and try again.
            Dismiss(); // Zamyka bieżący widok dopiero po zakończeniu wszystkich operacji

        }




        /// <summary>
        /// Drops alpha and writes each channel as two uppercase hex digits; for example, R=255
        /// G=128 B=0 gives "#FF8000".
        /// </summary>
        private string ColorToHex(Color color)
        {
            return $"#{color.R:X2}{color.G:X2}{color.B:X2}";
        }

        /// <summary>
        /// The target swatch must be stored before the palette opens, because WybranyKolor only
        /// receives the palette button, not the swatch.
        /// </summary>
        private void OpenColorPicker(TextView textView)
        {
            selectedTextView = textView; // Przechowanie referencji do wybranej kontrolki
            ColorPicker();
        }
        /// <summary>
        /// Builds a fresh palette dialog from the layout on every call and attaches WybranyKolor to
        /// each button id listed; the colour applied comes from a button's Tag, not from how the
        /// button is drawn.
        /// </summary>
        public void ColorPicker()
        {
            var builder = new AlertDialog.Builder(this.Activity);
            var inflater = (LayoutInflater)this.Activity.GetSystemService(Context.LayoutInflaterService);
            var dialogSnap = inflater.Inflate(Resource.Layout.layout_CreateProductForm_from_snap, null);
            int[] viewIds = new int[] {
                Resource.Id.buttoncolor0,
                Resource.Id.buttoncolor1,
                Resource.Id.buttoncolor2,
                Resource.Id.buttoncolor3,
                Resource.Id.buttoncolor4,
                Resource.Id.buttoncolor5,
                Resource.Id.buttoncolor6,
                Resource.Id.buttoncolor7,
                Resource.Id.buttoncolor8,
                Resource.Id.buttoncolor10,
                Resource.Id.buttoncolor11,
                Resource.Id.buttoncolor12,
                Resource.Id.buttoncolor13,
                Resource.Id.buttoncolor14,
                Resource.Id.buttoncolor15,
                Resource.Id.buttoncolor16,
                Resource.Id.buttoncolor17,
                Resource.Id.buttoncolor18,
                Resource.Id.buttoncolor19,
                Resource.Id.buttoncolor20,
                Resource.Id.buttoncolor21,
                Resource.Id.buttoncolor22,
                Resource.Id.buttoncolor23,
                Resource.Id.buttoncolor24,
                Resource.Id.buttoncolor25,
                Resource.Id.buttoncolor26,
                Resource.Id.buttoncolor27,
                Resource.Id.buttoncolor28,
                Resource.Id.buttoncolor29,
                Resource.Id.buttoncolor30,
            };
            foreach (var viewId in viewIds)
            {
                var button = dialogSnap.FindViewById<AndroidX.AppCompat.Widget.AppCompatButton>(viewId);
                button.Click += WybranyKolor;
            }
            builder.SetView(dialogSnap);
            DialogColor = builder.Create();
            // Dismissing the palette with back or a tap outside leaves the target swatch
            // unchanged.
            DialogColor.SetCancelable(true);
            DialogColor.Show();
        }

        private void WybranyKolor(object sender, EventArgs e)
        {
            var clickedButton = sender as AndroidX.AppCompat.Widget.AppCompatButton;
            if (clickedButton != null)
            {
                // The Tag text is trimmed and then parsed with ParseColor, so it must be a colour
                // string that ParseColor accepts.
                string colorHex = clickedButton.Tag.ToString().Trim(); // #FF0000

                Color color = Android.Graphics.Color.ParseColor(colorHex);
                // Both the tint and the ColorDrawable background are set, as in OnCreateView, so
                // BtnOk_Click can read the picked colour back.
                selectedTextView.BackgroundTintList = Android.Content.Res.ColorStateList.ValueOf(color);

                selectedTextView.SetBackgroundColor(color);

                // Closes only the palette; the settings dialog stays open, and nothing is saved
                // until OK is pressed.
                DialogColor.Dismiss(); // Zamknij dialog po wybraniu koloru
            }

        }
    }
}
