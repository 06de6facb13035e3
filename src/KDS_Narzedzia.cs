/*
 * Holds static helpers for display text: picking black or white text for a hex background,
 * rounding amounts, flagging strings longer than 50 characters, and formatting quantities and
 * money.
 */
using System;

namespace KDS_Android
{
    public static class KDS_Narzedzia
    {
        public static string PickTextColorBasedOnBgColorSimple(string bgColor)
        {
            // Strips an optional leading '#'. The remaining text must start with six hex digits,
            // such as "#FF8000".
            var color = bgColor.ToCharArray()[0] == '#' ? bgColor.Substring(1) : bgColor;
            int r = int.Parse(color.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
            int g = int.Parse(color.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
            int b = int.Parse(color.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);

            // This is a weighted brightness check. For FF8000: 255*0.299 + 128*0.587 + 0*0.114 =
            // 151.4, which is not above 186, so the result is white.
            return r * 0.299 + g * 0.587 + b * 0.114 > 186 ? "#000000" : "#FFFFFF";
        }

        public static decimal ZaokraglenieKwoty(decimal Kwota)
        {
            // ToEven rounds a midpoint to the even digit. With two decimals, 2.345 becomes 2.34.
            Kwota = Math.Round(Kwota, Wyswietlanie.IloscCyfrDziesietnychDlaKwot, System.MidpointRounding.ToEven);
            return Kwota;
        }

        public static string ZamienNaString50(string przyszla, out bool CzyBlad)
        {
            CzyBlad = false;
            // The input is returned unchanged and never truncated. Only the flag reports the
            // length.
            if (przyszla.Length > 50) CzyBlad = true;
            return przyszla;
        }

        public static String IloscDecimalToString(Decimal Ilosc)
        {
            // The "#.###" format rounds to three decimals and drops the leading zero. 0.5 gives
            // ".5", then "0.5", and -0.25 becomes "-0.25". A zero gives "", which becomes "0".
            String Wynik = Ilosc >= 0 ? Ilosc.ToString("#.###") : (-Ilosc).ToString("#.###");
            if (Ilosc < 1 && Ilosc > -1)
            {
                Wynik = "0"+Wynik;
            }
            if (Ilosc < 0)
            {
                Wynik = "-" + Wynik;
            }
            return Wynik;
        }

        public static String KwotaDecimalToString(Decimal Kwota)
        {
            // The absolute value is formatted with the current culture's currency pattern, and
            // then a plain minus is prepended. This keeps the culture's own negative pattern out
            // of the result.
            String Wynik = Kwota >= 0 ? Kwota.ToString("C2") : (-Kwota).ToString("C2");
            if (Kwota < 0)
            {
                Wynik = "-" + Wynik;
            }
            return Wynik;
        }

    }
}
