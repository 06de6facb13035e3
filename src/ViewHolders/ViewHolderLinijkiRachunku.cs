/*
 * Builds and drives one bill line row. The constructor looks up its views, formats twelve
 * configurable text fields and an ingredients field from the global configuration in Biezace,
 * hides empty rows of fields and wires the click handlers. Tapping the row toggles the selection
 * of its own line. When Biezace.CzyZaznaczacCalaKolejnosc is set, tapping the order field or the
 * line-type field toggles the lines of the same bill that share its serving order or its
 * DSL_DLSID; it reaches those lines' holders through Biezace.PodajViewHolderLinijkiRachunku. Each
 * toggle flips Linijka.CzyZaznaczony and restyles the row through PomocStylu, and every handler
 * returns at once while Biezace.CzyWykonane is set.
 */
using Android.App;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;
using KDS_Android.Pomocnicze;
using System;
using System.Linq;

namespace KDS_Android.ViewHolders
{
    public partial class ViewHolderLinijkiRachunku : RecyclerView.ViewHolder
    {
        /// <summary>
        /// These are the thin lines above and below the row; UstawKolorTla paints both with the
        /// same color.
        /// </summary>
        public View topLine;
        public View bottomLine;
        /// <summary>
        /// This is the bill line shown in this row. The click handlers read its bill id, DSL_DLSID
        /// and selection flag from here, so it must be assigned before the row can be tapped.
        /// </summary>
        public Linijka DaneLinijki;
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
        public AppCompatTextView TextSkladniki { get; private set; }

        public LinearLayoutCompat LinearLayout1 { get; private set; }
        public LinearLayoutCompat LinearLayout2 { get; private set; }
        public LinearLayoutCompat LinearLayout3 { get; private set; }

        public ConstraintLayout ConstraintPodgladLinijki { get; private set; }
        public FrameLayout FrameDoRamki { get; private set; }

        /// <summary>
        /// This colors only the top and bottom lines and leaves the rest of the row's background as
        /// it is.
        /// </summary>
        public void UstawKolorTla(Color KolorPrzydzielony)
        {
            this.topLine.SetBackgroundColor(KolorPrzydzielony);
            this.bottomLine.SetBackgroundColor(KolorPrzydzielony);
        }
        public ConstraintLayout ConstraintStylu { get; private set; }
        public AppCompatTextView TextViewKolejnosc { get; private set; }
        public AppCompatTextView TextView_TypLinijki { get; private set; }

        /// <summary>
        /// This value is passed to PomocStylu, together with the line id, every time the selection
        /// is restyled. It starts at 2 unless a caller sets it.
        /// </summary>
        public int NumerStylu{ get; set; } = 2;

        PomocStylu ObiektPomocyStylu = new PomocStylu();

