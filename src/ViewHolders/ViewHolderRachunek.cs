/*
 * Holds a row's layout and two text views. When the holder is created, it tints the layout with
 * the menu color and chooses the text colors by theme.
 */
using Android.OS;
using Android.Util;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;
using KDS_Android.Pomocnicze;

namespace KDS_Android.ViewHolders
{
    public class ViewHolderRachunek : RecyclerView.ViewHolder
    {
        public LinearLayoutCompat P_LinearLayout { get; private set; }

        public AppCompatTextView TekstItemu { get; private set; }

        public AppCompatTextView TekstItemuPrzyklad { get; private set; }

        public ViewHolderRachunek(Android.Views.View p_View) : base(p_View)
        {
            this.TekstItemu = p_View.FindViewById<AppCompatTextView>(Resource.Id.TekstViewGodzina);
            this.TekstItemuPrzyklad = p_View.FindViewById<AppCompatTextView>(Resource.Id.TekstViewRachunekPrzyklad);

            this.P_LinearLayout = p_View.FindViewById<LinearLayoutCompat>(Resource.Id.P_LinearLayout);
            P_LinearLayout.BackgroundTintList = Pomocnicza.KolorMenu;

            // In the high-contrast theme the main text takes the bill-list font color. Otherwise
            // it takes the bottom-menu font color, which the example text uses in every theme.
            if(Biezace.AktualnyMotyw == EnumMotywyAplikacji.HighContrast)
            {
                TekstItemu.SetTextColor(Pomocnicza.KolorFontuListyRachunku);
            }
            else
            {
                TekstItemu.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            }        
            TekstItemuPrzyklad.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
        }
    }
}
