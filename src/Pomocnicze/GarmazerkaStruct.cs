/*
 * Holds one item-list entry: an article name, a decimal quantity and an integer position, all set
 * by the constructor.
 */
namespace KDS_Android.Pomocnicze;

public struct GarmazerkaStruct
{
    public string ArtykułNazwa { get; set; }

    public decimal Ilosc { get; set; }
    public int Position { get; set; }

    public GarmazerkaStruct(string p_ArtykułNazwa, decimal p_Ilosc, int p_Position)
    {
        ArtykułNazwa = p_ArtykułNazwa;
        Ilosc = p_Ilosc;
        Position = p_Position;
    }
}
