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
            Biezace.WielkoscRachunku = 3;

            // tak odczytuje start aplikacji (MainActivity -> ObslugaLiteDB.KonfiguracjaNaStart)
            Biezace.WyczyscListyKonfiguracji();
            Assert.True(ObslugaLiteDB.Singleton.KonfiguracjaNaStart());

            Assert.Equal(11, Biezace.WielkoscRachunku);
        }
    }
}
