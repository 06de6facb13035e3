using System;

namespace KDS_Android
{
    /// <summary>
    /// Klasa reprezentująca konfigurację pojedynczej linijki rachunku (ręczne sterowanie)
    /// </summary>
    public class KonfiguracjaRachunku
    {
        /// <summary>
        /// Jaką definicję pozycji rachunku ma reprezentować dana linijka (np. nagłówek, stopka, poszczególne produkty itp).
        /// </summary>
        public EnumPozycjeRachunku DefinicjaRachunku { get; set; }
        /// <summary>
        /// Pozycja linijki w obrębie typu (wymagane, gdy jest ich kilka typu produkt)
        /// </summary>
        public int PozycjaRachunku { get; set; }
        /// <summary>
        /// Wyświetlany tekst, który jest wstawiany w linijkę (np. NIP, adres itp.)
        /// </summary>
        public string TekstWyswietlany { get; set; }
        /// <summary>
        /// Czy tekst linijki ma być pogrubiony
        /// </summary>
        public bool CzyPogrubienie { get; set; }
        /// <summary>
        /// Czy tekst linijki ma być podkreślony
        /// </summary>
        public bool CzyPodkreslenie { get; set; }
        /// <summary>
        /// Czy tekst linijki ma być kursywa
        /// </summary>
        public bool CzyKursywa { get; set; }

        int p_WielkoscCzcionki = 8;
        /// <summary>
        /// Wielkość czcionki linijki rachunku w punktach typograficznych
        /// </summary>
        public int WielkoscCzcionki
        {
            get
            {
                return p_WielkoscCzcionki;
            }
            set
            {
                var tempVal = value;
                if (tempVal < 8 || tempVal > 32)
                {
                    tempVal = 8; // 8-32
                }
                this.p_WielkoscCzcionki = tempVal;
            }
        }
        public KonfiguracjaRachunku() { }
        /// <summary>
        /// Zwraca string z atrybutami klasy (do celów wydruku?)
        /// </summary>
        /// <returns></returns>
        public string ToStringData()
        {
            // Same seven-field format as KonfiguracjaLinijkiRachunku, e.g.
            // "3,2,Razem,False,True,False,10".
            return $"{(byte)this.DefinicjaRachunku},{this.PozycjaRachunku},{this.TekstWyswietlany}," +
                   $"{this.CzyPogrubienie},{this.CzyPodkreslenie},{this.CzyKursywa},{this.WielkoscCzcionki}";
        }
        /// <summary>
        /// Zwraca instancję klasy po przekazaniu prawidłowo sformatowanego string z danymi funkcji (do celów wydruku?).
        /// Jeżeli dane są nieprawidłowe, to zwracany jest null.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static KonfiguracjaRachunku FromStringData(string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                return null;
            }
            string[] dataArray = data.Split(',');
            if (dataArray.Length > 7) // przecinki w TekstWyswietlany: tekst to pola między dwoma pierwszymi a czterema ostatnimi
            {
                // Example: "3,2,x,y,z,False,True,False,10" has 9 parts, and fields 2..^4 are
                // joined back into the text "x,y,z".
                dataArray = new[] { dataArray[0], dataArray[1], string.Join(",", dataArray[2..^4]), dataArray[^4], dataArray[^3], dataArray[^2], dataArray[^1] };
            }
            if (dataArray.Length != 7)
            {
                return null;
            }
            var tempKR = new KonfiguracjaRachunku();

            try
            {
                // Ustawienie DefinicjaRachunku
                if (!byte.TryParse(dataArray[0], out byte defRachunkuByte))
                {
                    return null;
                }
                // IsDefined requires the byte value to match the enum's underlying type; a
                // mismatch throws and ends up as null in the catch.
                if (!Enum.IsDefined(typeof(EnumPozycjeRachunku), defRachunkuByte))
                {
                    return null;
                }
                tempKR.DefinicjaRachunku = (EnumPozycjeRachunku)defRachunkuByte;

                // Ustawienie PozycjaRachunku
                if (!int.TryParse(dataArray[1], out int pozycjaRachunku))
                {
                    return null;
                }
                // Stored as int, so unlike PozycjaLinijki no wrapping occurs.
                tempKR.PozycjaRachunku = pozycjaRachunku;

                // Ustawienie TekstWyswietlany
                tempKR.TekstWyswietlany = dataArray[2];

                // Ustawienie CzyPogrubienie
                if (!Boolean.TryParse(dataArray[3], out bool czyPogrubienie))
                {
                    // This parser is strict: any unparsable flag or size rejects the whole line
                    // with null.
                    return null;
                }
                tempKR.CzyPogrubienie = czyPogrubienie;

                // Ustawienie CzyPodkreslenie
                if (!Boolean.TryParse(dataArray[4], out bool czyPodkreslenie))
                {
                    return null;
                }
                tempKR.CzyPodkreslenie = czyPodkreslenie;

                // Ustawienie CzyKursywa
                if (!Boolean.TryParse(dataArray[5], out bool czyKursywa))
                {
                    return null;
                }
                tempKR.CzyKursywa = czyKursywa;

                // Ustawienie WielkoscCzcionki
                if (!int.TryParse(dataArray[6], out int wielkoscCzcionki))
                {
                    return null;
                }
                // A parsed size outside 8–32 is not rejected; the setter stores 8 instead, e.g.
                // "40" → 8.
                tempKR.WielkoscCzcionki = wielkoscCzcionki;

                return tempKR;
            }
            catch (Exception E)
            {
                return null;
            }
        }
        /// <summary>
        /// Zwraca całe dane z tej klasy w jednym stringu w wyłącznie do celów poglądowych (do celów wydruku?).
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return $"DefinicjaRachunku: {Enum.GetName(typeof(EnumPozycjeRachunku), this.DefinicjaRachunku)}, " +
                   $"PozycjaRachunku: {this.PozycjaRachunku}, " +
                   $"TekstWyswietlany: {this.TekstWyswietlany}, " +
                   $"CzyPogrubienie: {this.CzyPogrubienie}, " +
                   $"CzyPodkreslenie: {this.CzyPodkreslenie}, " +
                   $"CzyKursywa: {this.CzyKursywa}, " +
                   $"WielkoscCzcionki: {this.WielkoscCzcionki}";
        }
    }
}
