using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using KDS_Android.Enumeratory;
using KDS_Android.ViewHolders;

namespace KDS_Android;

public static class OperacjeKDS
{
	public static Dictionary<char, char> ZmianaPolskichZnakow;

	static OperacjeKDS()
	{
		Dictionary<char, char> dictionary = (ZmianaPolskichZnakow = new Dictionary<char, char>());
		dictionary.Add('ą', 'a');
		dictionary.Add('ć', 'c');
		dictionary.Add('ę', 'e');
		dictionary.Add('ł', 'l');
		dictionary.Add('ń', 'n');
		dictionary.Add('ó', 'o');
		dictionary.Add('ś', 's');
		dictionary.Add('ź', 'z');
		dictionary.Add('ż', 'z');
		dictionary.Add('Ą', 'A');
		dictionary.Add('Ć', 'C');
		dictionary.Add('Ę', 'E');
		dictionary.Add('Ł', 'L');
		dictionary.Add('Ń', 'N');
		dictionary.Add('Ó', 'O');
		dictionary.Add('Ś', 'S');
		dictionary.Add('Ź', 'Z');
		dictionary.Add('Ż', 'Z');
	}

	public static void WyslijLogiMailem(string NumerWersji, out string ErrorMessage)
	{
		string text = "WERSJA KDS " + NumerWersji + Environment.NewLine + SQLDostep.PobierzInfoOS4H() + Environment.NewLine;
		var array = SQLDostep.WersjaSQL();
		foreach (string text2 in array)
		{
			text = text + text2 + Environment.NewLine;
		}
		foreach (KonfiguracjaLinijka item in ObslugaLiteDB.Singleton.ListaKonfiguracjaOgolnej)
		{
			text = text + Enum.GetName(typeof(EnumDefinicjaLinijkiKonfiguracji), item.Id) + " : " + item.Dane + "\n";
		}
		foreach (KonfiguracjaRachunku listaKonfiguracjiRachunku in Biezace.ListaKonfiguracjiRachunku)
		{
			text += listaKonfiguracjiRachunku.ToString();
			text += "\n";
		}
		foreach (KonfiguracjaLinijkiRachunku listaKonfiguracjaLinijkiRachunkus in Biezace.ListaKonfiguracjaLinijkiRachunku)
		{
			text += listaKonfiguracjaLinijkiRachunkus.ToString();
			text += "\n";
		}
		string text3 = string.Empty;
		foreach (string item2 in ObslugaLiteDB.Singleton.Lista_LOG())
		{
			try
			{
				text3 = text;
				text = text + "\n" + item2;
				continue;
			}
			catch
			{
				new WysylkaMaili(text3, "LOGI KDS: " + Biezace.NazwaRestauracji).Wyslij(out ErrorMessage);
				text3 = string.Empty;
				text = string.Empty;
			}
		}
		new WysylkaMaili(text, "LOGI KDS: " + Biezace.NazwaRestauracji).Wyslij(out ErrorMessage);
	}

	public static void CofnijOperacje()
	{
		if (Biezace.ListaWykonanychOperacji.Count <= 0)
		{
			return;
		}
		List<HistoriaWykonanaOperacja> list;
		lock (Biezace.ListaWykonanychOperacji)
		{
			list = Biezace.ListaWykonanychOperacji.LastOrDefault();
		}
		if (list == null)
		{
			return;
		}
		foreach (HistoriaWykonanaOperacja item in list)
		{
			switch (item.Rodzaj)
			{
			case EnumRodzajOperacjiHistorycznej.ZmianaWagi:
				PrzywrocWage(item);
				break;
			case EnumRodzajOperacjiHistorycznej.ZmianaStatusu:
				PrzywrocStanZamowienia(item);
				break;
			}
		}
		lock (Biezace.ListaWykonanychOperacji)
		{
			Biezace.ListaWykonanychOperacji.Remove(list);
		}
	}

	private static void PrzywrocStanZamowienia(HistoriaWykonanaOperacja X)
	{
		SQLObiekty.DSL_ZmienStanZamowienia(X.DSLID, Biezace.STA_ID, Biezace.OPR_ID, X.StareDLSID);
	}

	private static void PrzywrocWage(HistoriaWykonanaOperacja X)
	{
		SQLObiekty.DSL_ZmienWage(X.DSLID, Biezace.STA_ID, Biezace.OPR_ID, X.StaraWaga);
	}

	public static bool GarmazerkaZmienIlosc(Garmazerka Obiekt)
	{
		int num = ObslugaLiteDB.Singleton.PobierzLinijkeKonfiguracji<int>(EnumDefinicjaLinijkiKonfiguracji.NumerStanowiska);
		if (num <= 0)
		{
			return false;
		}
		return SQLObiekty.SXA_SetQuantity(Obiekt, num) > 0;
	}

