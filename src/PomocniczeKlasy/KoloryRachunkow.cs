/*
 * Chooses the background color of a receipt row on the main screen from the receipt's elapsed or
 * remaining time, and pushes that color to the row's view holder. UstawKolorRachunkuFull picks one
 * of two color calculators by the current theme. If the calculator throws, it falls back to white,
 * and then it looks up the view holder by DSR_ID. Both calculators read shared state in Biezace
 * (the color-change mode, both time thresholds and CzyWykonane) and take the current time from
 * SQLObiekty.Aktualnyczas. Each returns the default, second or third receipt color.
 */
using Android.Graphics;
using KDS_Android.Pomocnicze;
using System;

namespace KDS_Android.PomocniczeKlasy
{
    /// <summary>
    /// Klasa pomocnicza do zmiany koloru danej pozycji w glównym panelu aplikacji
    /// </summary>
    public class KoloryRachunkow
    {
        /// <summary>
        /// Metoda publiczna, która zajmuję się całością ustawień koloru w pozycji rachunku. Uzależniona od tego, czy rachunek zmienia kolor po pewnym czasie
        /// </summary>
        /// <param name="Obiekt">Rachunek do zmiany</param>
        public void UstawKolorRachunkuFull(Rachunek Obiekt)
        {
            // White is kept if the chosen calculator throws; the exception is only logged, so the
            // row is still colored.
            Color kolor = Color.White;

            if (Biezace.AktualnyMotyw == EnumMotywyAplikacji.HighContrast)
            {
                try
                {
                    kolor = UstawKolorRachunkuHighKontrast(Obiekt);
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
                    kolor = UstawKolorRachunku(Obiekt);
                }
                catch (Exception ex)
                {
                    ObslugaLiteDB.Singleton.WyslijLogCS(new LOG { Kontent = "Błąd", Czas = DateTime.Now, Typ = EnumTypLog.Exception }, ex, "AdapterRachunki.OnBindViewHolder 2");
                }
            }


            // The out value is discarded. When no view holder exists for DSR_ID, the
            // null-conditional call does nothing, so a receipt that is not displayed is skipped
            // without error.
            var vh = Biezace.PodajViewHolderRachunku(Obiekt.DSR_ID, out _);
            vh?.UstawKolorTla(Obiekt.AndroidColor, kolor);
        }

        /// <summary>
        /// Metoda publiczna zwracająca aktualny dozwolony kolor rachunku. Wraz z upływem czasu zwraca inny, taki, jako dozwolony na ten moment
        /// </summary>
        /// <param name="Obiekt">Rachunek do pobrania koloru</param>
        /// <returns>Kolor do wyświetlenie</returns>
        public Color UstawKolorRachunku(Rachunek Obiekt)
        {
            // The default color is returned whenever no time rule applies: CzyWykonane set, the
            // constant-color mode, an unlisted mode, or a missing preparation time.
            var color = Pomocnicza.DomyslnyKolorRachunkuC;
            if (Biezace.CzyWykonane || Biezace.JakZmieniamyRachunki == EnumPoCzymZmieniamyRachunki.StalyKolorRachunkow)
            {
                return color;
            }

            double czas = 0;
            switch (Biezace.JakZmieniamyRachunki)
            {
                case EnumPoCzymZmieniamyRachunki.PoCzasieOdDodaniaRachunku:
                    // Minutes since the receipt was opened; e.g. opened at 12:00 with the current
                    // time 12:25 gives 25.
                    czas = SQLObiekty.Aktualnyczas().Subtract(Obiekt.DSR_DataOtwarcia).TotalMinutes;
                    break;
                case EnumPoCzymZmieniamyRachunki.DoWydaniaRachunku:
                    // DateTime.MinValue marks a receipt with no preparation time, which keeps the
                    // default color.
                    if (Obiekt.DSR_CzasPrzygotowania == DateTime.MinValue)
                    {
                        return color;
                    }
                    // The subtraction order is reversed here, so the value is minutes left until
                    // DSR_CzasPrzygotowania: positive before that moment and negative after it.
                    // For example, a preparation time of 12:30 at 12:10 gives 20.
                    czas = (Obiekt.DSR_CzasPrzygotowania.Subtract(SQLObiekty.Aktualnyczas()).TotalMinutes);
                    break;
                case EnumPoCzymZmieniamyRachunki.PoCzasieOdZabonowaniaNajstarszejNiewydanejLinijki:
                    czas = (SQLObiekty.Aktualnyczas().Subtract(Obiekt.DataNajstarszejLinijki).TotalMinutes);
                    break;
                case EnumPoCzymZmieniamyRachunki.PoCzasieOdZabonowaniaNajnowszejNiewydanejLinijki:
                    czas = (SQLObiekty.Aktualnyczas().Subtract(Obiekt.DataNajnowszejLinijki).TotalMinutes);
                    break;
                default:
                    return color;
            }
            // A threshold of zero or less switches its step off. The third color is checked only
            // inside the second-color branch, so it also needs the second threshold. For example,
            // thresholds 10 and 20 give the default for czas 5, the second color for 15 and the
            // third for 25. Thresholds 0 and 20 keep the default even at 25.
            if (Biezace.CzasDrugiKolorRachunku > 0 && czas >= Biezace.CzasDrugiKolorRachunku)
            {
                color = Pomocnicza.DrugiKolorRachunkuC;
                if (Biezace.CzasTrzeciKolorRachunku > 0 && czas >= Biezace.CzasTrzeciKolorRachunku)
                {
                    color = Pomocnicza.TrzeciKolorRachunkuC;
                }
            }
            return color;
        }

