namespace KDS_Android.Enumeratory
{
    /// <summary>
    /// Operacja wykonywana na zaznaczonych linijkach.
    /// </summary>
    public enum EnumOperacjeNaLinijce
    {
        ZmienStatus,
        WpiszWage
    }
}
