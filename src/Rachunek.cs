/*
 * Represents a bill loaded from a DataRow by FromDataRow, together with the list of its lines that
 * callers fill through Linijki. The date properties and PobierzNazwePoPozycjiZamowienia read
 * shared settings from Biezace, mainly CzyWykonane and MaksymalnyTypLinijki, to decide which lines
 * count. They take the current time from SQLObiekty.Aktualnyczas, so their results change with
 * those settings and with the clock. PobierzNazwePoPozycjiZamowienia maps each EnumPozycjeRachunku
 * value to the text for one field. CompareTo orders bills field by field and then line by line, so
 * two snapshots of a bill compare as equal only when every compared field and every line match.
 */
namespace KDS_Android
{
    using Android.Graphics;
    using System;
    using System.Data;
    using System.Collections.Generic;
    using System.Linq;
    
    /// <summary>
    /// Implements the non-generic IComparable, so a comparison takes an object and has to cast it
    /// back to Rachunek.
    /// </summary>
    public class Rachunek : IComparable
    {        
        /// <summary>
        /// Earliest DSL_DataOperacji among the lines that count for the current view. With
        /// Biezace.CzyWykonane set, these are lines whose DSL_DLSID is at least
        /// Biezace.MaksymalnyTypLinijki, otherwise lines below it. With no matching lines the
        /// result is DateTime.MinValue, which is smaller than any real date.
        /// </summary>
        public DateTime DataNajstarszejLinijki 
        { 
            get
            {
                var filteredLinijki = Linijki.Where(y => Biezace.CzyWykonane ? 
                    (y.DSL_DLSID >= Biezace.MaksymalnyTypLinijki) : 
                    (y.DSL_DLSID < Biezace.MaksymalnyTypLinijki)).ToList();

                if (filteredLinijki.Count == 0)
                {
                    return DateTime.MinValue;
                }
                return filteredLinijki.Min(x => x.DSL_DataOperacji);
            } 
        }

        /// <summary>
        /// Uses the same filter as DataNajstarszejLinijki but takes the latest date. With no
        /// matching lines it returns DateTime.MaxValue, the opposite extreme from the empty result
        /// of the oldest-line property.
        /// </summary>
        public DateTime DataNajnowszejLinijki
        {
            get
            {
                var filteredLinijki = Linijki.Where(y => Biezace.CzyWykonane ?
                    y.DSL_DLSID >= Biezace.MaksymalnyTypLinijki :
                    y.DSL_DLSID < Biezace.MaksymalnyTypLinijki).ToList();

                if (filteredLinijki.Count == 0)
                {
                    return DateTime.MaxValue;
                }
                return filteredLinijki.Max(x => x.DSL_DataOperacji);
            }
        }

        public long DSR_ID { get; set; }
        public int DSR_NrRachunku { get; set; }
        public short DSR_NrDzienny { get; set; }
        public short DSR_NrNaWynos { get; set; }
        public string DSR_Opis { get; set; }
        /// <summary>
        /// Derived from the three order-type flags and true only when none of them is set, so it
        /// has no setter and FromDataRow does not read it.
        /// </summary>
        public bool TOR_CzyInne
        { 
            get
            {
                return TOR_CzyNaStolik == false && TOR_CzyNaWynos == false && TOR_CzyZDostawa == false;
            }
        }
        public bool TOR_CzyNaStolik { get; set; }
        public bool TOR_CzyNaWynos { get; set; }
        public bool TOR_CzyZDostawa { get; set; }
        public short STO_Nr { get; set; }
        public string STO_Skrot { get; set; }
        public DateTime DSR_DataOtwarcia { get; set; }
        public DateTime DSR_DataOstatniejObslugi { get; set; }
        public DateTime DSR_DataZamkniecia { get; set; }
        public decimal DSR_KwotaRachunku { get; set; }
        public int DSR_OPRID { get; set; }
        public string OPR_NazwiskoIImie { get; set; }
        public int SSG_Nr { get; set; }
        public string AdresDostawy { get; set; }
        public int TOR_Kolor { get; set; }
        public decimal DSR_IloscGosci { get; set; }
        public string DSR_Telefon { get; set; }
        public DateTime DSR_CzasZamowienia { get; set; }
        public DateTime DSR_CzasPrzygotowania { get; set; }
        public DateTime DSR_CzasDostarczenia { get; set; }
        public long Timestamp { get; set; }
        /// <summary>
        /// Not read from the row; FromDataRow resets it to 0, and CompareTo compares it right after
        /// DSR_ID.
        /// </summary>
        public int Pozycja { get; set; }