	public static string StworzInfoDlaDrukarki()
	{
		if (Biezace.CzyListaZaznaczonychDSLJestPusta())
		{
			return string.Empty;
		}
		string Informacja = string.Empty;
		Biezace.RachunkiZLinijkamiDoOddania().ForEach(delegate(Rachunek ra)
		{
			string text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Numer stolika") + ":" + ra.STO_Nr;
			if (ra.STO_Nr == 0)
			{
				text = string.Empty;
			}
			if (!string.IsNullOrEmpty(text))
			{
				Informacja += PrinterHelpers.CreateFont(Biezace.PrinterFontSize_NazwaNumerStolika);
				Informacja = Informacja + text + "\n\n";
			}
			Informacja += PrinterHelpers.CreateFont(Biezace.PrinterFontSize_Linijki);
			ra.Linijki.ForEach(delegate(Linijka li)
			{
				if (Biezace.CzyListaZaznaczonychZawieraDSLID(li.DSL_ID))
				{
					string text2 = Informacja;
					Informacja = text2 + li.PobierzNazwePoTAGu(EnumPozycjeLinijekRachunku.Ilosc) + li.ART_Nazwa + "\n";
				}
			});
			Informacja += "\n";
			Informacja += PrinterHelpers.CreateFont(Biezace.PrinterFontSize_KtoPrzyjalZamowienie);
			Informacja += ra.PobierzNazwePoPozycjiZamowienia(EnumPozycjeRachunku.KtoPrzyjalZamowienie);
			Informacja += "\n";
			Informacja += PrinterHelpers.CreateFont(Biezace.PrinterFontSize_Czas);
			Informacja = Informacja + SQLObiekty.Aktualnyczas() + "\n";
			Informacja += PrinterHelpers.CreateFont(Biezace.PrinterFontSize_TypOtwarciaRachunku);
			Informacja = Informacja + ra.PobierzNazwePoPozycjiZamowienia(EnumPozycjeRachunku.TypOtwarciaRachunku) + "\n";
			Informacja += PrinterHelpers.CreateFont(Biezace.PrinterFontSize_NumerZamowienia);
			string text2 = Informacja;
			Informacja = text2 + NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Numer zamówienia") + ":" + ra.PobierzNazwePoPozycjiZamowienia(EnumPozycjeRachunku.NumerZamowienia) + "\n";
			if (!string.IsNullOrEmpty(ra.DSR_Opis))
			{
				Informacja += PrinterHelpers.CreateFont(Biezace.PrinterFontSize_Opis);
				text2 = Informacja;
				Informacja = text2 + ra.DSR_Opis + "\n";
			}
			Informacja += "\n\n";
		});
		Informacja += "\n\n\n\n\n\n\n\n\n\n\n";
		StringBuilder stringBuilder = new StringBuilder(Informacja.Length);
		string text = Informacja;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (ZmianaPolskichZnakow.ContainsKey(c))
			{
				stringBuilder.Append(ZmianaPolskichZnakow[c]);
			}
			else
			{
				stringBuilder.Append(c);
			}
		}
		Informacja = stringBuilder.ToString() + PrinterHelpers.getFooter();
		return Informacja;
	}

	public static bool WykonajOperacjeNaLinijkach(EnumOperacjeNaLinijce RodzajOperacji, decimal Waga = 0m)
	{
		if (Biezace.CzyListaZaznaczonychDSLJestPusta())
		{
			return false;
		}
		List<HistoriaWykonanaOperacja> list = new List<HistoriaWykonanaOperacja>();
		lock (Biezace.ListaZaznaczonychIDLinijek)
		{
			switch (RodzajOperacji)
			{
			case EnumOperacjeNaLinijce.WpiszWage:
				{
					foreach (long item in Biezace.ListaZaznaczonychIDLinijek)
					{
						if (ZmienWage(item, Waga, out var StaraWaga))
						{
							list.Add(new HistoriaWykonanaOperacja(EnumRodzajOperacjiHistorycznej.ZmianaWagi, item, StaraWaga, 0));
						}
					}
					break;
				}
			case EnumOperacjeNaLinijce.ZmienStatus:
			{
				List<long> DSR_IDToDo = new List<long>();
				List<KeyValuePair<long, byte>> NowyDopasowanyTyp = new List<KeyValuePair<long, byte>>();
				List<long> list2 = Biezace.ListaZaznaczonychIDLinijek.Select<long, long>((long X) => X).ToList();
				byte stareDLSID = 0;
				foreach (long item2 in list2)
				{
					if (!ZmienStanZamowienia(item2, out var DLS_ID))
					{
						continue;
					}
					Linijka Obiekt;
					ViewHolderLinijkiRachunku viewHolderLinijkiRachunku = Biezace.PodajViewHolderLinijkiRachunku(item2, out Obiekt);
					if (viewHolderLinijkiRachunku != null)
					{
						NowyDopasowanyTyp.Add(new KeyValuePair<long, byte>(item2, DLS_ID));
						stareDLSID = Obiekt.DSL_DLSID;
						viewHolderLinijkiRachunku.UstawZaznaczenie();
						if (!DSR_IDToDo.Contains(Obiekt.DSL_DSRID))
						{
							DSR_IDToDo.Add(Obiekt.DSL_DSRID);
						}
					}
					list.Add(new HistoriaWykonanaOperacja(EnumRodzajOperacjiHistorycznej.ZmianaStatusu, item2, 0m, stareDLSID));
				}
				foreach (long item3 in DSR_IDToDo)
				{
					Rachunek Obiekt2;
					ViewHolderRachunekGlowny viewHolderRachunekGlowny = Biezace.PodajViewHolderRachunku(item3, out Obiekt2);
					if (viewHolderRachunekGlowny != null)
					{
						viewHolderRachunekGlowny.ZmienStatusy(NowyDopasowanyTyp);
						viewHolderRachunekGlowny.UstawNowaWartosc();
						if (Obiekt2.Linijki.Count == 0)
						{
							Biezace.Rachunki.Remove(Obiekt2);
						}
					}
				}
				if (DSR_IDToDo.Count > 0)
				{
					SQLObiekty.ZaktualizujRachunki(Biezace.Rachunki.Select<Rachunek, Rachunek>((Rachunek X) => X).ToList());
					if (Biezace.EkranGlowny != null)
					{
						Biezace.EkranGlowny.ReakcjaNaAktualizacjeDanych(false);
					}
				}
				_ = Biezace.EkranGlowny.ObiektAdapteraSuma.ZmienDane(Biezace.ListaSumaPomocnicza()).Result;
				break;
			}
			}
		}
		ZaktualizujListeOperacji(list);
		return true;
	}

	private static bool ZmienWage(long DSL_ID, decimal Waga, out decimal StaraWaga)
	{
		StaraWaga = 0m;
		Linijka Obiekt;
		if (Biezace.PodajViewHolderLinijkiRachunku(DSL_ID, out Obiekt) == null)
		{
			return false;
		}
		StaraWaga = Obiekt.DSL_Ilosc;
		if (SQLObiekty.DSL_ZmienWage(DSL_ID, Biezace.STA_ID, Biezace.OPR_ID, Waga) <= 0)
		{
			return false;
		}
		Rachunek Obiekt2;
		ViewHolderRachunekGlowny viewHolderRachunekGlowny = Biezace.PodajViewHolderRachunku(Obiekt.DSL_DSRID, out Obiekt2);
		if (viewHolderRachunekGlowny != null)
		{
			decimal d = default(decimal);
			viewHolderRachunekGlowny.ZmienWage(Obiekt.DSL_ID, Waga, out d);
			viewHolderRachunekGlowny.UstawNowaWartosc();
		}
		return true;
	}

	public static bool ZmienStanZamowienia(long DSL_ID, out byte DLS_ID)
	{
		Linijka Obiekt;
		ViewHolderLinijkiRachunku viewHolderLinijkiRachunku = Biezace.PodajViewHolderLinijkiRachunku(DSL_ID, out Obiekt);
		DLS_ID = 0;
		if (viewHolderLinijkiRachunku == null)
		{
			return false;
		}
		DLS_ID = Obiekt.DSL_DLSID;
		byte Pomocnicza = DLS_ID;
		byte b = (Biezace.CzyZmianaTypowOperacjiPoKolei ? Biezace.MozliweTypyLinijek().FirstOrDefault((byte X) => X > Pomocnicza) : Biezace.WybranyTypOperacji);
		if (SQLObiekty.DSL_ZmienStanZamowienia(DSL_ID, Biezace.STA_ID, Biezace.OPR_ID, b) <= 0)
		{
			return false;
		}
		DLS_ID = b;
		if (Biezace.CzyWysylacWiadomoscDoKelnera && SQLObiekty.InformacjeOWlascicieluLinijki(DSL_ID, out var STO_ID, out var CZL_ID, out var NaSale))
		{
			string text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Artykuł") + ": " + Obiekt.ART_Nazwa + "\n";
			text += NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Jest gotowy");
			SQLObiekty.CallspWIA_WyslijWiadomosc(text, CZL_ID, 0, 0, 0, DateTime.Now.AddMinutes(30.0), DateTime.Today, Biezace.OPR_ID, 0);
			if (NaSale)
			{
				SQLObiekty.CallspWIA_WyslijWiadomosc(text, STO_ID, 0, 0, 0, DateTime.Now.AddMinutes(30.0), DateTime.Today, Biezace.OPR_ID, 0);
			}
		}
		return true;
	}

	private static void ZaktualizujListeOperacji(List<HistoriaWykonanaOperacja> ListaOperacji)
	{
		lock (Biezace.ListaWykonanychOperacji)
		{
			Biezace.ListaWykonanychOperacji.Add(ListaOperacji);
			int num = Biezace.ListaWykonanychOperacji.Count - 10;
			if (num > 0)
			{
				Biezace.ListaWykonanychOperacji.RemoveRange(0, num);
			}
		}
	}
}
