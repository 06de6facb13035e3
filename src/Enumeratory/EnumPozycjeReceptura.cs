/*
 * Four members with implicit values 0 to 3 in declaration order.
 */
namespace KDS_Android
{
    public enum EnumPozycjeReceptura
    {
        ART_NazwaSkladnika,
        ART_JMZ,
        ART_Ilosc,
        ART_IloscPorcji
    }
}
