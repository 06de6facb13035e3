using System;

namespace KDS_Android.Klasy
{
    /// <summary>
    /// Klasa pomocnicza do odczytu i zapisu historii wersji oprogramowania na serwerze
    /// </summary>
    public class HistoriaWersji
    {
        /// <summary>
        /// Setter i getter dla wyświetlanego numeru wersji
        /// </summary>
        public string Wersja { get; set; }
        /// <summary>
        /// Seter i getter dla daty uaktualnienia wersji
        /// </summary>
        public DateTime Data { get; set; }
        /// <summary>
        /// Zwraca obiekt jako string
        /// </summary>
        /// <returns><see cref="string"/> informacji o obiekcie</returns>
        public override string ToString()
        { return Wersja + "|" + Data.ToString("yyyy.MM.dd HH:mm"); }
        /// <summary>
        /// Tworzy nowy obiekt na podstawie przesłanego stringa
        /// </summary>
        /// <param name="s">String który będzie uzyty do utworzenia obiektu</param>
        /// <returns>Prawda, gdy przesłany string był poprawny i udało się utworzyć obiekt, false w przypadku odwrotnym</returns>
        public bool FromString(string s)
        {
            // Expects exactly "version|date", as written by ToString. A version containing '|'
            // always fails.
            string[] token = s.Split('|');
            if (token.Length != 2)
            {
                return false;
            }

            // Wersja is assigned before the date is checked, so a bad date still changes Wersja.
            Wersja = token[0];
            // The date is parsed with the current culture, not with the exact pattern used by
            // ToString.
            if (!DateTime.TryParse(token[1], out var date))
            {
                return false;
            }

            Data = date;
            return true;
        }
    }
}
