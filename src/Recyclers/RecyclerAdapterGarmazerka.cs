/*
 * Shows a list of Garmazerka records in a RecyclerView and keeps track of the one the user last
 * tapped. The constructor and ZmienDane decide the order of ListaObiektow. OnBindViewHolder fills
 * each row and stores the row's position as a string in the row layout's Tag. The click handler
 * reads that Tag back and writes the chosen record into PomocniczyButtonIlosc. The setter of
 * PomocniczyButtonIlosc then copies the name and quantity into the two views passed to the
 * constructor.
 */
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;
using KDS_Android.Fragmenty;
using KDS_Android.Pomocnicze;
using KDS_Android.ViewHolders;
using System;
using System.Collections.Generic;
using System.Linq;

namespace KDS_Android.Recyclers
{
    public class AdapterGarmazerka : RecyclerView.Adapter
    {
        #region Pola

        public List<Garmazerka> ListaObiektow = new List<Garmazerka>();
        /// <summary>
        /// Holds the last tapped record; the null name and zeros mean nothing is chosen yet.
        /// </summary>
        private GarmazerkaStruct p_PomocniczyButtonIlosc = new GarmazerkaStruct(null, 0, 0);

        public FragmentEkranGlowny ThisActivity;

        /// <summary>
        /// Either view may be null; the PomocniczyButtonIlosc setter then skips it.
        /// </summary>
        public AppCompatTextView TV_NazwaWybrany;
        public AppCompatEditText ET_IloscWybrany;

        #endregion Pola

        #region Public

        public AdapterGarmazerka(List<Garmazerka> ListaPrzyszla, FragmentEkranGlowny activity, AppCompatTextView tV_NazwaWybrany, AppCompatEditText eT_IloscWybrany)
        {
            // A null list is treated as empty, so ListaObiektow is never null after construction.
            if (ListaPrzyszla == null)
                ListaPrzyszla = new List<Garmazerka>();

            //Mamy posortowane po zaznaczeniu a później po ilości zaznaczonej
            ListaObiektow = ListaPrzyszla.OrderBy(X => !X.SXA_CzyWybrany).ThenByDescending(X => X.SXA_Ilosc != 0).ThenByDescending(X => X.SXA_Ilosc).ThenBy(X => X.ART_Nazwa).ToList();
            // Selected items come first, then non-zero quantities, then larger quantities, then
            // name. Example: A(selected, 2), B(unselected, 5), C(selected, 0) and D(selected, 7)
            // come out as D, A, C, B.
            ThisActivity = activity;
            TV_NazwaWybrany = tV_NazwaWybrany;
            ET_IloscWybrany = eT_IloscWybrany;
        }

        public override int ItemCount
        {
            get
            {
                if (ListaObiektow != null) return ListaObiektow.Count(); else return 0;
            }
        }

        public GarmazerkaStruct PomocniczyButtonIlosc
        {
            get
            {
                return p_PomocniczyButtonIlosc;
            }

            // The name goes into the text view, and the list position goes into its Tag. The
            // quantity is shown only as the edit field's hint, so anything already typed there
            // stays; the name also goes into the edit field's Tag.
            set
            {
                p_PomocniczyButtonIlosc = value;
                if (TV_NazwaWybrany != null)
                {
                    TV_NazwaWybrany.Text = value.ArtykułNazwa;
                    TV_NazwaWybrany.Tag = value.Position;
                }
                if (ET_IloscWybrany != null)
                {
                    ET_IloscWybrany.Hint = value.Ilosc.ToString();
                    ET_IloscWybrany.Tag = value.ArtykułNazwa;
                }
            }
        }

        /// <summary>
        /// Three modes. An empty or blank filter reloads data from SQLObiekty.StanyGarmazerki() and
        /// falls back to an empty list if that throws. "-N", "-K" and "-I" re-sort the current list
        /// by name, category or quantity. Any other text moves names containing that text (ignoring
        /// case) to the top within each selection group. Selected items always stay ahead of
        /// unselected ones.
        /// </summary>
        public void ZmienDane(string PoCzymSortujemy, string OstatnieSortowanie = "")
        {
            string filtr = PoCzymSortujemy.Trim();

            if (filtr == string.Empty)
            {
                try
                {
                    ListaObiektow = SQLObiekty.StanyGarmazerki().OrderBy(X => !X.SXA_CzyWybrany).ThenByDescending(X => X.SXA_Ilosc).ToList();

                }
                catch
                {
                    ListaObiektow = new List<Garmazerka>();
                }
            }
            else if (filtr == "-N" || filtr == "-K" || filtr == "-I") // opcja sortowania
            {
                switch (filtr)
                {
                    case "-N":
                        // The caller passes the previous sort key: repeating the same key sorts
                        // ascending, and a different key sorts descending. Passing the last key
                        // back on each call therefore flips the direction.
                        if (OstatnieSortowanie == filtr)
                            ListaObiektow = ListaObiektow.OrderBy(X => !X.SXA_CzyWybrany).ThenBy(X => X.ART_Nazwa).ToList();
                        else
                            ListaObiektow = ListaObiektow.OrderBy(X => !X.SXA_CzyWybrany).ThenByDescending(X => X.ART_Nazwa).ToList();
                        break;
                    case "-K":
                        if (OstatnieSortowanie == filtr)
                            ListaObiektow = ListaObiektow.OrderBy(X => !X.SXA_CzyWybrany).ThenBy(X => X.KAT_Nazwa).ToList();
                        else
                            ListaObiektow = ListaObiektow.OrderBy(X => !X.SXA_CzyWybrany).ThenByDescending(X => X.KAT_Nazwa).ToList();
                        break;
                    case "-I":
                        if (OstatnieSortowanie == filtr)
                            ListaObiektow = ListaObiektow.OrderBy(X => !X.SXA_CzyWybrany).ThenBy(X => X.SXA_Ilosc).ToList();
                        else
                            ListaObiektow = ListaObiektow.OrderBy(X => !X.SXA_CzyWybrany).ThenByDescending(X => X.SXA_Ilosc).ToList();
                        break;
                }
            }
            else
            {
                // The match test uses the untrimmed PoCzymSortujemy, while the mode checks above
                // use the trimmed value.
                ListaObiektow = ListaObiektow.OrderBy(X => !X.SXA_CzyWybrany).ThenByDescending(X => X.ART_Nazwa.ToUpper().Contains(PoCzymSortujemy.ToUpper())).ToList();
            }

            NotifyDataSetChanged(); // powoduje przeładowanie widoku
        }

