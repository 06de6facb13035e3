using static KDS_Android.Podstawowa_Klasa_Fragmentu;

namespace KDS_Android
{
    public static class KoloryAplikacji
    {
        public static string DajKolor(EnumMotywyAplikacji Motyw, EnumKoloryAplikacji CzegoKolor)
        {
            switch (Motyw)
            {
                case EnumMotywyAplikacji.CiemnyMotyw:
                    return MotywCiemny(CzegoKolor);
                case EnumMotywyAplikacji.JasnyMotyw:
                    return MotywJasny(CzegoKolor);
                case EnumMotywyAplikacji.Pastel:
                    return MotywPastel(CzegoKolor);
                case EnumMotywyAplikacji.HighContrast:
                    return MotywWysokiegoKontrastu(CzegoKolor);
            }
            return string.Empty;
        }

        private static string MotywWysokiegoKontrastu(EnumKoloryAplikacji CzegoKolor)
        {
            switch (CzegoKolor)
            {
                case EnumKoloryAplikacji.KolorTlaCalosci:
                    return "#000000";
                case EnumKoloryAplikacji.KolorTlaAplikacji:
                    return "#191221";
                case EnumKoloryAplikacji.KolorTlaSumy:
                    return "#191221";
                case EnumKoloryAplikacji.KolorTlaListyRachunku:
                    return "#000000";
                case EnumKoloryAplikacji.KolorNapisuHoveru:
                    return "#F982FF";
                case EnumKoloryAplikacji.KolorFontuAplikacji:
                    return "#FAFF00";
                case EnumKoloryAplikacji.KolorNapisuTylkoDolnychButtonow:
                    return "#43FFFF";
                case EnumKoloryAplikacji.KolorIkonekMenuDolnego:
                    return "#43FFFF";
                case EnumKoloryAplikacji.KolorFontuMenuDolnego:
                    return "#FAFF00";
                case EnumKoloryAplikacji.KolorMenu:
                    return "#191221";
                case EnumKoloryAplikacji.KolorLewo:
                    return "#191221";
                case EnumKoloryAplikacji.KolorCofnijOperacje:
                    return "#191221";
                case EnumKoloryAplikacji.KolorPokazRecepture:
                    return "#191221";
                case EnumKoloryAplikacji.KolorOdczytajWage:
                    return "#191221";
                case EnumKoloryAplikacji.KolorZatwierdz:
                    return "#191221";
                case EnumKoloryAplikacji.KolorPrzelaczNaZamowieniaWykonane:
                    return "#191221";
                case EnumKoloryAplikacji.KolorPrawo:
                    return "#191221";
                case EnumKoloryAplikacji.KolorZmienMotyw:
                    return "#191221";
                case EnumKoloryAplikacji.KolorTlaIkonek:
                    return "#FAFF00";
                case EnumKoloryAplikacji.KolorFontuRachunku:
                    return "#FAFF00";
                case EnumKoloryAplikacji.KolorFontuListyRachunku:
                    return "#FFFFFF";
                case EnumKoloryAplikacji.KolorHoveru:
                    return "#191221";
                case EnumKoloryAplikacji.KolorPomiedzyPolamiWEdycjiRachunku:
                    return "#F982FF";
                case EnumKoloryAplikacji.KolorTlaToolbara:
                    return "#7309A9";
                case EnumKoloryAplikacji.FontRachunkuGlownePozycje:
                    return "";
                case EnumKoloryAplikacji.KolorTlaRachunku:
                    return "#191221";
                case EnumKoloryAplikacji.KolorFontuSumy:
                    return "#FFFFFF";
                case EnumKoloryAplikacji.FontSumy:
                    return "";
                case EnumKoloryAplikacji.KolorHeaderaSumy:
                    return "#191221";
                case EnumKoloryAplikacji.KolorHKNiebieski:
                    return "#71c6f3";
                case EnumKoloryAplikacji.KolorHKCzerwony:
                    return "#EC3838";
                case EnumKoloryAplikacji.KolorIkonySpinnera:
                    return "#FAFF00";
                case EnumKoloryAplikacji.KolorIkonySpinneraHover:
                    return "#F982FF";
                case EnumKoloryAplikacji.FontRachunkuReceptura:
                    return "";
                case EnumKoloryAplikacji.KolorPrzerywnika:
                    return "";
                case EnumKoloryAplikacji.KolorTlaNaglowkaListyPrzeplatanej:
                    return "#330449";
                case EnumKoloryAplikacji.PierwszyKolorItemuListyPrzeplatanej:
                    return "#000000";
                case EnumKoloryAplikacji.DrugiKolorItemuListyPrzeplatanej:
                    return "#3F3F3F";
                case EnumKoloryAplikacji.KolorTekstuListyPrzeplatanej:
                    return "#FFFFFF";
                case EnumKoloryAplikacji.KolorTekstuNaglowkaListyPrzeplatanej:
                    return "#FAFF00";
                case EnumKoloryAplikacji.KolorTlaListyPrzeplatanej:
                    return "#FAFF00";
                case EnumKoloryAplikacji.KolorTlaCalosciGarmazerka:
                    return "#000000";
				case EnumKoloryAplikacji.KolorTlaIkonGarmazerka:
					return "#FAFF00";
            }
            return string.Empty;
        }

