/*
 * Builds the bill configuration screen. Its menu entries open and close editing fragments for the
 * bill header and the bill line list, and its controls set the font family, the font size and the
 * size, bold and italic style of ingredients. OnCreateView runs four steps in a fixed order: find
 * the views, write translated labels and stored values, colour everything, then attach handlers.
 * Each step uses fields that the earlier steps filled. Choices are stored as ObslugaLiteDB
 * configuration lines and mirrored in the static Biezace values. Child fragments are added to the
 * activity's fragment manager under fixed tags, which is how this class, its font saving and
 * OnDestroyView find them again.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using static Android.Views.View;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using KDS_Android.Pomocnicze;
using System;
using System.Collections.Generic;
using System.Linq;

namespace KDS_Android.Fragmenty
{
    /// <summary>
    /// Fragment for the bill configuration menu. It also acts as the cancel listener of the
    /// ingredient settings dialog, because that is the point where the ingredient font size is
    /// written back to the configuration.
    /// </summary>
    public class fKonfiguracjaRachunku : FragmentBazowy, IDialogInterfaceOnCancelListener
    {
        /// <summary>
        /// Title and the four menu entries. In WpiszNazwy each entry gets an untranslated Tag key,
        /// and TextView_Click branches on that key.
        /// </summary>
        private AppCompatTextView textView_KonfiguracjaRachunekNazwa;
        private AppCompatTextView textView_KonfiguracjaRachunek;
        private AppCompatTextView textView_KonfiguracjaLinijka;
        private AppCompatTextView textView_KonfiguracjaSuma;
        private AppCompatTextView textView_KonfiguracjaSkladnikow;
        /// <summary>
        /// Frame behind the title icon. Pokoloruj gives it a visible tint only in the HighContrast
        /// theme and makes it transparent in every other theme.
        /// </summary>
        FrameLayout FrameKonfiguracjaRachunku;
        AndroidX.ConstraintLayout.Widget.ConstraintLayout ConstraintListaKonfiguracjiRachunku;
        AndroidX.AppCompat.Widget.LinearLayoutCompat LinearTekstIkonaDoKonfRachunku;
        ImageView IkonaDoTextView_NazwaKonfiguracjaRachunku;

        private View Widok;
        /// <summary>
        /// Container with the id LLayoutFragmentZawartościRachunku. The header and list editing
        /// fragments are added into it.
        /// </summary>
        private LinearLayoutCompat p_LinearLayout;
        /// <summary>
        /// Panel around the RecyclerView. TextView_Click shows it only when an editor has just been
        /// opened and DoWyslania holds at least one item. Closing an editor hides it again.
        /// </summary>
        private RelativeLayout p_RelativeOdRecyclera;
        private RecyclerView p_RecyclerView;
        private RecyclerView.LayoutManager ObiektLayoutManagera;
        private AppCompatEditText ETWielkoscCzcionki;
        private AppCompatTextView TVWybierzCzcionke;
        private AppCompatButton ZapsizCzcionke;
        /// <summary>
        /// Holds whichever dialog was created last, either the font list or the ingredient
        /// settings. FragmentKonfiguracjaRachunku_Click dismisses the dialog through this field.
        /// </summary>
        private AndroidX.AppCompat.App.AlertDialog Dialog;
        /// <summary>
        /// The ingredient dialog controls are kept in fields so that ButtonSkladniki_Click and
        /// OnCancel can reach them after KonfiguracjaSkladnikow returns. They stay null until that
        /// dialog is first opened, which is why OnCancel and the frame updates check for null.
        /// </summary>
        private AppCompatButton button_Kursywa;
        private AppCompatButton button_Pogrubienie;
        private AppCompatEditText WielkoscCzcionkiSkladnikow;
        private FrameLayout FrameLayout_Pogrubienie;
        private FrameLayout FrameLayout_Kursywa;

        /// <summary>
        /// Uses the activity's fragment manager, not this fragment's child manager. Fragments added
        /// through it are not removed together with this fragment's view, so OnDestroyView removes
        /// them by tag. The fragment must be attached to an activity when this is read.
        /// </summary>
        private FragmentManager FragmentManagerAktywnosci
        {
            get { return Activity.SupportFragmentManager; }
        }
        /// <summary>
        /// The four steps must run in this order. WpiszNazwy, Pokoloruj and PodepnijZdarzenia all
        /// dereference views that only ZnajdzObiekty assigns.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Widok = inflater.Inflate(Resource.Layout.fragment_KonfiguracjaRachunku, container, false);
            ZnajdzObiekty();
            WpiszNazwy();
            Pokoloruj();
            PodepnijZdarzenia();

            return Widok;
        }
        /// <summary>
        /// Assigns every view field from the inflated Widok and gives the RecyclerView a
        /// LinearLayoutManager, which lays items out vertically by default.
        /// </summary>
        public override void ZnajdzObiekty()
        {
            p_LinearLayout = Widok.FindViewById<LinearLayoutCompat>(Resource.Id.LLayoutFragmentZawartościRachunku);
            ConstraintListaKonfiguracjiRachunku = Widok.FindViewById<AndroidX.ConstraintLayout.Widget.ConstraintLayout>(Resource.Id.LayoutKonstrainListaKonfiguracjiRachunku);

            textView_KonfiguracjaRachunekNazwa = Widok.FindViewById<AppCompatTextView>(Resource.Id.tV_NazwaKonfiguracjaRachunku);
            textView_KonfiguracjaRachunek = Widok.FindViewById<AppCompatTextView>(Resource.Id.textView_KonfiguracjaRachunek);
            textView_KonfiguracjaLinijka = Widok.FindViewById<AppCompatTextView>(Resource.Id.textView_KonfiguracjaLinijka);
            textView_KonfiguracjaSuma = Widok.FindViewById<AppCompatTextView>(Resource.Id.textView_KonfiguracjaSuma);
            textView_KonfiguracjaSkladnikow = Widok.FindViewById<AppCompatTextView>(Resource.Id.textView_KonfiguracjaSkladnikow);
            FrameKonfiguracjaRachunku = Widok.FindViewById<FrameLayout>(Resource.Id.FrameIkonKonfiguracjaRachunku);
            LinearTekstIkonaDoKonfRachunku = Widok.FindViewById<LinearLayoutCompat>(Resource.Id.LinearTekstIkonaDoKonfRachunku);
            IkonaDoTextView_NazwaKonfiguracjaRachunku = Widok.FindViewById<ImageView>(Resource.Id.IkonaDoTextView_NazwaKonfiguracjaRachunku);
            ETWielkoscCzcionki = Widok.FindViewById<AppCompatEditText>(Resource.Id.ETWielkoscCzcionki);
            ZapsizCzcionke = Widok.FindViewById<AppCompatButton>(Resource.Id.ZapsizCzcionke);
            p_RelativeOdRecyclera = Widok.FindViewById<RelativeLayout>(Resource.Id.RelativeKDSDleBaroru);
            p_RecyclerView = Widok.FindViewById<RecyclerView>(Resource.Id.RVEdycjaRachunkukKierunek);
            TVWybierzCzcionke = Widok.FindViewById<AppCompatTextView>(Resource.Id.TVWybierzCzcionke);
            ObiektLayoutManagera = new LinearLayoutManager(Activity);
            p_RecyclerView.SetLayoutManager(ObiektLayoutManagera);
        }
        public override void WpiszNazwy()
        {
            // Text shows the translated label, while Tag keeps the original key. This lets
            // TextView_Click match the entry whatever language the labels are shown in.
            textView_KonfiguracjaRachunekNazwa.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Konfiguracja Rachunku");
            textView_KonfiguracjaRachunek.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Nagłówek");
            textView_KonfiguracjaRachunek.Tag = "Nagłówek";
            textView_KonfiguracjaLinijka.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Lista");
            textView_KonfiguracjaLinijka.Tag = "Lista";
            textView_KonfiguracjaSuma.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Suma rachunków");
            textView_KonfiguracjaSuma.Tag = "Suma rachunków";
            textView_KonfiguracjaSkladnikow.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Składniki");
            textView_KonfiguracjaSkladnikow.Tag = "Składniki";

            TVWybierzCzcionke.Hint = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Wybierz czcionkę");
            // Pre-fills the font label with the Dane of the ListaCzcionek configuration line. The
            // result of FirstOrDefault is dereferenced directly, so that line is expected to
            // exist.
            TVWybierzCzcionke.Text = ObslugaLiteDB.Singleton.Lista_LinijkiKonfiguracji().Where(X => X.Id == (byte)EnumDefinicjaLinijkiKonfiguracji.ListaCzcionek).FirstOrDefault().Dane;
            TVWybierzCzcionke.Tag = "Wybierz czcionkę";

            ZapsizCzcionke.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Zapisz czcionkę");
            // The save handler is attached here rather than in PodepnijZdarzenia. Each
            // OnCreateView inflates a new button, so each view gets exactly one subscription.
            ZapsizCzcionke.Click += ZapiszCzcionke_Click;

            ETWielkoscCzcionki.Hint = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Wielkość czcionki : 8 - 32");
            // The stored size is shown only if it converts to an integer from 8 to 32. Examples:
            // "40" leaves the box empty; "abc" throws and also leaves it empty; a null Dane
            // converts to 0 and is out of range.
            string Dane = ObslugaLiteDB.Singleton.Lista_LinijkiKonfiguracji().Where(X => X.Id == (byte)EnumDefinicjaLinijkiKonfiguracji.WielkoscCzcionki).FirstOrDefault().Dane;
            try
            {
                var Wielkosc = Convert.ToInt32(Dane);
                if (Wielkosc >= 8 && Wielkosc <= 32)
                {
                    ETWielkoscCzcionki.Text = Dane;
                }
                else
                {
                    ETWielkoscCzcionki.Text = string.Empty;
                }
            }
            catch (Exception)
            {
                ETWielkoscCzcionki.Text = string.Empty;
            }
            // Attached after the box has been filled, so the initial fill does not trigger the
            // handler. Until the user types, PomocniczaDoWielkosciCzcionki keeps its initializer
            // value from Biezace.WielkoscCzcionki.
            ETWielkoscCzcionki.TextChanged += ETWielkoscCzcionki_TextChanged;
        }

        /// <summary>
        /// Saves the chosen font family and/or size, sets the matching Biezace values, shows a
        /// toast and redraws the open editing fragments. A configuration line is written only when
        /// its value actually changes.
        /// </summary>
        private void ZapiszCzcionke_Click(object sender, EventArgs e)
        {
            var LinijkaWielkosciCzcionki = ObslugaLiteDB.Singleton.Lista_LinijkiKonfiguracji().Where(X => X.Id == (byte)EnumDefinicjaLinijkiKonfiguracji.WielkoscCzcionki).FirstOrDefault();
            var LinijkaStyluCzcionki = ObslugaLiteDB.Singleton.Lista_LinijkiKonfiguracji().Where(X => X.Id == (byte)EnumDefinicjaLinijkiKonfiguracji.StylCzcionki).FirstOrDefault();
            // Records which parts were saved: "1" for the font style and "0" for the size. The
            // style is checked first, so the possible results are "", "1", "0" and "10", never
            // "01".
            string warunek = string.Empty;
            if (sender is AppCompatButton)
            {
                // An empty font label means no font was chosen, so the style step is skipped
                // entirely.
                if (!string.IsNullOrEmpty(TVWybierzCzcionke.Text))
                {
                    if (LinijkaStyluCzcionki.Dane != TVWybierzCzcionke.Text)
                    {
                        LinijkaStyluCzcionki.Dane = TVWybierzCzcionke.Text;
                        // Maps the label text to EnumCzcionki. Any unknown name falls back to
                        // Arial for the current font, but Dane still stores the text exactly as it
                        // appeared in the label.
                        switch (LinijkaStyluCzcionki.Dane)
                        {
                            case "Arial":
                                Biezace.BiezacaCzcionka = EnumCzcionki.Arial;
                                break;
                            case "Archivo_Black":
                                Biezace.BiezacaCzcionka = EnumCzcionki.Archivo_Black;
                                break;
                            case "Alex":
                                Biezace.BiezacaCzcionka = EnumCzcionki.Alex;
                                break;
                            case "Open_Sans":
                                Biezace.BiezacaCzcionka = EnumCzcionki.Open_Sans;
                                break;
                            default:
                                Biezace.BiezacaCzcionka = EnumCzcionki.Arial;
                                break;
                        }
                        warunek = warunek + "1";
                        ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(LinijkaStyluCzcionki);
                    }
                }

                // The size comes from PomocniczaDoWielkosciCzcionki, which the TextChanged handler
                // keeps within 8 to 32, rather than from the raw box text.
                if (PomocniczaDoWielkosciCzcionki >= 8 && PomocniczaDoWielkosciCzcionki <= 32)
                {
                    // Saves only if the stored value differs from both the box text and the
                    // validated size. Example: stored "12", typed "20" gives 20, so the value is
                    // saved. Typed "40" resets the helper to Biezace.WielkoscCzcionki; if that is
                    // 12, it matches the stored value and nothing is saved.
                    if (LinijkaWielkosciCzcionki.Dane != ETWielkoscCzcionki.Text && LinijkaWielkosciCzcionki.Dane != PomocniczaDoWielkosciCzcionki.ToString())
                    {
                        LinijkaWielkosciCzcionki.Dane = PomocniczaDoWielkosciCzcionki.ToString();
                        ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(LinijkaWielkosciCzcionki);
                        Biezace.WielkoscCzcionki = PomocniczaDoWielkosciCzcionki;
                        warunek = warunek + "0";
                    }
                }
                bool Wykonaj = true;
                // Any non-empty warunek means at least one setting was written. An empty warunek
                // produces the "no changes" toast and skips the adapter refresh.
                if (warunek == "0" || warunek == "1" || warunek == "10")
                {
                    Activity.RunOnUiThread(() => { Pomocnicza.DisplayToast(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Pomyślnie nadpisano czcionkę"), Activity); });
                }
                else
                {
                    Activity.RunOnUiThread(() => { Pomocnicza.DisplayToast(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Nie wprowadzono żadnych zmian"), Activity); });
                    Wykonaj = false;
                }

                // Finds the header and list editing fragments by tag and tells each adapter to
                // redraw with the new font. A fragment that is not currently added returns null
                // from the lookup and is skipped.
                if (Wykonaj)
                {
                    fRachunek FragmentRachunku = FragmentManagerAktywnosci.FindFragmentByTag("RACHUNEKEDYCJA") as fRachunek;
                    if (FragmentRachunku != null)
                    {
                        FragmentRachunku.ObiektAdaptera.NotifyDataSetChanged();
                    }
                    fLinijkiRachunku FragmentLinijek = FragmentManagerAktywnosci.FindFragmentByTag("RACHUNEKLISTAEDYCJA") as fLinijkiRachunku;
                    if (FragmentLinijek != null )
                    {
                        FragmentLinijek.ObiektAdaptera.NotifyDataSetChanged();
                    }
                }
            }
        }
        /// <summary>
        /// Keeps PomocniczaDoWielkosciCzcionki in step with the size box. Only a value from 8 to 32
        /// is accepted.
        /// </summary>
        private void ETWielkoscCzcionki_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender is AppCompatEditText)
            {
                AppCompatEditText PoleWielkosciCzcionki = sender as AppCompatEditText;
                try
                {
                    // Clearing the box returns early, so the last accepted size stays in place.
                    if (string.IsNullOrEmpty(PoleWielkosciCzcionki.Text))
                    {
                        return;
                    }
                    var Wynik = Convert.ToInt32(PoleWielkosciCzcionki.Text);
                    // Examples: "20" gives 20. "5" is out of range and "2x" throws; both fall back
                    // to Biezace.WielkoscCzcionki.
                    if (Wynik >= 8 && Wynik <= 32)
                    {
                        PomocniczaDoWielkosciCzcionki = Wynik;
                    }
                    else
                    {
                        PomocniczaDoWielkosciCzcionki = Biezace.WielkoscCzcionki;
                    }
                }
                catch (Exception)
                {
                    PomocniczaDoWielkosciCzcionki = Biezace.WielkoscCzcionki;
                }
            }

        }

        /// <summary>
        /// Applies the current theme colours from Pomocnicza to every view. It also rebuilds
        /// ListaTextView, which TextView_Click uses to reset the entries that were not clicked.
        /// </summary>
        public override void Pokoloruj()
        {
            ConstraintListaKonfiguracjiRachunku.BackgroundTintList = Pomocnicza.KolorMenu;
            p_LinearLayout.BackgroundTintList = Pomocnicza.KolorMenu;
            textView_KonfiguracjaRachunekNazwa.SetTextColor(Pomocnicza.KolorNapisuHoveru);
            textView_KonfiguracjaRachunekNazwa.BackgroundTintList = Pomocnicza.KolorHoveru;

            textView_KonfiguracjaRachunek.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_KonfiguracjaRachunek.BackgroundTintList = Pomocnicza.KolorMenu;
            textView_KonfiguracjaLinijka.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_KonfiguracjaLinijka.BackgroundTintList = Pomocnicza.KolorMenu;
            textView_KonfiguracjaSuma.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_KonfiguracjaSuma.BackgroundTintList = Pomocnicza.KolorMenu;
            textView_KonfiguracjaSkladnikow.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_KonfiguracjaSkladnikow.BackgroundTintList = Pomocnicza.KolorMenu;

            TVWybierzCzcionke.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            TVWybierzCzcionke.SetHintTextColor(Pomocnicza.KolorFontuMenuDolnego);
            TVWybierzCzcionke.BackgroundTintList = Pomocnicza.KolorMenu;
            ETWielkoscCzcionki.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            ETWielkoscCzcionki.SetHintTextColor(Pomocnicza.KolorFontuMenuDolnego);
            ETWielkoscCzcionki.BackgroundTintList = Pomocnicza.KolorMenu;

            // Tints the compound drawables of the menu entries and the font label with the normal
            // icon colour. The clicked entry switches to the hover variant.
            textView_KonfiguracjaRachunek.CompoundDrawableTintList = Pomocnicza.KolorIkonySpinnera;
            textView_KonfiguracjaLinijka.CompoundDrawableTintList = Pomocnicza.KolorIkonySpinnera;
            textView_KonfiguracjaSuma.CompoundDrawableTintList = Pomocnicza.KolorIkonySpinnera;
            textView_KonfiguracjaSkladnikow.CompoundDrawableTintList = Pomocnicza.KolorIkonySpinnera;
            TVWybierzCzcionke.CompoundDrawableTintList = Pomocnicza.KolorIkonySpinnera;

            ZapsizCzcionke.BackgroundTintList = Pomocnicza.KolorTlaToolbara;
            ZapsizCzcionke.SetTextColor(KDS_Android.Pomocnicze.Pomocnicza.KolorFontuMenuDolnego);

            LinearTekstIkonaDoKonfRachunku.BackgroundTintList = Pomocnicza.KolorHoveru;
            IkonaDoTextView_NazwaKonfiguracjaRachunku.SetColorFilter(Pomocnicza.KolorIkonySpinneraHoverC);
            p_RelativeOdRecyclera.BackgroundTintList = Pomocnicza.KolorPomiedzyPolamiWEdycjiRachunku;

            // In HighContrast the frame behind the title icon gets the icon background colour. In
            // every other theme it is transparent.
            if (Biezace.AktualnyMotyw == EnumMotywyAplikacji.HighContrast)
            {
                FrameKonfiguracjaRachunku.BackgroundTintList = Pomocnicza.KolorTlaIkonek;
            }
            else
            {
                FrameKonfiguracjaRachunku.BackgroundTintList = ColorStateList.ValueOf(Color.Transparent);
            }
            ListaTextView.Clear(); // widok może powstać znów dla tego samego fragmentu
            ListaTextView.Add(textView_KonfiguracjaRachunek);
            ListaTextView.Add(textView_KonfiguracjaLinijka);
            ListaTextView.Add(textView_KonfiguracjaSkladnikow);
            ListaTextView.Add(textView_KonfiguracjaSuma);
            ListaTextView.Add(TVWybierzCzcionke);
        }
        /// <summary>
        /// The header, list and ingredient entries and the font label share TextView_Click, which
        /// branches on each view's Tag.
        /// </summary>
        public override void PodepnijZdarzenia()
        {
            textView_KonfiguracjaRachunek.Click += TextView_Click;
            textView_KonfiguracjaLinijka.Click += TextView_Click;
            textView_KonfiguracjaSkladnikow.Click += TextView_Click;
            TVWybierzCzcionke.Click += TextView_Click;
        }
        /// <summary>
        /// Menu entries that are reset to the unselected look after a click. The list is filled in
        /// Pokoloruj.
        /// </summary>
        private List<AppCompatTextView> ListaTextView = new List<AppCompatTextView>();
        /// <summary>
        /// Handles a menu entry click: opens the ingredient dialog, toggles an editing fragment, or
        /// opens the font list. Afterwards it un-highlights the entries that were not clicked.
        /// </summary>
        private void TextView_Click(object sender, EventArgs e)
        {
            if (!(sender is AppCompatTextView))
            {
                return;
            }
            AppCompatTextView KliknietyTekst = sender as AppCompatTextView;
            // The handler is detached while the click is processed. Both exits, the ingredient
            // early return and the end of the method, attach it again.
            KliknietyTekst.Click -= TextView_Click;
            if (KliknietyTekst.Tag.ToString() == "Składniki")
            {
                KonfiguracjaSkladnikow();
                KliknietyTekst.Click += TextView_Click;
                return;
            }

            // Highlights the clicked entry before the switch. The toggle-off branches below
            // restore the normal look. The font label is never highlighted.
            if (KliknietyTekst.Tag.ToString() != "Wybierz czcionkę")
            {
                KliknietyTekst.BackgroundTintList = Pomocnicza.KolorHoveru;
                KliknietyTekst.SetTextColor(Pomocnicza.KolorNapisuHoveru);
                KliknietyTekst.CompoundDrawableTintList = (Pomocnicza.KolorIkonySpinneraHover);
                KliknietyTekst.PaintFlags = Pomocnicza.PaintFlagsToChangingText | PaintFlags.UnderlineText;
            }
            // The menu fragment's header text is updated to match the editor state. If the lookup
            // fails or finds nothing, FragmentMenu stays null and those updates are skipped.
            fKonfiguracja FragmentMenu = null;
            try
            {
                FragmentMenu = FragmentManagerAktywnosci.FindFragmentByTag("MENU") as fKonfiguracja;
            }
            catch (Exception)
            { }
            try
            {
                switch (KliknietyTekst.Tag.ToString())
                {
                    // First removes the list editor, so at most one editor is open at a time. Then
                    // it toggles its own: if the header editor is already present it is closed,
                    // otherwise a new one is added.
                    case "Nagłówek":
                        {
                            AndroidX.Fragment.App.Fragment Usun = FragmentManagerAktywnosci.FindFragmentByTag("RACHUNEKLISTAEDYCJA");
                            if (Usun != null)
                            {
                                FragmentManagerAktywnosci.BeginTransaction().Remove(Usun).Commit();
                            }
                            AndroidX.Fragment.App.Fragment UsunDwa = FragmentManagerAktywnosci.FindFragmentByTag("RACHUNEKEDYCJA");
                            if (UsunDwa != null)
                            {
                                FragmentManagerAktywnosci.BeginTransaction().Remove(UsunDwa).Commit();
                                // Closing restores the normal look and hides the panel, undoing
                                // the highlight applied before the switch.
                                KliknietyTekst.BackgroundTintList = Pomocnicza.KolorMenu;
                                KliknietyTekst.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
                                KliknietyTekst.CompoundDrawableTintList = (Pomocnicza.KolorIkonySpinnera);
                                KliknietyTekst.PaintFlags = Pomocnicza.PaintFlagsToChangingText;
                                p_RelativeOdRecyclera.Visibility = ViewStates.Invisible;
                                if (FragmentMenu != null)
                                {
                                    FragmentMenu.p_TekstUstawien.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Konfiguracja");
                                }
                                break;
                            }
                            else
                            {
                                // Adds a new fRachunek under the tag RACHUNEKEDYCJA.
                                // ZapiszCzcionke_Click and OnDestroyView look it up by that tag.
                                FragmentManagerAktywnosci.BeginTransaction().Add(Resource.Id.LLayoutFragmentZawartościRachunku, new fRachunek(), "RACHUNEKEDYCJA").Commit();

                                KliknietyTekst.BackgroundTintList = Pomocnicza.KolorHoveru;
                                KliknietyTekst.SetTextColor(Pomocnicza.KolorNapisuHoveru);
                                KliknietyTekst.CompoundDrawableTintList = (Pomocnicza.KolorIkonySpinneraHover);
                                KliknietyTekst.PaintFlags = Pomocnicza.PaintFlagsToChangingText | PaintFlags.UnderlineText;

                                // The panel around the RecyclerView is made visible only while
                                // DoWyslania has items.
                                if (DoWyslania.Count > 0)
                                {
                                    p_RelativeOdRecyclera.Visibility = ViewStates.Visible;
                                }
                                else
                                {
                                    p_RelativeOdRecyclera.Visibility = ViewStates.Invisible;
                                }

                                if (FragmentMenu != null)
                                {
                                    FragmentMenu.p_TekstUstawien.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Konfiguracja - Kliknij \"ZATWIERDŹ\", by zapisać zmiany.");
                                }
                                break;
                            }
                        }
                    // Mirrors the header case with the roles swapped. It removes the header
                    // editor, then toggles the list editor under the tag RACHUNEKLISTAEDYCJA.
                    case "Lista":
                        {
                            AndroidX.Fragment.App.Fragment Usun = FragmentManagerAktywnosci.FindFragmentByTag("RACHUNEKEDYCJA");
                            if (Usun != null)
                            {
                                FragmentManagerAktywnosci.BeginTransaction().Remove(Usun).Commit();
                            }
                            AndroidX.Fragment.App.Fragment UsunDwa = FragmentManagerAktywnosci.FindFragmentByTag("RACHUNEKLISTAEDYCJA");
                            if (UsunDwa != null)
                            {
                                FragmentManagerAktywnosci.BeginTransaction().Remove(UsunDwa).Commit();
                                KliknietyTekst.BackgroundTintList = Pomocnicza.KolorMenu;
                                KliknietyTekst.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
                                KliknietyTekst.CompoundDrawableTintList = (Pomocnicza.KolorIkonySpinnera);
                                KliknietyTekst.PaintFlags = Pomocnicza.PaintFlagsToChangingText;
                                p_RelativeOdRecyclera.Visibility = ViewStates.Invisible;
                                if (FragmentMenu != null)
                                {
                                    FragmentMenu.p_TekstUstawien.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Konfiguracja");
                                }
                                break;
                            }
                            else
                            {
                                fLinijkiRachunku fLinijkiRachunku = new fLinijkiRachunku();
                                FragmentManagerAktywnosci.BeginTransaction().Add(Resource.Id.LLayoutFragmentZawartościRachunku, fLinijkiRachunku, "RACHUNEKLISTAEDYCJA").Commit();

                                KliknietyTekst.BackgroundTintList = Pomocnicza.KolorHoveru;
                                KliknietyTekst.SetTextColor(Pomocnicza.KolorNapisuHoveru);
                                KliknietyTekst.CompoundDrawableTintList = (Pomocnicza.KolorIkonySpinneraHover);
                                KliknietyTekst.PaintFlags = Pomocnicza.PaintFlagsToChangingText | PaintFlags.UnderlineText;

                                if (DoWyslania.Count > 0)
                                {
                                    p_RelativeOdRecyclera.Visibility = ViewStates.Visible;
                                }
                                else
                                {
                                    p_RelativeOdRecyclera.Visibility = ViewStates.Invisible;
                                }

                                if (FragmentMenu != null)
                                {
                                    FragmentMenu.p_TekstUstawien.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Konfiguracja - Kliknij \"ZATWIERDŹ\", by zapisać zmiany.");
                                }
                                break;
                            }
                        }
                    // Builds the font choice dialog by reusing a layout that has five text views.
                    // Each text view shows one EnumCzcionki name.
                    case "Wybierz czcionkę":
                        {
                            AndroidX.AppCompat.App.AlertDialog.Builder dialogBuilder = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity);
                            var inflater = (Android.Views.LayoutInflater)Context.GetSystemService(Android.Content.Context.LayoutInflaterService);
                            Android.Views.View view = inflater.Inflate(Resource.Layout.LayoutSortujPoWczesniejLubPozniej, null);
                            LinearLayoutCompat LinearWyboruCzcionki = view.FindViewById<LinearLayoutCompat>(Resource.Id.LinearLayoutSortujPoWczesniejLubPozniej);
                            AppCompatTextView TVCzcionka1 = view.FindViewById<AppCompatTextView>(Resource.Id.textViewSortujPoCzasie);
                            AppCompatTextView TVCzcionka2 = view.FindViewById<AppCompatTextView>(Resource.Id.textViewSortujPoWczesniejszy);
                            AppCompatTextView TVCzcionka3 = view.FindViewById<AppCompatTextView>(Resource.Id.textViewSortujPoPozniejszy);
                            AppCompatTextView TVCzcionka4 = view.FindViewById<AppCompatTextView>(Resource.Id.textViewSortujPoNumerzeRachunku);
                            AppCompatTextView TVCzcionka5 = view.FindViewById<AppCompatTextView>(Resource.Id.textViewSortujPoNumerzeStolika);


                            LinearWyboruCzcionki.BackgroundTintList = Pomocnicza.KolorTlaCalosciCST;


                            // Ustaw kolory TextView
                            TVCzcionka1.BackgroundTintList = Pomocnicza.KolorMenu;
                            TVCzcionka2.BackgroundTintList = Pomocnicza.KolorMenu;
                            TVCzcionka3.BackgroundTintList = Pomocnicza.KolorMenu;
                            TVCzcionka4.BackgroundTintList = Pomocnicza.KolorMenu;
                            TVCzcionka5.BackgroundTintList = Pomocnicza.KolorMenu;

                            // To samo dla kolorów tekstu
                            TVCzcionka1.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
                            TVCzcionka2.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
                            TVCzcionka3.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
                            TVCzcionka4.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
                            TVCzcionka5.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);

                            // Zbierz wszystkie TextView do listy dla łatwiejszego zarządzania
                            List<AppCompatTextView> textViewList = new List<AppCompatTextView>
                            {
                                TVCzcionka1,
                                TVCzcionka2,
                                TVCzcionka3,
                                TVCzcionka4,
                                TVCzcionka5,
                            };


                            // The enum names become both the Text and the Tag of each option, and
                            // they match the strings handled in ZapiszCzcionke_Click. The loop
                            // indexes the five views directly, so EnumCzcionki must not have more
                            // than five names.
                            List<string> enumNames = Enum.GetNames(typeof(EnumCzcionki)).ToList();

                            // Przypisz wartości do TextView z enuma
                            for (byte i = 0; i < enumNames.Count; i++)
                            {
                                textViewList.ElementAt(i).Text = enumNames.ElementAt(i);
                                textViewList.ElementAt(i).Tag = enumNames.ElementAt(i);
                                textViewList.ElementAt(i).Visibility = ViewStates.Visible;
                                // The views are inflated again each time the dialog opens, so
                                // every option has a single click subscription.
                                textViewList.ElementAt(i).Click += FragmentKonfiguracjaRachunku_Click;
                            }

                            // Ustaw widok dialogu po dodaniu wszystkich kontrolek
                            dialogBuilder.SetView(view);

                            // Utwórz dialog i ustaw opcje
                            Dialog = dialogBuilder.Create();
                            // No cancel listener is set on this dialog. Backing out leaves the
                            // font label unchanged and does not call OnCancel.
                            Dialog.SetCancelable(true);
                            // Wyświetl dialog
                            Dialog.Show();
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                // An exception inside the switch is logged. Execution still continues to the reset
                // loop and to re-attaching the handler.
                ObslugaLiteDB.Singleton.Zapisz_LOG(new LOG("Błąd menu konfiguracji rachunku", DateTime.Now, EnumTypLog.Exception), ex);
            }
            // After a header or list click, every listed entry whose Tag differs from the clicked
            // one is reset to the unselected look. The font label skips this reset so the menu
            // highlight stays as it was.
            if (KliknietyTekst.Tag.ToString() != "Wybierz czcionkę")
            {
                foreach (AppCompatTextView Tekst in ListaTextView)
                {
                    if ((Tekst.Tag != KliknietyTekst.Tag))
                    {
                        Tekst.BackgroundTintList = Pomocnicza.KolorMenu;
                        Tekst.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
                        Tekst.CompoundDrawableTintList = (Pomocnicza.KolorIkonySpinnera);
                        Tekst.PaintFlags = Pomocnicza.PaintFlagsToChangingText;
                    }
                }
            }
            // Re-attaches the handler that was detached at the start of the method.
            KliknietyTekst.Click += TextView_Click;
        }
        /// <summary>
        /// Opens the ingredient settings dialog. The bold and italic toggles are saved as soon as
        /// they are clicked, but the size is saved only in OnCancel when the dialog is cancelled.
        /// </summary>
        public void KonfiguracjaSkladnikow()
        {
            AndroidX.AppCompat.App.AlertDialog.Builder dialogBuilder = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity);
            var inflater = (Android.Views.LayoutInflater)Context.GetSystemService(Android.Content.Context.LayoutInflaterService);
            View view = inflater.Inflate(Resource.Layout.LiyoutUstawWielkoscSkladnikowRachunku, null);

            FrameLayout FramWielkoscCzcionki = view.FindViewById<FrameLayout>(Resource.Id.FrameWielkoscCzcionki);
            LinearLayoutCompat LinearUstawWielkoscSkladnikowRachunku = view.FindViewById<LinearLayoutCompat>(Resource.Id.LinearUstawWielkoscSkladnikowRachunku);
            AppCompatTextView TextUStawWielkoscCzcionki = view.FindViewById<AppCompatTextView>(Resource.Id.textView2);
            WielkoscCzcionkiSkladnikow = view.FindViewById<AppCompatEditText>(Resource.Id.editText1);
            FrameLayout_Pogrubienie = view.FindViewById<FrameLayout>(Resource.Id.FrameLayout_Pogrubienie);
            FrameLayout_Kursywa = view.FindViewById<FrameLayout>(Resource.Id.FrameLayout_Kursywa);
            button_Pogrubienie = view.FindViewById<AndroidX.AppCompat.Widget.AppCompatButton>(Resource.Id.button_Pogrubienie);
            button_Kursywa = view.FindViewById<AndroidX.AppCompat.Widget.AppCompatButton>(Resource.Id.button_Kursywa);

            LinearUstawWielkoscSkladnikowRachunku.BackgroundTintList = Pomocnicza.KolorTlaCalosciCST;
            TextUStawWielkoscCzcionki.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            TextUStawWielkoscCzcionki.BackgroundTintList = Pomocnicza.KolorMenu;
            WielkoscCzcionkiSkladnikow.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            WielkoscCzcionkiSkladnikow.BackgroundTintList = Pomocnicza.KolorMenu;

            // The Tag tells ButtonSkladniki_Click which flag to flip. Each button starts
            // highlighted when its Biezace flag is true.
            button_Pogrubienie.Tag = "Pogrubienie";
            button_Pogrubienie.Click += ButtonSkladniki_Click;
            if (Biezace.CzyPogrubioneSkladniki)
            {
                button_Pogrubienie.BackgroundTintList = Pomocnicza.KolorHoveru;
                button_Pogrubienie.CompoundDrawableTintList = (Pomocnicza.KolorIkonySpinneraHover);
            }
            else
            {
                button_Pogrubienie.BackgroundTintList = Pomocnicza.KolorMenu;
                button_Pogrubienie.CompoundDrawableTintList = (Pomocnicza.KolorIkonySpinnera);
            }

            button_Kursywa.Tag = "Kursywa";
            button_Kursywa.Click += ButtonSkladniki_Click;
            if (Biezace.CzyKursywaSkladnikow)
            {
                button_Kursywa.BackgroundTintList = Pomocnicza.KolorHoveru;
                button_Kursywa.CompoundDrawableTintList = (Pomocnicza.KolorIkonySpinneraHover);
            }
            else
            {
                button_Kursywa.BackgroundTintList = Pomocnicza.KolorMenu;
                button_Kursywa.CompoundDrawableTintList = (Pomocnicza.KolorIkonySpinnera);
            }
            // In HighContrast the frames follow the bold and italic state. In every other theme
            // all three frames are transparent.
            if (Biezace.AktualnyMotyw == EnumMotywyAplikacji.HighContrast)
            {
                if (Biezace.CzyKursywaSkladnikow)
                {
                    FrameLayout_Kursywa.BackgroundTintList = Pomocnicza.KolorIkonySpinneraHover;
                }
                else
                {
                    FrameLayout_Kursywa.BackgroundTintList = Pomocnicza.KolorIkonySpinnera;
                }
                if (Biezace.CzyPogrubioneSkladniki)
                {
                    FrameLayout_Pogrubienie.BackgroundTintList = Pomocnicza.KolorIkonySpinneraHover;
                }
                else
                {
                    FrameLayout_Pogrubienie.BackgroundTintList = Pomocnicza.KolorIkonySpinnera;

                }
                FramWielkoscCzcionki.BackgroundTintList = Pomocnicza.KolorIkonySpinnera;
            }
            else
            {
                FrameLayout_Pogrubienie.BackgroundTintList = ColorStateList.ValueOf(Color.Transparent);
                FrameLayout_Kursywa.BackgroundTintList = ColorStateList.ValueOf(Color.Transparent);
                FramWielkoscCzcionki.BackgroundTintList = ColorStateList.ValueOf(Color.Transparent);
            }

            TextUStawWielkoscCzcionki.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("WIELKOŚĆ");
            // Pre-fills the box with the current ingredient size. OnCancel later reads this box
            // back.
            WielkoscCzcionkiSkladnikow.Text = Biezace.WielkoscCzcionkiSkladnikow.ToString();
            WielkoscCzcionkiSkladnikow.Hint = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Wybierz czcionkę");
            dialogBuilder.SetView(view);
            Dialog = dialogBuilder.Create();
            // Registers this fragment as the cancel listener, so cancelling the dialog calls
            // OnCancel, which stores the size typed in the box.
            Dialog.SetOnCancelListener(this);
            Dialog.SetCancelable(true);
            // Makes the dialog window background transparent, so only the tinted layout background
            // is visible.
            Dialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
            Dialog.Show();
        }


        /// <summary>
        /// Flips the bold or italic flag in Biezace, repaints the button and, in HighContrast, its
        /// frame. It then saves the flag at once as the text produced by bool.ToString.
        /// </summary>
        private void ButtonSkladniki_Click(object sender, EventArgs e)
        {
            if (!(sender is AppCompatButton))
            {
                return;
            }
            AppCompatButton button = sender as AppCompatButton;
            switch (button.Tag.ToString())
            {
                case "Pogrubienie":
                    {
                        Biezace.CzyPogrubioneSkladniki = !Biezace.CzyPogrubioneSkladniki;
                        if (Biezace.CzyPogrubioneSkladniki)
                        {
                            button_Pogrubienie.BackgroundTintList = Pomocnicza.KolorHoveru;
                            button_Pogrubienie.CompoundDrawableTintList = (Pomocnicza.KolorIkonySpinneraHover);
                            if (Biezace.AktualnyMotyw == EnumMotywyAplikacji.HighContrast)
                            {
                                // The frame fields are set only when KonfiguracjaSkladnikow runs,
                                // so they are checked for null before use.
                                if (FrameLayout_Pogrubienie != null)
                                {
                                    FrameLayout_Pogrubienie.BackgroundTintList = Pomocnicza.KolorIkonySpinneraHover;
                                }
                            }
                        }
                        else
                        {
                            button_Pogrubienie.BackgroundTintList = Pomocnicza.KolorMenu;
                            button_Pogrubienie.CompoundDrawableTintList = (Pomocnicza.KolorIkonySpinnera);
                            if (Biezace.AktualnyMotyw == EnumMotywyAplikacji.HighContrast)
                            {
                                if (FrameLayout_Pogrubienie != null)
                                {
                                    FrameLayout_Pogrubienie.BackgroundTintList = Pomocnicza.KolorIkonySpinnera;
                                }
                            }
                        }
                        ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.CzySkladnikiBezLiczbPogrubione, Biezace.CzyPogrubioneSkladniki.ToString()));
                        break;
                    }
                case "Kursywa":
                    {
                        Biezace.CzyKursywaSkladnikow = !Biezace.CzyKursywaSkladnikow;
                        if (Biezace.CzyKursywaSkladnikow)
                        {
                            button_Kursywa.BackgroundTintList = Pomocnicza.KolorHoveru;
                            button_Kursywa.CompoundDrawableTintList = (Pomocnicza.KolorIkonySpinneraHover);
                            if (Biezace.AktualnyMotyw == EnumMotywyAplikacji.HighContrast)
                            {
                                if (FrameLayout_Kursywa != null)
                                {
                                    FrameLayout_Kursywa.BackgroundTintList = Pomocnicza.KolorIkonySpinneraHover;
                                }
                            }
                        }
                        else
                        {
                            button_Kursywa.BackgroundTintList = Pomocnicza.KolorMenu;
                            button_Kursywa.CompoundDrawableTintList = (Pomocnicza.KolorIkonySpinnera);
                            if (Biezace.AktualnyMotyw == EnumMotywyAplikacji.HighContrast)
                            {
                                if (FrameLayout_Kursywa != null)
                                {
                                    FrameLayout_Kursywa.BackgroundTintList = Pomocnicza.KolorIkonySpinnera;
                                }
                            }
                        }
                        ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.CzySkladnikiBezLiczbKursywa, Biezace.CzyKursywaSkladnikow.ToString()));
                        break;
                    }
            }
        }

        /// <summary>
        /// Saves the ingredient font size from the dialog box when the dialog is cancelled. If the
        /// dialog was never opened, the box field is null and nothing happens.
        /// </summary>
        public void OnCancel(IDialogInterface dialog)
        {
            if (WielkoscCzcionkiSkladnikow == null)
            {
                return;
            }
            // TryParse writes 0 on failure, and any value of 0 or less becomes 12 before it is
            // saved. Example: "abc" gives 0, which becomes 12; "-3" also becomes 12. There is no
            // upper limit.
            int.TryParse(WielkoscCzcionkiSkladnikow.Text, out Biezace.WielkoscCzcionkiSkladnikow);
            if (Biezace.WielkoscCzcionkiSkladnikow <= 0)
            {
                Biezace.WielkoscCzcionkiSkladnikow = 12;
            }
            ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.WielkoscCzcionkiSkladniki, Biezace.WielkoscCzcionkiSkladnikow.ToString()));
        }
        /// <summary>
        /// Picking a font only copies its name into the font label and closes the list. The choice
        /// is stored only when the save button is pressed.
        /// </summary>
        private void FragmentKonfiguracjaRachunku_Click(object sender, EventArgs e)
        {
            if (sender != null && sender is AppCompatTextView)
            {
                TVWybierzCzcionke.Text = (sender as AppCompatTextView).Text;
            }
            if (Dialog != null)
            {
                Dialog.Dismiss();
            }
        }

        /// <summary>
        /// The editing fragments live in the activity's manager, so they are removed here to stop
        /// them outlasting this screen. The menu header is also reset. Errors in both steps are
        /// ignored so that base.OnDestroyView always runs.
        /// </summary>
        public override void OnDestroyView()
        {
            try
            {
                AndroidX.Fragment.App.Fragment Usun = FragmentManagerAktywnosci.FindFragmentByTag("RACHUNEKEDYCJA");
                if (Usun != null)
                {
                    FragmentManagerAktywnosci.BeginTransaction().Remove(Usun).Commit();
                }
                AndroidX.Fragment.App.Fragment UsunDwa = FragmentManagerAktywnosci.FindFragmentByTag("RACHUNEKLISTAEDYCJA");
                if (UsunDwa != null)
                {
                    FragmentManagerAktywnosci.BeginTransaction().Remove(UsunDwa).Commit();
                }
            }
            catch (Exception)
            { }
            try
            {
                fKonfiguracja FragmentMenu = FragmentManagerAktywnosci.FindFragmentByTag("MENU") as fKonfiguracja;
                if (FragmentMenu != null)
                {
                    FragmentMenu.p_TekstUstawien.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Konfiguracja");
                }
            }
            catch (Exception)
            { }
            base.OnDestroyView();
        }
        /// <summary>
        /// In the shown code this list is only read, for its Count, to decide whether the panel
        /// around the RecyclerView is shown.
        /// </summary>
        private List<KonfiguracjaRachunku> DoWyslania = new List<KonfiguracjaRachunku>();

        /// <summary>
        /// Starts from Biezace.WielkoscCzcionki when the fragment is constructed.
        /// ETWielkoscCzcionki_TextChanged updates it and ZapiszCzcionke_Click reads it.
        /// </summary>
        public int PomocniczaDoWielkosciCzcionki = Biezace.WielkoscCzcionki;
    }
}
