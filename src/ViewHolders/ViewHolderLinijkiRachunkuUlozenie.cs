using System.Collections.Generic;
using System.Linq;
using KDS_Android.PomocniczeKlasy;

namespace KDS_Android.ViewHolders
{
    public partial class ViewHolderLinijkiRachunku
    {
        /// <summary>
        /// Metoda układa pola pierwszego wiersza linijki rachunku (pozycje 1-4 konfiguracji)
        /// </summary>
        private void UlozeniePolRachunkuLinijkaZZawartoscia1(List<KonfiguracjaLinijkiRachunku> KR, EnumPozycjeLinijekRachunku Pusty)
        {
            // Each row passes its own starting index: 0, 4 or 8.
            PomocPodgladu.UlozPolaWiersza(LinearLayout1, CzyPustePola(KR, 0, Pusty), TextView1, TextView2, TextView3, TextView4);
        }

        /// <summary>
        /// Metoda układa pola drugiego wiersza linijki rachunku (pozycje 5-8 konfiguracji)
        /// </summary>
        private void UlozeniePolRachunkuLinijkaZZawartoscia2(List<KonfiguracjaLinijkiRachunku> KR, EnumPozycjeLinijekRachunku Pusty)
        {
            PomocPodgladu.UlozPolaWiersza(LinearLayout2, CzyPustePola(KR, 4, Pusty), TextView5, TextView6, TextView7, TextView8);
        }

        /// <summary>
        /// Metoda układa pola trzeciego wiersza linijki rachunku (pozycje 9-12 konfiguracji)
        /// </summary>
        private void UlozeniePolRachunkuLinijkaZZawartoscia3(List<KonfiguracjaLinijkiRachunku> KR, EnumPozycjeLinijekRachunku Pusty)
        {
            PomocPodgladu.UlozPolaWiersza(LinearLayout3, CzyPustePola(KR, 8, Pusty), TextView9, TextViewA, TextViewB, TextViewC);
        }

        /// <summary>
        /// Returns four flags starting at index Od, true where the configuration is empty; Od = 4
        /// reads entries 4 to 7. A shorter list gives fewer flags.
        /// </summary>
        private static bool[] CzyPustePola(List<KonfiguracjaLinijkiRachunku> KR, int Od, EnumPozycjeLinijekRachunku Pusty)
        {
            return KR.Skip(Od).Take(4).Select(X => X.DefinicjaLinijki == Pusty).ToArray();
        }
    }
}
