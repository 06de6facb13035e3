/*
 * Lets the user lay out the lines of a bill on a four-column grid of cells and give each cell a
 * data field and a font. Field buttons are selected one at a time. Tapping an empty cell while a
 * button is selected opens a font dialog, and submitting it writes the field, a sample text and
 * the font settings into that cell's entry in DoWyslania. Tapping a filled cell clears it and
 * makes its button usable again. The list loaded from local storage goes to the adapter at
 * creation and again through ZmienDane after every change, Zapisz delegates saving to the adapter,
 * and CzySaZmiany tracks edits made since then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using KDS_Android.Pomocnicze;
using KDS_Android.Recyclers;
using FragmentManager = AndroidX.Fragment.App.FragmentManager;
using FragmentTransaction = AndroidX.Fragment.App.FragmentTransaction;

namespace KDS_Android.Fragmenty
{
    /// <summary>
    /// Fragment that edits the bill-line schema; it implements the font dialog's listener so
    /// FontConfigFragment can report a confirmed choice back through OnFontConfigSubmitted.
    /// </summary>
    public class fLinijkiRachunku : FragmentBazowy ,
        FontConfigFragment.IFontConfigListener
    {
        /// <summary>
        /// Working copy of the schema, one entry per grid cell, identified by PozycjaLinijki. It
        /// starts empty and stays empty if loading in ZnajdzObiekty throws. Both click handlers
        /// look cells up here and change the found entry in place before passing the whole list
        /// back to the adapter.
        /// </summary>
        private List<KonfiguracjaLinijkiRachunku> DoWyslania = new();
        /// <summary>
        /// Set to true when a cell is cleared or the font dialog is opened, and reset to false only
        /// by Zapisz; public so code outside this class can read it.
        /// </summary>
        public bool CzySaZmiany;

        /// <summary>
        /// Root of the inflated layout; every FindViewById in ZnajdzObiekty searches under it.
        /// </summary>
        private View Widok;
        private RecyclerView p_RecyclerView;
        /// <summary>
        /// Public so other code can reach the adapter; it raises KlikniecieWObiekt when a cell is
        /// tapped, which ObiektAdaptera_KlikniecieWObiekt handles.
        /// </summary>
        public AdapterListaLinijekRachunek ObiektAdaptera;
        private RecyclerView.LayoutManager ObiektLayoutManagera;
        /// <summary>
        /// One button per bill-line field. PodepnijZdarzenia gives each a string Tag equal to its
        /// field name, and the two switch statements below match on that tag, not on the button
        /// reference.
        /// </summary>
        public AppCompatButton buttonNumerPozycji, buttonKolejnoscPodawania, buttonNumerGoscia, buttonJMS, buttonCzasWykonania,
         buttonOpis, buttonRozmiar, buttonZawartosc, buttonNazwaArtykulu, buttonInformacjeDlaKuchni, buttonIlosc, buttonCenaBrutto,
          buttonNaIleDzielonaPizza, buttonNaIleKrojonaPizza, buttonIloscTalerzy, buttonNazwaReceptury, buttonDataZamowienia,
           buttonDataStorna, buttonDataPrzygotowania, buttonNazwiskoImie, buttonDLTOpis, buttonDLSOPIS, buttonWartosc,
            buttonSSPNazwa;
        private AlertDialog Dialog;
        private int PomocniczaWielkoscCzcionki = Biezace.WielkoscCzcionki;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// Inflates the layout, then runs the setup steps in an order that matters: ZnajdzObiekty
        /// must come first because Pokoloruj, WpiszNazwyDoKontrolek and PodepnijZdarzenia all
        /// dereference the buttons and the RecyclerView it assigns.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false, so the inflated view is returned for the framework to attach
            // instead of being added to container here.
            Widok = inflater.Inflate(Resource.Layout.fLinijkiRachunku, container, false);
            ZnajdzObiekty();
            Pokoloruj();
            WpiszNazwyDoKontrolek();
            PodepnijZdarzenia();
            return Widok;
        }

        /// <summary>
        /// Forwards to the adapter's Podejrzyj; this fragment does no work of its own for it.
        /// </summary>
        public void Podejrzyj()
        {
            ObiektAdaptera.Podejrzyj();
        }

        /// <summary>
        /// Looks up every view in the inflated layout, loads the saved schema and builds the
        /// adapter over it. It runs on each view creation, so a recreated view replaces DoWyslania
        /// with freshly loaded data whenever loading succeeds, dropping edits that were only in
        /// memory.
        /// </summary>
        public override void ZnajdzObiekty()
        {
            p_RecyclerView = Widok.FindViewById<RecyclerView>(Resource.Id.RecyclerViewP);
            // Four cells per row; how many cells there are and their positions come from the
            // loaded list, not from this layout manager.
            ObiektLayoutManagera = new GridLayoutManager(Activity, 4);
            p_RecyclerView.SetLayoutManager(ObiektLayoutManagera);
            buttonNumerPozycji = Widok.FindViewById<AppCompatButton>(Resource.Id.buttonNumerPozycji);
            buttonKolejnoscPodawania = Widok.FindViewById<AppCompatButton>(Resource.Id.buttonKolejnoscPodawania);
            buttonNumerGoscia = Widok.FindViewById<AppCompatButton>(Resource.Id.buttonNumerGoscia);
            buttonJMS = Widok.FindViewById<AppCompatButton>(Resource.Id.buttonJMS);
            buttonCzasWykonania = Widok.FindViewById<AppCompatButton>(Resource.Id.buttonCzasWykonania);
            buttonOpis = Widok.FindViewById<AppCompatButton>(Resource.Id.buttonOpis);
            buttonRozmiar = Widok.FindViewById<AppCompatButton>(Resource.Id.buttonRozmiar);
            buttonZawartosc = Widok.FindViewById<AppCompatButton>(Resource.Id.buttonZawartosc);
            buttonNazwaArtykulu = Widok.FindViewById<AppCompatButton>(Resource.Id.buttonNazwaArtykulu);
            buttonInformacjeDlaKuchni = Widok.FindViewById<AppCompatButton>(Resource.Id.buttonInformacjeDlaKuchni);
            buttonIlosc = Widok.FindViewById<AppCompatButton>(Resource.Id.buttonIlosc);
            buttonCenaBrutto = Widok.FindViewById<AppCompatButton>(Resource.Id.buttonCenaBrutto);
            buttonNaIleDzielonaPizza = Widok.FindViewById<AppCompatButton>(Resource.Id.buttonNaIleDzielonaPizza);
            buttonNaIleKrojonaPizza = Widok.FindViewById<AppCompatButton>(Resource.Id.buttonNaIleKrojonaPizza);
            buttonIloscTalerzy = Widok.FindViewById<AppCompatButton>(Resource.Id.buttonIloscTalerzy);
            buttonNazwaReceptury = Widok.FindViewById<AppCompatButton>(Resource.Id.buttonNazwaReceptury);
            buttonDataZamowienia = Widok.FindViewById<AppCompatButton>(Resource.Id.buttonDataZamowienia);
            buttonDataStorna = Widok.FindViewById<AppCompatButton>(Resource.Id.buttonDataStorna);
            buttonDataPrzygotowania = Widok.FindViewById<AppCompatButton>(Resource.Id.buttonDataPrzygotowania);
            buttonNazwiskoImie = Widok.FindViewById<AppCompatButton>(Resource.Id.buttonNazwiskoImie);
            buttonDLTOpis = Widok.FindViewById<AppCompatButton>(Resource.Id.buttonDLTOpis);
            buttonDLSOPIS = Widok.FindViewById<AppCompatButton>(Resource.Id.buttonDLSOPIS);
            buttonWartosc = Widok.FindViewById<AppCompatButton>(Resource.Id.buttonWartosc);
            buttonSSPNazwa = Widok.FindViewById<AppCompatButton>(Resource.Id.buttonSSPNazwa);

            // Any exception while reading the stored schema is swallowed and DoWyslania keeps its
            // previous value. On first creation that is the empty list from the field initializer,
            // so the grid shows no cells and the screen still opens.
            try
            {
                // ToList copies the results into a new List, which becomes the working copy the
                // grid edits.
                DoWyslania = ObslugaLiteDB.Singleton.Lista_SchematLinijekRachunku().ToList();
            }
            catch (Exception)
            { }

            // The adapter receives the same list object and this fragment, so cell taps and later
            // ZmienDane calls all work against DoWyslania.
            ObiektAdaptera = new AdapterListaLinijekRachunek(DoWyslania, this, Activity);
            p_RecyclerView.SetAdapter(ObiektAdaptera);

            // Each view creation builds a new adapter, so this handler is attached once per
            // adapter instance.
            ObiektAdaptera.KlikniecieWObiekt += ObiektAdaptera_KlikniecieWObiekt;
        }

        /// <summary>
        /// Sets each button's caption through the translation lookup. The same source phrases are
        /// repeated in ObiektAdaptera_KlikniecieWObiekt for the dialog title, so a caption and its
        /// dialog title stay matched only if both places are edited together.
        /// </summary>
        private void WpiszNazwyDoKontrolek()
        {
            buttonNumerPozycji.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Numer Pozycji");
            buttonKolejnoscPodawania.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Kolejność Podawania");
            buttonNumerGoscia.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Numer Gościa");
            buttonJMS.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Jednostka Miary Sprzedaży");
            buttonCzasWykonania.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Czas Wykonania");
            buttonOpis.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Opis storna");
            buttonRozmiar.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Rozmiar");
            buttonZawartosc.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Zawartość");
            buttonNazwaArtykulu.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Artykuł");
            buttonInformacjeDlaKuchni.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Info. dla kuchni");
            buttonIlosc.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Ilość");
            buttonCenaBrutto.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Cena brutto");
            buttonNaIleDzielonaPizza.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Na ile dzielona pizza");
            buttonNaIleKrojonaPizza.Text= NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Na ile krojona pizza");
            buttonIloscTalerzy.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Ilość talerzy");
            buttonNazwaReceptury.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Receptura");
            buttonDataZamowienia.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Data Zamówienia");
            buttonDataStorna.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Data Storna");
            buttonDataPrzygotowania.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Data Przygotowania");
            buttonNazwiskoImie.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Kelner");
            buttonDLTOpis.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("DLT opis");
            buttonDLSOPIS.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("DLS opis");
            buttonWartosc.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Wartość");
            buttonSSPNazwa.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Nazwa Stanowiska Sprzedaży");
        }

        /// <summary>
        /// Applies the idle look to every field button: KolorMenu for the background and
        /// KolorFontuMenuDolnego for the text. ButtonClick and OnFontConfigSubmitted restore these
        /// same two values when a button stops being selected, so changing the idle colours here
        /// means changing them there too.
        /// </summary>
        public override void Pokoloruj()
        {

            // The grid's background tint is set separately from the buttons' colours.
            p_RecyclerView.BackgroundTintList = Pomocnicza.KolorPomiedzyPolamiWEdycjiRachunku;
            buttonNumerPozycji.BackgroundTintList = Pomocnicza.KolorMenu;
            buttonKolejnoscPodawania.BackgroundTintList = Pomocnicza.KolorMenu;
            buttonNumerGoscia.BackgroundTintList = Pomocnicza.KolorMenu;
            buttonJMS.BackgroundTintList = Pomocnicza.KolorMenu;
            buttonCzasWykonania.BackgroundTintList = Pomocnicza.KolorMenu;
            buttonOpis.BackgroundTintList = Pomocnicza.KolorMenu;
            buttonRozmiar.BackgroundTintList = Pomocnicza.KolorMenu;
            buttonZawartosc.BackgroundTintList = Pomocnicza.KolorMenu;
            buttonNazwaArtykulu.BackgroundTintList = Pomocnicza.KolorMenu;
            buttonInformacjeDlaKuchni.BackgroundTintList = Pomocnicza.KolorMenu;
            buttonIlosc.BackgroundTintList = Pomocnicza.KolorMenu;
            buttonCenaBrutto.BackgroundTintList = Pomocnicza.KolorMenu;
            buttonNaIleDzielonaPizza.BackgroundTintList = Pomocnicza.KolorMenu;
            buttonNaIleKrojonaPizza.BackgroundTintList = Pomocnicza.KolorMenu;
            buttonIloscTalerzy.BackgroundTintList = Pomocnicza.KolorMenu;
            buttonNazwaReceptury.BackgroundTintList = Pomocnicza.KolorMenu;
            buttonDataZamowienia.BackgroundTintList = Pomocnicza.KolorMenu;
            buttonDataStorna.BackgroundTintList = Pomocnicza.KolorMenu;
            buttonDataPrzygotowania.BackgroundTintList = Pomocnicza.KolorMenu;
            buttonNazwiskoImie.BackgroundTintList = Pomocnicza.KolorMenu;
            buttonDLTOpis.BackgroundTintList = Pomocnicza.KolorMenu;
            buttonDLSOPIS.BackgroundTintList = Pomocnicza.KolorMenu;
            buttonWartosc.BackgroundTintList = Pomocnicza.KolorMenu;
            buttonSSPNazwa.BackgroundTintList = Pomocnicza.KolorMenu;

            buttonNumerPozycji.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            buttonKolejnoscPodawania.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            buttonNumerGoscia.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            buttonJMS.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            buttonCzasWykonania.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            buttonOpis.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            buttonRozmiar.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            buttonZawartosc.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            buttonNazwaArtykulu.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            buttonInformacjeDlaKuchni.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            buttonIlosc.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            buttonCenaBrutto.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            buttonNaIleDzielonaPizza.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            buttonNaIleKrojonaPizza.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            buttonIloscTalerzy.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            buttonNazwaReceptury.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            buttonDataZamowienia.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            buttonDataStorna.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            buttonDataPrzygotowania.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            buttonNazwiskoImie.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            buttonDLTOpis.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            buttonDLSOPIS.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            buttonWartosc.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            buttonSSPNazwa.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
        }

        /// <summary>
        /// Saving is delegated to the adapter. The success toast and the reset of CzySaZmiany run
        /// only if that call returns without throwing.
        /// </summary>
        public void Zapisz()
        {
            ObiektAdaptera.Zapisz();
            Pomocnicza.DisplayToast(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Pomyślnie zapisano schemat linijek rachunku"), Activity);
            CzySaZmiany = false;
        }

        /// <summary>
        /// All field buttons share the single ButtonClick handler, which only tracks the selection;
        /// the field is actually assigned to a cell later, through a grid tap and the font dialog.
        /// </summary>
        public override void PodepnijZdarzenia()
        {
            buttonNumerPozycji.Click += ButtonClick;
            buttonKolejnoscPodawania.Click += ButtonClick;
            buttonNumerGoscia.Click += ButtonClick;
            buttonJMS.Click += ButtonClick;
            buttonCzasWykonania.Click += ButtonClick;
            buttonOpis.Click += ButtonClick;
            buttonRozmiar.Click += ButtonClick;
            buttonZawartosc.Click += ButtonClick;
            buttonNazwaArtykulu.Click += ButtonClick;
            buttonInformacjeDlaKuchni.Click += ButtonClick;
            buttonIlosc.Click += ButtonClick;
            buttonCenaBrutto.Click += ButtonClick;
            buttonNaIleDzielonaPizza.Click += ButtonClick;
            buttonNaIleKrojonaPizza.Click += ButtonClick;
            buttonIloscTalerzy.Click += ButtonClick;
            buttonNazwaReceptury.Click += ButtonClick;
            buttonDataZamowienia.Click += ButtonClick;
            buttonDataStorna.Click += ButtonClick;
            buttonDataPrzygotowania.Click += ButtonClick;
            buttonNazwiskoImie.Click += ButtonClick;
            buttonDLTOpis.Click += ButtonClick;
            buttonDLSOPIS.Click += ButtonClick;
            buttonWartosc.Click += ButtonClick;
            buttonSSPNazwa.Click += ButtonClick;

            // Tags are plain strings identical to the field names. The switches in
            // ObiektAdaptera_KlikniecieWObiekt and OnFontConfigSubmitted match these exact
            // strings, so adding or renaming a button means updating the tag here and the cases in
            // both switches. An unmatched tag gives a dialog title with no field name, and the
            // cell's definition is left unchanged while its font is still applied.
            buttonNumerPozycji.Tag = "buttonNumerPozycji";
            buttonKolejnoscPodawania.Tag = "buttonKolejnoscPodawania";
            buttonNumerGoscia.Tag = "buttonNumerGoscia";
            buttonJMS.Tag = "buttonJMS";
            buttonCzasWykonania.Tag = "buttonCzasWykonania";
            buttonOpis.Tag = "buttonOpis";
            buttonRozmiar.Tag = "buttonRozmiar";
            buttonZawartosc.Tag = "buttonZawartosc";
            buttonNazwaArtykulu.Tag = "buttonNazwaArtykulu";
            buttonInformacjeDlaKuchni.Tag = "buttonInformacjeDlaKuchni";
            buttonIlosc.Tag = "buttonIlosc";
            buttonCenaBrutto.Tag = "buttonCenaBrutto";
            buttonNaIleDzielonaPizza.Tag = "buttonNaIleDzielonaPizza";
            buttonNaIleKrojonaPizza.Tag = "buttonNaIleKrojonaPizza";
            buttonIloscTalerzy.Tag = "buttonIloscTalerzy";
            buttonNazwaReceptury.Tag = "buttonNazwaReceptury";
            buttonDataZamowienia.Tag = "buttonDataZamowienia";
            buttonDataStorna.Tag = "buttonDataStorna";
            buttonDataPrzygotowania.Tag = "buttonDataPrzygotowania";
            buttonNazwiskoImie.Tag = "buttonNazwiskoImie";
            buttonDLTOpis.Tag = "buttonDLTOpis";
            buttonDLSOPIS.Tag = "buttonDLSOPIS";
            buttonWartosc.Tag = "buttonWartosc";
            buttonSSPNazwa.Tag = "buttonSSPNazwa";
        }

        /// <summary>
        /// The currently selected field button, or null when none is selected; public so other code
        /// can read it. ButtonClick sets it, and only OnFontConfigSubmitted clears it, after a
        /// successful assignment.
        /// </summary>
        public AppCompatButton buttonPomocniczy;
        /// <summary>
        /// Moves the highlight: the previously selected button, if any, gets its idle colours back,
        /// then the sender becomes selected and gets the hover colours. Tapping the button that is
        /// already selected restores it and then highlights it again, so it stays selected.
        /// </summary>
        private void ButtonClick(object sender, EventArgs e)
        {
            if (buttonPomocniczy != null)
            {
                buttonPomocniczy.BackgroundTintList = Pomocnicza.KolorMenu;
                buttonPomocniczy.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            }

            // Only AppCompatButton instances are subscribed in PodepnijZdarzenia, so this cast
            // yields the sender itself.
            buttonPomocniczy = sender as AppCompatButton;
            buttonPomocniczy.BackgroundTintList = Pomocnicza.KolorHoveru;
            buttonPomocniczy.SetTextColor(Pomocnicza.KolorNapisuHoveru);
        }

        /// <summary>
        /// Handles a tap on a grid cell in one of two ways. A cell that already holds a field is
        /// cleared, and that field's button is made usable again. An empty cell, when a field
        /// button is selected, opens the font dialog for that cell. With no button selected,
        /// tapping an empty cell does nothing.
        /// </summary>
        private void ObiektAdaptera_KlikniecieWObiekt(object sender, EventArgs e)
        {
            // Returns at once when the fragment is no longer attached to an activity, so a tap
            // delivered after detaching never reaches the fragment manager or the buttons.
            if (Activity == null)
            {
                return;
            }

            // Only cell views of type LinearLayoutCompat are handled; any other sender is ignored.
            if (sender is LinearLayoutCompat llc)
            {
                // TAG to pozycja, którą chcemy odhaczyć
                byte Pozycja = Convert.ToByte(llc.Tag.ToString());

                // Finds the schema entry whose PozycjaLinijki equals the parsed tag; for example,
                // a cell tagged "5" maps to the entry with position 5. Convert.ToByte above throws
                // if the tag is not a whole number from 0 to 255.
                KonfiguracjaLinijkiRachunku ObiektNajdz = DoWyslania.Where(Y => Y.PozycjaLinijki == Pozycja).FirstOrDefault();
                // A cell counts as filled when its definition is anything other than Brak. This
                // branch clears the cell and returns, so tapping a filled cell never opens the
                // font dialog.
                if (ObiektNajdz.DefinicjaLinijki != EnumPozycjeLinijekRachunku.Brak)
                {
                    // Clearing a cell counts as an unsaved change.
                    CzySaZmiany = true;

                    // Maps the cleared field back to its button and restores the button's full
                    // opacity and Enabled state, so the field can be placed again; for example,
                    // clearing a cell holding Ilosc re-enables buttonIlosc. A definition with no
                    // case here changes no button, but the cell is still cleared below.
                    switch (ObiektNajdz.DefinicjaLinijki)
                    {
                        case EnumPozycjeLinijekRachunku.NumerPozycji:
                            buttonNumerPozycji.Alpha = Pomocnicza.Nietransparentny;
                            buttonNumerPozycji.Enabled = true;
                            break;
                        case EnumPozycjeLinijekRachunku.KolejnoscPodawania:
                            buttonKolejnoscPodawania.Alpha = Pomocnicza.Nietransparentny;
                            buttonKolejnoscPodawania.Enabled = true;
                            break;
                        case EnumPozycjeLinijekRachunku.NumerGoscia:
                            buttonNumerGoscia.Alpha = Pomocnicza.Nietransparentny;
                            buttonNumerGoscia.Enabled = true;
                            break;
                        case EnumPozycjeLinijekRachunku.JMS:
                            buttonJMS.Alpha = Pomocnicza.Nietransparentny;
                            buttonJMS.Enabled = true;
                            break;
                        case EnumPozycjeLinijekRachunku.CzasWykonania:
                            buttonCzasWykonania.Alpha = Pomocnicza.Nietransparentny;
                            buttonCzasWykonania.Enabled = true;
                            break;
                        case EnumPozycjeLinijekRachunku.Opis:
                            buttonOpis.Alpha = Pomocnicza.Nietransparentny;
                            buttonOpis.Enabled = true;
                            break;
                        case EnumPozycjeLinijekRachunku.Rozmiar:
                            buttonRozmiar.Alpha = Pomocnicza.Nietransparentny;
                            buttonRozmiar.Enabled = true;
                            break;
                        case EnumPozycjeLinijekRachunku.Zawartosc:
                            buttonZawartosc.Alpha = Pomocnicza.Nietransparentny;
                            buttonZawartosc.Enabled = true;
                            break;
                        case EnumPozycjeLinijekRachunku.NazwaArtykulu:
                            buttonNazwaArtykulu.Alpha = Pomocnicza.Nietransparentny;
                            buttonNazwaArtykulu.Enabled = true;
                            break;
                        case EnumPozycjeLinijekRachunku.InformacjeDlaKuchni:
                            buttonInformacjeDlaKuchni.Alpha = Pomocnicza.Nietransparentny;
                            buttonInformacjeDlaKuchni.Enabled = true;
                            break;
                        case EnumPozycjeLinijekRachunku.Ilosc:
                            buttonIlosc.Alpha = Pomocnicza.Nietransparentny;
                            buttonIlosc.Enabled = true;
                            break;
                        case EnumPozycjeLinijekRachunku.CenaBrutto:
                            buttonCenaBrutto.Alpha = Pomocnicza.Nietransparentny;
                            buttonCenaBrutto.Enabled = true;
                            break;
                        case EnumPozycjeLinijekRachunku.NaIleDzielonaPizza:
                            buttonNaIleDzielonaPizza.Alpha = Pomocnicza.Nietransparentny;
                            buttonNaIleDzielonaPizza.Enabled = true;
                            break;
                        case EnumPozycjeLinijekRachunku.NaIleKrojonaPizza:
                            buttonNaIleKrojonaPizza.Alpha = Pomocnicza.Nietransparentny;
                            buttonNaIleKrojonaPizza.Enabled = true;
                            break;
                        case EnumPozycjeLinijekRachunku.IloscTalerzy:
                            buttonIloscTalerzy.Alpha = Pomocnicza.Nietransparentny;
                            buttonIloscTalerzy.Enabled = true;
                            break;
                        case EnumPozycjeLinijekRachunku.NazwaReceptury:
                            buttonNazwaReceptury.Alpha = Pomocnicza.Nietransparentny;
                            buttonNazwaReceptury.Enabled = true;
                            break;
                        case EnumPozycjeLinijekRachunku.DataZamowienia:
                            buttonDataZamowienia.Alpha = Pomocnicza.Nietransparentny;
                            buttonDataZamowienia.Enabled = true;
                            break;
                        case EnumPozycjeLinijekRachunku.DataStorna:
                            buttonDataStorna.Alpha = Pomocnicza.Nietransparentny;
                            buttonDataStorna.Enabled = true;
                            break;
                        case EnumPozycjeLinijekRachunku.DataPrzygotowania:
                            buttonDataPrzygotowania.Alpha = Pomocnicza.Nietransparentny;
                            buttonDataPrzygotowania.Enabled = true;
                            break;
                        case EnumPozycjeLinijekRachunku.NazwiskoImie:
                            buttonNazwiskoImie.Alpha = Pomocnicza.Nietransparentny;
                            buttonNazwiskoImie.Enabled = true;
                            break;
                        case EnumPozycjeLinijekRachunku.DLTOpis:
                            buttonDLTOpis.Alpha = Pomocnicza.Nietransparentny;
                            buttonDLTOpis.Enabled = true;
                            break;
                        case EnumPozycjeLinijekRachunku.DLSOPIS:
                            buttonDLSOPIS.Alpha = Pomocnicza.Nietransparentny;
                            buttonDLSOPIS.Enabled = true;
                            break;
                        case EnumPozycjeLinijekRachunku.Wartosc:
                            buttonWartosc.Alpha = Pomocnicza.Nietransparentny;
                            buttonWartosc.Enabled = true;
                            break;
                        case EnumPozycjeLinijekRachunku.SSPNazwa:
                            buttonSSPNazwa.Alpha = Pomocnicza.Nietransparentny;
                            buttonSSPNazwa.Enabled = true;
                            break;
                    }
                    // Only the definition is reset to Brak. The entry's sample text and font
                    // settings stay as they were and are overwritten when the cell is next filled.
                    ObiektNajdz.DefinicjaLinijki = EnumPozycjeLinijekRachunku.Brak;

                    // Hands the modified list back so the adapter redraws the grid with the
                    // cleared cell.
                    ObiektAdaptera.ZmienDane(DoWyslania);
                    return;
                }

                // An empty cell tapped with no field button selected has nothing to place, so the
                // tap is ignored.
                if (buttonPomocniczy == null)
                {
                    return;
                }

                string TytulParametru = string.Empty;
                // Builds the dialog title from the selected button's tag, using the same
                // translated phrases as the button captions; an unknown tag leaves the title
                // empty.
                switch (buttonPomocniczy.Tag.ToString())
                {
                    case "buttonNumerPozycji": TytulParametru = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Numer Pozycji"); break;
                    case "buttonKolejnoscPodawania": TytulParametru = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Kolejność Podawania"); break;
                    case "buttonNumerGoscia": TytulParametru = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Numer Gościa"); break;
                    case "buttonJMS": TytulParametru = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Jednostka Miary Sprzedaży"); break;
                    case "buttonCzasWykonania": TytulParametru = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Czas Wykonania"); break;
                    case "buttonOpis": TytulParametru = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Opis storna"); break;
                    case "buttonRozmiar": TytulParametru = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Rozmiar"); break;
                    case "buttonZawartosc": TytulParametru = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Zawartość"); break;
                    case "buttonNazwaArtykulu": TytulParametru = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Artykuł"); break;
                    case "buttonInformacjeDlaKuchni": TytulParametru = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Info. dla kuchni"); break;
                    case "buttonIlosc": TytulParametru = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Ilość"); break;
                    case "buttonCenaBrutto": TytulParametru = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Cena brutto"); break;
                    case "buttonNaIleDzielonaPizza": TytulParametru = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Na ile dzielona pizza"); break;
                    case "buttonNaIleKrojonaPizza": TytulParametru = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Na ile krojona pizza"); break;
                    case "buttonIloscTalerzy": TytulParametru = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Ilość talerzy"); break;
                    case "buttonNazwaReceptury": TytulParametru = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Receptura"); break;
                    case "buttonDataZamowienia": TytulParametru = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Data Zamówienia"); break;
                    case "buttonDataStorna": TytulParametru = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Data Storna"); break;
                    case "buttonDataPrzygotowania": TytulParametru = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Data Przygotowania"); break;
                    case "buttonNazwiskoImie": TytulParametru = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Kelner"); break;
                    case "buttonDLTOpis": TytulParametru = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("DLT opis"); break;
                    case "buttonDLSOPIS": TytulParametru = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("DLS opis"); break;
                    case "buttonWartosc": TytulParametru = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Wartość"); break;
                    case "buttonSSPNazwa": TytulParametru = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Nazwa Stanowiska Sprzedaży"); break;
                    default: break;
                }

                // Any dialog still registered under the tag "FontConfigDialog" is removed in the
                // same transaction before the new one is shown, so only one font dialog exists at
                // a time.
                FragmentTransaction transaction = FragmentManager.BeginTransaction();
                var PoprzedniDialog = FragmentManager.FindFragmentByTag("FontConfigDialog");

                if (PoprzedniDialog != null)
                {
                    transaction.Remove(PoprzedniDialog);
                }

                // Adding the transaction to the back stack lets the Back key pop it and dismiss
                // the dialog.
                transaction.AddToBackStack(null);

                // The dialog receives the cell's position and a title such as the translated "Font
                // dla", a space, then "Ilość". OnFontConfigSubmitted looks up the entry by the
                // position it receives, so that value must identify this cell.
                var dialog = FontConfigFragment.NewInstance(ObiektNajdz.PozycjaLinijki, NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Font dla") + " " + TytulParametru);
                // Registers this fragment as the receiver of the result. The selected button stays
                // in buttonPomocniczy until the result arrives, because OnFontConfigSubmitted
                // reads its tag to decide which field to assign.
                dialog.Listener = this;
                dialog.Show(transaction, "FontConfigDialog");

                // The schema is marked as changed as soon as the dialog is opened, before any
                // result is submitted.
                CzySaZmiany = true;
            }
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
        }

        /// <summary>
        /// Applies a confirmed font choice. It finds the entry for position, sets its field
        /// definition and a sample preview text from the selected button's tag, copies the four
        /// font settings, returns the button to its idle colours, clears the selection and asks the
        /// adapter to redraw. For example, position 5 with buttonCenaBrutto selected, size 14 and
        /// bold true gives that entry CenaBrutto, the text "21.99", size 14, bold on, italic and
        /// underline off.
        /// </summary>
        public void OnFontConfigSubmitted(int position, int size, bool bold, bool underline, bool kursywa)
        {
            // zatwierdzenie konfiguracji

            if (buttonPomocniczy == null)
            {
                return;
            }

            // A negative size ends the call with nothing changed, and the button stays selected.
            if (size < 0)
            {
                return;
            }

            // The entry is found by the position passed in, not by any state kept from the tap, so
            // the dialog's position decides which cell is filled.
            KonfiguracjaLinijkiRachunku ObiektNajdz = DoWyslania.Where(Y => Y.PozycjaLinijki == position).FirstOrDefault();
            // Each case pairs a field definition with a fixed sample text; some samples go through
            // the translation lookup and the rest are literal. A tag that matches no case leaves
            // the definition unchanged, but the font settings below are still written.
            switch (buttonPomocniczy.Tag.ToString())
            {
                case "buttonNumerPozycji": 
                    ObiektNajdz.DefinicjaLinijki = EnumPozycjeLinijekRachunku.NumerPozycji;
                    ObiektNajdz.TekstWyswietlany = "12"; 
                    break;
                case "buttonKolejnoscPodawania": 
                    ObiektNajdz.DefinicjaLinijki = EnumPozycjeLinijekRachunku.KolejnoscPodawania;
                    ObiektNajdz.TekstWyswietlany = "1"; 
                    break;
                case "buttonNumerGoscia":
                    ObiektNajdz.DefinicjaLinijki = EnumPozycjeLinijekRachunku.NumerGoscia;
                    ObiektNajdz.TekstWyswietlany = "369"; 
                    break;
                case "buttonJMS":
                    ObiektNajdz.DefinicjaLinijki = EnumPozycjeLinijekRachunku.JMS;
                    ObiektNajdz.TekstWyswietlany = "JMS"; 
                    break;
                case "buttonCzasWykonania":
                    ObiektNajdz.DefinicjaLinijki = EnumPozycjeLinijekRachunku.CzasWykonania;
                    ObiektNajdz.TekstWyswietlany = "21"; 
                    break;
                case "buttonOpis":
                    ObiektNajdz.DefinicjaLinijki = EnumPozycjeLinijekRachunku.Opis;
                    ObiektNajdz.TekstWyswietlany = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Opis storna"); 
                    break;
                case "buttonRozmiar":
                    ObiektNajdz.DefinicjaLinijki = EnumPozycjeLinijekRachunku.Rozmiar;
                    ObiektNajdz.TekstWyswietlany = "XL"; 
                    break;
                case "buttonZawartosc":
                    ObiektNajdz.DefinicjaLinijki = EnumPozycjeLinijekRachunku.Zawartosc;
                    ObiektNajdz.TekstWyswietlany = "1.5"; 
                    break;
                case "buttonNazwaArtykulu":
                    ObiektNajdz.DefinicjaLinijki = EnumPozycjeLinijekRachunku.NazwaArtykulu;
                    ObiektNajdz.TekstWyswietlany = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Pizza Capri"); 
                    break;
                case "buttonInformacjeDlaKuchni":
                    ObiektNajdz.DefinicjaLinijki = EnumPozycjeLinijekRachunku.InformacjeDlaKuchni;
                    ObiektNajdz.TekstWyswietlany = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Brak"); 
                    break;
                case "buttonIlosc":
                    ObiektNajdz.DefinicjaLinijki = EnumPozycjeLinijekRachunku.Ilosc;
                    ObiektNajdz.TekstWyswietlany = "2"; 
                    break;
                case "buttonCenaBrutto":
                    ObiektNajdz.DefinicjaLinijki = EnumPozycjeLinijekRachunku.CenaBrutto;
                    ObiektNajdz.TekstWyswietlany = "21.99"; 
                    break;
                case "buttonNaIleDzielonaPizza":
                    ObiektNajdz.DefinicjaLinijki = EnumPozycjeLinijekRachunku.NaIleDzielonaPizza;
                    ObiektNajdz.TekstWyswietlany = "8"; 
                    break;
                case "buttonNaIleKrojonaPizza":
                    ObiektNajdz.DefinicjaLinijki = EnumPozycjeLinijekRachunku.NaIleKrojonaPizza;
                    ObiektNajdz.TekstWyswietlany = "8"; 
                    break;
                case "buttonIloscTalerzy":
                    ObiektNajdz.DefinicjaLinijki = EnumPozycjeLinijekRachunku.IloscTalerzy;
                    ObiektNajdz.TekstWyswietlany = "3"; 
                    break;
                case "buttonNazwaReceptury":
                    ObiektNajdz.DefinicjaLinijki = EnumPozycjeLinijekRachunku.NazwaReceptury;
                    ObiektNajdz.TekstWyswietlany = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Capri"); 
                    break;
                case "buttonDataZamowienia":
                    ObiektNajdz.DefinicjaLinijki = EnumPozycjeLinijekRachunku.DataZamowienia;
                    ObiektNajdz.TekstWyswietlany = "15:40"; 
                    break;
                case "buttonDataStorna":
                    ObiektNajdz.DefinicjaLinijki = EnumPozycjeLinijekRachunku.DataStorna;
                    ObiektNajdz.TekstWyswietlany = "15:39"; 
                    break;
                case "buttonDataPrzygotowania":
                    ObiektNajdz.DefinicjaLinijki = EnumPozycjeLinijekRachunku.DataPrzygotowania;
                    ObiektNajdz.TekstWyswietlany = "12:00"; 
                    break;
                case "buttonNazwiskoImie":
                    ObiektNajdz.DefinicjaLinijki = EnumPozycjeLinijekRachunku.NazwiskoImie;
                    ObiektNajdz.TekstWyswietlany = "Alex"; 
                    break;
                case "buttonDLTOpis":
                    ObiektNajdz.DefinicjaLinijki = EnumPozycjeLinijekRachunku.DLTOpis;
                    ObiektNajdz.TekstWyswietlany = "DLT"; 
                    break;
                case "buttonDLSOPIS":
                    ObiektNajdz.DefinicjaLinijki = EnumPozycjeLinijekRachunku.DLSOPIS;
                    ObiektNajdz.TekstWyswietlany = "DLS"; 
                    break;
                case "buttonWartosc":
                    ObiektNajdz.DefinicjaLinijki = EnumPozycjeLinijekRachunku.Wartosc;
                    ObiektNajdz.TekstWyswietlany = "45.2"; 
                    break;
                case "buttonSSPNazwa":
                    ObiektNajdz.DefinicjaLinijki = EnumPozycjeLinijekRachunku.SSPNazwa;
                    ObiektNajdz.TekstWyswietlany = "POS1"; 
                    break;
            }
            // The font settings are copied for every tag, including a tag that matched no case
            // above.
            ObiektNajdz.CzyKursywa = kursywa;
            ObiektNajdz.CzyPodkreslenie = underline;
            ObiektNajdz.CzyPogrubienie = bold;
            ObiektNajdz.WielkoscCzcionki = size;

            // The button returns to its idle colours and the selection is cleared, so the next
            // cell tap needs a fresh button choice.
            buttonPomocniczy.BackgroundTintList = Pomocnicza.KolorMenu;
            buttonPomocniczy.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            buttonPomocniczy = null;

            // Hands the updated list back so the grid shows the new field and font.
            ObiektAdaptera.ZmienDane(DoWyslania);
        }
    }
}