        public ViewHolderLinijkiRachunku(View p_View) : base(p_View)
        {
            this.ConstraintPodgladLinijki = p_View.FindViewById<ConstraintLayout>(Resource.Id.ConstraintPodgladLinijki);

            this.FrameDoRamki = p_View.FindViewById<FrameLayout>(Resource.Id.FrameDoRamki);
            this.ConstraintStylu = p_View.FindViewById<ConstraintLayout>(Resource.Id.ConstraintStylu);
            this.TextViewKolejnosc = p_View.FindViewById<AppCompatTextView>(Resource.Id.TextViewKolejnosc);

            this.LinearLayout1 = p_View.FindViewById<LinearLayoutCompat>(Resource.Id.LinearLayout1);
            this.LinearLayout2 = p_View.FindViewById<LinearLayoutCompat>(Resource.Id.LinearLayout2);
            this.LinearLayout3 = p_View.FindViewById<LinearLayoutCompat>(Resource.Id.LinearLayout3);

            this.TextView1 = p_View.FindViewById<AppCompatTextView>(Resource.Id.TextView1);
            this.TextView2 = p_View.FindViewById<AppCompatTextView>(Resource.Id.TextView2);
            this.TextView3 = p_View.FindViewById<AppCompatTextView>(Resource.Id.TextView3);
            this.TextView4 = p_View.FindViewById<AppCompatTextView>(Resource.Id.TextView4);
            this.TextView5 = p_View.FindViewById<AppCompatTextView>(Resource.Id.TextView5);
            this.TextView6 = p_View.FindViewById<AppCompatTextView>(Resource.Id.TextView6);
            this.TextView7 = p_View.FindViewById<AppCompatTextView>(Resource.Id.TextView7);
            this.TextView8 = p_View.FindViewById<AppCompatTextView>(Resource.Id.TextView8);
            this.TextView9 = p_View.FindViewById<AppCompatTextView>(Resource.Id.TextView9);
            this.TextViewA = p_View.FindViewById<AppCompatTextView>(Resource.Id.TextViewA);
            this.TextViewB = p_View.FindViewById<AppCompatTextView>(Resource.Id.TextViewB);
            this.TextViewC = p_View.FindViewById<AppCompatTextView>(Resource.Id.TextViewC);
            this.TextSkladniki = p_View.FindViewById<AppCompatTextView>(Resource.Id.TextSkladniki);
            this.TextView_TypLinijki = p_View.FindViewById<AppCompatTextView>(Resource.Id.TextView_TypLinijki);

 
            // Only the high-contrast theme retints the line-type field; other themes keep the tint
            // from the layout.
            if (Biezace.AktualnyMotyw == EnumMotywyAplikacji.HighContrast)
            {
                TextView_TypLinijki.BackgroundTintList = Pomocnicza.KolorIkonekMenuDolnego;
            }

            this.topLine = p_View.FindViewById<View>(Resource.Id.topLine);
            this.bottomLine = p_View.FindViewById<View>(Resource.Id.bottomLine);

            // Slot i of the configuration list drives field i in layout order, so slots 0 to 11
            // map to TextView1 through TextViewC. The list therefore needs at least twelve
            // entries, or the indexing throws.
            EdytujLinijke(Biezace.ListaKonfiguracjaLinijkiRachunku[0], TextView1);
            EdytujLinijke(Biezace.ListaKonfiguracjaLinijkiRachunku[1], TextView2);
            EdytujLinijke(Biezace.ListaKonfiguracjaLinijkiRachunku[2], TextView3);
            EdytujLinijke(Biezace.ListaKonfiguracjaLinijkiRachunku[3], TextView4);
            EdytujLinijke(Biezace.ListaKonfiguracjaLinijkiRachunku[4], TextView5);
            EdytujLinijke(Biezace.ListaKonfiguracjaLinijkiRachunku[5], TextView6);
            EdytujLinijke(Biezace.ListaKonfiguracjaLinijkiRachunku[6], TextView7);
            EdytujLinijke(Biezace.ListaKonfiguracjaLinijkiRachunku[7], TextView8);
            EdytujLinijke(Biezace.ListaKonfiguracjaLinijkiRachunku[8], TextView9);
            EdytujLinijke(Biezace.ListaKonfiguracjaLinijkiRachunku[9], TextViewA);
            EdytujLinijke(Biezace.ListaKonfiguracjaLinijkiRachunku[10], TextViewB);
            EdytujLinijke(Biezace.ListaKonfiguracjaLinijkiRachunku[11], TextViewC);

            EdytujLinijkeSkladnikow();

            // This runs after the fields are formatted, because it only decides which of the three
            // rows of fields stay visible.
            UlozeniePolLinijki(Biezace.ListaKonfiguracjaLinijkiRachunku);

            if (Biezace.CzyZaznaczacCalaKolejnosc)
            {
                // This doubles the order field's layout height, under the same flag that makes the
                // field clickable below.
                this.TextViewKolejnosc.LayoutParameters.Height = this.TextViewKolejnosc.LayoutParameters.Height * 2;
            }

            // Removing the handler before adding it keeps exactly one Linijka_Click subscription
            // on the style container.
            this.ConstraintStylu.Click -= Linijka_Click;
            this.ConstraintStylu.Click += Linijka_Click;

            if (Biezace.CzyZaznaczacCalaKolejnosc)
            {
                this.TextViewKolejnosc.Click += Kolejnosc_Click;
                // The handlers find the holder through the sender's Tag, so the tag has to point
                // back at this holder.
                this.TextViewKolejnosc.Tag = this;
                 
                this.TextView_TypLinijki.Click += TextView_TypLinijki_Click;
                this.TextView_TypLinijki.Tag = this;
            }
            else
            {
                // With whole-order selection off, both fields drop these handlers, so tapping them
                // no longer runs them.
                this.TextViewKolejnosc.Click -= Kolejnosc_Click;
                this.TextView_TypLinijki.Click -= TextView_TypLinijki_Click;
            }
         
        }
        /// <summary>
        /// Toggles every line of this line's bill that has the same DSL_DLSID. It finds the bill by
        /// DSL_DSRID, collects the matching line ids, and toggles each one whose holder Biezace
        /// returns, including this line. For example, if three lines share the value and one is
        /// already selected, one tap deselects that line and selects the other two.
        /// </summary>
        private void TextView_TypLinijki_Click(object sender, EventArgs e)
        {
            if (Biezace.CzyWykonane)
            {
                return;
            }

            // Senders that are not text views are ignored; the pattern variable is needed below to
            // read the tag.
            if (sender is AppCompatTextView PoleTypuLinijki==false)
            {
                return;
            }

            ViewHolderLinijkiRachunku viewHolderLinijkiRachunku = PoleTypuLinijki.Tag as ViewHolderLinijkiRachunku;

            if (viewHolderLinijkiRachunku == null)
            {
                return;
            }

            foreach (long item in Biezace.Rachunki.FirstOrDefault(X => X.DSR_ID == viewHolderLinijkiRachunku.DaneLinijki.DSL_DSRID).Linijki.Where(X => X.DSL_DLSID == viewHolderLinijkiRachunku.DaneLinijki.DSL_DLSID)
                .Select(X => X.DSL_ID).ToList())
            {
                // Lines for which no holder is returned are skipped, so only lines that have a
                // holder change state.
                viewHolderLinijkiRachunku = Biezace.PodajViewHolderLinijkiRachunku(item, out Linijka Lin);

                if (viewHolderLinijkiRachunku != null)
                {
                    viewHolderLinijkiRachunku.UstawZaznaczenie();
                }
            }
        }

