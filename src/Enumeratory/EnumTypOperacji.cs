/*
 * Byte-backed status codes with explicit, non-contiguous values: 3 to 9, then 12.
 */
namespace KDS_Android
{
    /// <summary>
    /// Status linijki (DSL_DLSID).
    /// </summary>
    public enum EnumTypOperacji : byte
    {
        Zamowiony = 3,
        Wydruk = 4,
        WProdukcji = 5,
        Wyprodukowany = 6,
        DoOdbioru = 7,
        Zatwierdzone = 8,
        Wydany = 9,
        Usuniety = 12
    }
}
