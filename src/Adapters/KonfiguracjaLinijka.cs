/*
 * Holds one configuration entry: its definition code, stored as a byte-sized Id, and its text
 * data.
 */
namespace KDS_Android
{
    public class KonfiguracjaLinijka
    {
        public string Dane { get; set; }
        public int Id { get; set; }
        public KonfiguracjaLinijka() { }
        public KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji p_Definicja, string p_Dane)
        {
            this.Id = (byte)p_Definicja;
            this.Dane = p_Dane;
        }
    }
}
