/*
 * Checks that amounts below one are formatted as currency with a leading zero, and that negatives
 * get a minus sign.
 */
using Xunit;

namespace KDS_Android.Tests
{
    // Kwota jako tekst w walucie (KDS_Narzedzia.KwotaDecimalToString).
    public class NarzedziaTests
    {
        [Fact]
        public void KwotaPonizejJednosci_ZeroPrzedPrzecinkiemRazIZnak()
        {
            Assert.Equal(0.5m.ToString("C2"), KDS_Narzedzia.KwotaDecimalToString(0.5m));
            // A negative amount must give a minus sign before the positive currency text, not the
            // culture's own negative currency pattern.
            Assert.Equal("-" + 0.5m.ToString("C2"), KDS_Narzedzia.KwotaDecimalToString(-0.5m));
        }
    }
}
