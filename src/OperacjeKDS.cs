/*
 * Static operations on selected order lines and their bills: changing a weight or status, undoing
 * the most recent batch of such changes, building a printer ticket and mailing diagnostic logs.
 * WykonajOperacjeNaLinijkach runs ZmienWage or ZmienStanZamowienia for each selected line ID and
 * passes the resulting history entries to ZaktualizujListeOperacji. That method keeps a capped
 * list of batches in Biezace.ListaWykonanychOperacji, and CofnijOperacje replays the last batch
 * backwards through the SQL layer. Access to the shared Biezace lists is guarded by locking on the
 * lists themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using KDS_Android.Enumeratory;
using KDS_Android.ViewHolders;

namespace KDS_Android;

public static class OperacjeKDS
{
	/// <summary>
	/// Maps the nine Polish diacritic letters, in lower and upper case, to plain ASCII; both ź and
	/// ż map to z. In this class it is used only to transliterate printer text.
	/// </summary>
	public static Dictionary<char, char> ZmianaPolskichZnakow;

	static OperacjeKDS()
	{
		ZmianaPolskichZnakow = new Dictionary<char, char>();
		ZmianaPolskichZnakow.Add('ą', 'a');
		ZmianaPolskichZnakow.Add('ć', 'c');
		ZmianaPolskichZnakow.Add('ę', 'e');
		ZmianaPolskichZnakow.Add('ł', 'l');
		ZmianaPolskichZnakow.Add('ń', 'n');
		ZmianaPolskichZnakow.Add('ó', 'o');
		ZmianaPolskichZnakow.Add('ś', 's');
		ZmianaPolskichZnakow.Add('ź', 'z');
		ZmianaPolskichZnakow.Add('ż', 'z');
		ZmianaPolskichZnakow.Add('Ą', 'A');
		ZmianaPolskichZnakow.Add('Ć', 'C');
		ZmianaPolskichZnakow.Add('Ę', 'E');
		ZmianaPolskichZnakow.Add('Ł', 'L');
		ZmianaPolskichZnakow.Add('Ń', 'N');
		ZmianaPolskichZnakow.Add('Ó', 'O');
		ZmianaPolskichZnakow.Add('Ś', 'S');
		ZmianaPolskichZnakow.Add('Ź', 'Z');
		ZmianaPolskichZnakow.Add('Ż', 'Z');
	}

	/// <summary>
	/// Builds a single mail body from the version, OS and SQL version information, the general
	/// configuration lines, the bill and bill-line configurations, and then every log entry.
	/// ErrorMessage holds the result of the last send.
	/// </summary>
	public static void WyslijLogiMailem(string NumerWersji, out string ErrorMessage)
	{
		string Tresc = "WERSJA KDS " + NumerWersji + Environment.NewLine + SQLDostep.PobierzInfoOS4H() + Environment.NewLine;
		foreach (string PozycjaWersji in SQLDostep.WersjaSQL())
		{
			Tresc = Tresc + PozycjaWersji + Environment.NewLine;
		}
		foreach (KonfiguracjaLinijka LinijkaKonfiguracji in ObslugaLiteDB.Singleton.ListaKonfiguracjaOgolnej)
		{
			Tresc = Tresc + Enum.GetName(typeof(EnumDefinicjaLinijkiKonfiguracji), LinijkaKonfiguracji.Id) + " : " + LinijkaKonfiguracji.Dane + "\n";
		}
		foreach (KonfiguracjaRachunku KonfiguracjaRach in Biezace.ListaKonfiguracjiRachunku)
		{
			Tresc += KonfiguracjaRach.ToString();
			Tresc += "\n";
		}
		foreach (KonfiguracjaLinijkiRachunku KonfiguracjaLinijki in Biezace.ListaKonfiguracjaLinijkiRachunku)
		{
			Tresc += KonfiguracjaLinijki.ToString();
			Tresc += "\n";
		}
		// PoprzedniaTresc keeps the body as it was before each append, so a failed concatenation
		// can still send the text gathered up to that point.
		string PoprzedniaTresc = string.Empty;
		foreach (string WpisLogu in ObslugaLiteDB.Singleton.Lista_LOG())
		{
			try
			{
				PoprzedniaTresc = Tresc;
				Tresc = Tresc + "\n" + WpisLogu;
			}
			catch
			{
				// If appending a log entry throws, the text gathered so far goes out as its own
				// mail and the body starts again from empty.
				new WysylkaMaili(PoprzedniaTresc, "LOGI KDS: " + Biezace.NazwaRestauracji).Wyslij(out ErrorMessage);
				PoprzedniaTresc = string.Empty;
				Tresc = string.Empty;
			}
		}
		new WysylkaMaili(Tresc, "LOGI KDS: " + Biezace.NazwaRestauracji).Wyslij(out ErrorMessage);
	}

	/// <summary>
	/// Undoes the newest batch in the history by restoring each recorded weight or status through
	/// SQLObiekty, then removes that batch from the list.
	/// </summary>
	public static void CofnijOperacje()
	{
		// This early count check runs outside the lock, so LastOrDefault under the lock still
		// guards against the list being emptied in between.
		if (Biezace.ListaWykonanychOperacji.Count <= 0)
		{
			return;
		}
		List<HistoriaWykonanaOperacja> OstatnieOperacje;
		lock (Biezace.ListaWykonanychOperacji)
		{
			OstatnieOperacje = Biezace.ListaWykonanychOperacji.LastOrDefault();
		}
		if (OstatnieOperacje == null)
		{
			return;
		}
		foreach (HistoriaWykonanaOperacja Operacja in OstatnieOperacje)
		{
			switch (Operacja.Rodzaj)
			{
			case EnumRodzajOperacjiHistorycznej.ZmianaWagi:
				PrzywrocWage(Operacja);
				break;
			case EnumRodzajOperacjiHistorycznej.ZmianaStatusu:
				PrzywrocStanZamowienia(Operacja);
				break;
			}
		}
		// The batch is removed by reference, so it is found again even if other batches were added
		// while it was being replayed.
		lock (Biezace.ListaWykonanychOperacji)
		{
			Biezace.ListaWykonanychOperacji.Remove(OstatnieOperacje);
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

	/// <summary>
	/// Returns false without touching the database when the station number in the local
	/// configuration is missing or not positive. Otherwise it succeeds only if the update affected
	/// at least one row.
	/// </summary>
	public static bool GarmazerkaZmienIlosc(Garmazerka Obiekt)
	{
		int NumerStanowiska = ObslugaLiteDB.Singleton.PobierzLinijkeKonfiguracji<int>(EnumDefinicjaLinijkiKonfiguracji.NumerStanowiska);
		if (NumerStanowiska <= 0)
		{
			return false;
		}
		return SQLObiekty.SXA_SetQuantity(Obiekt, NumerStanowiska) > 0;
	}

	/// <summary>
	/// Returns an empty string when nothing is selected. For each bill with lines to hand over, it
	/// prints only the selected lines, each preceded by a font command, followed by order details.
	/// </summary>
	public static string StworzInfoDlaDrukarki()
	{
		if (Biezace.CzyListaZaznaczonychDSLJestPusta())
		{
			return string.Empty;
		}
		string Informacja = string.Empty;
		Biezace.RachunkiZLinijkamiDoOddania().ForEach(ra =>
		{
			string NumerStolika = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Numer stolika") + ":" + ra.STO_Nr;
			// Table 0 means there is no table, so the table header and its font command are left
			// out.
			if (ra.STO_Nr == 0)
			{
				NumerStolika = string.Empty;
			}
			if (!string.IsNullOrEmpty(NumerStolika))
			{
				Informacja += PrinterHelpers.CreateFont(Biezace.PrinterFontSize_NazwaNumerStolika);
				Informacja += NumerStolika + "\n\n";
			}
			Informacja += PrinterHelpers.CreateFont(Biezace.PrinterFontSize_Linijki);
			ra.Linijki.ForEach(li =>
			{
				if (Biezace.CzyListaZaznaczonychZawieraDSLID(li.DSL_ID))
				{
					Informacja += li.PobierzNazwePoTAGu(EnumPozycjeLinijekRachunku.Ilosc) + li.ART_Nazwa + "\n";
				}
			});
			Informacja += "\n";
			Informacja += PrinterHelpers.CreateFont(Biezace.PrinterFontSize_KtoPrzyjalZamowienie);
			Informacja += ra.PobierzNazwePoPozycjiZamowienia(EnumPozycjeRachunku.KtoPrzyjalZamowienie);
			Informacja += "\n";
			Informacja += PrinterHelpers.CreateFont(Biezace.PrinterFontSize_Czas);
			Informacja += SQLObiekty.Aktualnyczas() + "\n";
			Informacja += PrinterHelpers.CreateFont(Biezace.PrinterFontSize_TypOtwarciaRachunku);
			Informacja += ra.PobierzNazwePoPozycjiZamowienia(EnumPozycjeRachunku.TypOtwarciaRachunku) + "\n";
			Informacja += PrinterHelpers.CreateFont(Biezace.PrinterFontSize_NumerZamowienia);
			Informacja += NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Numer zamówienia") + ":" + ra.PobierzNazwePoPozycjiZamowienia(EnumPozycjeRachunku.NumerZamowienia) + "\n";
			if (!string.IsNullOrEmpty(ra.DSR_Opis))
			{
				Informacja += PrinterHelpers.CreateFont(Biezace.PrinterFontSize_Opis);
				Informacja += ra.DSR_Opis + "\n";
			}
			Informacja += "\n\n";
		});
		// The trailing blank lines feed paper past the cutter area after the last bill.
		Informacja += "\n\n\n\n\n\n\n\n\n\n\n";
		StringBuilder stringBuilder = new StringBuilder(Informacja.Length);
		// Transliterates character by character, so "Żółć" prints as "Zolc". The footer is
		// appended afterwards and is not transliterated.
		foreach (char c in Informacja)
		{
			if (ZmianaPolskichZnakow.ContainsKey(c))
			{
				stringBuilder.Append(ZmianaPolskichZnakow[c]);
			}
			else
			{
				stringBuilder.Append(c);
			}
		}
		return stringBuilder.ToString() + PrinterHelpers.getFooter();
	}

	/// <summary>
	/// Returns false only when the selection is empty. Otherwise it records a history batch, even
	/// an empty one when no line changed, and returns true.
	/// </summary>
	public static bool WykonajOperacjeNaLinijkach(EnumOperacjeNaLinijce RodzajOperacji, decimal Waga = 0m)
	{
		if (Biezace.CzyListaZaznaczonychDSLJestPusta())
		{
			return false;
		}
		List<HistoriaWykonanaOperacja> WykonaneOperacje = new List<HistoriaWykonanaOperacja>();
		// The selection list stays locked for the whole operation, including UI and SQL updates.
		lock (Biezace.ListaZaznaczonychIDLinijek)
		{
			switch (RodzajOperacji)
			{
			case EnumOperacjeNaLinijce.WpiszWage:
				{
					foreach (long DSLID in Biezace.ListaZaznaczonychIDLinijek)
					{
						if (ZmienWage(DSLID, Waga, out var StaraWaga))
						{
							WykonaneOperacje.Add(new HistoriaWykonanaOperacja(EnumRodzajOperacjiHistorycznej.ZmianaWagi, DSLID, StaraWaga, 0));
						}
					}
					break;
				}
			case EnumOperacjeNaLinijce.ZmienStatus:
			{
				List<long> DSR_IDToDo = new List<long>();
				List<KeyValuePair<long, byte>> NowyDopasowanyTyp = new List<KeyValuePair<long, byte>>();
				// The loop runs over a copy, so changes to the selection made inside it cannot
				// break the enumeration.
				List<long> ZaznaczoneDSLID = Biezace.ListaZaznaczonychIDLinijek.Select(X => X).ToList();
				byte stareDLSID = 0;
				foreach (long DSLID in ZaznaczoneDSLID)
				{
					if (!ZmienStanZamowienia(DSLID, out var DLS_ID))
					{
						continue;
					}
					ViewHolderLinijkiRachunku viewHolderLinijkiRachunku = Biezace.PodajViewHolderLinijkiRachunku(DSLID, out Linijka Obiekt);
					if (viewHolderLinijkiRachunku != null)
					{
						NowyDopasowanyTyp.Add(new KeyValuePair<long, byte>(DSLID, DLS_ID));
						stareDLSID = Obiekt.DSL_DLSID;
						viewHolderLinijkiRachunku.UstawZaznaczenie();
						if (!DSR_IDToDo.Contains(Obiekt.DSL_DSRID))
						{
							DSR_IDToDo.Add(Obiekt.DSL_DSRID);
						}
					}
					// The history entry is added even when the line has no view holder. It stores
					// the status value read from the line object so that undo can restore it.
					WykonaneOperacje.Add(new HistoriaWykonanaOperacja(EnumRodzajOperacjiHistorycznej.ZmianaStatusu, DSLID, 0m, stareDLSID));
				}
				foreach (long DSRID in DSR_IDToDo)
				{
					ViewHolderRachunekGlowny viewHolderRachunekGlowny = Biezace.PodajViewHolderRachunku(DSRID, out Rachunek Rach);
					if (viewHolderRachunekGlowny != null)
					{
						viewHolderRachunekGlowny.ZmienStatusy(NowyDopasowanyTyp);
						viewHolderRachunekGlowny.UstawNowaWartosc();
						// A bill whose line list is now empty is removed from Biezace.Rachunki
						// before the list is sent to SQL.
						if (Rach.Linijki.Count == 0)
						{
							Biezace.Rachunki.Remove(Rach);
						}
					}
				}
				if (DSR_IDToDo.Count > 0)
				{
					SQLObiekty.ZaktualizujRachunki(Biezace.Rachunki.Select(X => X).ToList());
					if (Biezace.EkranGlowny != null)
					{
						Biezace.EkranGlowny.ReakcjaNaAktualizacjeDanych(false);
					}
				}
				// Blocks on the adapter task until the summary list has been rebuilt.
				_ = Biezace.EkranGlowny.ObiektAdapteraSuma.ZmienDane(Biezace.ListaSumaPomocnicza()).Result;
				break;
			}
			}
		}
		ZaktualizujListeOperacji(WykonaneOperacje);
		return true;
	}

	/// <summary>
	/// Returns false if the line has no view holder or the SQL update changed no rows. StaraWaga is
	/// the line's previous DSL_Ilosc, or 0 when the line was not found.
	/// </summary>
	private static bool ZmienWage(long DSL_ID, decimal Waga, out decimal StaraWaga)
	{
		StaraWaga = 0m;
		if (Biezace.PodajViewHolderLinijkiRachunku(DSL_ID, out Linijka Obiekt) == null)
		{
			return false;
		}
		StaraWaga = Obiekt.DSL_Ilosc;
		if (SQLObiekty.DSL_ZmienWage(DSL_ID, Biezace.STA_ID, Biezace.OPR_ID, Waga) <= 0)
		{
			return false;
		}
		// The bill view holder is updated only after the database write succeeds.
		ViewHolderRachunekGlowny viewHolderRachunekGlowny = Biezace.PodajViewHolderRachunku(Obiekt.DSL_DSRID, out _);
		if (viewHolderRachunekGlowny != null)
		{
			viewHolderRachunekGlowny.ZmienWage(Obiekt.DSL_ID, Waga, out _);
			viewHolderRachunekGlowny.UstawNowaWartosc();
		}
		return true;
	}

	/// <summary>
	/// On success DLS_ID is the new status. If the SQL update fails it still holds the old status,
	/// and if the line is not found it is 0.
	/// </summary>
	public static bool ZmienStanZamowienia(long DSL_ID, out byte DLS_ID)
	{
		ViewHolderLinijkiRachunku viewHolderLinijkiRachunku = Biezace.PodajViewHolderLinijkiRachunku(DSL_ID, out Linijka Obiekt);
		DLS_ID = 0;
		if (viewHolderLinijkiRachunku == null)
		{
			return false;
		}
		DLS_ID = Obiekt.DSL_DLSID;
		// The out parameter is copied because a lambda cannot capture an out parameter.
		byte Pomocnicza = DLS_ID;
		// In sequential mode the new status is the first value from MozliweTypyLinijek that is
		// greater than the current one. With types {1,3,5} and current 3 that gives 5, but with
		// current 5 FirstOrDefault gives 0. Otherwise the operator's chosen type is used.
		byte NowyDLSID = (Biezace.CzyZmianaTypowOperacjiPoKolei ? Biezace.MozliweTypyLinijek().FirstOrDefault(X => X > Pomocnicza) : Biezace.WybranyTypOperacji);
		if (SQLObiekty.DSL_ZmienStanZamowienia(DSL_ID, Biezace.STA_ID, Biezace.OPR_ID, NowyDLSID) <= 0)
		{
			return false;
		}
		DLS_ID = NowyDLSID;
		// The "ready" message goes to the bill's operator and, for group bills, also to the line's
		// operator, and it expires 30 minutes from now.
		if (Biezace.CzyWysylacWiadomoscDoKelnera && SQLObiekty.InformacjeOWlascicieluLinijki(DSL_ID, out var DSL_OPRID, out var DSR_OPRID, out var CzyGrupowy))
		{
			string Wiadomosc = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Artykuł") + ": " + Obiekt.ART_Nazwa + "\n";
			Wiadomosc += NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Jest gotowy");
			SQLObiekty.CallspWIA_WyslijWiadomosc(Wiadomosc, DSR_OPRID, 0, 0, 0, DateTime.Now.AddMinutes(30.0), DateTime.Today, Biezace.OPR_ID, 0);
			if (CzyGrupowy)
			{
				SQLObiekty.CallspWIA_WyslijWiadomosc(Wiadomosc, DSL_OPRID, 0, 0, 0, DateTime.Now.AddMinutes(30.0), DateTime.Today, Biezace.OPR_ID, 0);
			}
		}
		return true;
	}

	/// <summary>
	/// Appends the batch and drops the oldest so that at most 10 remain. With 11 batches, Nadmiar
	/// is 1 and index 0 is removed.
	/// </summary>
	private static void ZaktualizujListeOperacji(List<HistoriaWykonanaOperacja> ListaOperacji)
	{
		lock (Biezace.ListaWykonanychOperacji)
		{
			Biezace.ListaWykonanychOperacji.Add(ListaOperacji);
			int Nadmiar = Biezace.ListaWykonanychOperacji.Count - 10;
			if (Nadmiar > 0)
			{
				Biezace.ListaWykonanychOperacji.RemoveRange(0, Nadmiar);
			}
		}
	}
}
