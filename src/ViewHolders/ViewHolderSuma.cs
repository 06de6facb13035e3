/*
 * Holds the views of a summary card in a RecyclerView and turns a click on it into selecting line
 * rows. The constructor finds the views, sets the first text field's size and typeface from shared
 * settings, and subscribes the click handler once. On a click, the card's Tag string is parsed
 * into a SumaPomocnicza. Each line id it lists is then looked up to find the matching line view
 * holder, which is marked selected.
 */
using System;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;
using KDS_Android.Pomocnicze;

namespace KDS_Android.ViewHolders
{
    public class ViewHolderSuma : RecyclerView.ViewHolder
    {
        public ConstraintLayout ConstraintPodgladSumy;
        public LinearLayoutCompat linearLayout;
        public AppCompatTextView textView1;
        public AppCompatTextView textView2;
        public AppCompatTextView textView3;
        public AppCompatTextView m_FrameDoGrupowania;

        public ViewHolderSuma(View p_View) : base(p_View)
        {
            ConstraintPodgladSumy = p_View.FindViewById<ConstraintLayout>(Resource.Id.ConstraintPodgladSumy);
            linearLayout = p_View.FindViewById<LinearLayoutCompat>(Resource.Id.linLayout1);
            textView1 = p_View.FindViewById<AppCompatTextView>(Resource.Id.ZC_TextView1);
            textView2 = p_View.FindViewById<AppCompatTextView>(Resource.Id.ZC_TextView2);
            textView3 = p_View.FindViewById<AppCompatTextView>(Resource.Id.ZC_TextView3);
            m_FrameDoGrupowania = p_View.FindViewById<AppCompatTextView>(Resource.Id.FrameLayoutLinijka);
            // Only textView1 gets the shared font size and typeface here; the other fields keep
            // the layout's styling.
            textView1.SetTextSize(Android.Util.ComplexUnitType.Sp, Biezace.WielkoscCzcionki);
            textView1.SetTypeface(Pomocnicza.typeFace, Android.Graphics.TypefaceStyle.Normal);
            ConstraintPodgladSumy.Click += ConstraintPodgladSumy_Click;
        }

        private void ConstraintPodgladSumy_Click(object sender, EventArgs e)
        {
            if (!(sender is ConstraintLayout V))
                return;

            // Nothing happens when the Tag is null, when parsing returns null, or when the id list
            // is null or empty.
            if (V.Tag != null)
            {
                SumaPomocnicza SP = SumaPomocnicza.FromString((string)V.Tag);
                if (SP != null)
                {
                    if (SP.DSLIDS is not null)
                        if (SP.DSLIDS.Count > 0)
                            foreach (long l in SP.DSLIDS)
                            {
                                // Ids with no line view holder found are skipped; UstawZaznaczenie
                                // is called on each one that is found.
                                var ViewHolderLinijki = Biezace.PodajViewHolderLinijkiRachunku(l, out Linijka L);
                                if (ViewHolderLinijki is not null)
                                {
                                    ViewHolderLinijki.UstawZaznaczenie();
                                }
                            }


                }
            }
        }
    }
}
