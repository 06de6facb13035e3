namespace KDS_Android
{
    /// <summary>
    /// Język aplikacji; nazwa jest zapisywana w konfiguracji jako tekst.
    /// </summary>
    public enum EnumJezyk
    {
        PL,
        EN,
        AR
    }
}