        #endregion Public

        #region Przesłonięcia

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.list_row_wydajkomanda, parent, false);

            return new ViewHolderGarmazerka(itemView);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            Garmazerka _Pozycja = ListaObiektow[position];

            ViewHolderGarmazerka vieHolderUzupelnianie = holder as ViewHolderGarmazerka;

            // Szarość w tle
            vieHolderUzupelnianie.GarmazerkaLinearDoItemowRecyclera.BackgroundTintList = Pomocnicza.KolorTlaListyPrzeplatanejCST;

            // Przeplatanie!

            if ((position + 1) % 2 != 0)
            {
                vieHolderUzupelnianie.TV_NazwaItem.BackgroundTintList = Pomocnicza.DrugiKolorItemuListyPrzeplatanejCST;
                vieHolderUzupelnianie.TV_KategoriaItem.BackgroundTintList = Pomocnicza.DrugiKolorItemuListyPrzeplatanejCST;
                vieHolderUzupelnianie.TV_IloscItem.BackgroundTintList = Pomocnicza.DrugiKolorItemuListyPrzeplatanejCST;
            }
            else
            {
                vieHolderUzupelnianie.TV_NazwaItem.BackgroundTintList = Pomocnicza.PierwszyKolorItemuListyPrzeplatanejCST;
                vieHolderUzupelnianie.TV_KategoriaItem.BackgroundTintList = Pomocnicza.PierwszyKolorItemuListyPrzeplatanejCST;
                vieHolderUzupelnianie.TV_IloscItem.BackgroundTintList = Pomocnicza.PierwszyKolorItemuListyPrzeplatanejCST;
            }

            vieHolderUzupelnianie.TV_NazwaItem.Text = _Pozycja.ART_Nazwa;
            vieHolderUzupelnianie.TV_KategoriaItem.Text = _Pozycja.KAT_Nazwa;

            // Unselected items show a dash instead of their stored quantity.
            if (_Pozycja.SXA_CzyWybrany)
                vieHolderUzupelnianie.TV_IloscItem.Text = Wyswietlanie.IloscWPostaciString(_Pozycja.SXA_Ilosc, true);
            else
                vieHolderUzupelnianie.TV_IloscItem.Text = "-";

            // The position is stored on the view itself because the same holder is reused for
            // other rows; every bind overwrites it.
            vieHolderUzupelnianie.GarmazerkaLinearDoItemowRecyclera.Tag = position.ToString();
            // Removing the handler before adding it keeps exactly one subscription per row view,
            // no matter how many times the holder is rebound.
            vieHolderUzupelnianie.GarmazerkaLinearDoItemowRecyclera.Click -= GarmazerkaLinearDoItemowRecyclera_Click;
            vieHolderUzupelnianie.GarmazerkaLinearDoItemowRecyclera.Click += GarmazerkaLinearDoItemowRecyclera_Click;
        }

        #endregion Przesłonięcia

        #region Zdarzenia

        private void GarmazerkaLinearDoItemowRecyclera_Click(object sender, EventArgs e)
        {
            // A Tag that doesn't parse as an integer ignores the click.
            if (!Int32.TryParse((sender as LinearLayoutCompat).Tag.ToString(), out int position))
                return;
            try
            {
                Garmazerka _Pozycja = ListaObiektow[position];
                PomocniczyButtonIlosc = new GarmazerkaStruct(_Pozycja.ART_Nazwa, _Pozycja.SXA_Ilosc, position);
            }
            catch (Exception)
            {
                // An index that no longer fits the list, for example after ZmienDane has replaced
                // it, clears the selection back to the empty record.
                PomocniczyButtonIlosc = new GarmazerkaStruct(null, 0, 0);
            }
        }

        #endregion Zdarzenia
    }
}
