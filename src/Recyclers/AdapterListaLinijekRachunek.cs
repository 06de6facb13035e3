/*
 * Shows bill-line configuration entries in a RecyclerView. Each row gets a translated label and a
 * sample text styled from the entry's italic, bold, underline and size settings. Binding a row
 * also dims and disables the matching button on the fragment p_FragmentRachunek, so any line kind
 * shown in the list has its button turned off. Row clicks are forwarded through KlikniecieWObiekt,
 * with the row's view as sender; that view's Tag holds the entry's PozycjaLinijki. ZmienDane swaps
 * the list and rebinds, Podejrzyj passes the list to a preview helper, and Zapisz writes each
 * entry through the LiteDB singleton.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using KDS_Android.Fragmenty;
using KDS_Android.Pomocnicze;
using KDS_Android.PomocniczeKlasy;
using KDS_Android.ViewHolders;

namespace KDS_Android.Recyclers
{
	public class AdapterListaLinijekRachunek : RecyclerView.Adapter
	{
		/// <summary>
		/// OnBindViewHolder dims and disables buttons on this fragment, so it must be set before
		/// any row of a kind other than Brak is bound.
		/// </summary>
		public fLinijkiRachunku p_FragmentRachunek;

		/// <summary>
		/// The constructor and ZmienDane replace this with the caller's list reference without
		/// copying it. A font size reset made during binding therefore changes the caller's entry
		/// objects too.
		/// </summary>
		private List<KonfiguracjaLinijkiRachunku> ListaObiektow = new List<KonfiguracjaLinijkiRachunku>();

		private readonly Context p_Context;

		/// <summary>
		/// Raised for each row click. Subscribers receive the clicked LinearLayout as sender and
		/// can read its Tag to find the entry.
		/// </summary>
		public event EventHandler KlikniecieWObiekt;

		/// <summary>
		/// Relays a row's Click to KlikniecieWObiekt. It keeps the original sender but always
		/// passes EventArgs.Empty.
		/// </summary>
		private void Obiekt_Click(object sender, EventArgs e)
		{
			KlikniecieWObiekt?.Invoke(sender, EventArgs.Empty);
		}

		public AdapterListaLinijekRachunek(List<KonfiguracjaLinijkiRachunku> ListaPrzyszla, fLinijkiRachunku FragmentLinRachunek, Context Con)
		{
			ListaObiektow = ListaPrzyszla;
			p_FragmentRachunek = FragmentLinRachunek;
			p_Context = Con;
		}

		/// <summary>
		/// Always reports twelve rows, whatever ListaObiektow.Count is. Binding reads
		/// ListaObiektow[position] for positions 0 to 11, so the list needs at least twelve entries
		/// or indexing throws ArgumentOutOfRangeException.
		/// </summary>
		public override int ItemCount
		{
			get
			{
				return 12;
			}
		}

		/// <summary>
		/// Every row uses the same layout and ViewHolderRachunek; viewType is not used.
		/// </summary>
		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			return new ViewHolderRachunek(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.element_lista_do_konfigu_rachunku, parent, false));
		}

		/// <summary>
		/// Fills one row. It picks the label for the entry's DefinicjaLinijki and disables the
		/// fragment's matching button. Unless the entry is Brak, it then styles the sample text.
		/// Last, it resets the click handler.
		/// </summary>
		public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
		{
			KonfiguracjaLinijkiRachunku Temp = ListaObiektow[position];
			ViewHolderRachunek Holder = holder as ViewHolderRachunek;

			// Stays true for every named kind and for any value that has no case. Only Brak clears
			// it, which skips styling so the empty row shows no sample.
			bool CzyPokazac = true;

			switch(Temp.DefinicjaLinijki)
			{
				case EnumPozycjeLinijekRachunku.NumerPozycji:
					Holder.TekstItemu.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Numer Pozycji");
					// Disabling happens as a side effect of binding. The button stays disabled
					// after the row scrolls away or is rebound to another kind, because nothing in
					// this adapter sets Enabled back to true.
					p_FragmentRachunek.buttonNumerPozycji.Alpha = Pomocnicza.Transparentny;
					p_FragmentRachunek.buttonNumerPozycji.Enabled = false;
					break;
				case EnumPozycjeLinijekRachunku.KolejnoscPodawania:
					Holder.TekstItemu.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Kolejność Podawania");
					p_FragmentRachunek.buttonKolejnoscPodawania.Alpha = Pomocnicza.Transparentny;
					p_FragmentRachunek.buttonKolejnoscPodawania.Enabled = false;
					break;
				case EnumPozycjeLinijekRachunku.NumerGoscia:
					Holder.TekstItemu.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Numer Gościa");
					p_FragmentRachunek.buttonNumerGoscia.Alpha = Pomocnicza.Transparentny;
					p_FragmentRachunek.buttonNumerGoscia.Enabled = false;
					break;
				case EnumPozycjeLinijekRachunku.JMS:
					Holder.TekstItemu.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Jednostka Miary Sprzedaży");
					p_FragmentRachunek.buttonJMS.Alpha = Pomocnicza.Transparentny;
					p_FragmentRachunek.buttonJMS.Enabled = false;
					break;
				case EnumPozycjeLinijekRachunku.CzasWykonania:
					Holder.TekstItemu.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Czas Wykonania");
					p_FragmentRachunek.buttonCzasWykonania.Alpha = Pomocnicza.Transparentny;
					p_FragmentRachunek.buttonCzasWykonania.Enabled = false;
					break;
				case EnumPozycjeLinijekRachunku.Opis:
					Holder.TekstItemu.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Opis storna");
					p_FragmentRachunek.buttonOpis.Alpha = Pomocnicza.Transparentny;
					p_FragmentRachunek.buttonOpis.Enabled = false;
					break;
				case EnumPozycjeLinijekRachunku.Rozmiar:
					Holder.TekstItemu.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Rozmiar");
					p_FragmentRachunek.buttonRozmiar.Alpha = Pomocnicza.Transparentny;
					p_FragmentRachunek.buttonRozmiar.Enabled = false;
					break;
				case EnumPozycjeLinijekRachunku.Zawartosc:
					Holder.TekstItemu.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Zawartość");
					p_FragmentRachunek.buttonZawartosc.Alpha = Pomocnicza.Transparentny;
					p_FragmentRachunek.buttonZawartosc.Enabled = false;
					break;
				case EnumPozycjeLinijekRachunku.NazwaArtykulu:
					Holder.TekstItemu.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Artykuł");
					p_FragmentRachunek.buttonNazwaArtykulu.Alpha = Pomocnicza.Transparentny;
					p_FragmentRachunek.buttonNazwaArtykulu.Enabled = false;
					break;
				case EnumPozycjeLinijekRachunku.InformacjeDlaKuchni:
					Holder.TekstItemu.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Info. dla kuchni");
					p_FragmentRachunek.buttonInformacjeDlaKuchni.Alpha = Pomocnicza.Transparentny;
					p_FragmentRachunek.buttonInformacjeDlaKuchni.Enabled = false;
					break;
				case EnumPozycjeLinijekRachunku.Ilosc:
					Holder.TekstItemu.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Ilość");
					p_FragmentRachunek.buttonIlosc.Alpha = Pomocnicza.Transparentny;
					p_FragmentRachunek.buttonIlosc.Enabled = false;
					break;
				case EnumPozycjeLinijekRachunku.CenaBrutto:
					Holder.TekstItemu.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Cena brutto");
					p_FragmentRachunek.buttonCenaBrutto.Alpha = Pomocnicza.Transparentny;
					p_FragmentRachunek.buttonCenaBrutto.Enabled = false;
					break;
				case EnumPozycjeLinijekRachunku.NaIleDzielonaPizza:
					Holder.TekstItemu.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Na ile dzielona pizza");
					p_FragmentRachunek.buttonNaIleDzielonaPizza.Alpha = Pomocnicza.Transparentny;
					p_FragmentRachunek.buttonNaIleDzielonaPizza.Enabled = false;
					break;
				case EnumPozycjeLinijekRachunku.NaIleKrojonaPizza:
					Holder.TekstItemu.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Na ile krojona pizza");
					p_FragmentRachunek.buttonNaIleKrojonaPizza.Alpha = Pomocnicza.Transparentny;
					p_FragmentRachunek.buttonNaIleKrojonaPizza.Enabled = false;
					break;
				case EnumPozycjeLinijekRachunku.IloscTalerzy:
					Holder.TekstItemu.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Ilość talerzy");
					p_FragmentRachunek.buttonIloscTalerzy.Alpha = Pomocnicza.Transparentny;
					p_FragmentRachunek.buttonIloscTalerzy.Enabled = false;
					break;
				case EnumPozycjeLinijekRachunku.NazwaReceptury:
					Holder.TekstItemu.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Receptura");
					p_FragmentRachunek.buttonNazwaReceptury.Alpha = Pomocnicza.Transparentny;
					p_FragmentRachunek.buttonNazwaReceptury.Enabled = false;
					break;
				case EnumPozycjeLinijekRachunku.DataZamowienia:
					Holder.TekstItemu.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Data Zamówienia");
					p_FragmentRachunek.buttonDataZamowienia.Alpha = Pomocnicza.Transparentny;
					p_FragmentRachunek.buttonDataZamowienia.Enabled = false;
					break;
				case EnumPozycjeLinijekRachunku.DataStorna:
					Holder.TekstItemu.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Data Storna");
					p_FragmentRachunek.buttonDataStorna.Alpha = Pomocnicza.Transparentny;
					p_FragmentRachunek.buttonDataStorna.Enabled = false;
					break;
				case EnumPozycjeLinijekRachunku.DataPrzygotowania:
					Holder.TekstItemu.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Data Przygotowania");
					p_FragmentRachunek.buttonDataPrzygotowania.Alpha = Pomocnicza.Transparentny;
					p_FragmentRachunek.buttonDataPrzygotowania.Enabled = false;
					break;
				case EnumPozycjeLinijekRachunku.NazwiskoImie:
					Holder.TekstItemu.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Kelner");
					p_FragmentRachunek.buttonNazwiskoImie.Alpha = Pomocnicza.Transparentny;
					p_FragmentRachunek.buttonNazwiskoImie.Enabled = false;
					break;
				case EnumPozycjeLinijekRachunku.DLTOpis:
					Holder.TekstItemu.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("DLT opis");
					p_FragmentRachunek.buttonDLTOpis.Alpha = Pomocnicza.Transparentny;
					p_FragmentRachunek.buttonDLTOpis.Enabled = false;
					break;
				case EnumPozycjeLinijekRachunku.DLSOPIS:
					Holder.TekstItemu.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("DLS opis");
					p_FragmentRachunek.buttonDLSOPIS.Alpha = Pomocnicza.Transparentny;
					p_FragmentRachunek.buttonDLSOPIS.Enabled = false;
					break;
				case EnumPozycjeLinijekRachunku.Wartosc:
					Holder.TekstItemu.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Wartość");
					p_FragmentRachunek.buttonWartosc.Alpha = Pomocnicza.Transparentny;
					p_FragmentRachunek.buttonWartosc.Enabled = false;
					break;
				case EnumPozycjeLinijekRachunku.SSPNazwa:
					Holder.TekstItemu.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Nazwa Stanowiska Sprzedaży");
					p_FragmentRachunek.buttonSSPNazwa.Alpha = Pomocnicza.Transparentny;
					p_FragmentRachunek.buttonSSPNazwa.Enabled = false;
					break;
				// Both texts are cleared here because the holder may be recycled from a row that
				// showed another label and sample.
				case EnumPozycjeLinijekRachunku.Brak:
					Holder.TekstItemu.Text = string.Empty;
					Holder.TekstItemuPrzyklad.Text = string.Empty;
					CzyPokazac = false;
					break;
			}

			if(CzyPokazac)
			{
				Holder.TekstItemuPrzyklad.Text = Temp.TekstWyswietlany;

				// Styling needs an Activity for its Assets, to load the typeface. With any other
				// Context the sample text is still set, but it keeps whatever typeface, paint
				// flags and size the recycled view already had.
				Activity p_Activity = p_Context as Activity;
				if(p_Activity != null)
				{
					Typeface czcionkaTImes = Pomocnicza.ZwrocTypeface(p_Activity.Assets);

					// Both flags together give BoldItalic. This is tested first so the branches
					// below each see only one flag. For example, CzyKursywa true and
					// CzyPogrubienie false gives Italic.
					if(Temp.CzyKursywa && Temp.CzyPogrubienie)
					{
						Holder.TekstItemuPrzyklad.SetTypeface(czcionkaTImes, TypefaceStyle.BoldItalic);
					}
					else if(Temp.CzyKursywa)
					{
						Holder.TekstItemuPrzyklad.SetTypeface(czcionkaTImes, TypefaceStyle.Italic);
					}
					else if(Temp.CzyPogrubienie)
					{
						Holder.TekstItemuPrzyklad.SetTypeface(czcionkaTImes, TypefaceStyle.Bold);
					}
					else
					{
						Holder.TekstItemuPrzyklad.SetTypeface(czcionkaTImes, TypefaceStyle.Normal);
					}

					if(Temp.CzyPodkreslenie)
					{
						// Assigning PaintFlags replaces the whole value. The base flags are
						// rewritten each time, and the underline bit is dropped when a recycled
						// view no longer needs it.
						Holder.TekstItemuPrzyklad.PaintFlags = Pomocnicza.PaintFlagsToChangingText | PaintFlags.UnderlineText;
					}
					else
					{
						Holder.TekstItemuPrzyklad.PaintFlags = Pomocnicza.PaintFlagsToChangingText;
					}

					// Sizes from 8 to 32 sp inclusive are used as stored. Anything else, such as 0
					// or 40, falls back to Biezace.WielkoscCzcionki, and that value is written
					// back into the entry so a later Zapisz stores it.
					if(Temp.WielkoscCzcionki >= 8 && Temp.WielkoscCzcionki <= 32)
					{
						Holder.TekstItemuPrzyklad.SetTextSize(Android.Util.ComplexUnitType.Sp, Temp.WielkoscCzcionki);
					}
					else
					{
						Holder.TekstItemuPrzyklad.SetTextSize(Android.Util.ComplexUnitType.Sp, Biezace.WielkoscCzcionki);
						Temp.WielkoscCzcionki = Biezace.WielkoscCzcionki;
					}
				}
			}

			// The Tag carries PozycjaLinijki as a string so click subscribers can identify the
			// entry from the sender.
			Holder.P_LinearLayout.Tag = Temp.PozycjaLinijki.ToString();
			// Removing the handler before adding it keeps exactly one subscription when a recycled
			// holder is bound again. Without this, each rebind would add another handler and one
			// click would raise the event several times.
			Holder.P_LinearLayout.Click -= Obiekt_Click;
			Holder.P_LinearLayout.Click += Obiekt_Click;
		}

		/// <summary>
		/// Runs the preview only when the context is an Activity, passing null as the helper's
		/// second argument.
		/// </summary>
		public void Podejrzyj()
		{
			Activity p_Activity = p_Context as Activity;
			if(p_Activity != null)
			{
				PomocPodgladu.Podejrzyj(ListaObiektow, null, p_Activity);
			}
		}

		/// <summary>
		/// Swaps the list reference and rebinds every row; the row count stays at twelve.
		/// </summary>
		public void ZmienDane(List<KonfiguracjaLinijkiRachunku> ListaZmieniona)
		{
			ListaObiektow = ListaZmieniona;
			NotifyDataSetChanged();
		}

		/// <summary>
		/// Saves every entry with one call each, in list order. This includes Brak entries and any
		/// font size replaced during binding.
		/// </summary>
		public void Zapisz()
		{
			foreach(KonfiguracjaLinijkiRachunku Element in ListaObiektow)
			{
				ObslugaLiteDB.Singleton.ZapiszSchematLinijekRachunku(Element);
			}
		}
	}
}