        private static string MotywCiemny(EnumKoloryAplikacji CzegoKolor)
        {
            switch (CzegoKolor)
            {
                case EnumKoloryAplikacji.KolorTlaCalosci:
                    return "#1C282E";
                case EnumKoloryAplikacji.KolorTlaAplikacji:
                    return "#1B313D";
                case EnumKoloryAplikacji.KolorTlaSumy:
                    return "#1B313D";
                case EnumKoloryAplikacji.KolorTlaListyRachunku:
                    return "#FFFFFF";
                case EnumKoloryAplikacji.KolorNapisuHoveru:
                    return "#1B313D";
                case EnumKoloryAplikacji.KolorFontuAplikacji:
                    return "#FFFFFF";
                case EnumKoloryAplikacji.KolorTlaRachunku:
                    return "#EC3838";
                case EnumKoloryAplikacji.KolorNapisuTylkoDolnychButtonow:
                    return "#FFFFFF";
                case EnumKoloryAplikacji.KolorIkonekMenuDolnego:
                    return "#FFFFFF";
                case EnumKoloryAplikacji.KolorFontuMenuDolnego:
                    return "#FFFFFF";
                case EnumKoloryAplikacji.KolorMenu:
                    return "#1B313D";
                case EnumKoloryAplikacji.KolorLewo:
                    return "#1B313D";
                case EnumKoloryAplikacji.KolorCofnijOperacje:
                    return "#1B313D";
                case EnumKoloryAplikacji.KolorPokazRecepture:
                    return "#1B313D";
                case EnumKoloryAplikacji.KolorOdczytajWage:
                    return "#1B313D";
                case EnumKoloryAplikacji.KolorZatwierdz:
                    return "#1B313D";
                case EnumKoloryAplikacji.KolorPrzelaczNaZamowieniaWykonane:
                    return "#1B313D";
                case EnumKoloryAplikacji.KolorPrawo:
                    return "#1B313D";
                case EnumKoloryAplikacji.KolorZmienMotyw:
                    return "#1B313D";
                case EnumKoloryAplikacji.KolorTlaIkonek:
                    return "#FFFFFF";
                case EnumKoloryAplikacji.KolorFontuRachunku:
                    return "#000000";
                case EnumKoloryAplikacji.KolorFontuListyRachunku:
                    return "#000000";
                case EnumKoloryAplikacji.KolorHoveru:
                    return "#CCD3D9";
                case EnumKoloryAplikacji.KolorPomiedzyPolamiWEdycjiRachunku:
                    return "#6A8595";
                case EnumKoloryAplikacji.KolorTlaToolbara:
                    return "#05405A";
                case EnumKoloryAplikacji.FontRachunkuGlownePozycje:
                    return "";
                case EnumKoloryAplikacji.KolorFontuSumy:
                    return "#FFFFFF";
                case EnumKoloryAplikacji.FontSumy:
                    return "";
                case EnumKoloryAplikacji.KolorHeaderaSumy:
                    return "#81A2B5";
                case EnumKoloryAplikacji.KolorIkonySpinnera:
                    return "#FFFFFF";
                case EnumKoloryAplikacji.KolorIkonySpinneraHover:         
                    return "#1B313D";
                case EnumKoloryAplikacji.FontRachunkuReceptura:
                    return "";
                case EnumKoloryAplikacji.KolorPrzerywnika:
                    return "#FFFFFF";
                case EnumKoloryAplikacji.KolorTlaNaglowkaListyPrzeplatanej:
                    return "#1C282E";
                case EnumKoloryAplikacji.PierwszyKolorItemuListyPrzeplatanej:
                    return "#6A8595";
                case EnumKoloryAplikacji.DrugiKolorItemuListyPrzeplatanej:
                    return "#1B313D";
                case EnumKoloryAplikacji.KolorTekstuListyPrzeplatanej:
                    return "#FFFFFF";
                case EnumKoloryAplikacji.KolorTekstuNaglowkaListyPrzeplatanej:
                    return "#FFFFFF";
                case EnumKoloryAplikacji.KolorTlaListyPrzeplatanej:
                    return "#1C282E";
                case EnumKoloryAplikacji.KolorTlaCalosciGarmazerka:
                    return "#1C282E";
				case EnumKoloryAplikacji.KolorTlaIkonGarmazerka:
					return "#CCD3D9";
			}
            return string.Empty;
        }

