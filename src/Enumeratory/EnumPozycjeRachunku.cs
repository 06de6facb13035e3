namespace KDS_Android
{
    /// <summary>
    /// Dane rachunku pokazywane w polach nagłówka rachunku (zapisywane jako bajt w schemacie rachunku).
    /// </summary>
    public enum EnumPozycjeRachunku : byte
    {
        /// <summary>
        /// Values are persisted as bytes in the bill layout, so existing numbers must stay fixed. 0
        /// means an empty field.
        /// </summary>
        Brak = 0,
        CzasOdOtwarciaZamowienia = 1,
        WartoscZamowienia = 2,
        SkrotStolika = 3,
        NumerDzienny = 4,
        NumerNaWynos = 5,
        NumerZamowienia = 6,
        TypOtwarciaRachunku = 7,
        NumerStolika = 8,
        KtoPrzyjalZamowienie = 9,
        AdresZamowienia = 10,
        CzasOdPrzyjeciaOstatniejPotrawy = 11,
        CzasGotowosciDoWydania = 12,
        CzasOdZabonowania = 13,
        OpisRachunku = 14,
        SSP_Nazwa = 15
    }
}
