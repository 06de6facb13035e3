/*
 * Checks that a version history entry comes back from its "wersja|data" text unchanged through
 * both ToString and interpolation, and that FromString returns false when the separator or a
 * readable date is absent.
 */
using KDS_Android.Klasy;
using Xunit;

namespace KDS_Android.Tests
{
    // Historia wersji zapisywana w ustawieniach (ObslugaLiteDB) jako "wersja|data".
    public class HistoriaWersjiTests
    {
        [Fact]
        public void ZapisanaHistoriaWracaZeStringa_ZlyStringJestOdrzucany()
        {
            HistoriaWersji h = new HistoriaWersji();
            Assert.True(h.FromString("1.0.0290|2026.12.01 10:15"));
            Assert.Equal("1.0.0290|2026.12.01 10:15", h.ToString());
            Assert.Equal("1.0.0290|2026.12.01 10:15", $"{h}");
            Assert.False(new HistoriaWersji().FromString("1.0.0290"));
            Assert.False(new HistoriaWersji().FromString("1.0.0290|nie data"));
        }
    }
}
