/*
 * Binds one list row to its layout and three text views, and styles those text views once, at
 * construction, from the shared settings in Pomocnicza and Biezace. The constructor looks the
 * views up first and only then styles them, because ApplyStyling uses the text-view properties
 * that the lookup sets.
 */
using Android.App;
using Android.Graphics;
using Android.OS;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;
using KDS_Android.Pomocnicze;

namespace KDS_Android.ViewHolders
{
    public class ViewHolderGarmazerka : RecyclerView.ViewHolder
    {
        public LinearLayoutCompat GarmazerkaLinearDoItemowRecyclera { get; private set; }
        public AppCompatTextView TV_NazwaItem { get; private set; }
        public AppCompatTextView TV_KategoriaItem { get; private set; }
        public AppCompatTextView TV_IloscItem { get; private set; }

        public ViewHolderGarmazerka(Android.Views.View p_View) : base(p_View)
        {
            // This must run before ApplyStyling, because the styling calls dereference the
            // properties assigned here.
            InitializeViews(p_View);
            ApplyStyling();
        }


        private void InitializeViews(Android.Views.View p_View)
        {
            // Inicjalizacja pol widoku
            GarmazerkaLinearDoItemowRecyclera = p_View.FindViewById<LinearLayoutCompat>(Resource.Id.GarmazerkaLinearDoItemowRecyclera);
            TV_NazwaItem = p_View.FindViewById<AppCompatTextView>(Resource.Id.TV_NazwaItem);
            TV_KategoriaItem = p_View.FindViewById<AppCompatTextView>(Resource.Id.TV_KategoriaItem);
            TV_IloscItem = p_View.FindViewById<AppCompatTextView>(Resource.Id.TV_IloscItem);
        }

        /// <summary>
        /// Every text view gets the same color and the same size, read from
        /// Biezace.WielkoscCzcionki. Each also gets the shared typeface, forced to bold. The layout
        /// property is not styled.
        /// </summary>
        private void ApplyStyling()
        {
            Color colorText = Pomocnicza.KolorTekstuListyPrzeplatanej;
            int wielkoscTextu = Biezace.WielkoscCzcionki;
            Android.Graphics.Typeface typeface = Pomocnicza.typeFace;
            TypefaceStyle styl = TypefaceStyle.Bold;

            TV_NazwaItem.SetTextColor(colorText);
            TV_KategoriaItem.SetTextColor(colorText);
            TV_IloscItem.SetTextColor(colorText);

            // The size is read as density-independent pixels, so a setting of 14 gives about the
            // same physical size on screens of any density.
            this.TV_NazwaItem.SetTextSize(Android.Util.ComplexUnitType.Dip, wielkoscTextu);
            this.TV_NazwaItem.SetTypeface(typeface, styl);

            this.TV_KategoriaItem.SetTextSize(Android.Util.ComplexUnitType.Dip, wielkoscTextu);
            this.TV_KategoriaItem.SetTypeface(typeface, styl);

            this.TV_IloscItem.SetTextSize(Android.Util.ComplexUnitType.Dip, wielkoscTextu);
            this.TV_IloscItem.SetTypeface(typeface, styl);
        }
    }
}