        /// <summary>
        /// Metoda publiczna zwracająca aktualny dozwolony kolor rachunku. Wraz z upływem czasu zwraca inny, taki, jako dozwolony na ten moment. Wersja dla motywu o wysokim kontraście
        /// </summary>
        /// <param name="Obiekt">Rachunek do pobrania koloru</param>
        /// <returns>Kolor do wyświetlenie</returns>
        public Color UstawKolorRachunkuHighKontrast(Rachunek Obiekt)
        {
            // Uses the same mode switch, time calculations and thresholds as UstawKolorRachunku,
            // returning the same default, second and third colors.
            var color = Pomocnicza.DomyslnyKolorRachunkuC;
            if (Biezace.CzyWykonane || Biezace.JakZmieniamyRachunki == EnumPoCzymZmieniamyRachunki.StalyKolorRachunkow)
            {
                return color;
            }

            double czas = 0;
            switch (Biezace.JakZmieniamyRachunki)
            {
                case EnumPoCzymZmieniamyRachunki.PoCzasieOdDodaniaRachunku:
                    czas = SQLObiekty.Aktualnyczas().Subtract(Obiekt.DSR_DataOtwarcia).TotalMinutes;
                    break;
                case EnumPoCzymZmieniamyRachunki.DoWydaniaRachunku:
                    if (Obiekt.DSR_CzasPrzygotowania == DateTime.MinValue)
                    {
                        return color;
                    }
                    czas = (Obiekt.DSR_CzasPrzygotowania.Subtract(SQLObiekty.Aktualnyczas()).TotalMinutes);
                    break;
                case EnumPoCzymZmieniamyRachunki.PoCzasieOdZabonowaniaNajstarszejNiewydanejLinijki:
                    czas = (SQLObiekty.Aktualnyczas().Subtract(Obiekt.DataNajstarszejLinijki).TotalMinutes);
                    break;
                case EnumPoCzymZmieniamyRachunki.PoCzasieOdZabonowaniaNajnowszejNiewydanejLinijki:
                    czas = (SQLObiekty.Aktualnyczas().Subtract(Obiekt.DataNajnowszejLinijki).TotalMinutes);
                    break;
                default:
                    return color;
            }
            if (Biezace.CzasDrugiKolorRachunku > 0 && czas >= Biezace.CzasDrugiKolorRachunku)
            {
                color = Pomocnicza.DrugiKolorRachunkuC;
                if (Biezace.CzasTrzeciKolorRachunku > 0 && czas >= Biezace.CzasTrzeciKolorRachunku)
                {
                    color = Pomocnicza.TrzeciKolorRachunkuC;
                }
            }
            return color;
        }
    }
}
