namespace KDS_Android
{
    /// <summary>
    /// Czcionki rachunku; nazwy są zapisywane w konfiguracji jako tekst.
    /// </summary>
    public enum EnumCzcionki
    {
        Arial,
        Archivo_Black,
        Alex,
        Open_Sans
    }
}
