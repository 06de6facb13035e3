/*
 * Shows the lines of one bill in a RecyclerView and applies weight and status changes to them.
 * Each change is made on a list of cloned lines, which PodmienDane then swaps in and follows with
 * a full refresh. When the status change leaves no lines, the whole bill is dropped from the
 * shared Biezace.Rachunki list. Binding a row picks the theme style, shows a type chip and a
 * serving-order number only where they differ from the row above, and hides text rows that came
 * out empty. It also highlights each line ID the first time it is bound, using a list kept in
 * Biezace and shared beyond this adapter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using AndroidX.AppCompat.Widget;
using KDS_Android.ViewHolders;
using KDS_Android.Pomocnicze;
using System.Threading.Tasks;
using Android.Graphics;
using AndroidX.Core.Content;
using Android.Content.Res;

namespace KDS_Android.Recyclers
{
    public class AdapterLinijki : RecyclerView.Adapter
    {

        /// <summary>
        /// Set once in the constructor. When false, type chips are never shown and ZaznaczKolejnosc
        /// groups rows by serving order alone.
        /// </summary>
        public bool CzyWiecejNiz2TypyLinijek = false;

        readonly LayoutInflater _inflater;
        /// <summary>
        /// PodmienDane empties and refills this same list instance, so any outside reference to it
        /// sees every swap.
        /// </summary>
        public List<Linijka> Linijki = new List<Linijka>();
        /// <summary>
        /// Overwritten by every OnBindViewHolder call with the bill ID of the row just bound.
        /// ZmienStatusWPozycjach uses it to find the bill, so it only holds a value after at least
        /// one row has been bound.
        /// </summary>
        public long DSRID { get; set; }

        /// <summary>
        /// Blanks every text field and detaches the line data and style number, so a reused holder
        /// starts empty. TekstTextView only writes fields that carry a Tag, so untagged fields stay
        /// blank.
        /// </summary>
        public override void OnViewRecycled(Java.Lang.Object holder)
        {
            base.OnViewRecycled(holder);
            var vh = holder as ViewHolderLinijkiRachunku;
            vh.TextView1.Text = string.Empty;
            vh.TextView2.Text = string.Empty;
            vh.TextView3.Text = string.Empty;
            vh.TextView4.Text = string.Empty;
            vh.TextView5.Text = string.Empty;
            vh.TextView6.Text = string.Empty;
            vh.TextView7.Text = string.Empty;
            vh.TextView8.Text = string.Empty;
            vh.TextView9.Text = string.Empty;
            vh.TextViewA.Text = string.Empty;
            vh.TextViewB.Text = string.Empty;
            vh.TextViewC.Text = string.Empty;
            vh.TextView_TypLinijki.Text = string.Empty;
            vh.TextViewKolejnosc.Text = string.Empty;
            vh.TextSkladniki.Text = string.Empty;
            vh.DaneLinijki = null;
            vh.NumerStylu = 0;
        }

        public AdapterLinijki(Context CX)
        {
            _inflater = LayoutInflater.From(CX);
            // True only when the current context allows three or more line types.
            CzyWiecejNiz2TypyLinijek = Biezace.MozliweTypyLinijek().Count() > 2;
        }

        /// <summary>
        /// Sets the quantity on every cloned line with the given DSL_ID and reports the Wartosc of
        /// the last match as read after the change. With no match, NowaWartosc stays 0, but the
        /// list is still swapped and refreshed. It returns true in every case.
        /// </summary>
        public bool ZmienWageWPozycji(long DSLID, decimal NowaWaga, out decimal NowaWartosc)
        {
            decimal WartoscPoZmianie = 0;
            var Kopia = KopiaLinijkek;
            NowaWartosc = 0;
            var ZnalezioneLinijki = Kopia.Where(y => y.DSL_ID == DSLID).ToList();
            ZnalezioneLinijki.ForEach(x => {
                x.DSL_Ilosc = NowaWaga;
                WartoscPoZmianie = x.Wartosc;
            });
            PodmienDane(Kopia);
            NowaWartosc = WartoscPoZmianie;
            return true;
        }

        /// <summary>
        /// Builds a new list from each line's Clone() result. Edits to the copy reach the displayed
        /// list only once PodmienDane swaps it in.
        /// </summary>
        private List<Linijka> KopiaLinijkek
        {
            get
            {
                var Kopia = new List<Linijka>();
                Kopia.AddRange(Linijki.Select(X => X.Clone()));
                return Kopia;
            }
        }

        /// <summary>
        /// Writes each changed status byte into the matching line's DSL_DLSID. It then drops lines
        /// whose type is out of range, re-sorts the rest and pushes the result both to the adapter
        /// and to the bill's entry in Biezace.Rachunki.
        /// </summary>
        public bool ZmienStatusWPozycjach(List<KeyValuePair<long, byte>> ListaZmienionychStatusow)
        {
            var Kopia = KopiaLinijkek;

            foreach (var LL in Kopia)
            {
                var Znaleziona = ListaZmienionychStatusow.FirstOrDefault(x => x.Key == LL.DSL_ID);
                // FirstOrDefault returns (0,0) when nothing matches, so both checks skip unmatched
                // lines. Because of the Key != 0 test, a line whose DSL_ID is 0 is never updated.
                // Example: changes [(5,3)] and a line with ID 7 gives (0,0), so it is skipped.
                if (!Znaleziona.Equals(default(KeyValuePair<long, byte>)) && Znaleziona.Key != 0)
                {
                    LL.DSL_DLSID = Znaleziona.Value;
                }
            }

            // The kept range is half-open: a type equal to MinimalnyTypLinijki stays, while one
            // equal to MaksymalnyTypLinijki is removed.
            Kopia.RemoveAll(X => X.DSL_DLSID < Biezace.MinimalnyTypLinijki || X.DSL_DLSID >= Biezace.MaksymalnyTypLinijki);
            // ZaznaczDLS and ZaznaczKolejnosc compare each row with the one before it, and both
            // rely on this ordering by serving order, then type.
            Kopia = Kopia.OrderBy(Y => Y.DSL_KolejnoscPodawania).ThenBy(Y => Y.DSL_DLSID).ToList();

            foreach (var l in Kopia)
            {
                // Stores each line's index in the sorted copy.
                l.Pozycja = Kopia.IndexOf(l);
            }

            PodmienDane(Kopia);

            //Do podzielnikaRachunku
            var R = Biezace.Rachunki.Where(X => X.DSR_ID == DSRID).FirstOrDefault();
            // If no bill has this ID, only the adapter's list changes.
            if (R != null)
            {
                // The bill now holds the same line objects as the adapter's list, so later edits
                // to one show in the other.
                R.Linijki.Clear();
                if (Kopia.Count > 0)
                {
                    R.Linijki.AddRange(Kopia);
                }
                else
                {
                    //Zabezpieczenie - nie Ma prostej operacji która by mogła usunąć wszystkie linijki
                    //Jednak ustawienie któregoś typu linijki jako usunięty musi/może wywołać usunięcie całego rachunku
                    Biezace.Rachunki.Remove(R);
                    // Runs as a thread-pool task, so this method returns before the bill list
                    // adapter has been refreshed.
                    Task.Run(() => Biezace.EkranGlowny.ObiektAdapterRachunki.ZmienDane(Biezace.Rachunki, false, false));
                }
            }

            Kopia = null;

            return true;
        }

        /// <summary>
        /// ListaPrzyszla must be a separate list from Linijki: passing Linijki itself would clear
        /// it before the copy. The refresh rebinds every row.
        /// </summary>
        public void PodmienDane(List<Linijka> ListaPrzyszla)
        {
            Linijki.Clear();
            Linijki.AddRange(ListaPrzyszla);
            NotifyDataSetChanged();
        }

        public override int ItemCount
        {
            get
            {
                if (Linijki != null)
                {
                    return Linijki.Count;
                }
                return 0;
            }
        }

        /// <summary>
        /// Each position gets its own view type, so the RecyclerView only hands a recycled holder
        /// back to the same position.
        /// </summary>
        public override int GetItemViewType(int position) => position;


        /// <summary>
        /// IDs follow position, not the line's DSL_ID, so they change whenever the order changes.
        /// </summary>
        public override long GetItemId(int position) => position;

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = _inflater.Inflate(Resource.Layout.item_linijka_rachunku, parent, false);
            return new ViewHolderLinijkiRachunku(itemView);
        }

        /// <summary>
        /// Styling runs first, then the chip and order number, then the texts. UsunPusteLinieTekstu
        /// has to follow the TekstTextView calls because it reads the texts they set.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var view_holder = holder as ViewHolderLinijkiRachunku;
            var Obiekt = Linijki[position];

            if (Biezace.AktualnyMotyw == EnumMotywyAplikacji.HighContrast)
            {
                NadajStylLinijceHK(Obiekt, view_holder);
            }
            else
            {
                NadajStylLinijce(Obiekt, view_holder);
            }

            // DSRID ends up with the bill ID of whichever row was bound last.
            DSRID = Obiekt.DSL_DSRID;

            view_holder.DaneLinijki = Obiekt;
            ZaznaczDLS(view_holder, Obiekt, position);
            ZaznaczKolejnosc(view_holder, position);
            TekstTextView(view_holder.TextView1, Obiekt);
            TekstTextView(view_holder.TextView2, Obiekt);
            TekstTextView(view_holder.TextView3, Obiekt);
            TekstTextView(view_holder.TextView4, Obiekt);
            TekstTextView(view_holder.TextView5, Obiekt);
            TekstTextView(view_holder.TextView6, Obiekt);
            TekstTextView(view_holder.TextView7, Obiekt);
            TekstTextView(view_holder.TextView8, Obiekt);
            TekstTextView(view_holder.TextView9, Obiekt);
            TekstTextView(view_holder.TextViewA, Obiekt);
            TekstTextView(view_holder.TextViewB, Obiekt);
            TekstTextView(view_holder.TextViewC, Obiekt);

            UsunPusteLinieTekstu(view_holder);

            if (Obiekt.Skladniki.Count() > 0)
            {
                view_holder.TextSkladniki.Visibility = ViewStates.Visible;
                view_holder.TextSkladniki.Text = Obiekt.SkladnikiOpis;
            }
            else
            {
                view_holder.TextSkladniki.Visibility = ViewStates.Gone;
            }

            // The ID list in Biezace is shared and only grows here. A line is highlighted on its
            // first bind, and every later bind, including scrolling back to it, shows it white.
            if (!Biezace.ListaDSLIDRachunkow.Contains(Obiekt.DSL_ID))
            {
                view_holder.UstawKolorTla(Pomocnicza.KolorPodswietleniaLinijkiC);
                Biezace.ListaDSLIDRachunkow.Add(Obiekt.DSL_ID);
            }
            else
            {
                view_holder.UstawKolorTla(Color.White);
            }
        }

        /// <summary>
        /// Shows the chip on the first row and on any row whose type is higher than the row above.
        /// Example: types [2,2,3] get chips at rows 0 and 2. Because sorting puts serving order
        /// first, the type can fall at a new serving group, for example (order 1, type 3) followed
        /// by (order 2, type 2), and that row gets no chip.
        /// </summary>
        private void ZaznaczDLS(ViewHolderLinijkiRachunku p_ViewHolder, Linijka LL, int position)
        {
            if (!CzyWiecejNiz2TypyLinijek)
            {
                p_ViewHolder.TextView_TypLinijki.Visibility = ViewStates.Gone;
                return;
            }

            if (position == 0)
            {
                BindTypLinijki(p_ViewHolder, LL.DSL_DLSID);
                return;
            }

            if (Linijki[position].DSL_DLSID > Linijki[position - 1].DSL_DLSID)
            {
                BindTypLinijki(p_ViewHolder, LL.DSL_DLSID);
                return;
            }

            p_ViewHolder.TextView_TypLinijki.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// The twelve text fields form three rows of four. A row is hidden only when all four of
        /// its fields are empty.
        /// </summary>
        private void UsunPusteLinieTekstu(ViewHolderLinijkiRachunku p_ViewHolder)
        {
            if (string.IsNullOrEmpty(p_ViewHolder.TextView1.Text) && string.IsNullOrEmpty(p_ViewHolder.TextView2.Text) && string.IsNullOrEmpty(p_ViewHolder.TextView3.Text) && string.IsNullOrEmpty(p_ViewHolder.TextView4.Text))
            {
                p_ViewHolder.LinearLayout1.Visibility = ViewStates.Gone;
            }
            else
            {
                p_ViewHolder.LinearLayout1.Visibility = ViewStates.Visible;
            }
            if (string.IsNullOrEmpty(p_ViewHolder.TextView5.Text) && string.IsNullOrEmpty(p_ViewHolder.TextView6.Text) && string.IsNullOrEmpty(p_ViewHolder.TextView7.Text) && string.IsNullOrEmpty(p_ViewHolder.TextView8.Text))
            {
                p_ViewHolder.LinearLayout2.Visibility = ViewStates.Gone;
            }
            else
            {
                p_ViewHolder.LinearLayout2.Visibility = ViewStates.Visible;
            }
            if (string.IsNullOrEmpty(p_ViewHolder.TextView9.Text) && string.IsNullOrEmpty(p_ViewHolder.TextViewA.Text) && string.IsNullOrEmpty(p_ViewHolder.TextViewB.Text) && string.IsNullOrEmpty(p_ViewHolder.TextViewC.Text))
            {
                p_ViewHolder.LinearLayout3.Visibility = ViewStates.Gone;
            }
            else
            {
                p_ViewHolder.LinearLayout3.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Shows the number only on the first row of each run with the same serving order. When
        /// there are more than two types, a run also ends when the type changes. Example: orders
        /// [1,1,2] show at rows 0 and 2.
        /// </summary>
        private void ZaznaczKolejnosc(ViewHolderLinijkiRachunku p_ViewHolder, int ktoraLinijka)
        {
            p_ViewHolder.TextViewKolejnosc.Visibility = ViewStates.Gone;

            if (CzyWiecejNiz2TypyLinijek)
            {
                if (ktoraLinijka > 0 &&
                    Linijki[ktoraLinijka].DSL_KolejnoscPodawania == Linijki[ktoraLinijka - 1].DSL_KolejnoscPodawania &&
                    Linijki[ktoraLinijka].DSL_DLSID == Linijki[ktoraLinijka - 1].DSL_DLSID) return;
            }
            else
            {
                if (ktoraLinijka > 0 && Linijki[ktoraLinijka].DSL_KolejnoscPodawania == Linijki[ktoraLinijka - 1].DSL_KolejnoscPodawania) return;
            }

            // A serving order of 0 is never shown, even when it starts a run.
            if (Linijki[ktoraLinijka].DSL_KolejnoscPodawania == 0) return;

            p_ViewHolder.TextViewKolejnosc.Visibility = ViewStates.Visible;
            p_ViewHolder.TextViewKolejnosc.Text = (Linijki[ktoraLinijka]).DSL_KolejnoscPodawania.ToString();
            p_ViewHolder.DaneLinijki = Linijki[ktoraLinijka];
            p_ViewHolder.TextViewKolejnosc.SetBackgroundColor(Android.Graphics.Color.ParseColor("#FFFFFF"));
        }

        /// <summary>
        /// The Tag holds a byte that picks which line field to show. A view with no Tag is left
        /// untouched, including its paint flags.
        /// </summary>
        private void TekstTextView(AppCompatTextView ACTV, Linijka L)
        {
            if (ACTV.Tag == null)
            {
                return;
            }

            // If parsing the Tag or fetching the field throws, the text keeps its earlier value,
            // which is empty after recycling. The strike-through step below still runs.
            try
            {
                ACTV.Text = L.PobierzNazwePoTAGu((EnumPozycjeLinijekRachunku)byte.Parse((ACTV.Tag).ToString()));
            }
            catch (Exception)
            {
            }
            // Lines that have a cancellation date are drawn struck through, on top of the shared
            // paint flags.
            if (L.DSL_DataStorna.HasValue)
            {
                ACTV.PaintFlags = Pomocnicza.PaintFlagsToChangingText | PaintFlags.StrikeThruText;
            }
            else
            {
                ACTV.PaintFlags = Pomocnicza.PaintFlagsToChangingText;
            }
        }

        /// <summary>
        /// Turns the type ID into a translated label, an icon and a tint. An ID with no case leaves
        /// the label empty, but the chip stays visible with its background.
        /// </summary>
        private void BindTypLinijki(ViewHolderLinijkiRachunku p_ViewHolder, int DLS_ID)
        {
            p_ViewHolder.TextView_TypLinijki.Visibility = ViewStates.Visible;
            string Tekst = string.Empty;
            p_ViewHolder.TextView_TypLinijki.SetBackgroundResource(Resource.Drawable.rounded_elipse_text_view_1);
            switch ((EnumTypOperacji)DLS_ID)
            {
                case EnumTypOperacji.Wydruk:
                    Tekst = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Wydruk");
                    p_ViewHolder.TextView_TypLinijki.SetCompoundDrawablesWithIntrinsicBounds(Pomocnicza.MainActivity.GetDrawable(Resource.Drawable.ic_cheflogotrans), null, null, null);
                    p_ViewHolder.TextView_TypLinijki.CompoundDrawableTintList = ColorStateList.ValueOf(Color.Black);
                    break;
                case EnumTypOperacji.WProdukcji:
                    Tekst = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("W produkcji");
                    p_ViewHolder.TextView_TypLinijki.SetCompoundDrawablesWithIntrinsicBounds(Pomocnicza.MainActivity.GetDrawable(Resource.Drawable.ic_unknow), null, null, null);
                    p_ViewHolder.TextView_TypLinijki.CompoundDrawableTintList = ColorStateList.ValueOf(Color.Red);
                    break;
                case EnumTypOperacji.Wyprodukowany:
                    Tekst = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Wyprodukowane");
                    p_ViewHolder.TextView_TypLinijki.SetCompoundDrawablesWithIntrinsicBounds(Pomocnicza.MainActivity.GetDrawable(Resource.Drawable.ic_produced), null, null, null);
                    p_ViewHolder.TextView_TypLinijki.CompoundDrawableTintList = ColorStateList.ValueOf(Color.OrangeRed);
                    break;
                case EnumTypOperacji.DoOdbioru:
                    Tekst = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Do odbioru");
                    p_ViewHolder.TextView_TypLinijki.SetCompoundDrawablesWithIntrinsicBounds(Pomocnicza.MainActivity.GetDrawable(Resource.Drawable.ic_chefpic), null, null, null);
                    p_ViewHolder.TextView_TypLinijki.CompoundDrawableTintList = ColorStateList.ValueOf(Color.Blue);
                    break;
                case EnumTypOperacji.Wydany:
                    Tekst = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Wydane");
                    p_ViewHolder.TextView_TypLinijki.SetCompoundDrawablesWithIntrinsicBounds(Pomocnicza.MainActivity.GetDrawable(Resource.Drawable.ic_produced2), null, null, null);
                    p_ViewHolder.TextView_TypLinijki.CompoundDrawableTintList = ColorStateList.ValueOf(Color.DeepPink);
                    break;
                case EnumTypOperacji.Zatwierdzone:
                    Tekst = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Zatwierdzone do odbioru");
                    p_ViewHolder.TextView_TypLinijki.SetCompoundDrawablesWithIntrinsicBounds(Pomocnicza.MainActivity.GetDrawable(Resource.Drawable.ic_box_top), null, null, null);
                    p_ViewHolder.TextView_TypLinijki.CompoundDrawableTintList = ColorStateList.ValueOf(Color.DarkGreen);
                    break;
                case EnumTypOperacji.Usuniety:
                    Tekst = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Usunięte");
                    p_ViewHolder.TextView_TypLinijki.SetCompoundDrawablesWithIntrinsicBounds(Pomocnicza.MainActivity.GetDrawable(Resource.Drawable.ic_bin), null, null, null);
                    p_ViewHolder.TextView_TypLinijki.CompoundDrawableTintList = ColorStateList.ValueOf(Color.Yellow);
                    break;

                default:
                    break;
            }
            p_ViewHolder.TextView_TypLinijki.Text = Tekst;
        }

        /// <summary>
        /// In high contrast, selected and unselected rows use the same drawable and differ only in
        /// the tint and frame set by NadajResourceLinijceHK.
        /// </summary>
        private void NadajStylLinijceHK(Linijka Obiekt, ViewHolderLinijkiRachunku p_ViewHolder)
        {
            NadajResourceLinijceHK(Obiekt, p_ViewHolder, 2, Resource.Drawable.HighContrast2Bg, Resource.Drawable.HighContrast2Bg);
        }

        /// <summary>
        /// A selected line gets a tinted frame with 3 px of right padding, which shows as an edge
        /// on that side. Unselected lines reset the frame to transparent with no padding and clear
        /// the tint.
        /// </summary>
        private static void NadajResourceLinijceHK(Linijka Obiekt, ViewHolderLinijkiRachunku p_ViewHolder, int NumerStyluLinijki, int ResourceZaznaczony, int Resource)
        {
            p_ViewHolder.NumerStylu = NumerStyluLinijki;
            if (Biezace.CzyListaZaznaczonychZawieraDSLID(Obiekt.DSL_ID))
            {
                p_ViewHolder.FrameDoRamki.BackgroundTintList = Pomocnicza.KolorIkonySpinnera;
                p_ViewHolder.FrameDoRamki.SetPadding(0, 0, 3, 0);
                p_ViewHolder.FrameDoRamki.SetBackgroundResource(ResourceZaznaczony);
                p_ViewHolder.ConstraintStylu.SetBackgroundResource(ResourceZaznaczony);
                p_ViewHolder.ConstraintStylu.BackgroundTintList = Pomocnicza.KolorZaznaczonejLinijki;
            }
            else
            {
                p_ViewHolder.FrameDoRamki.BackgroundTintList = ColorStateList.ValueOf(Color.Transparent);
                p_ViewHolder.FrameDoRamki.SetPadding(0, 0, 0, 0);
                p_ViewHolder.FrameDoRamki.SetBackgroundResource(Resource);
                p_ViewHolder.ConstraintStylu.SetBackgroundResource(Resource);
                p_ViewHolder.ConstraintStylu.BackgroundTintList = null;
            }
        }

        /// <summary>
        /// The frame is reset to transparent with no padding here, because only the high-contrast
        /// path changes it for selection.
        /// </summary>
        private void NadajStylLinijce(Linijka Obiekt, ViewHolderLinijkiRachunku p_ViewHolder)
        {
            p_ViewHolder.FrameDoRamki.BackgroundTintList = ColorStateList.ValueOf(Color.Transparent);
            p_ViewHolder.FrameDoRamki.SetPadding(0, 0, 0, 0);

            NadajResourceLinijce(Obiekt, p_ViewHolder, 2, Resource.Drawable.srodekrachunkubezramki, Resource.Drawable.srodekrachunkubezramki_circ);
        }

        /// <summary>
        /// Selected lines get the plain drawable with the selection tint. All other lines get the
        /// rounded drawable tinted white.
        /// </summary>
        private void NadajResourceLinijce(Linijka Obiekt, ViewHolderLinijkiRachunku p_ViewHolder, int NumerStyluLinijki, int ResourceZaznaczony, int Resource)
        {
            p_ViewHolder.DaneLinijki = Obiekt;
            p_ViewHolder.NumerStylu = NumerStyluLinijki;
            
            if (Biezace.CzyListaZaznaczonychZawieraDSLID(Obiekt.DSL_ID))
            {
                p_ViewHolder.ConstraintStylu.SetBackgroundResource(ResourceZaznaczony);
                p_ViewHolder.ConstraintStylu.BackgroundTintList = Pomocnicza.KolorZaznaczonejLinijki;
            }
            else
            {
                p_ViewHolder.ConstraintStylu.SetBackgroundResource(Resource);
                p_ViewHolder.ConstraintStylu.BackgroundTintList = ColorStateList.ValueOf(Color.ParseColor("#FFFFFF"));
            }
        }
    }
}
