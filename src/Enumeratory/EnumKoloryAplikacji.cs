/*
 * Lists 43 themed elements with implicit values 0 to 42 in declaration order, so inserting or
 * reordering members renumbers every member after the change.
 */
namespace KDS_Android
{
    /// <summary>
    /// Elementy aplikacji, dla których KoloryAplikacji.DajKolor zwraca kolor w danym motywie.
    /// </summary>
    public enum EnumKoloryAplikacji
    {
        /// <summary>
        /// Value 0, which is also what default(EnumKoloryAplikacji) gives.
        /// </summary>
        KolorTlaCalosci,
        KolorTlaAplikacji,
        KolorTlaSumy,
        KolorTlaListyRachunku,
        KolorNapisuHoveru,
        KolorFontuAplikacji,
        KolorNapisuTylkoDolnychButtonow,
        KolorIkonekMenuDolnego,
        KolorFontuMenuDolnego,
        KolorMenu,
        KolorLewo,
        KolorCofnijOperacje,
        KolorPokazRecepture,
        KolorOdczytajWage,
        KolorZatwierdz,
        KolorPrzelaczNaZamowieniaWykonane,
        KolorPrawo,
        KolorZmienMotyw,
        KolorTlaIkonek,
        KolorFontuRachunku,
        KolorFontuListyRachunku,
        KolorHoveru,
        KolorPomiedzyPolamiWEdycjiRachunku,
        KolorTlaToolbara,
        /// <summary>
        /// Entries named Font share the same numbering as the Kolor entries; here they are 24, 27
        /// and 33.
        /// </summary>
        FontRachunkuGlownePozycje,
        KolorTlaRachunku,
        KolorFontuSumy,
        FontSumy,
        KolorHeaderaSumy,
        KolorHKNiebieski,
        KolorHKCzerwony,
        KolorIkonySpinnera,
        KolorIkonySpinneraHover,
        FontRachunkuReceptura,
        KolorPrzerywnika,
        KolorTlaNaglowkaListyPrzeplatanej,
        PierwszyKolorItemuListyPrzeplatanej,
        DrugiKolorItemuListyPrzeplatanej,
        KolorTekstuListyPrzeplatanej,
        KolorTekstuNaglowkaListyPrzeplatanej,
        KolorTlaListyPrzeplatanej,
        KolorTlaCalosciGarmazerka,
        /// <summary>
        /// Last member, value 42.
        /// </summary>
        KolorTlaIkonGarmazerka
    }
}