        /// <summary>
        /// Fills every scalar property from the row, treating a database null as 0, false, an empty
        /// string or DateTime.MinValue. A missing column or a failed conversion throws inside the
        /// try, Error receives the message chain and the method returns false. Properties assigned
        /// before the failure keep their new values, and Linijki is never touched.
        /// </summary>
        public bool FromDataRow(DataRow row, out string Error)
        {
            Error = string.Empty;
            try
            {
                DSR_ID = row.IsNull("DSR_ID") ? 0 : Convert.ToInt64(row["DSR_ID"]);
                DSR_NrRachunku = row.IsNull("DSR_NrRachunku") ? 0 : Convert.ToInt32(row["DSR_NrRachunku"]);
                DSR_NrDzienny = row.IsNull("DSR_NrDzienny") ? (short)0 : Convert.ToInt16(row["DSR_NrDzienny"]);
                DSR_NrNaWynos = row.IsNull("DSR_NrNaWynos") ? (short)0 : Convert.ToInt16(row["DSR_NrNaWynos"]);
                DSR_Opis = row.IsNull("DSR_Opis") ? string.Empty : row["DSR_Opis"].ToString();
                // The short-circuit turns a null flag column into false, so Convert.ToBoolean only
                // ever sees non-null values.
                TOR_CzyNaStolik = !row.IsNull("TOR_CzyNaStolik") && Convert.ToBoolean(row["TOR_CzyNaStolik"]);
                TOR_CzyNaWynos = !row.IsNull("TOR_CzyNaWynos") && Convert.ToBoolean(row["TOR_CzyNaWynos"]);
                TOR_CzyZDostawa = !row.IsNull("TOR_CzyZDostawa") && Convert.ToBoolean(row["TOR_CzyZDostawa"]);
                STO_Nr = row.IsNull("STO_Nr") ? (short)0 : Convert.ToInt16(row["STO_Nr"]);
                STO_Skrot = row.IsNull("STO_Skrot") ? string.Empty : row["STO_Skrot"].ToString();
                DSR_DataOtwarcia = row.IsNull("DSR_DataOtwarcia") ? DateTime.MinValue : Convert.ToDateTime(row["DSR_DataOtwarcia"]);
                DSR_DataOstatniejObslugi = row.IsNull("DSR_DataOstatniejObslugi") ? DateTime.MinValue : Convert.ToDateTime(row["DSR_DataOstatniejObslugi"]);
                DSR_DataZamkniecia = row.IsNull("DSR_DataZamkniecia") ? DateTime.MinValue : Convert.ToDateTime(row["DSR_DataZamkniecia"]);
                DSR_KwotaRachunku = row.IsNull("DSR_KwotaRachunku") ? 0.0M : Convert.ToDecimal(row["DSR_KwotaRachunku"]);
                DSR_OPRID = row.IsNull("DSR_OPRID") ? 0 : Convert.ToInt32(row["DSR_OPRID"]);
                OPR_NazwiskoIImie = row.IsNull("OPR_NazwiskoIImie") ? string.Empty : row["OPR_NazwiskoIImie"].ToString();
                SSG_Nr = row.IsNull("SSG_Nr") ? 0 : Convert.ToInt32(row["SSG_Nr"]);
                AdresDostawy = row.IsNull("AdresDostawy") ? string.Empty : row["AdresDostawy"].ToString();
                TOR_Kolor = row.IsNull("TOR_Kolor") ? 0 : Convert.ToInt32(row["TOR_Kolor"]);
                DSR_IloscGosci = row.IsNull("DSR_IloscGosci") ? 0.0M : Convert.ToDecimal(row["DSR_IloscGosci"]);
                DSR_Telefon = row.IsNull("DSR_Telefon") ? string.Empty : row["DSR_Telefon"].ToString();
                DSR_CzasZamowienia = row.IsNull("DSR_CzasZamowienia") ? DateTime.MinValue : Convert.ToDateTime(row["DSR_CzasZamowienia"]);
                DSR_CzasPrzygotowania = row.IsNull("DSR_CzasPrzygotowania") ? DateTime.MinValue : Convert.ToDateTime(row["DSR_CzasPrzygotowania"]);
                DSR_CzasDostarczenia = row.IsNull("DSR_CzasDostarczenia") ? DateTime.MinValue : Convert.ToDateTime(row["DSR_CzasDostarczenia"]);
                Pozycja = 0;
            }
            catch(Exception e)
            {
                // Builds Error from the outermost message and then each inner message on its own
                // line. An outer "A" wrapping an inner "B" gives "A", a newline, then "B".
                Error = e.Message;
                while(null != e.InnerException)
                {
                    e = e.InnerException;
                    Error += Environment.NewLine + e.Message;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Converts TOR_Kolor into an Android Color, reading it as a packed 32-bit value with alpha
        /// in the top byte and red, green and blue in the bytes below.
        /// </summary>
        public Android.Graphics.Color AndroidColor
        {
            get
            {
                // Zero is handled separately and returns a fixed colour parsed from a string, so
                // an all-zero value never becomes Argb(0, 0, 0, 0).
                if (0 == TOR_Kolor)
                {
                    return Android.Graphics.Color.ParseColor("#080000FF");
                }

                // Each channel is shifted into the low byte and masked to 0..255. For 0x80FF0000
                // this gives alpha 128, red 255, green 0 and blue 0. The mask also clears the sign
                // bits that the arithmetic shift copies in when the int is negative.
                int iColor = TOR_Kolor;
                int R = (iColor >> 16) & 0xFF;
                int G = (iColor >> 8) & 0xFF;
                int B = (iColor >> 0) & 0xFF;
                return Android.Graphics.Color.Argb(((iColor >> 24) & 0xFF), R, G, B);
            }
        }

        /// <summary>
        /// Checks DSR_ID against the shared list Biezace.ListaPrzypietychRachunkow on every read
        /// and returns the result as the int value of EnumPrzypiete.
        /// </summary>
        public int CzyPrzypiety
        {
            get
            {
                if(Biezace.ListaPrzypietychRachunkow.Contains(DSR_ID))
                {
                    return (int)EnumPrzypiete.Przypiety;
                }
                return (int)EnumPrzypiete.Odpiety;
            }
        }

        /// <summary>
        /// The backing list starts empty, so Linijki is not null unless a caller assigns null. The
        /// setter stores the given list itself.
        /// </summary>
        List<Linijka> p_Linijki = new List<Linijka>();
        public List<Linijka> Linijki
        {
            get
            {
                return p_Linijki;
            }
            set
            {
                p_Linijki = value;
            }
        }

        public Rachunek() { }

        /// <summary>
        /// Returns the display text for one field of the bill. An exception in any branch is
        /// swallowed and yields an empty string, and so does an enum value that has no case.
        /// </summary>
        public string PobierzNazwePoPozycjiZamowienia(EnumPozycjeRachunku PozycjaRachunku)
        {
            try
            {
                switch (PozycjaRachunku)
                {
                    // Minutes the bill has been waiting. The value is clamped at 0, so a start
                    // time ahead of the current clock shows 0.
                    case EnumPozycjeRachunku.CzasOdOtwarciaZamowienia:
                        double minuty;
                        // In the pending view the start time is the oldest of all lines, whatever
                        // their DSL_DLSID, and a bill with no lines shows "---". In the completed
                        // view the start time is DSR_DataOtwarcia.
                        if(!Biezace.CzyWykonane)
                        {
                            System.DateTime najstarszaLinijka = DateTime.MaxValue;
                            foreach(Linijka L in Linijki)
                            {
                                if(L.DSL_DataOperacji < najstarszaLinijka)
                                {
                                    najstarszaLinijka = L.DSL_DataOperacji;
                                }
                            }
                            if(najstarszaLinijka == DateTime.MaxValue)
                            {
                                return "---"; 
                            }
                            minuty = (SQLObiekty.Aktualnyczas() - najstarszaLinijka).TotalMinutes;
                        }
                        else
                        {
                            minuty = (SQLObiekty.Aktualnyczas() - DSR_DataOtwarcia).TotalMinutes;
                        }
                        
                        if(minuty <= 0)
                        {
                            minuty = 0;
                        }

                        // Format "0" rounds to whole minutes, so 12.6 becomes "13", followed by a
                        // space and NazwaMinimum.
                        return minuty.ToString("0") + " " + BiezaceNazwyWykorzystane.Singleton.NazwaMinimum;
                    case EnumPozycjeRachunku.WartoscZamowienia:
                        return Wyswietlanie.KwotaWPostaciString(DSR_KwotaRachunku);
                    case EnumPozycjeRachunku.SkrotStolika:
                        return STO_Skrot;
                    case EnumPozycjeRachunku.NumerDzienny:
                        return DSR_NrDzienny.ToString();
                    case EnumPozycjeRachunku.NumerNaWynos:
                        return DSR_NrNaWynos.ToString();
                    case EnumPozycjeRachunku.NumerZamowienia:
                        string Wynik = DSR_NrRachunku.ToString();
                        // Keeps only the last IloscCyfrNrR digits. With a setting of 3, bill
                        // number 123456 shows "456" and 42 shows "42" whole.
                        if(Biezace.IloscCyfrNrR <= 0)
                        {
                            //zero oznacza, że wyświetlamy wszystko
                            return Wynik;
                        }
                        if(Wynik.Length < Biezace.IloscCyfrNrR)
                        {
                            return Wynik;
                        }

                        //wyświetlamy tylko właściwą ilość cyfr, kończąc
                        return Wynik.Substring(Wynik.Length - Biezace.IloscCyfrNrR);
                    case EnumPozycjeRachunku.TypOtwarciaRachunku:
                        // The checks run in a fixed priority: delivery, then takeaway, then table.
                        // A bill with none of these flags shows NazwaZOpisem if it has a
                        // description, else NazwaBrak.
                        if (TOR_CzyZDostawa)
                        {
                            return BiezaceNazwyWykorzystane.Singleton.NazwaDostawa;
                        }
                        if (TOR_CzyNaWynos)
                        {
                            return BiezaceNazwyWykorzystane.Singleton.NazwaNaWynos;
                        }
                        if(TOR_CzyNaStolik)
                        {
                            return BiezaceNazwyWykorzystane.Singleton.NazwaNaStolik;
                        }
                        if(!string.IsNullOrEmpty(DSR_Opis))
                        {
                            return BiezaceNazwyWykorzystane.Singleton.NazwaZOpisem;
                        }
                        return BiezaceNazwyWykorzystane.Singleton.NazwaBrak;
                    case EnumPozycjeRachunku.NumerStolika:
                        // Takeaway, delivery or table number 0 give an empty string. Otherwise the
                        // table label is joined to the number with no separator, for example
                        // NazwaNaStolik followed by 7.
                        if (TOR_CzyNaWynos || TOR_CzyZDostawa || STO_Nr == 0)
                        {
                            return string.Empty;
                        }
                        return BiezaceNazwyWykorzystane.Singleton.NazwaNaStolik + STO_Nr.ToString();
                    case EnumPozycjeRachunku.KtoPrzyjalZamowienie:
                        return OPR_NazwiskoIImie;
                    case EnumPozycjeRachunku.AdresZamowienia:
                        return AdresDostawy;
                    case EnumPozycjeRachunku.CzasOdPrzyjeciaOstatniejPotrawy:

                        // Only lines below Biezace.MaksymalnyTypLinijki count here, whatever
                        // CzyWykonane is. The newest of them gives the minutes since the last
                        // item, clamped at 0 and written with no space before NazwaMinimum.
                        List<Linijka> linijki = new List<Linijka>(Linijki.Where(x => x.DSL_DLSID < Biezace.MaksymalnyTypLinijki));

                        if(linijki.Count == 0)
                        {
                            return string.Empty;
                        }

                        Linijka linia = linijki.OrderByDescending(x => x.DSL_DataOperacji).FirstOrDefault();
                        if(linia == null)
                        {
                            return string.Empty;
                        }

                        DateTime czasSkladnika = linia.DSL_DataOperacji;
                        double minutySkladnika = (SQLObiekty.Aktualnyczas() - czasSkladnika).TotalMinutes;
                        if(minutySkladnika <= 0)
                        {
                            minutySkladnika = 0;
                        }

                        return minutySkladnika.ToString("0") + BiezaceNazwyWykorzystane.Singleton.NazwaMinimum;
                    case EnumPozycjeRachunku.CzasGotowosciDoWydania:
                        return Wyswietlanie.GodzinaMinuta(DSR_CzasPrzygotowania);
                    case EnumPozycjeRachunku.CzasOdZabonowania:
                        // A bill with no lines shows an empty string. A bill whose lines are all
                        // at or above MaksymalnyTypLinijki shows 0 minutes, because
                        // minutyOdZabonowania keeps its starting value.
                        if (Linijki.Count > 0)
                        {
                            double minutyOdZabonowania = 0;
                            List<Linijka> lZabonowane = new List<Linijka>(Linijki.Where(x => x.DSL_DLSID < Biezace.MaksymalnyTypLinijki));
                            if(lZabonowane.Count > 0)
                            {
                                DateTime? minZabonowania = lZabonowane.Min(X => X.DSL_DataOperacji);
                                if(minZabonowania != null)
                                {
                                    minutyOdZabonowania = (SQLObiekty.Aktualnyczas() - minZabonowania.Value).TotalMinutes;
                                    if(minutyOdZabonowania <= 0)
                                    {
                                        minutyOdZabonowania = 0;
                                    }
                                }
                            }

                            return minutyOdZabonowania.ToString("0") + BiezaceNazwyWykorzystane.Singleton.NazwaMinimum;
                        }
                        return string.Empty;
                    case EnumPozycjeRachunku.OpisRachunku:
                        // The ?? covers a DSR_Opis that was assigned null directly; FromDataRow
                        // stores an empty string instead of null.
                        return DSR_Opis ?? string.Empty;
                    case EnumPozycjeRachunku.SSP_Nazwa:
                       if(Linijki.Count > 0)
                       {
                            // Counts the distinct SSPID values across the lines. More than one
                            // shows NazwaWiele, and exactly one is looked up by name in
                            // Biezace.StanowiskaSprzedazy. If no station has that ID,
                            // FirstOrDefault yields null, reading SSP_Nazwa throws, and the outer
                            // catch returns an empty string.
                            var ListaKas = Linijki.Select(x => x.SSPID).Distinct().ToList();
                            if(ListaKas.Count() > 1)
                            {
                                return BiezaceNazwyWykorzystane.Singleton.NazwaWiele;
                            }
                            else if(ListaKas.Count() == 1)
                            {
                                return Biezace.StanowiskaSprzedazy.Where(Y => Y.SSP_ID == ListaKas[0]).FirstOrDefault().SSP_Nazwa;
                            }
                        }
                        return "------";
                }
            }
            catch(Exception)
            {}
            return string.Empty;
        }

        /// <summary>
        /// Orders bills by DSR_ID first, then by Pozycja, then by line count, then by the remaining
        /// fields in turn. Strings are compared ordinally and case-insensitively. A null argument
        /// or one that is not a Rachunek returns 1.
        /// </summary>
        public int CompareTo(object obj)
        {
            var p = obj as Rachunek;
            if (p == null)
            {
                return 1;
            }

            // Compare each property in order
            int result;

            result = DSR_ID.CompareTo(p.DSR_ID);
            if (result != 0) return result;

            result = Pozycja.CompareTo(p.Pozycja);
            if (result != 0) return result;

            result = Linijki.Count.CompareTo(p.Linijki.Count);
            if (result != 0) return result;

            result = string.Compare(DSR_Opis, p.DSR_Opis, StringComparison.OrdinalIgnoreCase);
            if (result != 0) return result;

            result = TOR_CzyNaStolik.CompareTo(p.TOR_CzyNaStolik);
            if (result != 0) return result;

            result = TOR_CzyNaWynos.CompareTo(p.TOR_CzyNaWynos);
            if (result != 0) return result;

            result = TOR_CzyZDostawa.CompareTo(p.TOR_CzyZDostawa);
            if (result != 0) return result;

            result = STO_Nr.CompareTo(p.STO_Nr);
            if (result != 0) return result;

            result = string.Compare(STO_Skrot, p.STO_Skrot, StringComparison.OrdinalIgnoreCase);
            if (result != 0) return result;

            result = DSR_DataZamkniecia.CompareTo(p.DSR_DataZamkniecia);
            if (result != 0) return 1000;

            result = DSR_KwotaRachunku.CompareTo(p.DSR_KwotaRachunku);
            if (result != 0) return result;

            result = DSR_OPRID.CompareTo(p.DSR_OPRID);
            if (result != 0) return result;

            result = SSG_Nr.CompareTo(p.SSG_Nr);
            if (result != 0) return result;

            result = string.Compare(AdresDostawy, p.AdresDostawy, StringComparison.OrdinalIgnoreCase);
            if (result != 0) return result;

            result = DSR_IloscGosci.CompareTo(p.DSR_IloscGosci);
            if (result != 0) return result;

            result = string.Compare(DSR_Telefon, p.DSR_Telefon, StringComparison.OrdinalIgnoreCase);
            if (result != 0) return result;

            result = DSR_CzasZamowienia.CompareTo(p.DSR_CzasZamowienia);
            if (result != 0) return result;

            result = DSR_CzasPrzygotowania.CompareTo(p.DSR_CzasPrzygotowania);
            if (result != 0) return result;

            result = DSR_CzasDostarczenia.CompareTo(p.DSR_CzasDostarczenia);
            if (result != 0) return result;

            // If all properties are equal, compare each Linijka in Linijki
            var thisLinijki = Linijki.OrderBy(x => x.DSL_ID).ToList();
            var otherLinijki = p.Linijki.OrderBy(x => x.DSL_ID).ToList();

            for (int i = 0; i < thisLinijki.Count; i++)
            {
                result = thisLinijki[i].CompareTo(otherLinijki[i]);
                if (result != 0) return result;
            }

            return 0;
        }
    }
}