        private static string MotywJasny(EnumKoloryAplikacji CzegoKolor)
        {
            switch(CzegoKolor)
            {
                case EnumKoloryAplikacji.KolorTlaCalosci:
                    return "#FFFFFF";
                case EnumKoloryAplikacji.KolorTlaAplikacji:
                    return "#EDEEEE";
                case EnumKoloryAplikacji.KolorTlaSumy:
                    return "#EDEEEE";
                case EnumKoloryAplikacji.KolorTlaListyRachunku:
                    return "#FFFFFF";
                case EnumKoloryAplikacji.KolorNapisuHoveru:
                    return "#1B313D";
                case EnumKoloryAplikacji.KolorFontuAplikacji:
                    return "#1B313D";
                case EnumKoloryAplikacji.KolorTlaRachunku:
                    return "#EC3838";
                case EnumKoloryAplikacji.KolorNapisuTylkoDolnychButtonow:
                    return "#1B313D";
                case EnumKoloryAplikacji.KolorIkonekMenuDolnego:
                    return "#1B313D";
                case EnumKoloryAplikacji.KolorFontuMenuDolnego:
                    return "#1B313D";
                case EnumKoloryAplikacji.KolorMenu:
                    return "#EDEEEE";
                case EnumKoloryAplikacji.KolorLewo:
                    return "#EDEEEE";
                case EnumKoloryAplikacji.KolorCofnijOperacje:
                    return "#FF778E";
                case EnumKoloryAplikacji.KolorPokazRecepture:
                    return "#EDEEEE";
                case EnumKoloryAplikacji.KolorOdczytajWage:
                    return "#EDEEEE";
                case EnumKoloryAplikacji.KolorZatwierdz:
                    return "#71C6F3";
                case EnumKoloryAplikacji.KolorPrzelaczNaZamowieniaWykonane:
                    return "#EDEEEE";
                case EnumKoloryAplikacji.KolorPrawo:
                    return "#EDEEEE";
                case EnumKoloryAplikacji.KolorZmienMotyw:
                    return "#EDEEEE";
                case EnumKoloryAplikacji.KolorTlaIkonek:
                    return "#1B313D";
                case EnumKoloryAplikacji.KolorFontuRachunku:
                    return "#000000";
                case EnumKoloryAplikacji.KolorFontuListyRachunku:
                    return "#000000";
                case EnumKoloryAplikacji.KolorHoveru:
                    return "#71C6F3";
                case EnumKoloryAplikacji.KolorPomiedzyPolamiWEdycjiRachunku:
                    return "#6A8595";
                case EnumKoloryAplikacji.KolorTlaToolbara:
                    return "#71C6F3";
                case EnumKoloryAplikacji.FontRachunkuGlownePozycje:
                    return "";
                case EnumKoloryAplikacji.KolorFontuSumy:
                    return "#1B313D";
                case EnumKoloryAplikacji.FontSumy:
                    return "";
                case EnumKoloryAplikacji.KolorHeaderaSumy:
                    return "#81A2B5";
                case EnumKoloryAplikacji.KolorIkonySpinnera:
                    return "#05405A";
                case EnumKoloryAplikacji.KolorIkonySpinneraHover:
                    return "#05405A";
                case EnumKoloryAplikacji.FontRachunkuReceptura:
                    return "";
                case EnumKoloryAplikacji.KolorPrzerywnika:
                    return "#6A8595";
                case EnumKoloryAplikacji.KolorTlaNaglowkaListyPrzeplatanej:
                    return "#CCD3D9";
                case EnumKoloryAplikacji.PierwszyKolorItemuListyPrzeplatanej:
                    return "#FFFFFF";
                case EnumKoloryAplikacji.DrugiKolorItemuListyPrzeplatanej:
                    return "#EDEEEE";
                case EnumKoloryAplikacji.KolorTekstuListyPrzeplatanej:
                    return "#000000";
                case EnumKoloryAplikacji.KolorTekstuNaglowkaListyPrzeplatanej:
                    return "#000000";
                case EnumKoloryAplikacji.KolorTlaListyPrzeplatanej:
                    return "#CCD3D9";
                case EnumKoloryAplikacji.KolorTlaCalosciGarmazerka:
                    return "#FFFFFF";
				case EnumKoloryAplikacji.KolorTlaIkonGarmazerka:
					return "#71C6F3";
			}
            return string.Empty;
        }

