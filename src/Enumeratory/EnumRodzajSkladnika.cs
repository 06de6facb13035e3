namespace KDS_Android
{
    /// <summary>
    /// Rodzaj składnika linijki (DSL_DLTID). Plus i Minus to dawne nazwy Dodany i Odjety.
    /// </summary>
    public enum EnumRodzajSkladnika
    {
        Niezdefiniowany = 0,
        Glowny = 4,
        Standardowy = 5,
        Dodany = 6,
        Odjety = 7,
        Plus = Dodany,
        Minus = Odjety
    }
}
