/*
 * Shows summary lines (SumaPomocnicza) with a name, a count and optional ingredients. Rows are
 * grouped by KolejnoscPodawania: the first row of each nonzero group shows a header with that
 * number, unless Biezace.CzySumaLinijekBezDzieleniaNaKolejnosc is set. Row backgrounds depend on
 * the row's place in the list. Tints depend on whether the HighContrast theme is active.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using AndroidX.Core.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using KDS_Android.Pomocnicze;
using System.Threading.Tasks;
using KDS_Android.ViewHolders;
using System.Linq;

namespace KDS_Android.Recyclers
{
	public class AdapterSuma : RecyclerView.Adapter
	{
		public List<SumaPomocnicza> Linijki = new List<SumaPomocnicza>();

		public Context context;

		public AdapterSuma(List<SumaPomocnicza> ListaPrzyszla, Context p_context)
		{
			Linijki = ListaPrzyszla;
			context = p_context;
		}

		public override int ItemCount
		{
			get
			{
				return Linijki.Count;
			}
		}

		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			return new ViewHolderSuma(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.list_suma, parent, false));
		}

		public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
		{
			SumaPomocnicza KtoraLinijka = Linijki[position];
			ViewHolderSuma Holder = holder as ViewHolderSuma;

			Holder.ConstraintPodgladSumy.Tag = KtoraLinijka.ToString();

			Holder.textView1.Text = KtoraLinijka.NazwaObiektu;
			Holder.textView2.Text = KtoraLinijka.LiczbaObiektow.ToString();
			// Null or empty ingredients hide the third text with Gone, so it takes no space. It is
			// set back to Visible explicitly because holders are recycled.
			if(string.IsNullOrEmpty(KtoraLinijka.Skladniki))
			{
				Holder.textView3.Visibility = ViewStates.Gone;
			}
			else
			{
				Holder.textView3.Visibility = ViewStates.Visible;
				Holder.textView3.Text = KtoraLinijka.Skladniki;
			}

			// A header appears at position 0 and wherever the value differs from the previous row.
			// For example, orders 1,1,2 give headers at positions 0 and 2. Rows must be sorted by
			// KolejnoscPodawania for each group to have a single header.
			bool CzyPokazac = false;
			if(position == 0)
			{
				CzyPokazac = true;
			}
			else if(Linijki[position].KolejnoscPodawania != Linijki[position - 1].KolejnoscPodawania)
			{
				CzyPokazac = true;
			}

			// Reset to Gone first so a recycled holder does not keep an old header.
			Holder.m_FrameDoGrupowania.Visibility = ViewStates.Gone;
			if(CzyPokazac && !Biezace.CzySumaLinijekBezDzieleniaNaKolejnosc && Linijki[position].KolejnoscPodawania != 0)
			{
				Holder.m_FrameDoGrupowania.Visibility = ViewStates.Visible;
				Holder.m_FrameDoGrupowania.Text = Linijki[position].KolejnoscPodawania.ToString();

				// With more than two line types every header gets a white background. Otherwise
				// the header at position 0 keeps whatever background it already has.
				if(Biezace.MozliweTypyLinijek().Count() > 2)
				{
					Holder.m_FrameDoGrupowania.SetBackgroundColor(Android.Graphics.Color.ParseColor("#FFFFFF"));
				}
				else
				{
					if(position != 0)
					{
						Holder.m_FrameDoGrupowania.SetBackgroundColor(Android.Graphics.Color.ParseColor("#FFFFFF"));
					}
				}
			}

			// A lone row uses the single-line drawable and the last of several uses the
			// sumy_kolejna_linijka drawable. All other rows, including the first, use
			// sumy_pierwsza_linijka.
			if(Linijki.Count == 1)
			{
				Holder.ConstraintPodgladSumy.SetBackgroundResource(Resource.Drawable.sumy_pojedyncza_linijka);
				Holder.linearLayout.SetBackgroundResource(Resource.Drawable.sumy_pojedyncza_linijka);
			}
			else if(position == Linijki.Count - 1)
			{
				Holder.ConstraintPodgladSumy.SetBackgroundResource(Resource.Drawable.sumy_kolejna_linijka);
				Holder.linearLayout.SetBackgroundResource(Resource.Drawable.sumy_kolejna_linijka);
			}
			else
			{
				Holder.ConstraintPodgladSumy.SetBackgroundResource(Resource.Drawable.sumy_pierwsza_linijka);
				Holder.linearLayout.SetBackgroundResource(Resource.Drawable.sumy_pierwsza_linijka);
			}

			// HighContrast uses 1 px padding and different tints. The other branch resets padding
			// to 0 and clears the inner tint, because the holder may have been bound under the
			// other theme.
			if(Biezace.AktualnyMotyw == EnumMotywyAplikacji.HighContrast)
			{
				Holder.ConstraintPodgladSumy.BackgroundTintList = Pomocnicza.KolorIkonySpinnera;
				Holder.ConstraintPodgladSumy.SetPadding(1, 1, 1, 1);

				Holder.linearLayout.BackgroundTintList = Pomocnicza.KolorTlaListyRachunku;
			}
			else
			{
				Holder.ConstraintPodgladSumy.BackgroundTintList = Pomocnicza.KolorTlaListyRachunku;
				Holder.ConstraintPodgladSumy.SetPadding(0, 0, 0, 0);

				Holder.linearLayout.BackgroundTintList = ColorStateList.ValueOf(Android.Graphics.Color.Transparent);
			}

			Holder.textView1.SetTextColor(Pomocnicza.KolorFontuListyRachunku);
			Holder.textView2.SetTextColor(Pomocnicza.KolorFontuListyRachunku);
		}

		/// <summary>
		/// Swaps the reference and rebinds all rows. Nothing is awaited, so it completes
		/// synchronously and always returns true.
		/// </summary>
		public async Task<bool> ZmienDane(List<SumaPomocnicza> listaZmieniona)
		{
			Linijki = listaZmieniona;
			NotifyDataSetChanged();
			return true;
		}
	}
}
