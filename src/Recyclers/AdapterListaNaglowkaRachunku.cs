/*
 * Shows a bill-header layout of twelve slots in a RecyclerView, each holder with the field's name
 * and a sample drawn by PomocPodgladu. A click on a slot is forwarded through KlikniecieWObiekt
 * with the row's layout as sender, and that layout's Tag carries the slot's PozycjaRachunku as
 * text. ZmienDane swaps in an edited list and redraws every row. Zapisz writes each entry through
 * ObslugaLiteDB.Singleton, and Podejrzyj previews the whole list.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using KDS_Android.Fragmenty;
using KDS_Android.PomocniczeKlasy;
using KDS_Android.ViewHolders;

namespace KDS_Android.Recyclers
{
	/// <summary>
	/// Adapter 12 pól nagłówka rachunku w edycji schematu nagłówka (fRachunek), bliźniak AdapterListaLinijekRachunek
	/// </summary>
	public class AdapterListaNaglowkaRachunku : RecyclerView.Adapter
	{
		private List<KonfiguracjaRachunku> ListaObiektow = new List<KonfiguracjaRachunku>();

		private readonly Context p_Context;

		public event EventHandler KlikniecieWObiekt;

		private void Obiekt_Click(object sender, EventArgs e)
		{
			KlikniecieWObiekt?.Invoke(sender, EventArgs.Empty);
		}

		public AdapterListaNaglowkaRachunku(List<KonfiguracjaRachunku> ListaPrzyszla, Context Con)
		{
			ListaObiektow = ListaPrzyszla;
			p_Context = Con;
		}

		public override int ItemCount
		{
			get
			{
				// Fixed at 12 whatever the list length, so ListaObiektow must hold at least 12
				// entries, because OnBindViewHolder indexes it by position without a check.
				return 12;
			}
		}

		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			return new ViewHolderRachunek(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.element_lista_do_konfigu_rachunku, parent, false));
		}

		public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
		{
			KonfiguracjaRachunku Temp = ListaObiektow[position];
			ViewHolderRachunek Holder = holder as ViewHolderRachunek;

			// Recycled holders keep their earlier text, so empty slots clear both labels
			// explicitly.
			if(Temp.DefinicjaRachunku == EnumPozycjeRachunku.Brak)
			{
				Holder.TekstItemu.Text = string.Empty;
				Holder.TekstItemuPrzyklad.Text = string.Empty;
			}
			else
			{
				Holder.TekstItemu.Text = fRachunek.NazwaPola(Temp.DefinicjaRachunku);

				// przykład pola wygląda tak jak na podglądzie rachunku
				Activity p_Activity = p_Context as Activity;
				// PomocPodgladu needs an Activity, so with any other Context no sample is drawn.
				if(p_Activity != null)
				{
					PomocPodgladu.PrzykladPolaNaglowka(Temp, Holder.TekstItemuPrzyklad, p_Activity);
				}
			}

			Holder.P_LinearLayout.Tag = Temp.PozycjaRachunku.ToString();
			// Unsubscribing first keeps a rebound holder from firing Obiekt_Click once for every
			// earlier bind.
			Holder.P_LinearLayout.Click -= Obiekt_Click;
			Holder.P_LinearLayout.Click += Obiekt_Click;
		}

		public void Podejrzyj()
		{
			Activity p_Activity = p_Context as Activity;
			if(p_Activity != null)
			{
				PomocPodgladu.Podejrzyj(null, ListaObiektow, p_Activity);
			}
		}

		public void ZmienDane(List<KonfiguracjaRachunku> ListaZmieniona)
		{
			ListaObiektow = ListaZmieniona;
			NotifyDataSetChanged();
		}

		public void Zapisz()
		{
			foreach(KonfiguracjaRachunku Element in ListaObiektow)
			{
				ObslugaLiteDB.Singleton.ZapiszSchematRachunku(Element);
			}
		}
	}
}
