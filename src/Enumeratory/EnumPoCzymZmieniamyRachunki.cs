namespace KDS_Android
{
    /// <summary>
    /// Sposób zmiany kolorów (i kolejności) rachunków, zapisywany jako liczba 0 - 4.
    /// </summary>
    public enum EnumPoCzymZmieniamyRachunki
    {
        StalyKolorRachunkow = 0,
        PoCzasieOdDodaniaRachunku = 1,
        DoWydaniaRachunku = 2,
        PoCzasieOdZabonowaniaNajstarszejNiewydanejLinijki = 3,
        PoCzasieOdZabonowaniaNajnowszejNiewydanejLinijki = 4
    }
}
