namespace KDS_Android
{
    /// <summary>
    /// Rachunki przypięte są sortowane przed odpiętymi.
    /// </summary>
    public enum EnumPrzypiete
    {
        Przypiety = 0,
        Odpiety = 1
    }
}
