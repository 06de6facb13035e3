using Android.App;
using Android.Views;
using AndroidX.AppCompat.Widget;
using System.Linq;

namespace KDS_Android.PomocniczeKlasy
{
    public static partial class PomocPodgladu
    {
        /// <summary>
        /// Przykład pola nagłówka w edycji schematu nagłówka (fRachunek) wygląda tak jak na podglądzie rachunku
        /// </summary>
        public static void PrzykladPolaNaglowka(KonfiguracjaRachunku KR, AppCompatTextView Pole, Activity activity)
        {
            // Sharing the preview method keeps the sample in the schema editor identical to the
            // preview. The same hide and underline rules apply to the passed field, including the
            // fact that they are never reset.
            EdytujLinijkePodglad(KR, Pole, activity);
        }

        /// <summary>
        /// Metoda układa pola nagłówka na podglądzie rachunku (trzy wiersze po cztery pola, jak na karcie rachunku)
        /// </summary>
        /// <param name="view">Widok okienka podglądu</param>
        private static void UlozeniePolRachunku(View view)
        {
            // Each call handles the four fields of one group. They must share one parent view,
            // which is shown or hidden as a whole.
            UlozeniePolPodgladu(view, Resource.Id.LWLewyGorny1, Resource.Id.LWLewyGorny2, Resource.Id.LWLewyGorny3, Resource.Id.LWLewyGorny4);
            UlozeniePolPodgladu(view, Resource.Id.LWCenterGorny1, Resource.Id.LWCenterGorny2, Resource.Id.LWCenterGorny3, Resource.Id.LWCenterGorny4);
            UlozeniePolPodgladu(view, Resource.Id.LWPrawyGorny1, Resource.Id.LWPrawyGorny2, Resource.Id.LWPrawyGorny3, Resource.Id.LWPrawyGorny4);
        }

        /// <summary>
        /// Metoda układa pola linijki na podglądzie rachunku (trzy wiersze po cztery pola, jak na linijce rachunku)
        /// </summary>
        /// <param name="view">Widok okienka podglądu</param>
        private static void UlozeniePolLinijek(View view)
        {
            UlozeniePolPodgladu(view, Resource.Id.LWLewyDol1, Resource.Id.LWLewyDol2, Resource.Id.LWLewyDol3, Resource.Id.LWLewyDol4);
            UlozeniePolPodgladu(view, Resource.Id.LWCenterDol1, Resource.Id.LWCenterDol2, Resource.Id.LWCenterDol3, Resource.Id.LWCenterDol4);
            UlozeniePolPodgladu(view, Resource.Id.LWPrawyDol1, Resource.Id.LWPrawyDol2, Resource.Id.LWPrawyDol3, Resource.Id.LWPrawyDol4);
        }

        /// <summary>
        /// Na podglądzie puste pola są już ukryte (EdytujLinijkePodglad / EdytujLinijkeRachunkuPodglad), więc wiersz układa się według widoczności pól
        /// </summary>
        private static void UlozeniePolPodgladu(View view, params int[] IdPol)
        {
            AppCompatTextView[] Pola = IdPol.Select(X => view.FindViewById<AppCompatTextView>(X)).ToArray();
            // The row is taken from the first field's parent. If that parent is not a View, the
            // row's own visibility is left unchanged.
            UlozPolaWiersza(Pola[0].Parent as View, Pola.Select(X => X.Visibility == ViewStates.Gone).ToArray(), Pola);
        }

        /// <summary>
        /// Metoda układa pola jednego wiersza rachunku lub linijki: puste pola ukrywa, a pozostałe dzielą wiersz między siebie
        /// (pierwsze do lewej, ostatnie do prawej, pozostałe na środku). Wiersz bez żadnego pola jest ukrywany.
        /// </summary>
        /// <param name="Wiersz">Wiersz z polami</param>
        /// <param name="CzyPuste">Dla każdego pola, czy jest puste (bez definicji)</param>
        /// <param name="Pola">Pola wiersza od lewej</param>
        public static void UlozPolaWiersza(View Wiersz, bool[] CzyPuste, params AppCompatTextView[] Pola)
        {
            // CzyPuste must have at least as many entries as Pola, matched by index. The visible
            // set is taken before any visibility is rewritten.
            AppCompatTextView[] Widoczne = Pola.Where((X, i) => !CzyPuste[i]).ToArray();
            for (int i = 0; i < Pola.Length; i++)
            {
                Pola[i].Visibility = CzyPuste[i] ? ViewStates.Gone : ViewStates.Visible;
            }
            // Example: four fields with the second empty leave fields 1, 3 and 4, aligned Left,
            // Center and Right. A single visible field is aligned Left because the first check
            // wins, and two visible fields get Left and Right.
            for (int i = 0; i < Widoczne.Length; i++)
            {
                if (i == 0)
                {
                    Widoczne[i].Gravity = GravityFlags.Left;
                }
                else if (i == Widoczne.Length - 1)
                {
                    Widoczne[i].Gravity = GravityFlags.Right;
                }
                else
                {
                    Widoczne[i].Gravity = GravityFlags.Center;
                }
            }
            // A null row means only the fields are arranged.
            if (Wiersz != null)
            {
                Wiersz.Visibility = Widoczne.Length == 0 ? ViewStates.Gone : ViewStates.Visible;
            }
        }
    }
}
