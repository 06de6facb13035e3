/*
 * Formats dates, quantities and money amounts as display strings, maps numeric status and type
 * codes to Polish labels, and turns comma-separated lists of character codes into printer strings.
 * The three amount masks are cached in static fields and built lazily from the decimal-digit
 * count. Setting that count clears all three, so each mask is rebuilt on its next read. Both
 * code-list methods parse each comma-separated entry as an integer and append the char with that
 * code, silently skipping entries that do not parse.
 */
using System;

namespace KDS_Android
{
    public static class Wyswietlanie
    {
        public static string RokMiesiacDzien(DateTime date)
        {
            return date.ToString("yyyy.MM.dd");
        }
        public static string RokMiesiacDzienGodzina(DateTime date)
        {
            return date.ToString("yyyy.MM.dd HH:mm");
        }
        /// <summary>
        /// Reads the time of day as a duration. Any nonzero hour gives "HH:mm". Zero hours with
        /// some minutes gives two-digit minutes plus the translated " min" suffix, so 00:05 gives
        /// "05" and that suffix. Exactly 00:00 gives "-", and seconds are ignored.
        /// </summary>
        public static string GodzinaMinuta(DateTime date)
        {
            if (date.Hour > 0)
            {
                return date.ToString("HH:mm");
            }
            else if (date.Minute > 0)
            {
                return date.ToString("mm") + NazwyZTlumaczeniem.NazwaPoTlumaczeniu(" min");
            }

            return "-";
        }

        /// <summary>
        /// An empty mask string means "not built yet"; the getters below fill it from the current
        /// digit count.
        /// </summary>
        static byte m_IloscCyfrDziesietnychDlaKwot = 0;
        static string m_MaskaDlaKwotSkrocona = string.Empty;
        static string m_MaskaDlaKwotMinimalna = string.Empty;
        static string m_MaskaDlaKwotMinimalnaZerowa = string.Empty;

        public static string MaskaDlaKwotSkrocona
        {
            get
            {
                if (m_MaskaDlaKwotSkrocona.Length == 0)
                {
                    // The "N" standard format adds the culture's group separators and fixed
                    // decimals, so N2 turns 1234.5 into "1,234.50" in an English culture.
                    m_MaskaDlaKwotSkrocona = "N" + IloscCyfrDziesietnychDlaKwot.ToString().Trim();
                }
                return m_MaskaDlaKwotSkrocona;
            }
        }
        public static string MaskaDlaKwotMinimalna
        {
            get
            {
                if (m_MaskaDlaKwotMinimalna.Length == 0)
                {
                    // With up to 2 digits this is "#.##", and with 3 or more it is "#.###". The
                    // "#" placeholders drop the leading zero and trailing zeros, so 0.5 gives ".5"
                    // and 0 gives an empty string.
                    m_MaskaDlaKwotMinimalna = "#.##" + (IloscCyfrDziesietnychDlaKwot > 2 ? "#" : string.Empty);
                }
                return m_MaskaDlaKwotMinimalna;
            }
        }
        public static string MaskaDlaKwotMinimalnaZerowa
        {
            get
            {
                if (m_MaskaDlaKwotMinimalnaZerowa.Length == 0)
                {
                    // The "f" format always prints exactly that many decimals, so f2 turns 1.5
                    // into "1.50".
                    m_MaskaDlaKwotMinimalnaZerowa = "f" + IloscCyfrDziesietnychDlaKwot.ToString();
                }
                return m_MaskaDlaKwotMinimalnaZerowa;
            }
        }
        public static byte IloscCyfrDziesietnychDlaKwot
        {
            get
            {
                return m_IloscCyfrDziesietnychDlaKwot;
            }
            set
            {
                // Clearing the cached masks here keeps them in step with the new count.
                m_IloscCyfrDziesietnychDlaKwot = value;
                m_MaskaDlaKwotSkrocona = string.Empty;
                m_MaskaDlaKwotMinimalna = string.Empty;
                m_MaskaDlaKwotMinimalnaZerowa = string.Empty;
            }
        }