        private static string MotywPastel(EnumKoloryAplikacji CzegoKolor)
        {
            switch(CzegoKolor)
            {
                case EnumKoloryAplikacji.KolorTlaCalosci:
                    return "#D6EADF";
                case EnumKoloryAplikacji.KolorTlaAplikacji:
                    return "#B8E0D2";
                case EnumKoloryAplikacji.KolorTlaSumy:
                    return "#B8E0D2";
                case EnumKoloryAplikacji.KolorTlaListyRachunku:
                    return "#FFFFFF";
                case EnumKoloryAplikacji.KolorNapisuHoveru:
                    return "#1C282E";
                case EnumKoloryAplikacji.KolorFontuAplikacji:
                    return "#1C282E";
                case EnumKoloryAplikacji.KolorTlaRachunku:
                    return "#EC3838";
                case EnumKoloryAplikacji.KolorNapisuTylkoDolnychButtonow:
                    return "#1C282E";
                case EnumKoloryAplikacji.KolorIkonekMenuDolnego:
                    return "#1C282E";
                case EnumKoloryAplikacji.KolorFontuMenuDolnego:
                    return "#1C282E";
                case EnumKoloryAplikacji.KolorMenu:
                    return "#B8E0D2";
                case EnumKoloryAplikacji.KolorLewo:
                    return "#809BCE";
                case EnumKoloryAplikacji.KolorCofnijOperacje:
                    return "#EAC4D5";
                case EnumKoloryAplikacji.KolorPokazRecepture:
                    return "#B8E0D2";
                case EnumKoloryAplikacji.KolorOdczytajWage:
                    return "#B8E0D2";
                case EnumKoloryAplikacji.KolorZatwierdz:
                    return "#95B8D1";
                case EnumKoloryAplikacji.KolorPrzelaczNaZamowieniaWykonane:
                    return "#B8E0D2";
                case EnumKoloryAplikacji.KolorPrawo:
                    return "#809BCE";
                case EnumKoloryAplikacji.KolorZmienMotyw:
                    return "#B8E0D2";
                case EnumKoloryAplikacji.KolorTlaIkonek:
                    return "#1C282E";
                case EnumKoloryAplikacji.KolorFontuRachunku:
                    return "#000000";
                case EnumKoloryAplikacji.KolorFontuListyRachunku:
                    return "#000000";
                case EnumKoloryAplikacji.KolorHoveru:
                    return "#EAC4D5";
                case EnumKoloryAplikacji.KolorPomiedzyPolamiWEdycjiRachunku:
                    return "#6A8595";
                case EnumKoloryAplikacji.KolorTlaToolbara:
                    return "#EAC4D5";
                case EnumKoloryAplikacji.FontRachunkuGlownePozycje:
                    return "";
                case EnumKoloryAplikacji.KolorFontuSumy:
                    return "#1C282E";
                case EnumKoloryAplikacji.FontSumy:
                    return "";
                case EnumKoloryAplikacji.KolorHeaderaSumy:
                    return "#81A2B5";
                case EnumKoloryAplikacji.KolorIkonySpinnera:
                    return "#1B313D";
                case EnumKoloryAplikacji.KolorIkonySpinneraHover:
                    return "#1B313D";
                case EnumKoloryAplikacji.FontRachunkuReceptura:
                    return "";
                case EnumKoloryAplikacji.KolorPrzerywnika:
                    return "#1C282E";
                case EnumKoloryAplikacji.KolorTlaNaglowkaListyPrzeplatanej:
                    return "#B8E0D2";
                case EnumKoloryAplikacji.PierwszyKolorItemuListyPrzeplatanej:
                    return "#FFFFFF";
                case EnumKoloryAplikacji.DrugiKolorItemuListyPrzeplatanej:
                    return "#D6EADF";
                case EnumKoloryAplikacji.KolorTekstuListyPrzeplatanej:
                    return "#000000";
                case EnumKoloryAplikacji.KolorTekstuNaglowkaListyPrzeplatanej:
                    return "#000000";
                case EnumKoloryAplikacji.KolorTlaListyPrzeplatanej:
                    return "#B8E0D2";
                case EnumKoloryAplikacji.KolorTlaCalosciGarmazerka:
                    return "#FFFFFF";
				case EnumKoloryAplikacji.KolorTlaIkonGarmazerka:
					return "#95B8D1";
			}
            return string.Empty;
        }
    }
}
