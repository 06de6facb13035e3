using System;

namespace KDS_Android
{

    /// <summary>
    /// Dzieki tej klasie jestesmy w stanie sprawdzic czy cos sie zmienilo w rachunkach.
    /// Dane z tej klasy odczytujemy z tabeli rachunki_semafor
    /// </summary>
    public class CzasySemafora
    {
        /// <summary>
        /// CzasZmianyRachunkow wstawiamy w przypadku gdy zostanie zmniejszona liczba pozycji na rachunku (Listuj),
        /// zostanie zmieniona oplata serwisowa lub napiwek parametrami typu oraz rabat lub kody rabny (listuj i ProponujZaplate),
        /// zostanie zmieniony status platnosci karta (ProponujZaplate) lub sposob zaplaty (VFP PlatnoscButton.ZAMIANA())
        /// </summary>
        public DateTime CzasZmianyRachunkow { get; set; } = DateTime.MinValue;

        /// <summary>
        /// While this stays at DateTime.MinValue, JestPozniej returns false for every Odczytane,
        /// since nothing is earlier.
        /// </summary>
        public DateTime CzasZmianyRachunkowKDS { get; set; } = DateTime.MinValue;

        public CzasySemafora()
        {
            CzasZmianyRachunkow = DateTime.MinValue;
            CzasZmianyRachunkowKDS = DateTime.MinValue;
        }
        /// <summary>
        /// Only the KDS time is compared, and strictly, so equal times give false. Odczytane must
        /// not be null.
        /// </summary>
        public bool JestPozniej(CzasySemafora Odczytane)
        {
            if (CzasZmianyRachunkowKDS > Odczytane.CzasZmianyRachunkowKDS)
                return true;
            return false;
        }
        /// <summary>
        /// Robimy tylko w DRODZE POWROTNEJ czyli w tym przypadku aktualizujemy semafory docelowe na podstawie odczytanych,
        /// ale tylko dla CzasZmianyRachunkowKDS! ponieważ tylko dla tego semafora wstawiamy czas więszy niż ostaniio odczytany:
        /// CzasZmianyRachunkowKDS = do (teraz+1 sekunda),
        /// ponieważ algorytm jest taki:
        /// 1. Odczytujemy czasy i zapisujemy je jako OSTATNIO ODCZYTANE,
        /// 2. wstawiamy czasy nastepny na czas = OSTATNIO ODCZYTANY czas + 1 sekunda,
        /// 3. znajdujemy rachunki zmienione / dodane w okresie = OSTATNIO ODCZYTANY czas + 1 sekunda do (teraz+1 sekunda) i je odczytujemy / pokazujemy
        /// W ten sposob unikamy podwojnego odczytu niesystnych na ekranie rachunkow ktorych czas zmiany jest przen=dodzeisiejszym i kolejny odczyt uwzglednia
        /// 1 sekunde pozniej
        /// </summary>
        public bool PosunSemafory()
        {
            // Local clock time, stored one second ahead, e.g. 12:00:00 becomes 12:00:01.
            CzasZmianyRachunkowKDS = DateTime.Now.AddSeconds(1);
            // The stored time minus one second is the moment DateTime.Now was read, so the call
            // gets the present, not the stored value.
            return SQLDostep.PrzesunSemafor(CzasZmianyRachunkowKDS.AddSeconds(-1));
        }
    }
}
