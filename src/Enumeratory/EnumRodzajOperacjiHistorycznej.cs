namespace KDS_Android
{
    /// <summary>
    /// Rodzaj operacji zapamiętanej do cofnięcia.
    /// </summary>
    public enum EnumRodzajOperacjiHistorycznej
    {
        ZmianaStatusu,
        ZmianaWagi
    }
}
