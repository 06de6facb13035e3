using Xunit;

namespace KDS_Android.Tests
{
    // Ustawienie zapisane przez ekran konfiguracji pod jedną nazwą klucza jest odczytywane na starcie pod drugą.
    public class UstawieniaTests
    {
        [Fact]
        public void WielkoscKartyRachunkuZapisanaWKonfiguracjiWracaNaStarcieJakoWielkoscRachunku()
        {
            // tak zapisuje fKonfiguracjaSystemu.ZapiszLinijkeEditText("Wielkość rachunku")
            Assert.True(ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.WielkoscKartyRachunku, "11")));
            // Set to a different value so the final check proves that 11 was read back from
            // storage at startup.
            Biezace.WielkoscRachunku = 3;

            // tak odczytuje start aplikacji (MainActivity -> ObslugaLiteDB.KonfiguracjaNaStart)
            Biezace.WyczyscListyKonfiguracji();
            Assert.True(ObslugaLiteDB.Singleton.KonfiguracjaNaStart());

            Assert.Equal(11, Biezace.WielkoscRachunku);
        }

        // Schemat nagłówka i linijek (tak zapisuje je edytor w konfiguracji rachunku) z przecinkiem w wyświetlanym tekście
        [Fact]
        public void SchematNaglowkaILinijek_TekstZPrzecinkiem_WracaZUstawien()
        {
            // A fresh data directory for each run leaves the schema lists holding only what this
            // test saves, which the single-entry checks below depend on.
            Android.Runtime.AppHost.DataDir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "kds-schemat-" + System.Guid.NewGuid().ToString("N"));
            Assert.True(ObslugaLiteDB.Singleton.ZapiszSchematRachunku(new KonfiguracjaRachunku
                { DefinicjaRachunku = EnumPozycjeRachunku.NumerStolika, PozycjaRachunku = 1, TekstWyswietlany = "ul. Lipowa 1, Kraków", CzyKursywa = true }));
            Assert.True(ObslugaLiteDB.Singleton.ZapiszSchematLinijekRachunku(new KonfiguracjaLinijkiRachunku
                { DefinicjaLinijki = EnumPozycjeLinijekRachunku.NazwaArtykulu, PozycjaLinijki = 1, TekstWyswietlany = "Pizza, duża", WielkoscCzcionki = 12 }));

            var naglowek = Assert.Single(ObslugaLiteDB.Singleton.Lista_SchematRachunku());
            // The comma in the text must not split or shift the saved fields.
            Assert.Equal(("ul. Lipowa 1, Kraków", true), (naglowek.TekstWyswietlany, naglowek.CzyKursywa));
            var linijka = Assert.Single(ObslugaLiteDB.Singleton.Lista_SchematLinijekRachunku());
            Assert.Equal(("Pizza, duża", 12), (linijka.TekstWyswietlany, linijka.WielkoscCzcionki));
        }
    }
}
