namespace KDS_Android
{
    /// <summary>
    /// Rodzaj systemu; nazwa jest zapisywana w konfiguracji jako tekst.
    /// </summary>
    public enum EnumRodzajSystemu
    {
        ZALTAREN,
        S4H
    }
}
