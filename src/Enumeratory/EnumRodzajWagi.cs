namespace KDS_Android
{
    /// <summary>
    /// Rodzaj wagi; nazwy są pokazywane i zapisywane w konfiguracji jako tekst.
    /// </summary>
    public enum EnumRodzajWagi : byte
    {
        NieWybrana = 0,
        Brak = 1,
        CAS = 2,
        RADWAG = 3,
        FAWAGWS1 = 4,
        DIGI = 5,
        Recznie = 6
    }
}
