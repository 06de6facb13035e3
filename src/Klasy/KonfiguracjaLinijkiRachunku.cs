using System;

namespace KDS_Android
{
    /// <summary>
    /// Klasa reprezentująca konfigurację pojedynczej linijki rachunku (ręczne sterowanie)
    /// </summary>
    public class KonfiguracjaLinijkiRachunku
    {
        /// <summary>
        /// Jaką definicję pozycji rachunku ma reprezentować dana linijka (np. nagłówek, stopka, poszczególne produkty itp).
        /// </summary>
        public EnumPozycjeLinijekRachunku DefinicjaLinijki { get; set; }
        /// <summary>
        /// Pozycja linijki w obrębie typu (wymagane, gdy jest ich kilka typu produkt)
        /// </summary>
        public byte PozycjaLinijki { get; set; } = 0;
        /// <summary>
        /// Wyświetlany tekst, który jest wstawiany w linijkę (np. NIP, adres itp.)
        /// </summary>
        public string TekstWyswietlany { get; set; } = string.Empty;
        /// <summary>
        /// Czy tekst linijki ma być pogrubiony
        /// </summary>
        public bool CzyPogrubienie { get; set; } = false;
        /// <summary>
        /// Czy tekst linijki ma być podkreślony
        /// </summary>
        public bool CzyPodkreslenie { get; set; } = false;
        /// <summary>
        /// Czy tekst linijki ma być kursywa
        /// </summary>
        public bool CzyKursywa { get; set; } = false;

        private int _wielkoscCzcionki = 8;
        /// <summary>
        /// Wielkość czcionki linijki rachunku w punktach typograficznych
        /// </summary>
        public int WielkoscCzcionki
        {
            get
            {
                return this._wielkoscCzcionki;
            }
            set
            {
                // Out-of-range sizes are replaced by 8 rather than clamped: 5 → 8, 40 → 8, 32 →
                // 32.
                this._wielkoscCzcionki = (value < 8 || value > 32) ? 8 : value; // 8-32
            }
        }
        /// <summary>
        /// Zwraca string z atrybutami klasy (do celów wydruku?)
        /// </summary>
        /// <returns></returns>
        public string ToStringData()
        {
            // Produces seven comma-separated fields with booleans as "True"/"False", e.g.
            // "2,1,Tel: 123,True,False,False,12". The text field may itself contain commas.
            return $"{(byte)this.DefinicjaLinijki},{this.PozycjaLinijki},{this.TekstWyswietlany}," +
                   $"{this.CzyPogrubienie},{this.CzyPodkreslenie},{this.CzyKursywa},{this.WielkoscCzcionki}";
        }
        /// <summary>
        /// Zwraca instancję klasy po przekazaniu prawidłowo sformatowanego string z danymi funkcji (do celów wydruku?).
        /// Jeżeli dane są nieprawidłowe, to zwracany jest null.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static KonfiguracjaLinijkiRachunku FromStringData(string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                return null;
            }
            string[] dataArray = data.Split(',');
            if (dataArray.Length > 7) // przecinki w TekstWyswietlany: tekst to pola między dwoma pierwszymi a czterema ostatnimi
            {
                // Example: "2,1,a,b,True,False,False,12" splits into 8 parts and is rebuilt with
                // the text "a,b". Fewer than 7 parts is rejected below.
                dataArray = new[] { dataArray[0], dataArray[1], string.Join(",", dataArray[2..^4]), dataArray[^4], dataArray[^3], dataArray[^2], dataArray[^1] };
            }
            if (dataArray.Length != 7)
            {
                return null;
            }
            var tempKLR = new KonfiguracjaLinijkiRachunku();

            try
            {
                // Ustawienie DefinicjaLinijki
                if (!byte.TryParse(dataArray[0], out byte defRachunkuByte))
                {
                    return null;
                }
                // IsDefined requires the value's type to match the enum's underlying type; a
                // mismatch throws, and the catch turns that into null.
                if (!Enum.IsDefined(typeof(EnumPozycjeLinijekRachunku), defRachunkuByte))
                {
                    return null;
                }
                tempKLR.DefinicjaLinijki = (EnumPozycjeLinijekRachunku)defRachunkuByte;

                // Ustawienie PozycjaLinijki
                if (!int.TryParse(dataArray[1], out int pozycjaLinijki))
                {
                    return null;
                }
                // The cast is unchecked, so out-of-range numbers wrap: 300 → 44, -1 → 255.
                tempKLR.PozycjaLinijki = (byte)pozycjaLinijki;

                // Ustawienie TekstWyswietlany
                tempKLR.TekstWyswietlany = dataArray[2];

                // Ustawienie CzyPogrubienie
                if (!Boolean.TryParse(dataArray[3], out bool czyPogrubienie))
                {
                    // Unlike KonfiguracjaRachunku, an unparsable flag falls back to false instead
                    // of rejecting the whole line.
                    czyPogrubienie = false;
                }
                tempKLR.CzyPogrubienie = czyPogrubienie;

                // Ustawienie CzyPodkreslenie
                if (!Boolean.TryParse(dataArray[4], out bool czyPodkreslenie))
                {
                    czyPodkreslenie = false;
                }
                tempKLR.CzyPodkreslenie = czyPodkreslenie;

                // Ustawienie CzyKursywa
                if (!Boolean.TryParse(dataArray[5], out bool czyKursywa))
                {
                    czyKursywa = false;
                }
                tempKLR.CzyKursywa = czyKursywa;

                // Ustawienie WielkoscCzcionki
                if (!int.TryParse(dataArray[6], out int wielkoscCzcionki))
                {
                    wielkoscCzcionki = 8;
                }
                // The byte cast wraps before the 8–32 check: "288" becomes 32 and is kept, while
                // "300" becomes 44 and then 8.
                tempKLR.WielkoscCzcionki = (byte)wielkoscCzcionki;

                return tempKLR;
            }
            catch (Exception E)
            {
                // Any exception is treated the same as malformed input.
                return null;
            }
        }
        /// <summary>
        /// Zwraca całe dane z tej klasy w jednym stringu w wyłącznie do celów poglądowych (do celów wydruku?).
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Enum.GetName gives null for an undefined value, which prints as empty here.
            return $"DefinicjaLinijki: {Enum.GetName(typeof(EnumPozycjeLinijekRachunku), this.DefinicjaLinijki)}, " +
                   $"PozycjaLinijki: {this.PozycjaLinijki}, TekstWyswietlany: {this.TekstWyswietlany}, " +
                   $"CzyPogrubienie: {this.CzyPogrubienie}, CzyPodkreslenie: {this.CzyPodkreslenie}, CzyKursywa: {this.CzyKursywa}, " +
                   $"WielkoscCzcionki: {this.WielkoscCzcionki}";
        }
    }
}
