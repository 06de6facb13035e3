/*
 * Binds one bill (Rachunek) to a card in a RecyclerView: twelve text fields in three rows of four,
 * a pin icon, a top line for closed bills and a nested list of the bill's lines. The constructor
 * finds the views and styles each field from the twelve entries of
 * Biezace.ListaKonfiguracjiRachunku. It also stores each field's configured position in its Tag,
 * wires clicks and creates the nested line adapter. WpiszDane then fills the card for a given bill
 * by reading those Tags, hiding empty rows and applying colours. Later calls refresh the time
 * fields, line statuses, weights and total in place without a full rebind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AndroidX.AppCompat.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using KDS_Android.PomocniczeKlasy;
using KDS_Android.Recyclers;
using KDS_Android.Listeners;

namespace KDS_Android.ViewHolders
{
    public partial class ViewHolderRachunekGlowny : RecyclerView.ViewHolder
    {
        public AppCompatTextView TextView1 { get; private set; }
        public AppCompatTextView TextView2 { get; private set; }
        public AppCompatTextView TextView3 { get; private set; }
        public AppCompatTextView TextView4 { get; private set; }
        public AppCompatTextView TextView5 { get; private set; }
        public AppCompatTextView TextView6 { get; private set; }
        public AppCompatTextView TextView7 { get; private set; }
        public AppCompatTextView TextView8 { get; private set; }
        public AppCompatTextView TextView9 { get; private set; }
        public AppCompatTextView TextViewA { get; private set; }
        public AppCompatTextView TextViewB { get; private set; }
        public AppCompatTextView TextViewC { get; private set; }
        /// <summary>
        /// Set by TekstTextView to whichever field is configured for the time since the order
        /// opened, so UstawCzasy can refresh it; it stays null while no field shows that value.
        /// </summary>
        public AppCompatTextView TextViewCzasuOtwarciaZamowienia;
        public AppCompatTextView TextViewCzasuZabonowania;
        public AppCompatTextView TextViewCzasuPrzyjeciaOstatniejPotrawy;
        /// <summary>
        /// The field configured for the order value, found in EdytujLinijke; UstawNowaWartosc
        /// writes the recomputed total into it and does nothing while it is null.
        /// </summary>
        private AppCompatTextView TextViewDlaWartosci;
        public View topLine;
        public LinearLayoutCompat LinearLayout { get; private set; }
        public LinearLayoutCompat LinearLayout2 { get; private set; }
        public LinearLayoutCompat LinearLayout3 { get; private set; }
        public LinearLayoutCompat LinearLayoutIkony { get; private set; }
        public RelativeLayout RelativeRachunki;
        public ConstraintLayout p_ConstraintLayout { get; private set; }
        public ConstraintLayout p_ConstraintZawartoscRachunku { get; private set; }
        public RecyclerView p_RecyclerView;
        public FrameLayout FrameRachunek { get; private set; }
        /// <summary>
        /// Adapter for the nested list of bill lines, created in RecyclerLinijki at the end of the
        /// constructor; WpiszDane, ZmienStatusy and ZmienWage all go through it.
        /// </summary>
        public AdapterLinijki ObiektAdapteraLinijki;
        public AppCompatImageView ObiektIkonyPrzypinania;
        /// <summary>
        /// Id of the bill last bound by WpiszDane; UstawNowaWartosc uses it to find that bill again
        /// in Biezace.Rachunki.
        /// </summary>
        public long DSRID { get; set; }
        private View Widok;

        public void WpiszDane(Rachunek Obiekt)
        {
            KoloryRachunkow ObiektKolorow = new KoloryRachunkow();
            // The fill colour falls back to white when the colour calculation throws; the error is
            // logged and binding continues.
            Color KolorDoPola = Color.White;
            if (Biezace.AktualnyMotyw == EnumMotywyAplikacji.HighContrast)//ustawia kolor wypełnienia dla rachunków na bazie obiektu
            {
                try
                {
                    KolorDoPola = ObiektKolorow.UstawKolorRachunkuHighKontrast(Obiekt);
                }
                catch (Exception ex)
                {
                    ObslugaLiteDB.Singleton.WyslijLogCS(new LOG { Kontent = "Błąd", Czas = DateTime.Now, Typ = EnumTypLog.Exception }, ex, "AdapterRachunki.OnBindViewHolder 1");
                }

            }
            else
            {
                try
                {
                    KolorDoPola = ObiektKolorow.UstawKolorRachunku(Obiekt);
                }
                catch (Exception ex)
                {
                    ObslugaLiteDB.Singleton.WyslijLogCS(new LOG { Kontent = "Błąd", Czas = DateTime.Now, Typ = EnumTypLog.Exception }, ex, "AdapterRachunki.OnBindViewHolder 2");
                }

            }
            // The bill id is copied into DSRID and into the Tags of the content area and, unless
            // Biezace.CzyWykonane is set, of the icon bar, where Rachunek_Click reads it back.
            DSRID = Obiekt.DSR_ID;
            PrzypinanieRachunkuPinezka(Obiekt.DSR_ID);
            p_ConstraintZawartoscRachunku.Tag = Obiekt.DSR_ID.ToString();
            if (!Biezace.CzyWykonane)
                LinearLayoutIkony.Tag = Obiekt.DSR_ID.ToString();
            UstawZamkniete(Obiekt);
            // Each field's Tag, set in EdytujLinijke, decides which bill value it shows; untagged
            // fields keep their text unchanged.
            TekstTextView(TextView1, Obiekt);
            TekstTextView(TextView2, Obiekt);
            TekstTextView(TextView3, Obiekt);
            TekstTextView(TextView4, Obiekt);
            TekstTextView(TextView5, Obiekt);
            TekstTextView(TextView6, Obiekt);
            TekstTextView(TextView7, Obiekt);
            TekstTextView(TextView8, Obiekt);
            TekstTextView(TextView9, Obiekt);
            TekstTextView(TextViewA, Obiekt);
            TekstTextView(TextViewB, Obiekt);
            TekstTextView(TextViewC, Obiekt);

            // Must run after all twelve texts are written, because it decides row visibility from
            // the texts just set.
            UsunPusteLinieTekstu();

            // AndroidColor from the bill paints the outer frame and main layout, while the
            // computed colour paints the content area and the fields.
            UstawKolorTla(Obiekt.AndroidColor, KolorDoPola);
            // Replaces the nested list with the lines Biezace.ListaLinijekRachunku returns for
            // this bill.
            ObiektAdapteraLinijki.PodmienDane(Biezace.ListaLinijekRachunku(Obiekt));
        }
        /// <summary>
        /// Metoda do wypinania i przypinania danego rachunku z widoku.
        /// </summary>
        private void PrzypinanieRachunkuPinezka(long DSR_ID)
        {
            // The pin's Tag carries the bill id only while the pin is visible; otherwise it keeps
            // whatever it held before.
            if (ObiektIkonyPrzypinania.Visibility == ViewStates.Visible)
            {
                ObiektIkonyPrzypinania.Tag = DSR_ID.ToString();
            }
            if (Biezace.CzyPokazywacPinezke)
            {
                // A rotation of 90 degrees marks a bill found in
                // Biezace.ListaPrzypietychRachunkow, and 0 marks an unpinned one.
                if (Biezace.ListaPrzypietychRachunkow.Contains(DSR_ID))
                {
                    ObiektIkonyPrzypinania.Rotation = 90;
                }
                else
                {
                    ObiektIkonyPrzypinania.Rotation = 0;
                }
            }
        }
        /// <summary>
        /// Metoda ukrywa pustą linijkę/y pod rachunkiem.
        /// </summary>
        private void UsunPusteLinieTekstu()
        {
            // A row is hidden when all four of its texts are null or empty, e.g. TextView5 to
            // TextView8 all empty hides LinearLayout2; any non-empty text shows the row again,
            // even one the constructor hid.
            if (
                String.IsNullOrEmpty(TextView1.Text) &&
                String.IsNullOrEmpty(TextView2.Text) &&
                String.IsNullOrEmpty(TextView3.Text) &&
                String.IsNullOrEmpty(TextView4.Text))
            {
                LinearLayout.Visibility = ViewStates.Gone;
            }
            else
            {
                LinearLayout.Visibility = ViewStates.Visible;
            }
            if (
                String.IsNullOrEmpty(TextView5.Text) &&
                String.IsNullOrEmpty(TextView6.Text) &&
                String.IsNullOrEmpty(TextView7.Text) &&
                String.IsNullOrEmpty(TextView8.Text))
            {
                LinearLayout2.Visibility = ViewStates.Gone;
            }
            else
            {
                LinearLayout2.Visibility = ViewStates.Visible;
            }
            if (
                String.IsNullOrEmpty(TextView9.Text) &&
                String.IsNullOrEmpty(TextViewA.Text) &&
                String.IsNullOrEmpty(TextViewB.Text) &&
                String.IsNullOrEmpty(TextViewC.Text))
            {
                LinearLayout3.Visibility = ViewStates.Gone;
            }
            else
            {
                LinearLayout3.Visibility = ViewStates.Visible;
            }
        }
        /// <summary>
        /// Metoda dla danego pola pokazuje go oraz pobiera na nim tekst z podanego rachunku w zależności od konfiguracji użytkownika.
        /// </summary>
        public void TekstTextView(AppCompatTextView ACTV, Rachunek R)
        {
            EnumPozycjeRachunku pozycjaDefinicji = EnumPozycjeRachunku.Brak;
            // The Tag holds the configured position as a byte string, e.g. "5" becomes
            // (EnumPozycjeRachunku)5; a null Tag, or text that is not a byte from 0 to 255, leaves
            // the field's text untouched.
            if (ACTV.Tag != null)
            {
                if (Byte.TryParse(ACTV.Tag.ToString(), out Byte defPozycjiByte))
                {
                    pozycjaDefinicji = (EnumPozycjeRachunku)defPozycjiByte;
                    ACTV.Text = R.PobierzNazwePoPozycjiZamowienia(pozycjaDefinicji);
                    // The three time fields are remembered so UstawCzasy can later refresh just
                    // their text without rebinding the whole card.
                    switch (pozycjaDefinicji)
                    {
                        case EnumPozycjeRachunku.CzasOdOtwarciaZamowienia:
                            {

                                TextViewCzasuOtwarciaZamowienia = ACTV;
                                break;
                            }
                        case EnumPozycjeRachunku.CzasOdZabonowania:
                            {
                                TextViewCzasuZabonowania = ACTV;
                                break;
                            }
                        case EnumPozycjeRachunku.CzasOdPrzyjeciaOstatniejPotrawy:
                            {
                                TextViewCzasuPrzyjeciaOstatniejPotrawy = ACTV;
                                break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes only the time fields remembered by TekstTextView, on the UI thread of the main
        /// screen's activity; with no main screen nothing is updated, and fields never assigned are
        /// skipped.
        /// </summary>
        public void UstawCzasy(Rachunek R)
        {

            if (Biezace.EkranGlowny is not null)
                Biezace.EkranGlowny.Activity.RunOnUiThread(() =>
                {
                    if (TextViewCzasuOtwarciaZamowienia is not null)
                    {
                        TextViewCzasuOtwarciaZamowienia.Text = R.PobierzNazwePoPozycjiZamowienia(EnumPozycjeRachunku.CzasOdOtwarciaZamowienia);
                    }
                    if (TextViewCzasuZabonowania is not null)
                    {
                        TextViewCzasuZabonowania.Text = R.PobierzNazwePoPozycjiZamowienia(EnumPozycjeRachunku.CzasOdZabonowania);
                    }
                    if (TextViewCzasuPrzyjeciaOstatniejPotrawy is not null)
                    {
                        TextViewCzasuPrzyjeciaOstatniejPotrawy.Text = R.PobierzNazwePoPozycjiZamowienia(EnumPozycjeRachunku.CzasOdPrzyjeciaOstatniejPotrawy);
                    }
                });
        }
        public void ZmienStatusy(List<KeyValuePair<long, byte>> ListaZmienionychStatusow)
        {
            ObiektAdapteraLinijki.ZmienStatusWPozycjach(ListaZmienionychStatusow);
        }

        /// <summary>
        /// Metoda do zablokowania względem listy rachunków
        /// </summary>
        public void UstawZamkniete(Rachunek R)
        {
            // A closing date with a year after 2023 shows a black line across the top of the card;
            // any earlier year hides it.
            if (R.DSR_DataZamkniecia.Year > 2023)
            {
                topLine.Visibility = ViewStates.Visible;
                topLine.SetBackgroundColor(Color.Black);
            }
            else
            {
                topLine.Visibility = ViewStates.Gone;
            }
        }
        /// <summary>
        /// Szuka w swojej liście linijek wartości z podanym DSLID, znaleziony obiekt zmienia waga/ilość na tę podaną w argumentach.
        /// </summary>
        public void ZmienWage(long DSLID, decimal NowaWaga, out decimal NowaWartosc)
        {
            ObiektAdapteraLinijki.ZmienWageWPozycji(DSLID, NowaWaga, out NowaWartosc);
        }

        public void UstawNowaWartosc()
        {
            try
            {
                // Only cards with a field configured for the order value recompute the total.
                if (TextViewDlaWartosci is not null)
                {
                    // The bill is looked up again by DSRID in the shared list, so the total comes
                    // from that object's current lines and is written back into the shared bill
                    // itself.
                    Rachunek R = Biezace.Rachunki.Where(X => X.DSR_ID == DSRID).FirstOrDefault();
                    if (R is not null)
                    {
                        if (R.Linijki.Count == 0)
                        {
                            R.DSR_KwotaRachunku = 0M;
                        }
                        else
                        {
                            // The total is the sum of quantity times gross price over all lines,
                            // e.g. 2 × 12.50 + 1 × 5.00 = 30.00.
                            R.DSR_KwotaRachunku = R.Linijki.Sum(X => X.DSL_Ilosc * X.DSL_CenaSprzedazyBrutto);
                        }
                        if (TextViewDlaWartosci is not null)
                        {
                            TextViewDlaWartosci.Text = Wyswietlanie.KwotaWPostaciString(R.DSR_KwotaRachunku);
                        }
                    }
                    
                }
            }
            catch (Exception ex)
            {
                // Any error in the lookup or the sum is logged, and the field keeps its previous
                // text.
                ObslugaLiteDB.Singleton.Zapisz_LOG(new LOG("Błąd przeliczenia wartości rachunku", DateTime.Now, EnumTypLog.Exception), ex);
            }
        }

        /// <summary>
        /// Order matters here: views must be found before the frame width, pin and styling steps
        /// use them, and TextViewDlaWartosci is cleared before EdytujLinijke so only a field
        /// configured for the order value sets it.
        /// </summary>
        public ViewHolderRachunekGlowny(View p_View) : base(p_View)
        {
            Widok = p_View;
            ZnajdzObiekty(p_View); // zmienia się tu p_constraintZawartoscRachunku
            // Card width scales with the configured bill size, e.g. a size of 6 gives 300 pixels.
            FrameRachunek.LayoutParameters.Width = 50 * Biezace.WielkoscRachunku;
            p_RecyclerView.VerticalScrollbarPosition = Android.Views.ScrollbarPosition.Left;
            Pineska();
            ZnajdzTextView(p_View);
            TextViewDlaWartosci = null;
            // The configuration list must hold at least twelve entries; indexes 0 to 11 map in
            // order onto TextView1 to TextViewC.
            List<KonfiguracjaRachunku> KR = Biezace.ListaKonfiguracjiRachunku;
            EdytujLinijke(KR[0], TextView1);
            EdytujLinijke(KR[1], TextView2);
            EdytujLinijke(KR[2], TextView3);
            EdytujLinijke(KR[3], TextView4);

            EdytujLinijke(KR[4], TextView5);
            EdytujLinijke(KR[5], TextView6);
            EdytujLinijke(KR[6], TextView7);
            EdytujLinijke(KR[7], TextView8);

            EdytujLinijke(KR[8], TextView9);
            EdytujLinijke(KR[9], TextViewA);
            EdytujLinijke(KR[10], TextViewB);
            EdytujLinijke(KR[11], TextViewC);
            PodepnijZdarzeniaRecyclerRachunek(Biezace.EkranGlowny);
            // Hides rows whose four configured positions are all Brak and hands the others to the
            // per-row layout methods.
            UlozeniePolRachunku(Biezace.ListaKonfiguracjiRachunku);
            RecyclerLinijki(p_View);

        }

        private void RecyclerLinijki(View p_View)
        {
            // A grid with a span count of 1 lays the bill's lines out as a single column.
            GridLayoutManager glm = new GridLayoutManager(p_View.Context, 1);
            p_RecyclerView.SetLayoutManager(glm);
            ObiektAdapteraLinijki = new AdapterLinijki(p_View.Context);
            p_RecyclerView.SetAdapter(ObiektAdapteraLinijki);
            p_RecyclerView.AddOnScrollListener(new CustomScrollListener());
        }

        private void ZnajdzTextView(View p_View)
        {
            TextView1 = p_View.FindViewById<AppCompatTextView>(Resource.Id.ZC_TextView1);
            TextView2 = p_View.FindViewById<AppCompatTextView>(Resource.Id.ZC_TextView2);
            TextView3 = p_View.FindViewById<AppCompatTextView>(Resource.Id.ZC_TextView3);
            TextView4 = p_View.FindViewById<AppCompatTextView>(Resource.Id.ZC_TextView4);

            TextView5 = p_View.FindViewById<AppCompatTextView>(Resource.Id.ZC_TextView5);
            TextView6 = p_View.FindViewById<AppCompatTextView>(Resource.Id.ZC_TextView6);
            TextView7 = p_View.FindViewById<AppCompatTextView>(Resource.Id.ZC_TextView7);
            TextView8 = p_View.FindViewById<AppCompatTextView>(Resource.Id.ZC_TextView8);

            TextView9 = p_View.FindViewById<AppCompatTextView>(Resource.Id.ZC_TextView9);
            TextViewA = p_View.FindViewById<AppCompatTextView>(Resource.Id.ZC_TextViewA);
            TextViewB = p_View.FindViewById<AppCompatTextView>(Resource.Id.ZC_TextViewB);
            TextViewC = p_View.FindViewById<AppCompatTextView>(Resource.Id.ZC_TextViewC);

            // The top line that marks closed bills, shown or hidden by UstawZamkniete.
            topLine = p_View.FindViewById<View>(Resource.Id.view);

        }

        private void Pineska()
        {
            // In Biezace.CzyWykonane mode, or when pins are switched off, the icon bar is hidden
            // and the pin gets no tint or click handler.
            if (Biezace.CzyWykonane || !Biezace.CzyPokazywacPinezke)
            {
                LinearLayoutIkony.Visibility = ViewStates.Gone;
                return;
            }
            else
            {
                LinearLayoutIkony.Visibility = ViewStates.Visible;
            }
            // The pin is tinted white in the high-contrast theme and black otherwise.
            if (Biezace.AktualnyMotyw == EnumMotywyAplikacji.HighContrast)
                ObiektIkonyPrzypinania.SetColorFilter(Color.White);
            else
                ObiektIkonyPrzypinania.SetColorFilter(Color.Black);
            // Subscribed once per view holder, when it is constructed, not on each bind.
            ObiektIkonyPrzypinania.Click += Biezace.EkranGlowny.ObiektIkonyPrzypinania_Click;
        }

        public void UstawKolorTla(Android.Graphics.Color KolorZaleznyOdRO, Android.Graphics.Color KolorPrzydzielony)
        {
            // Null fields are skipped when painting, so a view missing from the layout does not
            // stop the rest from being coloured.
            List<AppCompatTextView> Lista = new List<AppCompatTextView>();
            Lista.Add(TextView1);
            Lista.Add(TextView2);
            Lista.Add(TextView3);
            Lista.Add(TextView4);
            Lista.Add(TextView5);
            Lista.Add(TextView6);
            Lista.Add(TextView7);
            Lista.Add(TextView8);
            Lista.Add(TextView9);
            Lista.Add(TextViewA);
            Lista.Add(TextViewB);
            Lista.Add(TextViewC);
            FrameRachunek.SetBackgroundColor(KolorZaleznyOdRO);
            this.p_ConstraintLayout.SetBackgroundColor(KolorZaleznyOdRO);
            this.p_ConstraintZawartoscRachunku.SetBackgroundColor(KolorPrzydzielony);
            foreach (AppCompatTextView ACTV in Lista)
            {
                if (ACTV is not null)
                    ACTV.SetBackgroundColor(KolorPrzydzielony);
            }
        }

        private void ZnajdzObiekty(View p_View)
        {
            LinearLayout = p_View.FindViewById<LinearLayoutCompat>(Resource.Id.linLayout1);
            LinearLayout2 = p_View.FindViewById<LinearLayoutCompat>(Resource.Id.linLayout2);
            LinearLayout3 = p_View.FindViewById<LinearLayoutCompat>(Resource.Id.linLayout3);
            LinearLayoutIkony = p_View.FindViewById<LinearLayoutCompat>(Resource.Id.IkoPrzypinania);
            p_RecyclerView = p_View.FindViewById<RecyclerView>(Resource.Id.RecyclerLinijki);
            p_ConstraintLayout = p_View.FindViewById<ConstraintLayout>(Resource.Id.constraintLayoutGlowne);
            p_ConstraintZawartoscRachunku = p_View.FindViewById<ConstraintLayout>(Resource.Id.constraintZawartoscRachunku);
            FrameRachunek = p_View.FindViewById<FrameLayout>(Resource.Id.FrameLayoutRachunek);
            ObiektIkonyPrzypinania = p_View.FindViewById<AndroidX.AppCompat.Widget.AppCompatImageView>(Resource.Id.ImageViewPinezka);
        }

        private void Rachunek_Click(object sender, EventArgs e)
        {
            // In Biezace.CzyWykonane mode clicks do nothing; PodepnijZdarzeniaRecyclerRachunek
            // does not attach this handler then either.
            if (Biezace.CzyWykonane)
            {
                return;
            }
            Biezace.ZmienCzasOstatnieKlikniecie();
            // The sender tells which view was clicked, the content area or the icon bar, both
            // tagged with the bill id in WpiszDane.
            if (sender is ConstraintLayout CL)
            {
                // A Tag that does not parse as a long is ignored, with no action taken.
                if (long.TryParse(CL.Tag.ToString(), out long KliknietyDSRID))
                {
                    Biezace.ObsluzLinijkiKliknietegoRachunku(KliknietyDSRID);
                }
                else
                {
                    //nie udało się wczytać DSRID z wciśniętego rachunku
                }
                return;
            }

            if (sender is LinearLayoutCompat LL)
            {
                if (long.TryParse(LL.Tag.ToString(), out long KliknietyDSRID))
                {
                    Biezace.ObsluzLinijkiKliknietegoRachunku(KliknietyDSRID);
                }
                else
                {
                    //nie udało się wczytać DSRID z wciśniętego rachunku
                }
                return;
            }
        }

        private void PodepnijZdarzeniaRecyclerRachunek(Fragmenty.FragmentEkranGlowny fEkranGlowny)
        {
            if (Biezace.CzyWykonane) return;
            // Removing before adding keeps exactly one subscription even if this method runs more
            // than once on the same views.
            p_ConstraintZawartoscRachunku.Click -= Rachunek_Click;
            p_ConstraintZawartoscRachunku.Click += Rachunek_Click;
            LinearLayoutIkony.Click -= Rachunek_Click;
            LinearLayoutIkony.Click += Rachunek_Click;
        }

        private void EdytujLinijke(KonfiguracjaRachunku KR, AppCompatTextView PoleDoWyswietlania)
        {
            PoleDoWyswietlania.SetTextColor(Pomocnicze.Pomocnicza.KolorFontuRachunku);
            // A Brak position hides the field and clears its Tag, so TekstTextView skips it on
            // every bind.
            if (KR.DefinicjaRachunku == EnumPozycjeRachunku.Brak)
            {
                PoleDoWyswietlania.Visibility = ViewStates.Gone;
                PoleDoWyswietlania.Tag = null;
                return;
            }
            else
            {
                if (KR.DefinicjaRachunku == EnumPozycjeRachunku.WartoscZamowienia)
                {
                    // Only the field configured for the order value is remembered; if several are,
                    // the last one processed in index order wins.
                    TextViewDlaWartosci = PoleDoWyswietlania;
                }
                // The enum value is stored as a byte string, which TekstTextView parses back.
                PoleDoWyswietlania.Tag = ((Byte)KR.DefinicjaRachunku).ToString();
                PoleDoWyswietlania.Visibility = ViewStates.Visible;
            }
            // Both flags give BoldItalic, one of them gives Italic or Bold, and neither gives
            // Normal.
            TypefaceStyle styl =
                (KR.CzyKursywa && KR.CzyPogrubienie) ? TypefaceStyle.BoldItalic :
                KR.CzyKursywa ? TypefaceStyle.Italic :
                KR.CzyPogrubienie ? TypefaceStyle.Bold : TypefaceStyle.Normal;
            PoleDoWyswietlania.SetTypeface(Pomocnicze.Pomocnicza.typeFace, styl);
            // Underlining replaces the field's paint flags with the shared base flags plus
            // underline; without it, the current flags stay.
            if (KR.CzyPodkreslenie)
                PoleDoWyswietlania.PaintFlags = (Pomocnicze.Pomocnicza.PaintFlagsToChangingText) | PaintFlags.UnderlineText;
            // Sizes from 8 to 32 sp inclusive are used as configured; anything else, e.g. 40 or 0,
            // falls back to Biezace.WielkoscCzcionki.
            if (KR.WielkoscCzcionki >= 8 && KR.WielkoscCzcionki <= 32)
            {
                PoleDoWyswietlania.SetTextSize(Android.Util.ComplexUnitType.Sp, KR.WielkoscCzcionki);
            }
            else
            {
                PoleDoWyswietlania.SetTextSize(Android.Util.ComplexUnitType.Sp, Biezace.WielkoscCzcionki);
            }
        }

        /// <summary>
        /// Works from the configuration rather than from texts, so it sets the initial row layout;
        /// UsunPusteLinieTekstu later adjusts row visibility for each bill.
        /// </summary>
        private void UlozeniePolRachunku(List<KonfiguracjaRachunku> KonfiguracjeRachunkow)
        {
            //wiersz 1 rachunku
            if (KonfiguracjeRachunkow[0].DefinicjaRachunku == EnumPozycjeRachunku.Brak &&
                KonfiguracjeRachunkow[1].DefinicjaRachunku == EnumPozycjeRachunku.Brak &&
                KonfiguracjeRachunkow[2].DefinicjaRachunku == EnumPozycjeRachunku.Brak &&
                KonfiguracjeRachunkow[3].DefinicjaRachunku == EnumPozycjeRachunku.Brak)
            {
                LinearLayout.Visibility = ViewStates.Gone;
            }
            else
            {
                UlozeniePolRachunkuLinijkaZZawartoscia1(KonfiguracjeRachunkow, EnumPozycjeRachunku.Brak);
            }
             //wiersz 2 rachunku
            if (KonfiguracjeRachunkow[4].DefinicjaRachunku == EnumPozycjeRachunku.Brak &&
            KonfiguracjeRachunkow[5].DefinicjaRachunku == EnumPozycjeRachunku.Brak &&
            KonfiguracjeRachunkow[6].DefinicjaRachunku == EnumPozycjeRachunku.Brak &&
            KonfiguracjeRachunkow[7].DefinicjaRachunku == EnumPozycjeRachunku.Brak)
            {
                LinearLayout2.Visibility = ViewStates.Gone;
            }
            else
            {
                UlozeniePolRachunkuLinijkaZZawartoscia2(KonfiguracjeRachunkow, EnumPozycjeRachunku.Brak);
            }
             //wiersz 3 rachunku
            if (KonfiguracjeRachunkow[8].DefinicjaRachunku == EnumPozycjeRachunku.Brak &&
            KonfiguracjeRachunkow[9].DefinicjaRachunku == EnumPozycjeRachunku.Brak &&
            KonfiguracjeRachunkow[10].DefinicjaRachunku == EnumPozycjeRachunku.Brak &&
            KonfiguracjeRachunkow[11].DefinicjaRachunku == EnumPozycjeRachunku.Brak)
            {
                LinearLayout3.Visibility = ViewStates.Gone;
            }
            else
            {
                UlozeniePolRachunkuLinijkaZZawartoscia3(KonfiguracjeRachunkow, EnumPozycjeRachunku.Brak);
            }

        }
    }
}
