/*
 * Editor for the bill header schema: a four-column grid of header slots loaded from the local
 * database, plus one button per header field. The user first taps a field button, which stays
 * highlighted in buttonPomocniczy, then taps an empty slot. That opens a font dialog, and its
 * answer fills the slot with the field, a sample text and font settings. Tapping a filled slot
 * clears it. A field already placed in a slot has its button dimmed and disabled until that slot
 * is cleared. CzySaZmiany tracks unsaved edits until Zapisz.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;
using KDS_Android.Pomocnicze;
using KDS_Android.Recyclers;
using FragmentTransaction = AndroidX.Fragment.App.FragmentTransaction;

namespace KDS_Android.Fragmenty
{
    /// <summary>
    /// Edycja schematu nagłówka rachunku (12 pól karty rachunku), bliźniak fLinijkiRachunku
    /// </summary>
    public class fRachunek : FragmentBazowy,
        FontConfigFragment.IFontConfigListener
    {
        #region Pola
        /// <summary>
        /// Working copy of the slots. It is edited in place and handed back to the adapter after
        /// each change. If loading fails it stays empty.
        /// </summary>
        private List<KonfiguracjaRachunku> DoWyslania = new();
        /// <summary>
        /// Set by slot edits, including opening the font dialog, and cleared only in Zapisz.
        /// </summary>
        public bool CzySaZmiany;

        private View Widok;
        private RecyclerView p_RecyclerView;
        public AdapterListaNaglowkaRachunku ObiektAdaptera;
        private RecyclerView.LayoutManager ObiektLayoutManagera;
        private AppCompatButton buttonPomocniczy;

        /// <summary>
        /// Pola nagłówka do wyboru: przycisk, nazwa i przykładowy tekst pokazywany w edycji
        /// </summary>
        private static readonly List<(EnumPozycjeRachunku Pozycja, int IdPrzycisku, string Nazwa, string Przyklad)> PolaNaglowka = new()
        {
            (EnumPozycjeRachunku.NumerZamowienia, Resource.Id.buttonNumerZamowienia, NazwyZTlumaczeniem.NazwaNumerZamowienia, "1"),
            (EnumPozycjeRachunku.NumerStolika, Resource.Id.buttonNumerStolika, NazwyZTlumaczeniem.NazwaNumerStolika, "21"),
            (EnumPozycjeRachunku.SkrotStolika, Resource.Id.buttonSkrotStolika, "Skrót stolika", "S21"),
            (EnumPozycjeRachunku.WartoscZamowienia, Resource.Id.buttonWartoscZamowienia, NazwyZTlumaczeniem.NazwaWartoscZamowienia, "68.99"),
            (EnumPozycjeRachunku.KtoPrzyjalZamowienie, Resource.Id.buttonKtoPrzyjalZamowienie, NazwyZTlumaczeniem.NazwaKtoPrzyjalZamowienie, "Marek"),
            (EnumPozycjeRachunku.TypOtwarciaRachunku, Resource.Id.buttonTypOtwarciaRachunku, NazwyZTlumaczeniem.NazwaTypOtwarciaRachunku, "Na wynos"),
            (EnumPozycjeRachunku.NumerDzienny, Resource.Id.buttonNumerDzienny, "Numer dzienny", "15"),
            (EnumPozycjeRachunku.NumerNaWynos, Resource.Id.buttonNumerNaWynos, "Numer na wynos", "7"),
            (EnumPozycjeRachunku.AdresZamowienia, Resource.Id.buttonAdresZamowienia, NazwyZTlumaczeniem.NazwaAdresZamowienia, "xxxxx xxx 12/2"),
            (EnumPozycjeRachunku.CzasOdOtwarciaZamowienia, Resource.Id.buttonCzasOdOtwarciaZamowienia, NazwyZTlumaczeniem.NazwaCzasOdOtwarciaZamowienia, "13"),
            (EnumPozycjeRachunku.CzasOdZabonowania, Resource.Id.buttonCzasOdZabonowania, "Czas od zabonowania", "12"),
            (EnumPozycjeRachunku.CzasOdPrzyjeciaOstatniejPotrawy, Resource.Id.buttonCzasOdPrzyjeciaOstatniejPotrawy, NazwyZTlumaczeniem.NazwaCzasOdPrzyjeciaOstatniejPotrawy, "10"),
            (EnumPozycjeRachunku.CzasGotowosciDoWydania, Resource.Id.buttonCzasGotowosciDoWydania, NazwyZTlumaczeniem.NazwaCzasGotowosciDoWydania, "12:59"),
            (EnumPozycjeRachunku.OpisRachunku, Resource.Id.buttonOpisRachunku, "Opis rachunku", "Opis"),
            (EnumPozycjeRachunku.SSP_Nazwa, Resource.Id.buttonSSP_Nazwa, NazwyZTlumaczeniem.NazwaSSPNazwa, "POS1")
        };
        /// <summary>
        /// Filled in ZnajdzObiekty in the order of PolaNaglowka. Each button's Tag holds its
        /// field's byte value as text.
        /// </summary>
        private readonly List<AppCompatButton> ListaPrzyciskow = new();
        #endregion

        /// <summary>
        /// Przetłumaczona nazwa pola nagłówka
        /// </summary>
        public static string NazwaPola(EnumPozycjeRachunku Pozycja)
        {
            // For a field missing from PolaNaglowka, such as Brak, FirstOrDefault returns a
            // default tuple whose Nazwa is null. The ?? turns that into an empty string before
            // translation.
            return NazwyZTlumaczeniem.NazwaPoTlumaczeniu(PolaNaglowka.FirstOrDefault(X => X.Pozycja == Pozycja).Nazwa ?? string.Empty);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Widok = inflater.Inflate(Resource.Layout.frachunek, container, false);
            // ZnajdzObiekty must run first because it loads DoWyslania and builds ListaPrzyciskow,
            // which every later step uses.
            ZnajdzObiekty();
            Pokoloruj();
            WpiszNazwy();
            PodepnijZdarzenia();
            UstawPrzyciski();
            return Widok;
        }

        /// <summary>
        /// The adapter holds the current slot list, so preview is left to it.
        /// </summary>
        public void Podejrzyj()
        {
            ObiektAdaptera.Podejrzyj();
        }

        public void Zapisz()
        {
            // The adapter writes the schema. The toast is shown and the flag cleared only after it
            // returns.
            ObiektAdaptera.Zapisz();
            Pomocnicza.DisplayToast(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Pomyślnie zapisano schemat nagłówka rachunku"), Activity);
            CzySaZmiany = false;
        }

        public override void ZnajdzObiekty()
        {
            p_RecyclerView = Widok.FindViewById<RecyclerView>(Resource.Id.RecyclerViewP);
            // Four slots per row.
            ObiektLayoutManagera = new GridLayoutManager(Activity, 4);
            p_RecyclerView.SetLayoutManager(ObiektLayoutManagera);
            // Cleared so that building the view again does not add the same buttons twice.
            ListaPrzyciskow.Clear();
            foreach (var Pole in PolaNaglowka)
            {
                AppCompatButton Przycisk = Widok.FindViewById<AppCompatButton>(Pole.IdPrzycisku);
                Przycisk.Tag = ((byte)Pole.Pozycja).ToString();
                ListaPrzyciskow.Add(Przycisk);
            }

            try
            {
                // If reading the schema throws, the exception is swallowed and the editor starts
                // with no slots.
                DoWyslania = ObslugaLiteDB.Singleton.Lista_SchematRachunku().ToList();
            }
            catch (Exception)
            { }

            ObiektAdaptera = new AdapterListaNaglowkaRachunku(DoWyslania, Activity);
            p_RecyclerView.SetAdapter(ObiektAdaptera);

            // Slot taps are handled in ObiektAdaptera_KlikniecieWObiekt.
            ObiektAdaptera.KlikniecieWObiekt += ObiektAdaptera_KlikniecieWObiekt;
        }

        public override void WpiszNazwy()
        {
            ListaPrzyciskow.ForEach(X => X.Text = NazwaPola(PozycjaPrzycisku(X)));
        }

        public override void Pokoloruj()
        {
            p_RecyclerView.BackgroundTintList = Pomocnicza.KolorPomiedzyPolamiWEdycjiRachunku;
            ListaPrzyciskow.ForEach(X => X.BackgroundTintList = Pomocnicza.KolorMenu);
            ListaPrzyciskow.ForEach(X => X.SetTextColor(Pomocnicza.KolorFontuMenuDolnego));
        }

        public override void PodepnijZdarzenia()
        {
            ListaPrzyciskow.ForEach(X => X.Click += ButtonClick);
        }

        private static EnumPozycjeRachunku PozycjaPrzycisku(AppCompatButton Przycisk)
        {
            // Reads back the Tag set in ZnajdzObiekty. For example, NumerStolika is stored as "8"
            // and parsed back to 8.
            return (EnumPozycjeRachunku)byte.Parse(Przycisk.Tag.ToString());
        }

        /// <summary>
        /// Pole użyte już w nagłówku ma wyłączony przycisk
        /// </summary>
        private void UstawPrzyciski()
        {
            foreach (AppCompatButton Przycisk in ListaPrzyciskow)
            {
                // A field counts as used when any slot has it as DefinicjaRachunku.
                bool CzyUzyte = DoWyslania.Any(X => X.DefinicjaRachunku == PozycjaPrzycisku(Przycisk));
                Przycisk.Alpha = CzyUzyte ? Pomocnicza.Transparentny : Pomocnicza.Nietransparentny;
                Przycisk.Enabled = !CzyUzyte;
            }
        }

        private void ButtonClick(object sender, EventArgs e)
        {
            // Only one field button is highlighted at a time, so the previous one gets its menu
            // colors back first.
            if (buttonPomocniczy != null)
            {
                buttonPomocniczy.BackgroundTintList = Pomocnicza.KolorMenu;
                buttonPomocniczy.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            }

            buttonPomocniczy = sender as AppCompatButton;
            buttonPomocniczy.BackgroundTintList = Pomocnicza.KolorHoveru;
            buttonPomocniczy.SetTextColor(Pomocnicza.KolorNapisuHoveru);
        }

        private void ObiektAdaptera_KlikniecieWObiekt(object sender, EventArgs e)
        {
            if (Activity == null)
            {
                return;
            }

            if (sender is LinearLayoutCompat llc)
            {
                // TAG to pozycja, którą chcemy odhaczyć
                int Pozycja = Convert.ToInt32(llc.Tag.ToString());

                // The slot's Tag holds its PozycjaRachunku number. A tap on a slot with no
                // matching entry is ignored.
                KonfiguracjaRachunku ObiektNajdz = DoWyslania.Where(Y => Y.PozycjaRachunku == Pozycja).FirstOrDefault();
                if (ObiektNajdz == null)
                {
                    return;
                }

                // A filled slot is cleared even when no field button is selected, and any current
                // selection is kept for the next tap.
                if (ObiektNajdz.DefinicjaRachunku != EnumPozycjeRachunku.Brak)
                {
                    // zajęte pole jest czyszczone, a jego przycisk znowu dostępny
                    CzySaZmiany = true;
                    ObiektNajdz.DefinicjaRachunku = EnumPozycjeRachunku.Brak;
                    ObiektAdaptera.ZmienDane(DoWyslania);
                    UstawPrzyciski();
                    return;
                }

                // An empty slot can only be filled once a field button has been picked.
                if (buttonPomocniczy == null)
                {
                    return;
                }

                // A font dialog still registered under the same tag is removed in the same
                // transaction, so only one is open at a time.
                FragmentTransaction transaction = FragmentManager.BeginTransaction();
                var PoprzedniDialog = FragmentManager.FindFragmentByTag("FontConfigDialog");

                if (PoprzedniDialog != null)
                {
                    transaction.Remove(PoprzedniDialog);
                }

                transaction.AddToBackStack(null);

                // The slot number goes into the dialog and comes back as position in
                // OnFontConfigSubmitted. The title names the selected field.
                var dialog = FontConfigFragment.NewInstance(ObiektNajdz.PozycjaRachunku, NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Font dla") + " " + NazwaPola(PozycjaPrzycisku(buttonPomocniczy)));
                dialog.Listener = this;
                dialog.Show(transaction, "FontConfigDialog");

                // Marked as changed as soon as the dialog opens, before anything is submitted.
                CzySaZmiany = true;
            }
        }

        public void OnFontConfigSubmitted(int position, int size, bool bold, bool underline, bool kursywa)
        {
            // zatwierdzenie konfiguracji

            if (buttonPomocniczy == null)
            {
                return;
            }

            // A negative size counts as no choice: the slot stays empty and the field button stays
            // selected.
            if (size < 0)
            {
                return;
            }

            // The slot is looked up again by the number returned from the dialog. It gets the
            // selected field, the field's translated sample text and the chosen font settings.
            KonfiguracjaRachunku ObiektNajdz = DoWyslania.Where(Y => Y.PozycjaRachunku == position).FirstOrDefault();
            var Pole = PolaNaglowka.First(X => X.Pozycja == PozycjaPrzycisku(buttonPomocniczy));
            ObiektNajdz.DefinicjaRachunku = Pole.Pozycja;
            ObiektNajdz.TekstWyswietlany = NazwyZTlumaczeniem.NazwaPoTlumaczeniu(Pole.Przyklad);
            ObiektNajdz.CzyKursywa = kursywa;
            ObiektNajdz.CzyPodkreslenie = underline;
            ObiektNajdz.CzyPogrubienie = bold;
            ObiektNajdz.WielkoscCzcionki = size;

            // The selection is reset, so each further placement needs a new field button tap.
            // ZmienDane and UstawPrzyciski then redraw the grid and disable the placed field's
            // button.
            buttonPomocniczy.BackgroundTintList = Pomocnicza.KolorMenu;
            buttonPomocniczy.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            buttonPomocniczy = null;

            ObiektAdaptera.ZmienDane(DoWyslania);
            UstawPrzyciski();
        }
    }
}
