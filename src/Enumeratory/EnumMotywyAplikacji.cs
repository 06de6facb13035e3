namespace KDS_Android
{
    /// <summary>
    /// Motywy aplikacji, zapisywane jako liczba (0 - motyw ciemny, domyślny).
    /// </summary>
    public enum EnumMotywyAplikacji : byte
    {
        CiemnyMotyw = 0,
        JasnyMotyw = 1,
        Pastel = 2,
        HighContrast = 3,
        Ketchup = 4
    }
}
