using System.Collections.Generic;

namespace KDS_Android
{
    /// <summary>
    /// Zawartość jednego pliku preferencji (do zrzutu i wczytania całej konfiguracji)
    /// </summary>
    public class DanePreferencji
    {
        /// <summary>
        /// Nazwa pliku preferencji
        /// </summary>
        public string Nazwa { get; set; }
        /// <summary>
        /// Pary klucz - wartość zapisane w pliku preferencji
        /// </summary>
        public List<KeyValuePair<int, string>> NazwaList { get; set; }
    }
}
