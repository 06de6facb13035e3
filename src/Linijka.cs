/*
 * FromDataRow loads one sale line from a DataRow, turning DBNull into zero, false,
 * DateTime.MinValue or null. PobierzNazwePoTAGu then turns a field picked by an enum tag into
 * display text through the Wyswietlanie helpers. Several read-only properties (DLSOPIS, DLTOpis,
 * Wartosc, SkladnikiOpis) are recomputed from stored fields on every read. Clone copies the line
 * and gives the copy its own component list. CompareTo acts as a change test between two snapshots
 * of a line, and it also reads the shared Biezace.ListaZaznaczonychIDLinijek.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Linq;

namespace KDS_Android
    {
	/// <summary>
	/// Definicja "Linijki" rachunku. 1 obiekt tej klasy to 1 wiersz w tabeli DefinicjaSprzedazyLinijki
	/// </summary>
	public class Linijka : IComparable
	{
		public long DSL_ID { get; set; }
		public long DSL_DSLIDPowiazana { get; set; }
		public long DSL_DSRID { get; set; }
		public int DSL_NrPozycji { get; set; }
		public int DSL_KolejnoscPodawania { get; set; }
		public int DSL_NrGoscia { get; set; }
		public int SSPID { get; set; }
		public bool ART_CzySprzedazNaMinuty { get; set; }
		public String JMZ { get; set; }
		public String JMS { get; set; }
		public int DSL_ARTID { get; set; }
		public int ART_CzasWykonania { get; set; }
		public String DSL_Opis { get; set; }
		public String Rozmiar { get; set; }
		public decimal DSL_Zawartosc { get; set; }
		public String ART_Nazwa { get; set; }
		public String DSL_InformacjeDoKuchni { get; set; }
		public decimal DSL_Ilosc { get; set; }
		public decimal DSL_CenaSprzedazyBrutto { get; set; }
		public int DSL_IloscCzesciDzielona { get; set; }
		public int DSL_IloscCzesciKrojona { get; set; }
		public int DSL_IloscTalerzy { get; set; }
		public int DSL_RENID { get; set; }
		public string NazwaReceptury { get; set; }
		public DateTime DSL_DataOperacji { get; set; }
		public DateTime? DSL_DataZamowienia { get; set; }
		public DateTime? DSL_DataStorna { get; set; }
		public DateTime? DSL_DataPrzygotowania { get; set; }
		public int DSL_OPRID { get; set; }
		public decimal DSL_IloscWydrukowanaNaZamowieniu { get; set; }
		public string PSZ_Nazwa { get; set; }
		public int PSZ_ID { get; set; }
		public int SSG_Nr { get; set; }
		public string OPR_Nazwisko { get; set; }
		public string OPR_Imie { get; set; }
		public Byte DSL_DLSID { get; set; }
		/// <summary>
		/// Not filled by FromDataRow. Clone copies it, and CompareTo checks it against the shared
		/// selection list.
		/// </summary>
		public bool CzyZaznaczony { get; set; }
		/// <summary>
		/// Reset to 0 by FromDataRow, copied by Clone, and one of the fields CompareTo checks.
		/// </summary>
		public int Pozycja { get; set; }
		/// <summary>
		/// Nothing is stored here; the text is derived from DSL_DLSID on each read, so it follows
		/// any change of that byte.
		/// </summary>
		public string DLSOPIS { get { return WyswietlTekst.WyswietlDLSOPIS(DSL_DLSID); } }
		/// <summary>
		/// Copies every property into a new object. Strings and nullable dates are shared values,
		/// while the component list is rebuilt below.
		/// </summary>
		public Linijka Clone()
		{
			var copy = new Linijka()
			{
				DSL_ID = this.DSL_ID,
				DSL_DSLIDPowiazana = this.DSL_DSLIDPowiazana,
				DSL_DSRID = this.DSL_DSRID,
				DSL_NrPozycji = this.DSL_NrPozycji,
				DSL_KolejnoscPodawania = this.DSL_KolejnoscPodawania,
				DSL_NrGoscia = this.DSL_NrGoscia,
				SSPID = this.SSPID,
				ART_CzySprzedazNaMinuty = this.ART_CzySprzedazNaMinuty,
				JMZ = this.JMZ,
				JMS = this.JMS,
				DSL_ARTID = this.DSL_ARTID,
				ART_CzasWykonania = this.ART_CzasWykonania,
				DSL_Opis = this.DSL_Opis,
				Rozmiar = this.Rozmiar,
				DSL_Zawartosc = this.DSL_Zawartosc,
				ART_Nazwa = this.ART_Nazwa,
				DSL_InformacjeDoKuchni = this.DSL_InformacjeDoKuchni,
				DSL_Ilosc = this.DSL_Ilosc,
				DSL_CenaSprzedazyBrutto = this.DSL_CenaSprzedazyBrutto,
				DSL_IloscCzesciDzielona = this.DSL_IloscCzesciDzielona,
				DSL_IloscCzesciKrojona = this.DSL_IloscCzesciKrojona,
				DSL_IloscTalerzy = this.DSL_IloscTalerzy,
				DSL_RENID = this.DSL_RENID,
				NazwaReceptury = this.NazwaReceptury,
				DSL_DataOperacji = this.DSL_DataOperacji,
				DSL_DataZamowienia = this.DSL_DataZamowienia,
				DSL_DataStorna = this.DSL_DataStorna,
				DSL_DataPrzygotowania = this.DSL_DataPrzygotowania,
				DSL_OPRID = this.DSL_OPRID,
				DSL_IloscWydrukowanaNaZamowieniu = this.DSL_IloscWydrukowanaNaZamowieniu,
				PSZ_Nazwa = this.PSZ_Nazwa,
				PSZ_ID = this.PSZ_ID,
				SSG_Nr = this.SSG_Nr,
				OPR_Nazwisko = this.OPR_Nazwisko,
				OPR_Imie = this.OPR_Imie,
				DSL_DLSID = this.DSL_DLSID,
				CzyZaznaczony = this.CzyZaznaczony,
				DSL_DLTID = this.DSL_DLTID,
				PSZ_Wybrany = this.PSZ_Wybrany,
				DSL_DSLID2StopienPowiazania = this.DSL_DSLID2StopienPowiazania,
				DSZ_RozpoczetoProdukcje = this.DSZ_RozpoczetoProdukcje,
				DSZ_ZakonczonoProdukcje = this.DSZ_ZakonczonoProdukcje,
				DSZ_PrzygotowanoWstepnie = this.DSZ_PrzygotowanoWstepnie,
				DSZ_OdebranoZadanieWykonczenia = this.DSZ_OdebranoZadanieWykonczenia,
				DSZ_Wydano = this.DSZ_Wydano,
				Pozycja = this.Pozycja
			};

			// Obsługa głębokiej kopii listy obiektów
			if (this.Skladniki != null)
			{
				// The copy gets a new list holding each component's Clone result, so adding or
				// removing entries in it leaves the original's list unchanged. If the source list
				// is null, the copy keeps the empty list from its field initializer.
				copy.Skladniki = this.Skladniki.Select(skladnik => skladnik.Clone()).ToList();
			}

			return copy;
		}
		public int DSL_DLTID { get; set; }
		/// <summary>
		/// Derived text, recomputed from DSL_DLTID on each read.
		/// </summary>
		public string DLTOpis { get { return WyswietlTekst.WyswietlDLTOPIS(DSL_DLTID); } }
		public bool PSZ_Wybrany { get; set; }
		/// <summary>
		/// Quantity times gross unit price, passed to KDS_Narzedzia.ZaokraglenieKwoty. For example,
		/// 3 × 12.50 gives 37.50 before rounding. Nothing is cached, so changing either input
		/// changes the value.
		/// </summary>
		public decimal Wartosc { get { return KDS_Narzedzia.ZaokraglenieKwoty(this.DSL_Ilosc * this.DSL_CenaSprzedazyBrutto); } }
		public Int64 DSL_DSLID2StopienPowiazania { get; set; }
		/// <summary>
		/// Initialised to an empty list, so a fresh line has no null list unless the setter is
		/// given null.
		/// </summary>
		private List<Skladnik> skladniki = new List<Skladnik>();
		public List<Skladnik> Skladniki { get { return skladniki; } set { skladniki = value; } }
		public String SkladnikiOpis
		{
			get
			{
				// A null list and an empty list both produce an empty string.
				if (skladniki == null)
					return string.Empty;
				if (skladniki.Count == 0)
					return string.Empty;

				// Keeps only components whose own DSL_DLTID is Plus or Minus; any other kind is
				// left out of the description.
				var wybraneSkladniki = Skladniki.Where(y => new HashSet<EnumRodzajSkladnika>
            {
                EnumRodzajSkladnika.Plus,
                EnumRodzajSkladnika.Minus
            }.Contains(y.DSL_DLTID));

				// One component name per line. For example, two Plus components and one of another
				// kind give two lines.
				return string.Join(Environment.NewLine, wybraneSkladniki.Select(x => x.NazwaSkladnika()));
			}
		}
		public DateTime DSZ_RozpoczetoProdukcje { get; set; }
		public DateTime DSZ_ZakonczonoProdukcje { get; set; }
		public DateTime DSZ_PrzygotowanoWstepnie { get; set; }
		public DateTime DSZ_OdebranoZadanieWykonczenia { get; set; }
		public DateTime DSZ_Wydano { get; set; }
		/// <summary>
		/// Leaves every property at its default; only Skladniki starts as an empty list.
		/// </summary>
		public Linijka()
		{
		}

		/// <summary>
		/// Returns true only if every read and conversion succeeds. Any exception, such as a
		/// missing column or a value that will not convert, makes it return false. Properties
		/// assigned before the failing column have already changed by then. NazwaReceptury,
		/// DSL_RENID, DSL_OPRID, DSL_DSLID2StopienPowiazania, the DSZ_ dates, CzyZaznaczony and
		/// Skladniki are not read here and keep their values.
		/// </summary>
		public bool FromDataRow(DataRow row)
		{
			try
			{
				this.DSL_ID = row["DSL_ID"] == DBNull.Value ? 0 : Convert.ToInt64(row["DSL_ID"]);
				this.DSL_DSLIDPowiazana = row["DSL_DSLIDPowiazana"] == DBNull.Value ? 0 : Convert.ToInt64(row["DSL_DSLIDPowiazana"]);
				this.DSL_DSRID = row["DSL_DSRID"] == DBNull.Value ? 0 : Convert.ToInt64(row["DSL_DSRID"]);
				this.DSL_NrPozycji = row["DSL_NrPozycji"] == DBNull.Value ? 0 : Convert.ToInt32(row["DSL_NrPozycji"]);
				this.DSL_KolejnoscPodawania = row["DSL_KolejnoscPodawania"] == DBNull.Value ? 0 : Convert.ToInt32(row["DSL_KolejnoscPodawania"]);
				this.DSL_NrGoscia = row["DSL_NrGoscia"] == DBNull.Value ? 0 : Convert.ToInt32(row["DSL_NrGoscia"]);
				this.SSPID = row["SSPID"] == DBNull.Value ? 0 : Convert.ToInt32(row["SSPID"]);
				this.ART_CzySprzedazNaMinuty = row["ART_CzySprzedazNaMinuty"] == DBNull.Value ? false : Convert.ToBoolean(row["ART_CzySprzedazNaMinuty"]);
				// The as cast yields null for DBNull instead of throwing, so these string
				// properties can be null after loading.
				this.JMZ = row["JMZ"] as string;
				this.JMS = row["JMS"] as string;
				this.DSL_ARTID = row["DSL_ARTID"] == DBNull.Value ? 0 : Convert.ToInt32(row["DSL_ARTID"]);
				this.ART_CzasWykonania = row["ART_CzasWykonania"] == DBNull.Value ? 0 : Convert.ToInt32(row["ART_CzasWykonania"]);
				this.DSL_Opis = row["DSL_Opis"] as string;

				// Rozmiar is the only column whose presence is checked. When the column is absent
				// the size becomes an empty string; when it is present but DBNull it becomes null.
				if (row.Table.Columns.Contains("Rozmiar"))
					this.Rozmiar = row["Rozmiar"] as string;
				else
					this.Rozmiar = string.Empty;

				this.DSL_Zawartosc = row["DSL_Zawartosc"] == DBNull.Value ? 0 : Convert.ToDecimal(row["DSL_Zawartosc"]);
				this.ART_Nazwa = row["ART_Nazwa"] as string;
				this.DSL_InformacjeDoKuchni = row["DSL_InformacjeDoKuchni"] as string;
				this.DSL_Ilosc = row["DSL_Ilosc"] == DBNull.Value ? 0 : Convert.ToDecimal(row["DSL_Ilosc"]);
				this.DSL_CenaSprzedazyBrutto = row["DSL_CenaSprzedazyBrutto"] == DBNull.Value ? 0 : Convert.ToDecimal(row["DSL_CenaSprzedazyBrutto"]);
				this.DSL_IloscCzesciDzielona = row["DSL_IloscCzesciDzielona"] == DBNull.Value ? 0 : Convert.ToInt32(row["DSL_IloscCzesciDzielona"]);
				this.DSL_IloscCzesciKrojona = row["DSL_IloscCzesciKrojona"] == DBNull.Value ? 0 : Convert.ToInt32(row["DSL_IloscCzesciKrojona"]);
				this.DSL_IloscTalerzy = row["DSL_IloscTalerzy"] == DBNull.Value ? 0 : Convert.ToInt32(row["DSL_IloscTalerzy"]);

				// This date is not nullable, so DBNull becomes DateTime.MinValue. The next three
				// dates become null instead, which lets PobierzNazwePoTAGu return empty text for
				// them.
				this.DSL_DataOperacji = row["DSL_DataOperacji"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(row["DSL_DataOperacji"]);
				this.DSL_DataZamowienia = row["DSL_DataZamowienia"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(row["DSL_DataZamowienia"]);
				this.DSL_DataStorna = row["DSL_DataStorna"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(row["DSL_DataStorna"]);
				this.DSL_DataPrzygotowania = row["DSL_DataPrzygotowania"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(row["DSL_DataPrzygotowania"]);
				this.DSL_IloscWydrukowanaNaZamowieniu = row["DSL_IloscWydrukowanaNaZamowieniu"] == DBNull.Value ? 0 : Convert.ToDecimal(row["DSL_IloscWydrukowanaNaZamowieniu"]);
				this.PSZ_Nazwa = row["PSZ_Nazwa"] as string;
				this.PSZ_ID = row["PSZ_ID"] == DBNull.Value ? 0 : Convert.ToInt32(row["PSZ_ID"]);
				this.SSG_Nr = row["SSG_Nr"] == DBNull.Value ? 0 : Convert.ToInt32(row["SSG_Nr"]);
				this.OPR_Nazwisko = row["OPR_Nazwisko"] as string;
				this.OPR_Imie = row["OPR_Imie"] as string;
				// Convert.ToByte throws for values outside 0–255, and that makes the whole load
				// return false.
				this.DSL_DLSID = row["DSL_DLSID"] == DBNull.Value ? (byte)0 : Convert.ToByte(row["DSL_DLSID"]);
				this.DSL_DLTID = row["DSL_DLTID"] == DBNull.Value ? 0 : Convert.ToInt32(row["DSL_DLTID"]);
				this.PSZ_Wybrany = row["PSZ_Wybrany"] == DBNull.Value ? false : Convert.ToBoolean(row["PSZ_Wybrany"]);
				// Pozycja is not a column; every load resets it to 0.
				this.Pozycja = 0;

				return true;
			}
			catch (Exception) { return false; }
		}

		/// <summary>
		/// Maps one enum tag to display text. Unlisted tags give an empty string, while tags that
		/// return a string property directly can give null.
		/// </summary>
		public string PobierzNazwePoTAGu(EnumPozycjeLinijekRachunku TAG)
		{
			switch (TAG)
			{
				case EnumPozycjeLinijekRachunku.NumerPozycji:
					return this.DSL_NrPozycji.ToString();
				case EnumPozycjeLinijekRachunku.KolejnoscPodawania:
					return this.DSL_KolejnoscPodawania.ToString();
				case EnumPozycjeLinijekRachunku.NumerGoscia:
					return this.DSL_NrGoscia.ToString();
				case EnumPozycjeLinijekRachunku.JMS:
					return this.JMS;
				case EnumPozycjeLinijekRachunku.CzasWykonania:
					return this.ART_CzasWykonania.ToString();
				case EnumPozycjeLinijekRachunku.Opis:
					return this.DSL_Opis;
				case EnumPozycjeLinijekRachunku.Rozmiar:
					return this.Rozmiar;
				case EnumPozycjeLinijekRachunku.Zawartosc:
					// The content unit JMZ is appended with no space, and only when the formatter
					// returned non-empty text.
					String retVal = Wyswietlanie.ZawartosWPostaciString(DSL_Zawartosc);
					if (!string.IsNullOrEmpty(retVal))
						retVal = retVal + this.JMZ;
					return retVal;
				case EnumPozycjeLinijekRachunku.NazwaArtykulu:
					return this.ART_Nazwa;
				case EnumPozycjeLinijekRachunku.InformacjeDlaKuchni:
					return this.DSL_InformacjeDoKuchni;
				case EnumPozycjeLinijekRachunku.Ilosc:
					// Quantity is formatted with the flag set to true and followed by "x".
					return Wyswietlanie.IloscWPostaciString(this.DSL_Ilosc, true) + "x";
				case EnumPozycjeLinijekRachunku.CenaBrutto:
					return this.DSL_CenaSprzedazyBrutto.ToString();
				case EnumPozycjeLinijekRachunku.NaIleDzielonaPizza:
					return Wyswietlanie.IloscWPostaciString(this.DSL_IloscCzesciDzielona, false);
				case EnumPozycjeLinijekRachunku.NaIleKrojonaPizza:
					return Wyswietlanie.IloscWPostaciString(this.DSL_IloscCzesciKrojona, false);
				case EnumPozycjeLinijekRachunku.IloscTalerzy:
					return Wyswietlanie.IloscWPostaciString(this.DSL_IloscTalerzy, false);
				case EnumPozycjeLinijekRachunku.NazwaReceptury:
					return this.NazwaReceptury;
				case EnumPozycjeLinijekRachunku.DataOperacji:
					return Wyswietlanie.GodzinaMinuta(this.DSL_DataOperacji);
				case EnumPozycjeLinijekRachunku.DataZamowienia:
					if (this.DSL_DataZamowienia.HasValue)
						return Wyswietlanie.GodzinaMinuta(this.DSL_DataZamowienia.Value);
					return string.Empty;
				case EnumPozycjeLinijekRachunku.DataStorna:
					// A storno time is shown with the "Stornowany : " label in front.
					if (this.DSL_DataStorna.HasValue)
						return "Stornowany : " + Wyswietlanie.GodzinaMinuta(this.DSL_DataStorna.Value);
					return string.Empty;
				case EnumPozycjeLinijekRachunku.DataPrzygotowania:
					if (this.DSL_DataPrzygotowania.HasValue)
						return Wyswietlanie.GodzinaMinuta(this.DSL_DataPrzygotowania.Value);
					return string.Empty;
				case EnumPozycjeLinijekRachunku.NazwiskoImie:
					// Surname, a space, then given name; a null part becomes empty, so both null
					// gives " ".
					return this.OPR_Nazwisko + " " + this.OPR_Imie;
				case EnumPozycjeLinijekRachunku.DLTOpis:
					return this.DLTOpis;
				case EnumPozycjeLinijekRachunku.DLSOPIS:
					return this.DLSOPIS;
				case EnumPozycjeLinijekRachunku.Wartosc:
					return Wyswietlanie.KwotaWPostaciString(this.Wartosc);
				case EnumPozycjeLinijekRachunku.SSPNazwa:
					// Reads the name of the first station in the shared
					// Biezace.StanowiskaSprzedazy list whose SSP_ID equals this line's SSPID.
					return Biezace.StanowiskaSprzedazy.FirstOrDefault(Y => Y.SSP_ID == this.SSPID).SSP_Nazwa;
				default:
					return String.Empty;
			}
		}

		/// <summary>
		/// Gives no ordering. It returns 1 at the first difference found and 0 when every check
		/// matches, and never returns a negative value. A null argument or a non-Linijka object
		/// also gives 1.
		/// </summary>
		public int CompareTo(object obj)
		{
			var innaLinijka = obj as Linijka;
			if (innaLinijka == null)
				return 1;

			if (this.DSL_ID != innaLinijka.DSL_ID)
				return 1;

			if (this.Pozycja != innaLinijka.Pozycja)
				return 1;

			// Compares this line's own CzyZaznaczony with whether the shared list holds its
			// DSL_ID; the other line's flag is not used. For example, if the flag is false while
			// the list contains the ID, the result is 1 whatever the other line holds.
			if (this.CzyZaznaczony != Biezace.ListaZaznaczonychIDLinijek.Contains(this.DSL_ID))
				return 1;

			if (this.DSL_DSRID != innaLinijka.DSL_DSRID)
				return 1;

			if (this.DSL_NrPozycji != innaLinijka.DSL_NrPozycji)
				return 1;

			if (this.DSL_KolejnoscPodawania != innaLinijka.DSL_KolejnoscPodawania)
				return 1;

			if (this.DSL_ARTID != innaLinijka.DSL_ARTID)
				return 1;

			if (this.DSL_Ilosc != innaLinijka.DSL_Ilosc)
				return 1;

			if (this.DSL_Zawartosc != innaLinijka.DSL_Zawartosc)
				return 1;

			// Only whether a storno date exists is compared, not its value. Two different storno
			// times count as equal.
			if (this.DSL_DataStorna.HasValue != innaLinijka.DSL_DataStorna.HasValue)
				return 1;

			// String != compares by value, but null and an empty string still count as different.
			if (this.DSL_InformacjeDoKuchni != innaLinijka.DSL_InformacjeDoKuchni)
				return 1;

			if (this.DSL_CenaSprzedazyBrutto != innaLinijka.DSL_CenaSprzedazyBrutto)
				return 1;

			if (this.DSL_DLSID != innaLinijka.DSL_DLSID)
				return 1;

			// All thirteen checks matched. Fields such as ART_Nazwa, DSL_DLTID, the other dates
			// and Skladniki are never compared.
			return 0;
		}

	}
}