        /// <summary>
        /// Toggles every line of the same bill whose serving order, converted to text, equals the
        /// text shown in the tapped field. For example, the text "2" matches lines with
        /// DSL_KolejnoscPodawania equal to 2. The handler ends early if the field is empty or the
        /// bill is not found.
        /// </summary>
        public void Kolejnosc_Click(object sender, EventArgs e)
        {
            if (Biezace.CzyWykonane)
            {
                return;
            }

            if (sender is AppCompatTextView PoleKolejnosci == false)
            {
                return;
            }
            

            if (string.IsNullOrEmpty(PoleKolejnosci.Text))
            {
                return;
            }
            ViewHolderLinijkiRachunku viewHolderLinijkiRachunku = PoleKolejnosci.Tag as ViewHolderLinijkiRachunku;

            if (viewHolderLinijkiRachunku == null)
            {
                return;
            }

            Rachunek Rach = Biezace.Rachunki.FirstOrDefault(X => X.DSR_ID == viewHolderLinijkiRachunku.DaneLinijki.DSL_DSRID);
            if(Rach == null)
            {
                return;
            }

            var LinijkiTejKolejnosci = Rach.Linijki.Where(X => X.DSL_KolejnoscPodawania.ToString() == PoleKolejnosci.Text);
            if(LinijkiTejKolejnosci == null)
            {
                return;
            }

            if (LinijkiTejKolejnosci.Count() == 0)
            {
                return;
            }

            // The ids are copied into a list first, so the query is evaluated before the toggling
            // loop runs.
            var ListaIDLinijkiDoZrobienia = LinijkiTejKolejnosci.Select(X => X.DSL_ID).ToList();

            try
            {

                foreach (long item in ListaIDLinijkiDoZrobienia)
                {
                    viewHolderLinijkiRachunku = Biezace.PodajViewHolderLinijkiRachunku(item, out Linijka Lin);

                    if (viewHolderLinijkiRachunku != null)
                    {
                        viewHolderLinijkiRachunku.UstawZaznaczenie();
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception during toggling is logged with its message, and the loop stops at
                // that point, so lines after the failing one keep their state.
                ObslugaLiteDB.Singleton.Zapisz_LOG(new LOG("Błąd zaznaczania linijek kolejności", DateTime.Now, EnumTypLog.Exception), ex);
            }
        }

        /// <summary>
        /// Flips the selection flag first and then restyles the row, passing the line id and
        /// NumerStylu. The high-contrast theme uses the HK styling variant. The last-click time in
        /// Biezace is refreshed on every toggle.
        /// </summary>
        public void UstawZaznaczenie()
        {
            this.DaneLinijki.CzyZaznaczony = !this.DaneLinijki.CzyZaznaczony;
            if(Biezace.AktualnyMotyw == EnumMotywyAplikacji.HighContrast)
            {
                ObiektPomocyStylu.NadajStylLinijceHK(this.ConstraintStylu, this.DaneLinijki.DSL_ID, this.NumerStylu);
            }
            else
            {
                ObiektPomocyStylu.NadajStylLinijce(this.ConstraintStylu, this.DaneLinijki.DSL_ID, this.NumerStylu);
            }
            
            Biezace.ZmienCzasOstatnieKlikniecie();
        }

        /// <summary>
        /// Handles taps on the style container and toggles only this row, unless
        /// Biezace.CzyWykonane blocks all clicks.
        /// </summary>
        public void Linijka_Click(object sender, EventArgs e)
        {
            if (Biezace.CzyWykonane)
            {
                return;
            }

            UstawZaznaczenie();
        }

        /// <summary>
        /// Formats one configurable field, setting its color first. For an unused slot (Brak), it
        /// hides the field, clears its tag and returns before any size is set. Otherwise the tag
        /// holds the slot definition's numeric value as a string, and italic and bold combine into
        /// one style: both together give BoldItalic, and neither gives Normal.
        /// </summary>
        private void EdytujLinijke(KonfiguracjaLinijkiRachunku KRL, AppCompatTextView button)
        {
            button.SetTextColor(Pomocnicza.KolorFontuListyRachunku);

            if (KRL.DefinicjaLinijki == EnumPozycjeLinijekRachunku.Brak)
            {
                button.Visibility = ViewStates.Gone;
                button.Tag = null;
                return;
            }
            else
            {
                button.Tag = ((byte)KRL.DefinicjaLinijki).ToString();
                button.Visibility = ViewStates.Visible;

                TypefaceStyle styl = TypefaceStyle.Normal;
                if (KRL.CzyKursywa && KRL.CzyPogrubienie)
                {
                    styl = TypefaceStyle.BoldItalic;
                }
                else if (KRL.CzyKursywa)
                {
                    styl = TypefaceStyle.Italic;
                }
                else if (KRL.CzyPogrubienie)
                {
                    styl = TypefaceStyle.Bold;
                }

                button.SetTypeface(Pomocnicza.typeFace, styl);

                if (KRL.CzyPodkreslenie)
                {
                    // Underlining is OR-ed into the paint flags, so the flags already set are
                    // kept.
                    button.PaintFlags |= PaintFlags.UnderlineText;
                }
            }
            button.SetTextSize(ComplexUnitType.Dip, KRL.WielkoscCzcionki);
        }

        /// <summary>
        /// Formats the ingredients field from the global ingredient settings instead of a slot. The
        /// field is always visible and left-aligned, and it is tagged with the integer 250, unlike
        /// the string tags of the slot fields.
        /// </summary>
        private void EdytujLinijkeSkladnikow()
        {
            TextSkladniki.SetTextColor(Pomocnicza.KolorFontuListyRachunku);
            TextSkladniki.Tag = 250;
            TextSkladniki.Visibility = ViewStates.Visible;

            TextSkladniki.Gravity = Android.Views.GravityFlags.Left;

            TypefaceStyle stylSkldaniki = TypefaceStyle.Normal;
            if (Biezace.CzyKursywaSkladnikow && Biezace.CzyPogrubioneSkladniki)
            {
                stylSkldaniki = TypefaceStyle.BoldItalic;
            }
            else if (Biezace.CzyKursywaSkladnikow)
            {
                stylSkldaniki = TypefaceStyle.Italic;
            }
            else if (Biezace.CzyPogrubioneSkladniki)
            {
                stylSkldaniki = TypefaceStyle.Bold;
            }
            TextSkladniki.SetTypeface(Pomocnicza.typeFace, stylSkldaniki);
            TextSkladniki.SetTextSize(ComplexUnitType.Dip, Biezace.WielkoscCzcionkiSkladnikow);
        }

        /// <summary>
        /// Treats the twelve slots as three rows of four: slots 0 to 3 go to LinearLayout1, 4 to 7
        /// to LinearLayout2, and 8 to 11 to LinearLayout3. A row whose four slots are all Brak is
        /// hidden, and any other row is passed to its own arranging method. For example, if only
        /// slot 5 is set, rows 1 and 3 are hidden and only row 2 is arranged.
        /// </summary>
        private void UlozeniePolLinijki(System.Collections.Generic.List<KonfiguracjaLinijkiRachunku> KR)
        {
            EnumPozycjeLinijekRachunku enumNul = EnumPozycjeLinijekRachunku.Brak;

            if (KR[0].DefinicjaLinijki == enumNul && KR[1].DefinicjaLinijki == enumNul && KR[2].DefinicjaLinijki == enumNul && KR[3].DefinicjaLinijki == enumNul)
            {
                this.LinearLayout1.Visibility = ViewStates.Gone;
            }
            else
            {
                UlozeniePolRachunkuLinijkaZZawartoscia1(KR, enumNul);
            }

            if (KR[4].DefinicjaLinijki == enumNul && KR[5].DefinicjaLinijki == enumNul && KR[6].DefinicjaLinijki == enumNul && KR[7].DefinicjaLinijki == enumNul)
            {
                this.LinearLayout2.Visibility = ViewStates.Gone;
            }
            else
            {
                UlozeniePolRachunkuLinijkaZZawartoscia2(KR, enumNul);
            }

            if (KR[8].DefinicjaLinijki == enumNul && KR[9].DefinicjaLinijki == enumNul && KR[10].DefinicjaLinijki == enumNul && KR[11].DefinicjaLinijki == enumNul)
            {
                this.LinearLayout3.Visibility = ViewStates.Gone;
            }
            else
            {
                UlozeniePolRachunkuLinijkaZZawartoscia3(KR, enumNul);
            }
        }
    }
}
