using System.Collections.Generic;
using System.Linq;
using KDS_Android.PomocniczeKlasy;

namespace KDS_Android.ViewHolders
{
    public partial class ViewHolderRachunekGlowny
    {
        /// <summary>
        /// Metoda układa pola pierwszego wiersza karty rachunku (pozycje 1-4 konfiguracji)
        /// </summary>
        private void UlozeniePolRachunkuLinijkaZZawartoscia1(List<KonfiguracjaRachunku> KonfiguracjeRachunkow, EnumPozycjeRachunku Pusty)
        {
            // Offsets 0, 4 and 8 in the three rows must stay four apart, matching the four
            // TextViews each row lays out.
            PomocPodgladu.UlozPolaWiersza(LinearLayout, CzyPustePola(KonfiguracjeRachunkow, 0, Pusty), TextView1, TextView2, TextView3, TextView4);
        }

        /// <summary>
        /// Metoda układa pola drugiego wiersza karty rachunku (pozycje 5-8 konfiguracji)
        /// </summary>
        private void UlozeniePolRachunkuLinijkaZZawartoscia2(List<KonfiguracjaRachunku> KonfiguracjeRachunkow, EnumPozycjeRachunku Pusty)
        {
            PomocPodgladu.UlozPolaWiersza(LinearLayout2, CzyPustePola(KonfiguracjeRachunkow, 4, Pusty), TextView5, TextView6, TextView7, TextView8);
        }

        /// <summary>
        /// Metoda układa pola trzeciego wiersza karty rachunku (pozycje 9-12 konfiguracji)
        /// </summary>
        private void UlozeniePolRachunkuLinijkaZZawartoscia3(List<KonfiguracjaRachunku> KonfiguracjeRachunkow, EnumPozycjeRachunku Pusty)
        {
            PomocPodgladu.UlozPolaWiersza(LinearLayout3, CzyPustePola(KonfiguracjeRachunkow, 8, Pusty), TextView9, TextViewA, TextViewB, TextViewC);
        }

        /// <summary>
        /// Returns one flag per configuration entry starting at index Od, at most four: true where
        /// DefinicjaRachunku equals Pusty. Od = 4 covers entries 4–7. A list of six entries gives
        /// only two flags there and none for Od = 8.
        /// </summary>
        private static bool[] CzyPustePola(List<KonfiguracjaRachunku> KonfiguracjeRachunkow, int Od, EnumPozycjeRachunku Pusty)
        {
            return KonfiguracjeRachunkow.Skip(Od).Take(4).Select(X => X.DefinicjaRachunku == Pusty).ToArray();
        }
    }
}
