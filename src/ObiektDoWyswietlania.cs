/*
 * Groups a Rachunek, one Linijka and a Skladnik list with three string arrays for display rows.
 * All are public settable properties, and the empty constructor leaves them null.
 */
using System.Collections.Generic;

namespace KDS_Android
{
    public class ObiektDoWyswietlania
    {
        public Rachunek rachunek { get; set; }
        public Linijka linijka{ get; set; }
        public List<Skladnik> skladniki{ get; set; }

        public string[] Wiersz1 {get;set;}
        public string[] Wiersz2 { get; set; }

        public string[] Wiersz3 { get; set; }


        public ObiektDoWyswietlania()
        {
            
        }
    }
}
