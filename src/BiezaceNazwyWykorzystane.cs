/*
 * Creates a shared set of display labels on the first read of Singleton. Each label comes from
 * passing a fixed literal through NazwyZTlumaczeniem.NazwaPoTlumaczeniu. After that, callers read
 * the properties or overwrite them through the setters.
 */
using Android.Runtime;
using Android.Widget;

namespace KDS_Android
{
    public class BiezaceNazwyWykorzystane
    {
        /// <summary>
        /// The leading spaces in " min" and " Wiele" and the trailing " : " in "Stolik : " are part
        /// of the text handed to the lookup.
        /// </summary>
        public BiezaceNazwyWykorzystane()
        {
            NazwaMinimum = NazwyZTlumaczeniem.NazwaPoTlumaczeniu(" min");
            NazwaDostawa = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Dostawa");
            NazwaNaWynos = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Na wynos");
            NazwaNaStolik = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Na stolik");
            NazwaZOpisem = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Z opisem");
            NazwaBrak = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Brak");
            NazwaStolik = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Stolik : ");
            NazwaWiele = NazwyZTlumaczeniem.NazwaPoTlumaczeniu(" Wiele");
        }

        public static BiezaceNazwyWykorzystane Singleton
        {
            get
            {
                // The constructor's lookups run only on the first read. Every later read returns
                // the same object, so values assigned through setters are seen by all callers.
                if ( m_Obiekt == null )
                { 
                    m_Obiekt = new BiezaceNazwyWykorzystane();
                }
                return BiezaceNazwyWykorzystane.m_Obiekt;
            }
        }

        private	static BiezaceNazwyWykorzystane m_Obiekt;

        public string NazwaMinimum { get; set; }
        public string NazwaDostawa { get; set; }
        public string NazwaNaWynos { get; set; }
        public string NazwaNaStolik { get; set; }
        public string NazwaZOpisem { get; set; }
        public string NazwaBrak { get; set; }
        public string NazwaStolik { get; set; }
        public string NazwaWiele { get; set; }
        /// <summary>
        /// The constructor never sets this property, so it stays null until a caller assigns it.
        /// </summary>
        public string SSPNazwa { get; set; }

    }
}