        public static string IloscWPostaciString(decimal Ilosc, bool CzyZLiteDB = true)
        {
            // The sign is dropped, so -2.5 shows as "2.5". There are at most three decimals, with
            // trailing zeros trimmed.
            if (Ilosc < 0)
                return (-Ilosc).ToString("0.###");

            return Ilosc.ToString("0.###");
        }
        public static string ZawartosWPostaciString(decimal Zawartosc)
        {
            string maska = "0.###";
            // A content of exactly 1 shows nothing. Otherwise a comma decimal separator becomes a
            // dot, so 0,5 becomes "0.5".
            if (Zawartosc == decimal.One)
            {
                return string.Empty;
            }
            return Zawartosc.ToString(maska).Replace(',', '.');
        }
        public static string KwotaWPostaciString(decimal Kwota)
        {
            // The absolute value is formatted so the sign can be added once, after the zero fix
            // below.
            string wynik = Kwota >= 0 ? Kwota.ToString(MaskaDlaKwotMinimalna) : (-Kwota).ToString(MaskaDlaKwotMinimalna);

            // This restores the zero that "#" drops. For example, -0.25 gives ".25", then "0.25",
            // then "-0.25", and 0 gives "" then "0".
            if (Kwota < 1 && Kwota > -1)
            {
                wynik = "0" + wynik;
            }

            if (Kwota < 0)
            {
                wynik = "-" + wynik;
            }

            return wynik;
        }
        public static string KwotaWPostaciFinansowejString(decimal Kwota)
        {
            return Kwota.ToString(MaskaDlaKwotSkrocona);
        }
    }
    public static class WyswietlTekst
    {
        /// <summary>
        /// Labels status codes 1 to 12; any other code gives an empty string.
        /// </summary>
        public static string WyswietlDLSOPIS(int DLSID)
        {
            switch (DLSID)
            {
                case 1:
                    return "Niezamówiony";
                case 2:
                    return "Oczekuje";
                case 3:
                    return "Zamówiony";
                case 4:
                    return "Wydrukowany bon";
                case 5:
                    return "W produkcji";
                case 6:
                    return "Produkcja zakończona";
                case 7:
                    return "Do odebrania";
                case 8:
                    return "Zatwierdzono wołanie wydawki";
                case 9:
                    return "Wydany";
                case 10:
                    return "Podany klientowi";
                case 11:
                    return "Zatwierdzono podanie";
                case 12:
                    return "Usunięty";
                default:
                    return string.Empty;
            }
        }

        public static string WyswietlDLTOPIS(int DLTID)
        {
            // Codes 10 and 11 share the label "Auto", and unlisted codes such as 4 give an empty
            // string.
            switch (DLTID)
            {
                case 1:
                    return "Standard";
                case 2:
                    return "Zestaw";
                case 3:
                    return "Pizza";
                case 8:
                    return "Dowóz";
                case 9:
                    return "Tip";
                case 10:
                    return "Auto";
                case 11:
                    return "Auto";
                case 12:
                    return "Opakowanie";
                case 30:
                    return "OpenFood";
                default:
                    return string.Empty;
            }
        }

    }
    public static class PrinterHelpers
    {
        public static string getFooter()
        {
            string footer = string.Empty;
            // A null footer is replaced in the shared Biezace.FooterDruku itself, not just
            // locally. An empty list splits into one empty entry that fails to parse, so the
            // footer is empty.
            if (Biezace.FooterDruku == null)
            {
                Biezace.FooterDruku = string.Empty;
            }
            foreach (string str in Biezace.FooterDruku.Split(','))
            {
                int j;
                if (int.TryParse(str, out j))
                {
                    // Each parsed number becomes one char, so "27,64" yields the chars with codes
                    // 27 and 64. Surrounding spaces in an entry are accepted by int.TryParse.
                    footer += ((char)j).ToString();
                }
            }
            return footer;

        }

        /// <summary>
        /// Works the same as getFooter, but on the given string, and a null argument is only
        /// replaced locally.
        /// </summary>
        public static string CreateFont(string font)
        {
            string wynik = string.Empty;
            if (font == null)
            {
                font = string.Empty;
            }
            foreach (string kod in font.Split(','))
            {
                int kodZnaku;
                if (int.TryParse(kod, out kodZnaku))
                {
                    wynik = wynik + ((char)kodZnaku).ToString();
                }
            }
            return wynik;

        }
    }
}
