/*
 * Lists the kinds of bill-line data that a line field can show; each kind is stored as a byte in
 * the line schema.
 */
namespace KDS_Android
{
    /// <summary>
    /// Dane linijki rachunku pokazywane w polach linijki (zapisywane jako bajt w schemacie linijek rachunku).
    /// </summary>
    public enum EnumPozycjeLinijekRachunku : byte
    {
        /// <summary>
        /// Brak (0) marks an unassigned field. Saved schemas hold these numbers, so changing an
        /// existing value would change what stored fields show.
        /// </summary>
        Brak = 0,
        NumerPozycji = 1,
        KolejnoscPodawania = 2,
        NumerGoscia = 3,
        JMS = 4,
        CzasWykonania = 5,
        Opis = 6,
        Rozmiar = 7,
        Zawartosc = 8,
        NazwaArtykulu = 9,
        InformacjeDlaKuchni = 10,
        Ilosc = 11,
        CenaBrutto = 12,
        NaIleDzielonaPizza = 13,
        NaIleKrojonaPizza = 14,
        IloscTalerzy = 15,
        NazwaReceptury = 16,
        DataOperacji = 17,
        DataZamowienia = 18,
        DataStorna = 19,
        DataPrzygotowania = 20,
        NazwiskoImie = 21,
        DLTOpis = 22,
        DLSOPIS = 23,
        Wartosc = 24,
        SSPNazwa = 25
    }
}
