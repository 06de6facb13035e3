/*
 * Builds and drives the main kitchen screen. It holds a wrapping list of bills, a collapsible
 * summary list, and header buttons for scrolling, a clock, bill counts and a Garmażerka stock
 * dialog. OnCreateView runs the setup in a fixed order: it inflates `widok`, finds and colours the
 * views, builds both recyclers, starts a 50-second timer and subscribes to MainActivity and
 * Watek.Singleton events. OnDestroyView removes those subscriptions. ReakcjaNaAktualizacjeDanych
 * is the entry point for data refreshes from other threads: it posts the work to the UI thread and
 * blocks the caller until both adapters have reloaded. Shared data such as bills, pinned ids and
 * settings lives in the static Biezace.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Content;
using Android.Content.Res;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;
using Google.Flexbox;
using KDS_Android.Pomocnicze;
using KDS_Android.Recyclers;
using KDS_Android.ViewHolders;
using KDS_Android.PomocniczeKlasy;
using Exception = System.Exception;
using Color = Android.Graphics.Color;

namespace KDS_Android.Fragmenty
{
    /// <summary>
    /// Implements IOnStartDragListener by forwarding to the ItemTouchHelper built in
    /// RecyclerRachunek, so drags can only start after OnCreateView has run.
    /// </summary>
    public class FragmentEkranGlowny : FragmentBazowy, IOnStartDragListener
    {
        #region Pola
        public ConstraintLayout CL_fEkranGlowny;
        View widok;
        public RecyclerView p_RecyclerRachunek;
        RecyclerView p_RecyclerSuma;
        /// <summary>
        /// Created in RecyclerRachunek; ReakcjaNaAktualizacjeDanych returns false while this is
        /// still null.
        /// </summary>
        public AdapterRachunki ObiektAdapterRachunki;
        ConstraintLayout ConstraintSuma;
        public AdapterSuma ObiektAdapteraSuma;
        public AppCompatTextView textView1;
        public AppCompatTextView textView2;
        public AppCompatTextView textView_Zegar;
        public LinearLayoutCompat RamkaNaglowkaSumy;
        /// <summary>
        /// To jest rozwijana ustawiona na górze ekranu w sekcji sumy gdzie są przyciski góra dół itp
        /// </summary>
        public LinearLayoutCompat LinearPrzyciskiSumy;
        public LinearLayoutCompat p_LinearRachunki;
        FrameLayout FrameBtnGora;
        FrameLayout FrameBtnDol;
        FrameLayout FrameSuma;
        FrameLayout FrameZwinRozwin;
        FrameLayout GarmazerkaFrame;
        AppCompatButton BtnGora;
        AppCompatButton BtnDol;
        AppCompatButton BtnGarmazerka;
        AppCompatButton BtnZwinRozwin;
        AppCompatButton InfoORachunkach;
        /// <summary>
        /// Used by PokazZegar to recolour each bill that has a view holder after its times are
        /// refreshed.
        /// </summary>
        KoloryRachunkow ObiektKolorowRachunkow = new KoloryRachunkow();
        /// <summary>
        /// Attached to p_RecyclerRachunek in RecyclerRachunek; OnStartDrag calls StartDrag on it.
        /// </summary>
        ItemTouchHelper _mItemTouchHelper;
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a pool thread, so its handler hops to the UI
        /// thread before touching views; OnDestroyView stops and disposes it.
        /// </summary>
        Timer Zegar;
        /// <summary>
        /// Rebuilt on every click of the Garmażerka button; only the most recent dialog is kept
        /// here.
        /// </summary>
        public AlertDialog DialogGarmazerka;
        /// <summary>
        /// Replaced on each dialog open, so the sort, search and confirm handlers always work on
        /// the newest dialog's adapter.
        /// </summary>
        AdapterGarmazerka ObiektAdapteraGarmazerki;
        /// <summary>
        /// This field and the two below are reassigned from each new dialog layout. The confirm
        /// handler expects the article name in ET_IloscWybrany.Tag and an integer in
        /// TV_NazwaWybrany.Tag.
        /// </summary>
        public AppCompatEditText ET_Szukaj;
        public AppCompatTextView TV_NazwaWybrany;
        public AppCompatEditText ET_IloscWybrany;
        /// <summary>
        /// Last sort key sent to the Garmażerka adapter; empty means no previous sort. Sortuj_Click
        /// toggles it: clicking "-N" twice sends ("-N","") and then ("-N","-N"), leaving the field
        /// empty again.
        /// </summary>
        string OstatnieSortowanie = string.Empty;
        #endregion
        /// <summary>
        /// Must run on the UI thread because it writes views. It updates the clock text only when
        /// the clock is enabled and the view exists. Bill times are refreshed on every call, even
        /// when the clock is hidden.
        /// </summary>
        void PokazZegar()
        {
            if (Biezace.CzyPokazywacZegar && textView_Zegar != null)
            {
                textView_Zegar.Visibility = ViewStates.Visible;
                // Time comes from SQLObiekty.Aktualnyczas, not the device clock; the format gives,
                // for example, 09:05.
                textView_Zegar.Text = SQLObiekty.Aktualnyczas().ToString("HH:mm");
            }

            foreach(Rachunek rachunek in Biezace.Rachunki)
            {
                // Returns null for bills with no registered view holder, so only those have their
                // times and colours updated. Colour is applied to the Rachunek the lookup returned
                // through out, while times use the loop's own instance.
                var Viewholder = Biezace.PodajViewHolderRachunku(rachunek.DSR_ID, out Rachunek ZnalezionyRachunek);
                if (Viewholder != null)
                {
                    Viewholder.UstawCzasy(rachunek);
                    ObiektKolorowRachunkow.UstawKolorRachunkuFull(ZnalezionyRachunek);
                }    
            }    
        }
        /// <summary>
        /// The call order below matters: fields must be found before they are coloured or read, and
        /// `widok` must exist before either recycler is built.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            widok = inflater.Inflate(Resource.Layout.LayoutFragmentEkranGlowny, container, false);

            // The typeface is loaded first because Pokoloruj and the dialog apply
            // Pomocnicza.typeFace.
            Pomocnicza.typeFace = Pomocnicza.ZwrocTypeface(Activity.Assets);
            Biezace.WyzerujListeZaznaczonychDSL();
            // Fills the Pomocnicza colour values that Pokoloruj reads next.
            Pomocnicza.KoloryRachunkowDoZmiennych();
            // Every later step dereferences fields assigned here; calling Pokoloruj or wiring
            // handlers before this would hit null views.
            ZnajdzObiekty();
            Pokoloruj();
            RecyclerRachunek();

            // Restores the summary's collapsed state from Biezace, so it survives view recreation.
            // Drawable _1 marks collapsed and _2 expanded, the same pairing BtnZwinRozwin_Click
            // uses.
            if (Biezace.CzySchowanasuma)
            {
                ConstraintSuma.Visibility = ViewStates.Gone;
                BtnZwinRozwin.SetCompoundDrawablesWithIntrinsicBounds(Context.GetDrawable(Resource.Drawable.babelronw_far_1_szary_mini), null, null, null);
            }
            else
            {
                ConstraintSuma.Visibility = ViewStates.Visible;
                BtnZwinRozwin.SetCompoundDrawablesWithIntrinsicBounds(Context.GetDrawable(Resource.Drawable.babelronw_far_2_szary_mini), null, null, null);
            }

            // The timer runs whether or not the clock is shown, because PokazZegar also refreshes
            // bill times and colours.
            Zegar = new Timer();
            Zegar.Interval = 50000;//zegar co 50 sekund na wypadek gdyby zegar na telefonie się nie odpalił z jakiegoś powodu
            Zegar.Elapsed += (object sender, ElapsedEventArgs e) =>
            {
                // Activity can be null once the fragment is detached, so the null-conditional call
                // skips that tick.
                Activity?.RunOnUiThread(() => PokazZegar());
            };
            Zegar.Start();
            // Shows the clock immediately instead of waiting for the first 50-second tick.
            if (Biezace.CzyPokazywacZegar)
            {
                PokazZegar();
            }
            else
            {
                textView_Zegar.Visibility = ViewStates.Gone;
            }

            // The Garmażerka button needs both the version flag and the display setting;
            // Watek_NazwiazanoPolaczenieZBaza applies the same rule again once a connection is
            // made.
            if (Biezace.CzyWersjaPozwalaNaGarmazerke && Biezace.CzyWyswietlacGarmazerke)
            {
                GarmazerkaFrame.Visibility = ViewStates.Visible;
            }
            else
            {
                GarmazerkaFrame.Visibility = ViewStates.Gone;
            }

            if (Biezace.CzyLiczycRachunki)
            {
                InfoORachunkach.Visibility = ViewStates.Visible;
            }
            else
            {
                InfoORachunkach.Visibility = ViewStates.Gone;
            }

            // The summary recycler is built after the flags above; bill counts are written into
            // InfoORachunkach only when counting is enabled.
            RecyclerSuma();
            if (Biezace.CzyLiczycRachunki) PoliczRachunki();

            #region Dodanie delegatów
            (Activity as MainActivity).ZmienNaWykonane += ZmienNaWykonane;
            (Activity as MainActivity).KliknietoButtonPrawo += KliknietoButtonPrawo;
            (Activity as MainActivity).KliknietoButtonLewo += KliknietoButtonLewo;

            // This handler removes itself after the first event whose sender is a string, so it
            // acts at most once per subscription.
            Watek.Singleton.NazwiazanoPolaczenieZBaza += Watek_NazwiazanoPolaczenieZBaza;

            // Removing before adding leaves exactly one subscription per button, even if this code
            // runs again on the same views.
            BtnGora.Click -= Btn_Click;
            BtnDol.Click -= Btn_Click;
            BtnZwinRozwin.Click -= BtnZwinRozwin_Click;

            BtnGora.Click += Btn_Click;
            BtnDol.Click += Btn_Click;
            BtnZwinRozwin.Click += BtnZwinRozwin_Click;

            BtnGarmazerka.Click -= BtnGarmazerka_Click;
            BtnGarmazerka.Click += BtnGarmazerka_Click;

            #endregion

            return widok;
        }

        /// <summary>
        /// Raised by MainActivity. It posts to the UI thread and reloads both adapters from the
        /// current Biezace lists. It passes the flags (false, true), while
        /// ReakcjaNaAktualizacjeDanych passes (its argument, false).
        /// </summary>
        private void ZmienNaWykonane(object sender, System.EventArgs e)
        {
            //poniewaz pod kilknieciu pozycji menu powinienem zmienic ikone i kolory xd
            Activity.RunOnUiThread(() =>
            {
                ObiektAdapterRachunki.ZmienDane(Biezace.ListaNaglowkowRachunkow(), false, true);
                ObiektAdapteraSuma.ZmienDane(Biezace.ListaSumaPomocnicza());
            });
        }

        /// <summary>
        /// Only reacts when the sender is a string. It re-evaluates the Garmażerka and bill-count
        /// visibility with the same rules as OnCreateView, now that settings may have been loaded.
        /// </summary>
        private void Watek_NazwiazanoPolaczenieZBaza(object sender, System.EventArgs e)
        {
            if (sender is string)
            {
                // Returning here keeps the subscription, so a later event can still apply the
                // settings; OnDestroyView removes it in any case.
                if (Activity == null) return;
                Activity.RunOnUiThread(() =>
                {
                    if (Biezace.CzyWersjaPozwalaNaGarmazerke)
                    {
                        if (Biezace.CzyWyswietlacGarmazerke)
                        {
                            GarmazerkaFrame.Visibility = ViewStates.Visible;
                        }
                        else
                        {
                            GarmazerkaFrame.Visibility = ViewStates.Gone;
                        }
                    }
                    else
                    {
                        GarmazerkaFrame.Visibility = ViewStates.Gone;
                    }

                    if (Biezace.CzyLiczycRachunki)
                    {
                        InfoORachunkach.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        InfoORachunkach.Visibility = ViewStates.Gone;
                    }
                });
                // Unsubscribes right after posting the UI work, without waiting for it to run,
                // which makes the refresh one-shot.
                Watek.Singleton.NazwiazanoPolaczenieZBaza -= Watek_NazwiazanoPolaczenieZBaza;
            }
            else return;
        }

        /// <summary>
        /// Builds a new dialog on every click from LayoutGarmazerka. It reassigns the shared
        /// selection and search fields, colours and localises the views, and loads the adapter with
        /// SQLObiekty.StanyGarmazerki().
        /// </summary>
        private void BtnGarmazerka_Click(object sender, System.EventArgs e)
        {
            var alertDialog = new AlertDialog.Builder(Pomocnicza.MainActivity);
            View alerLayout = ((LayoutInflater)Pomocnicza.MainActivity.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.LayoutGarmazerka, null);

            FrameLayout FrameNaglowka = alerLayout.FindViewById<FrameLayout>(Resource.Id.FrameLayoutGorny);
            ConstraintLayout ConstraintCałe = alerLayout.FindViewById<ConstraintLayout>(Resource.Id.ConstraintDolny);
            LinearLayoutCompat LinearNaglowkaSortuj = alerLayout.FindViewById<LinearLayoutCompat>(Resource.Id.LinearLayoutNaglowkaSortuj);
            LinearLayoutCompat LinearSortuj = alerLayout.FindViewById<LinearLayoutCompat>(Resource.Id.LinearSortuj);
            LinearLayoutCompat LinearSzukaj = alerLayout.FindViewById<LinearLayoutCompat>(Resource.Id.LinearSzukaj);
            TV_NazwaWybrany = alerLayout.FindViewById<AppCompatTextView>(Resource.Id.TVNazwaWybrany);
            ET_IloscWybrany = alerLayout.FindViewById<AppCompatEditText>(Resource.Id.ETIloscWybrany);
            AppCompatImageButton IMG_ZatwierdzWybrane = alerLayout.FindViewById<AppCompatImageButton>(Resource.Id.IMGSortuj);
            AppCompatTextView TV_SortNazwa = alerLayout.FindViewById<AppCompatTextView>(Resource.Id.TVSortNazwa);
            AppCompatTextView TV_SortKategoria = alerLayout.FindViewById<AppCompatTextView>(Resource.Id.TVSortKategoria);
            AppCompatTextView TV_Sortilość = alerLayout.FindViewById<AppCompatTextView>(Resource.Id.TVSortilość);
            AppCompatTextView TV_Wyszukaj = alerLayout.FindViewById<AppCompatTextView>(Resource.Id.TVWyszukaj2);
            ET_Szukaj = alerLayout.FindViewById<AppCompatEditText>(Resource.Id.ETSzukaj);
            AppCompatImageButton IMG_Szukaj = alerLayout.FindViewById<AppCompatImageButton>(Resource.Id.IMGSzukaj);
            RecyclerView ObiektRecyclerView = alerLayout.FindViewById<RecyclerView>(Resource.Id.RecyclerGarmazerka);
            var ObiektManagera = new LinearLayoutManager(Pomocnicza.MainActivity);


            //sortowanie
            TV_SortNazwa.Tag = "-N";
            // Each sort header carries its sort key in Tag ("-N", "-K" or "-I"), and all three
            // share Sortuj_Click, which passes that key to the adapter.
            TV_SortNazwa.Click -= Sortuj_Click;
            TV_SortNazwa.Click += Sortuj_Click;
            TV_SortKategoria.Tag = "-K";
            TV_SortKategoria.Click -= Sortuj_Click;
            TV_SortKategoria.Click += Sortuj_Click;
            TV_Sortilość.Tag = "-I";
            TV_Sortilość.Click -= Sortuj_Click;
            TV_Sortilość.Click += Sortuj_Click;


            // The selected-item background is set through a touch selector, so only the text
            // colours are set here.
            TV_NazwaWybrany.SetTextColor(Pomocnicza.KolorTekstuNaglowkaListyPrzeplatanej);// tak samo dla tła ustawia sie w selektorze dotknięcia 
            ET_IloscWybrany.SetTextColor(Pomocnicza.KolorTekstuNaglowkaListyPrzeplatanej);
            ET_IloscWybrany.SetHintTextColor(Pomocnicza.KolorTekstuListyPrzeplatanej);
            TV_SortNazwa.SetTextColor(Pomocnicza.KolorTekstuListyPrzeplatanej);
            TV_SortKategoria.SetTextColor(Pomocnicza.KolorTekstuListyPrzeplatanej);
            TV_Sortilość.SetTextColor(Pomocnicza.KolorTekstuListyPrzeplatanej);
            TV_Wyszukaj.SetTextColor(Pomocnicza.KolorTekstuListyPrzeplatanej);
            ET_Szukaj.SetTextColor(Pomocnicza.KolorTekstuListyPrzeplatanej);
            ET_Szukaj.SetHintTextColor(Pomocnicza.KolorTekstuListyPrzeplatanej);

            FrameNaglowka.BackgroundTintList = Pomocnicza.KolorTlaListyPrzeplatanejCST;
            ConstraintCałe.BackgroundTintList = Pomocnicza.KolorTlaCalosciGarmazerkaCST;
            LinearNaglowkaSortuj.BackgroundTintList = Pomocnicza.KolorTlaListyPrzeplatanejCST;
            LinearSortuj.BackgroundTintList = Pomocnicza.KolorTlaCalosciGarmazerkaCST;
            LinearSzukaj.BackgroundTintList = Pomocnicza.KolorTlaCalosciGarmazerkaCST;

            // HighContrast and Ketchup tint the selected-name and search labels with the first
            // list item colour; other themes use the list background colour.
            if (Biezace.AktualnyMotyw == EnumMotywyAplikacji.HighContrast || Biezace.AktualnyMotyw == EnumMotywyAplikacji.Ketchup)
            {
                TV_NazwaWybrany.BackgroundTintList = Pomocnicza.PierwszyKolorItemuListyPrzeplatanejCST;
                TV_Wyszukaj.BackgroundTintList = Pomocnicza.PierwszyKolorItemuListyPrzeplatanejCST;
            }
            else
            {
                TV_NazwaWybrany.BackgroundTintList = Pomocnicza.KolorTlaListyPrzeplatanejCST;
                TV_Wyszukaj.BackgroundTintList = Pomocnicza.KolorTlaListyPrzeplatanejCST;
            }
            TV_SortNazwa.BackgroundTintList = Pomocnicza.PierwszyKolorItemuListyPrzeplatanejCST;
            TV_SortKategoria.BackgroundTintList = Pomocnicza.PierwszyKolorItemuListyPrzeplatanejCST;
            TV_Sortilość.BackgroundTintList = Pomocnicza.PierwszyKolorItemuListyPrzeplatanejCST;
            ET_IloscWybrany.BackgroundTintList = Pomocnicza.DrugiKolorItemuListyPrzeplatanejCST;
            IMG_ZatwierdzWybrane.BackgroundTintList = Pomocnicza.KolorTlaIkonGarmazerkaCST;
            IMG_ZatwierdzWybrane.ImageTintList = ColorStateList.ValueOf(Color.Black);
            ET_Szukaj.BackgroundTintList = Pomocnicza.DrugiKolorItemuListyPrzeplatanejCST;
            IMG_Szukaj.BackgroundTintList = Pomocnicza.KolorTlaIkonGarmazerkaCST;
            IMG_Szukaj.ImageTintList = ColorStateList.ValueOf(Color.Black);
            ObiektRecyclerView.BackgroundTintList = Pomocnicza.KolorTlaListyPrzeplatanejCST;

            TV_SortNazwa.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Nazwa artykułu");
            TV_SortKategoria.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Kategoria");
            TV_Sortilość.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Ilość");
            TV_Wyszukaj.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Wyszukaj >>");
            ET_Szukaj.Hint = "...";
            TV_NazwaWybrany.SetTextSize(ComplexUnitType.Px, Biezace.WielkoscCzcionki);
            TV_NazwaWybrany.SetTypeface(Pomocnicza.typeFace, TypefaceStyle.Bold);
            ET_IloscWybrany.SetTextSize(ComplexUnitType.Px, Biezace.WielkoscCzcionki);
            ET_IloscWybrany.SetTypeface(Pomocnicza.typeFace, TypefaceStyle.Normal);
            TV_SortNazwa.SetTextSize(ComplexUnitType.Px, Biezace.WielkoscCzcionki);
            TV_SortNazwa.SetTypeface(Pomocnicza.typeFace, TypefaceStyle.Bold);
            TV_SortKategoria.SetTextSize(ComplexUnitType.Px, Biezace.WielkoscCzcionki);
            TV_SortKategoria.SetTypeface(Pomocnicza.typeFace, TypefaceStyle.Bold);
            TV_Sortilość.SetTextSize(ComplexUnitType.Px, Biezace.WielkoscCzcionki);
            TV_Sortilość.SetTypeface(Pomocnicza.typeFace, TypefaceStyle.Bold);
            ET_Szukaj.SetTextSize(ComplexUnitType.Px, Biezace.WielkoscCzcionki);
            ET_Szukaj.SetTypeface(Pomocnicza.typeFace, TypefaceStyle.Normal);

            ObiektRecyclerView.OverScrollMode = OverScrollMode.Never;
            ObiektRecyclerView.SetLayoutManager(ObiektManagera);
            // The adapter receives the two selection views; IMG_ZatwierdzWybrany_Click later reads
            // their Text and Tag.
            ObiektAdapteraGarmazerki = new AdapterGarmazerka(SQLObiekty.StanyGarmazerki(), this, TV_NazwaWybrany, ET_IloscWybrany);
            ObiektRecyclerView.SetAdapter(ObiektAdapteraGarmazerki);

            IMG_Szukaj.Click -= IMG_Szukaj_Click;
            IMG_Szukaj.Click += IMG_Szukaj_Click;

            IMG_ZatwierdzWybrane.Click -= IMG_ZatwierdzWybrany_Click;
            IMG_ZatwierdzWybrane.Click += IMG_ZatwierdzWybrany_Click;


            alertDialog.SetView(alerLayout);
            DialogGarmazerka = alertDialog.Create();
            // A transparent window background lets only the layout's own tinted backgrounds show.
            DialogGarmazerka.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
            DialogGarmazerka.SetCancelable(true);
            DialogGarmazerka.Show();
        }


        /// <summary>
        /// Saves a new quantity for the selected article. Any failed check returns early, yet the
        /// finally block still clears the selection, because a return inside try runs finally
        /// first.
        /// </summary>
        private void IMG_ZatwierdzWybrany_Click(object sender, System.EventArgs e)
        {
            if (TV_NazwaWybrany != null && ET_IloscWybrany != null)
            {
                try
                {
                    // A null Tag makes ToString throw, which lands in the catch and shows the
                    // failure toast.
                    string Nazwa = ET_IloscWybrany.Tag.ToString();
                    if (System.String.IsNullOrEmpty(Nazwa))
                    {
                        return;
                    }

                    // decimal.TryParse uses the current culture, so the decimal separator typed
                    // must match the device locale; text such as "abc" returns without saving.
                    if (!decimal.TryParse(ET_IloscWybrany.Text.ToString(), out decimal Ilosc))
                    {
                        return;
                    }
                    // The position Tag must parse as an int, or nothing is saved.
                    if (!int.TryParse(TV_NazwaWybrany.Tag.ToString(), out int PozycjaWybranego))
                    {
                        return;
                    }

                    // Fresh states are read, and the first entry whose ART_Nazwa equals the name
                    // gets the new quantity. If no entry matches, FirstOrDefault yields null, the
                    // assignment throws, and the catch reports failure.
                    var StanyGarmazerki = SQLObiekty.StanyGarmazerki();

                    StanyGarmazerki.Where(X => X.ART_Nazwa == Nazwa).FirstOrDefault().SXA_Ilosc = Ilosc;

                    // The same entry is looked up again and passed to
                    // OperacjeKDS.GarmazerkaZmienIlosc. On success the list reloads with an empty
                    // filter and no previous sort.
                    if (OperacjeKDS.GarmazerkaZmienIlosc(StanyGarmazerki.Where(X => X.ART_Nazwa == Nazwa).FirstOrDefault()))
                    {
                        Pomocnicza.DisplayToast(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Pomyślnie zmieniono ilość"), null);
                        if (ObiektAdapteraGarmazerki != null)
                        {
                            ObiektAdapteraGarmazerki.ZmienDane(string.Empty, string.Empty);
                        }
                    }
                    else
                    {
                        Pomocnicza.DisplayToast(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Nie udało się wprowadzić zmian"), null);
                    }
                }
                catch (System.Exception)
                {
                    Pomocnicza.DisplayToast(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Nie udało się wprowadzić zmian"), null);
                }
                finally
                {
                    // Runs after success, failure, exceptions and early returns alike, so the next
                    // pick starts from blank name, quantity and tags.
                    TV_NazwaWybrany.Text = string.Empty;
                    TV_NazwaWybrany.Hint = string.Empty;
                    TV_NazwaWybrany.Tag = string.Empty;
                    ET_IloscWybrany.Text = string.Empty;
                    ET_IloscWybrany.Hint = string.Empty;
                    ET_IloscWybrany.Tag = string.Empty;
                }
            }
        }

        /// <summary>
        /// Clears the search box, then sends the clicked key and the previous key to the adapter.
        /// The toggle example: "-K" after "-N" sends ("-K","-N") and stores "-K"; "-K" again sends
        /// ("-K","-K") and stores "".
        /// </summary>
        private void Sortuj_Click(object sender, System.EventArgs e)
        {
            if (sender is AppCompatTextView ObiektKlikniety)
            {
                if (ET_Szukaj != null)
                {
                    ET_Szukaj.Text = string.Empty;
                }

                if (ObiektAdapteraGarmazerki != null && ObiektKlikniety.Tag != null)
                {
                    ObiektAdapteraGarmazerki.ZmienDane(ObiektKlikniety.Tag.ToString(), OstatnieSortowanie);
                    if (ObiektKlikniety.Tag.ToString() != OstatnieSortowanie)
                    {
                        OstatnieSortowanie = ObiektKlikniety.Tag.ToString();
                    }
                    else
                    {
                        OstatnieSortowanie = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Filters the Garmażerka list by the trimmed search text. The second argument is always
        /// empty here, while OstatnieSortowanie is left unchanged.
        /// </summary>
        private void IMG_Szukaj_Click(object sender, System.EventArgs e)
        {
            if (ET_Szukaj != null)
            {
                string WartoscWyszukiwania;
                try
                {
                    // If Text is null, Trim throws and the search falls back to an empty string.
                    WartoscWyszukiwania = ET_Szukaj.Text.Trim();
                }
                catch (System.Exception)
                {
                    WartoscWyszukiwania = string.Empty;
                }

                if (ObiektAdapteraGarmazerki != null)
                {
                    ObiektAdapteraGarmazerki.ZmienDane(WartoscWyszukiwania, string.Empty);
                }
            }
        }

        /// <summary>
        /// Flips the summary between Gone and Visible. It stores the choice in
        /// Biezace.CzySchowanasuma, which OnCreateView reads to restore the same state.
        /// </summary>
        private void BtnZwinRozwin_Click(object sender, System.EventArgs e)
        {
            if (sender is AppCompatButton ObiektPrzycisku && ConstraintSuma != null)
            {
                if (ConstraintSuma.Visibility == ViewStates.Visible)
                {
                    ConstraintSuma.Visibility = ViewStates.Gone;
                    Biezace.CzySchowanasuma = true;
                    BtnZwinRozwin.SetCompoundDrawablesWithIntrinsicBounds(Context.GetDrawable(Resource.Drawable.babelronw_far_1_szary_mini), null, null, null);
                }
                else
                {
                    ConstraintSuma.Visibility = ViewStates.Visible;
                    Biezace.CzySchowanasuma = false;
                    BtnZwinRozwin.SetCompoundDrawablesWithIntrinsicBounds(Context.GetDrawable(Resource.Drawable.babelronw_far_2_szary_mini), null, null, null);
                }
            }
        }

        /// <summary>
        /// Scrolls the summary list 150 px per click: the "up" tag from ZnajdzObiekty scrolls up,
        /// and any other tag scrolls down.
        /// </summary>
        private void Btn_Click(object sender, System.EventArgs e)
        {
            if (sender is AppCompatButton ObiektKliknietego)
            {
                if (ObiektKliknietego.Tag.ToString() == "up")
                {
                    p_RecyclerSuma.SmoothScrollBy(0, -150);
                }
                else
                {
                    p_RecyclerSuma.SmoothScrollBy(0, 150);
                }
            }
        }

        /// <summary>
        /// Undoes the subscriptions from OnCreateView, because MainActivity and Watek.Singleton
        /// would otherwise keep calling into this fragment. Button handlers go away with the
        /// destroyed views.
        /// </summary>
        public override void OnDestroyView()
        {
            (Activity as MainActivity).ZmienNaWykonane -= ZmienNaWykonane;
            (Activity as MainActivity).KliknietoButtonPrawo -= KliknietoButtonPrawo;
            (Activity as MainActivity).KliknietoButtonLewo -= KliknietoButtonLewo;
            Watek.Singleton.NazwiazanoPolaczenieZBaza -= Watek_NazwiazanoPolaczenieZBaza;
            Zegar?.Stop();
            Zegar?.Dispose();

            base.OnDestroyView();
        }


        /// <summary>
        /// Metoda tworzy listę ekranów graficznych na ekranie głównym programu oraz wczytuje do list rachunki i wyświetla je na ekranie
        /// </summary>
        void RecyclerRachunek()
        {
            // Column direction with wrapping fills each column top to bottom and then starts a new
            // one to the right. This is why the left and right buttons scroll this list
            // horizontally.
            p_RecyclerRachunek = widok.FindViewById<RecyclerView>(Resource.Id.RecyclerRachunek);
            p_RecyclerRachunek.OverScrollMode = OverScrollMode.Never;

            FlexboxLayoutManager managerFlex = new FlexboxLayoutManager(Context, FlexDirection.Column, FlexWrap.Wrap);
            managerFlex.JustifyContent = JustifyContent.FlexStart;

            // Tells the RecyclerView that adapter changes do not alter its own size, so it can
            // skip re-measuring itself on each change.
            p_RecyclerRachunek.HasFixedSize = true;
            p_RecyclerRachunek.VerticalScrollBarEnabled = true;


            p_RecyclerRachunek.SetLayoutManager(managerFlex);

            ObiektAdapterRachunki = new AdapterRachunki(Biezace.ListaNaglowkowRachunkow(), Activity, this);


            // HasStableIds may only change before the adapter has observers; setting it before
            // SetAdapter keeps that rule, and any error is swallowed.
            try
            {
                ObiektAdapterRachunki.HasStableIds = false;
            }
            catch { }

            // The callback wraps the bill adapter; attaching the helper here is what makes
            // OnStartDrag work.
            ItemTouchHelper.Callback callback = new SimpleItemTouchHelperCallback(ObiektAdapterRachunki);
            _mItemTouchHelper = new ItemTouchHelper(callback);
            _mItemTouchHelper.AttachToRecyclerView(p_RecyclerRachunek);

            p_RecyclerRachunek.SetAdapter(ObiektAdapterRachunki);
        }


        /// <summary>
        /// Metoda tworzy dolną listę na ekranie programu, czyli sumę
        /// </summary>
        void RecyclerSuma()
        {
            // A one-column grid keeps summary rows stacked vertically. Nested scrolling is off,
            // and Btn_Click scrolls this list by pixels.
            p_RecyclerSuma = widok.FindViewById<RecyclerView>(Resource.Id.RecyclerSuma);
            p_RecyclerSuma.NestedScrollingEnabled = false;
            p_RecyclerSuma.SetLayoutManager(new GridLayoutManager(Activity, 1));
            ObiektAdapteraSuma = new AdapterSuma(Biezace.ListaSumaPomocnicza(), Activity);
            p_RecyclerSuma.SetAdapter(ObiektAdapteraSuma);
        }

        /// <summary>
        /// Zdarzenie obługujące przypinanie rachunku w lewej liście w kuchni menu (kilknięcie na pinezkę)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ObiektIkonyPrzypinania_Click(object sender, System.EventArgs e)
        {
            // Public so the bill views can attach it. The icon's Tag must hold the bill's DSR_ID;
            // if parsing fails the id stays 0 and only a "/" toast is shown.
            if (sender is AppCompatImageView ObiektKliknietego)
            {
                long.TryParse(ObiektKliknietego.Tag.ToString(), out long DSRIDRachunkuDoPrzypiecia);
                if (DSRIDRachunkuDoPrzypiecia > 0)
                {
                    // Pinning toggles: a pinned id is removed along with its moved-position entry,
                    // otherwise it is added. Example: Tag "1234" not in the list is added, and an
                    // entry mapping some key to 1234 is dropped below.
                    lock (Biezace.ListaPrzypietychRachunkow)
                        if (Biezace.ListaPrzypietychRachunkow.Contains(DSRIDRachunkuDoPrzypiecia))
                        {
                            Biezace.ListaPrzypietychRachunkow.Remove(DSRIDRachunkuDoPrzypiecia);

                            // This lock is taken inside the pinned-list lock; any other code
                            // holding both locks must take them in the same order, or the two
                            // threads can block each other.
                            lock (Biezace.LockRachunkow) // słownik miejsc jest podmieniany przy odświeżeniu rachunków pod tą blokadą
                                if (Biezace.ListaZmienionychMiejscRachunkowNaLiscie.Any(X => X.Value == DSRIDRachunkuDoPrzypiecia))
                                    Biezace.ListaZmienionychMiejscRachunkowNaLiscie.Remove(Biezace.ListaZmienionychMiejscRachunkowNaLiscie.Where(X => X.Value == DSRIDRachunkuDoPrzypiecia).FirstOrDefault().Key);
                        }
                        else
                            Biezace.ListaPrzypietychRachunkow.Add(DSRIDRachunkuDoPrzypiecia);


                    // After either toggle, any entry whose value is this id is removed again, so
                    // the bill loses its custom position. ResetSemafora then runs while
                    // LockRachunkow is still held.
                    lock (Biezace.LockRachunkow)
                    {
                        try
                        {
                            if (Biezace.ListaZmienionychMiejscRachunkowNaLiscie.Any(X => X.Value == DSRIDRachunkuDoPrzypiecia))
                            {
                                var WartoscKliknietego = Biezace.ListaZmienionychMiejscRachunkowNaLiscie.Where(X => X.Value == DSRIDRachunkuDoPrzypiecia).FirstOrDefault();
                                {
                                    Biezace.ListaZmienionychMiejscRachunkowNaLiscie.Remove(WartoscKliknietego.Key);
                                }
                            }
                        }
                        catch (System.Exception ex) { ObslugaLiteDB.Singleton.WyslijLogCS(new LOG { Kontent = "Błąd", Czas = DateTime.Now, Typ = EnumTypLog.Exception }, ex); }
                        Watek.Singleton.ResetSemafora();
                    }
                }
                else
                {
                    Pomocnicza.DisplayToast("/", null);
                }
            }

        }

        /// <summary>
        /// Called from the sync thread as well as elsewhere. It returns false when the adapter or
        /// Biezace.GlownaAktywnosc is missing, true after both adapters reload, and false when the
        /// reload throws.
        /// </summary>
        public bool ReakcjaNaAktualizacjeDanych(bool CzyReakcjaNaZmianeSQL)
        {
            if (ObiektAdapterRachunki == null) return false;

            if (Biezace.GlownaAktywnosc != null)
            {
                TaskCompletionSource<bool> taskCompletionSource = new TaskCompletionSource<bool>();

                // The awaits inside this lambda resume on the UI thread's context; a call made
                // from the UI thread would block that thread on Wait below.
                Biezace.GlownaAktywnosc.RunOnUiThread(async () =>
                {
                    // widoki zmieniane tylko w wątku UI (wołane także z wątku synchronizacji)
                    if (Biezace.CzyLiczycRachunki)
                        PoliczRachunki();
                    // Rows of each bill line that has a bound view holder are reset to a white
                    // background before the data reloads.
                    foreach(long DSL_ID in Biezace.ListaDSLIDRachunkow)
                    {
                        var ViewHolder = Biezace.PodajViewHolderLinijkiRachunku(DSL_ID, out Linijka linijka);
                        if (ViewHolder != null)
                            ViewHolder.UstawKolorTla(Color.White);
                    }    
                    try
                    { 
                        await ObiektAdapterRachunki.ZmienDane(Biezace.ListaNaglowkowRachunkow(), CzyReakcjaNaZmianeSQL, false);
                        await ObiektAdapteraSuma.ZmienDane(Biezace.ListaSumaPomocnicza());
                        taskCompletionSource.SetResult(true);
                    }
                    catch (System.Exception er) { ObslugaLiteDB.Singleton.WyslijLogCS(new LOG { Kontent = "Błąd podczas synchronizacji", Typ = EnumTypLog.Exception, Czas = DateTime.Now}, er); taskCompletionSource.SetResult(false); }
                });
                // Blocks the calling thread until the UI lambda sets a result, so the caller sees
                // the refresh as finished.
                taskCompletionSource.Task.Wait();

                return taskCompletionSource.Task.Result;
            }
            return false;
        }

        /// <summary>
        /// Counts bills into four groups that never overlap and together cover the whole list.
        /// Delivery outranks takeaway, takeaway outranks table, and "other" means none of the three
        /// flags. Example: a bill with table and takeaway flags but no delivery counts only as
        /// takeaway.
        /// </summary>
        private void PoliczRachunki()
        {
            var Lista = Biezace.ListaNaglowkowRachunkow();
            string WynikDoWyswietlenia = string.Empty;
            // Groups are joined by a comma and a long run of spaces inside one button label.
            string TekstPrzerwy = ",                  ";
            WynikDoWyswietlenia = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Na stolik") + ": "
                                + Lista.Where(X => X.TOR_CzyNaStolik && !X.TOR_CzyNaWynos && !X.TOR_CzyZDostawa).Count().ToString()
                                + TekstPrzerwy + NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Na wynos") + ": "
                                + Lista.Where(X => X.TOR_CzyNaWynos && !X.TOR_CzyZDostawa).Count().ToString()
                                + TekstPrzerwy + NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Dostawa") + ": "
                                + Lista.Where(X => X.TOR_CzyZDostawa).Count().ToString()
                                + TekstPrzerwy + NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Inne") + ": "
                                + Lista.Where(X => !X.TOR_CzyNaWynos && !X.TOR_CzyNaStolik && !X.TOR_CzyZDostawa).Count().ToString();

            InfoORachunkach.Text = WynikDoWyswietlenia;
        }

        /// <summary>
        /// Scrolls the bill list sideways by 150 px per unit of bill size, for example 300 px when
        /// WielkoscRachunku is 2; nothing happens while Biezace.Rachunki is null.
        /// </summary>
        private void KliknietoButtonPrawo(object sender, System.EventArgs e)
        {
            if (Biezace.Rachunki == null) return;

            p_RecyclerRachunek.SmoothScrollBy(150 * Biezace.WielkoscRachunku, 0);
        }

        private void KliknietoButtonLewo(object sender, System.EventArgs e)
        {
            if (Biezace.Rachunki == null) return;

            p_RecyclerRachunek.SmoothScrollBy(-(150 * Biezace.WielkoscRachunku), 0);
        }
        #region PomocniczeiOrobnicaLaczniki

        /// <summary>
        /// Requires `widok` to be inflated already. It also sets the "up" and "down" tags that
        /// Btn_Click compares against.
        /// </summary>
        public override void ZnajdzObiekty()
        {
            p_LinearRachunki = widok.FindViewById<LinearLayoutCompat>(Resource.Id.LinearLayoutRachunków);
            CL_fEkranGlowny = widok.FindViewById<ConstraintLayout>(Resource.Id.cLayoutfEkranGlowny);
            ConstraintSuma = widok.FindViewById<ConstraintLayout>(Resource.Id.constraintSuma);
            textView1 = widok.FindViewById<AppCompatTextView>(Resource.Id.textView1);
            textView2 = widok.FindViewById<AppCompatTextView>(Resource.Id.textView);
            RamkaNaglowkaSumy = widok.FindViewById<LinearLayoutCompat>(Resource.Id.RamkaNaglowkaSumy);
            LinearPrzyciskiSumy = widok.FindViewById<LinearLayoutCompat>(Resource.Id.LinearPrzyciskiSumy);
            FrameSuma = widok.FindViewById<FrameLayout>(Resource.Id.FrameLayoutSuma);
            GarmazerkaFrame = widok.FindViewById<FrameLayout>(Resource.Id.GarmazerkaFrame);
            FrameZwinRozwin = widok.FindViewById<FrameLayout>(Resource.Id.FrameLayoutZwinRozwin);
            BtnZwinRozwin = widok.FindViewById<AppCompatButton>(Resource.Id.BtnZwinRozwin);
            textView_Zegar = widok.FindViewById<AppCompatTextView>(Resource.Id.timeNumber);
            FrameBtnGora = widok.FindViewById<FrameLayout>(Resource.Id.BtnGoraFrame);
            FrameBtnDol = widok.FindViewById<FrameLayout>(Resource.Id.BtnDolFrame);
            BtnGora = widok.FindViewById<AppCompatButton>(Resource.Id.BtnGora);
            BtnGora.Tag = "up";
            BtnDol = widok.FindViewById<AppCompatButton>(Resource.Id.BtnDol);
            BtnDol.Tag = "down";
            BtnGarmazerka = widok.FindViewById<AppCompatButton>(Resource.Id.BtnGarmazerka);
            BtnGarmazerka.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Garmażerka");
            BtnGarmazerka.Tag = "BtnGarmazerka";
            InfoORachunkach = widok.FindViewById<AppCompatButton>(Resource.Id.InfoORachunkach);
        }


        /// <summary>
        /// Applies theme colours, fonts and localised texts to the fields found by ZnajdzObiekty,
        /// so it must run after that method.
        /// </summary>
        public override void Pokoloruj()
        {

            ///////////////////////////// rozwijana u góry ekranu 
            RamkaNaglowkaSumy.BackgroundTintList = Pomocnicza.KolorTlaSumy;
            // Colours come back from KoloryAplikacji as strings; Color.ParseColor throws on a
            // string it cannot parse.
            LinearPrzyciskiSumy.SetBackgroundColor(Android.Graphics.Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw,EnumKoloryAplikacji.KolorTlaCalosci)));
            p_LinearRachunki.SetBackgroundColor(Android.Graphics.Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorTlaAplikacji)));
            ConstraintSuma.BackgroundTintList = Pomocnicza.KolorTlaSumy;

            textView1.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView2.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView1.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Lista");
            textView2.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Ilość");
            textView1.SetTextSize(ComplexUnitType.Px, Biezace.WielkoscCzcionki);
            textView1.SetTypeface(Pomocnicza.typeFace, TypefaceStyle.Normal);
            textView2.SetTextSize(ComplexUnitType.Px, Biezace.WielkoscCzcionki);
            textView2.SetTypeface(Pomocnicza.typeFace, TypefaceStyle.Normal);
            InfoORachunkach.SetTextSize(ComplexUnitType.Px, Biezace.WielkoscCzcionki);
            InfoORachunkach.SetTypeface(Pomocnicza.typeFace, TypefaceStyle.Normal);
            // The clock uses three times the base font size, for example 60 px for a base of 20.
            textView_Zegar.SetTextSize(ComplexUnitType.Px, Biezace.WielkoscCzcionki * 3);
            textView_Zegar.SetTextColor(Pomocnicza.KolorNapisuTylkoDolnychButtonow);

            // Only HighContrast gives the header button frames a visible tint; other themes keep
            // them transparent.
            if (Biezace.AktualnyMotyw == EnumMotywyAplikacji.HighContrast)
            {
                FrameBtnGora.BackgroundTintList = Pomocnicza.KolorIkonekMenuDolnego;
                FrameBtnDol.BackgroundTintList = Pomocnicza.KolorIkonekMenuDolnego;
                FrameZwinRozwin.BackgroundTintList = Pomocnicza.KolorIkonekMenuDolnego;
                GarmazerkaFrame.BackgroundTintList = Pomocnicza.KolorIkonekMenuDolnego;
            }
            else
            {
                FrameBtnGora.BackgroundTintList = ColorStateList.ValueOf(Color.Transparent);
                FrameBtnDol.BackgroundTintList = ColorStateList.ValueOf(Color.Transparent);
                FrameZwinRozwin.BackgroundTintList = ColorStateList.ValueOf(Color.Transparent);
                GarmazerkaFrame.BackgroundTintList = ColorStateList.ValueOf(Color.Transparent);
            }

            FrameSuma.BackgroundTintList = ColorStateList.ValueOf(Color.Transparent);
            FrameSuma.SetPadding(0, 0, 0, 0);

            BtnGora.CompoundDrawableTintList = Pomocnicza.KolorIkonekMenuDolnego;
            BtnDol.CompoundDrawableTintList = Pomocnicza.KolorIkonekMenuDolnego;
            BtnZwinRozwin.CompoundDrawableTintList = Pomocnicza.KolorIkonekMenuDolnego;


            BtnGora.BackgroundTintList = Pomocnicza.KolorMenu;
            BtnDol.BackgroundTintList = Pomocnicza.KolorMenu;
            BtnZwinRozwin.BackgroundTintList = Pomocnicza.KolorMenu;
            BtnGarmazerka.BackgroundTintList = Pomocnicza.KolorMenu;
            InfoORachunkach.BackgroundTintList = Pomocnicza.KolorMenu;

            BtnGora.SetTextColor(Pomocnicza.KolorNapisuTylkoDolnychButtonow);
            BtnDol.SetTextColor(Pomocnicza.KolorNapisuTylkoDolnychButtonow);
            BtnGarmazerka.SetTextColor(Pomocnicza.KolorNapisuTylkoDolnychButtonow);
            InfoORachunkach.SetTextColor(Pomocnicza.KolorNapisuTylkoDolnychButtonow);
        }

        /// <summary>
        /// Called with the view holder to move; it throws if the helper has not yet been created by
        /// RecyclerRachunek.
        /// </summary>
        public void OnStartDrag(RecyclerView.ViewHolder viewHolder)
        {
            _mItemTouchHelper.StartDrag(viewHolder);
        }
        #endregion
    }
}
