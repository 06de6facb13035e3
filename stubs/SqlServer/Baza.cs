// Replacement of the point-of-sale's SQL Server (stand-in for its database): the data lives in a SQLite file with the
// tables the KDS app's SQL names; each statement and procedure the app sends is recognised whole and run on that data.
// The point-of-sale's table-valued and scalar functions and stored procedures are written here as SQLite queries and C#.
// No general T-SQL: a statement the app does not send is refused with an error.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServer
{
    public sealed class Baza : IDisposable
    {
        static readonly CultureInfo Inw = CultureInfo.InvariantCulture;
        const string FormatDaty = "yyyy-MM-dd HH:mm:ss.fff";
        const string Teraz = "strftime('%Y-%m-%d %H:%M:%f','now','localtime')";

        const string Schemat = @"
CREATE TABLE IF NOT EXISTS ZMI_Zmienne (ZMI_IloscKDS INT NOT NULL, ZMI_TrzyCyfroweKwoty BIT NOT NULL);
CREATE TABLE IF NOT EXISTS SEM_Semafor (SEM_ZmianaRachunkowPOS DATETIME, SEM_ZmianaRachunkowPOSKDS DATETIME);
CREATE TABLE IF NOT EXISTS HIW_HistoriaWersji (HIW_ID INTEGER PRIMARY KEY, HIW_WersjaProgramu NVARCHAR(20) NOT NULL, HIW_Data DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS PAR_Parametry (PAR_FirmaNazwa1 NVARCHAR(100));
CREATE TABLE IF NOT EXISTS KNF_Konfiguracja (KNF_Klucz NVARCHAR(50) NOT NULL, KNF_STAID INT, KNF_Wartosc NVARCHAR(100));
CREATE TABLE IF NOT EXISTS SSP_StanowiskaSprzedazy (SSP_ID INTEGER PRIMARY KEY, SSP_Nazwa NVARCHAR(50));
CREATE TABLE IF NOT EXISTS STA_Stanowiska (STA_ID INTEGER PRIMARY KEY, STA_Nr INT NOT NULL UNIQUE, STA_SSPID INT, STA_Nazwa NVARCHAR(50));
CREATE TABLE IF NOT EXISTS OPR_Operatorzy (OPR_ID INTEGER PRIMARY KEY, OPR_Skrot NVARCHAR(20) NOT NULL, OPR_Imie NVARCHAR(30), OPR_Nazwisko NVARCHAR(50), OPR_PIN NVARCHAR(10));
CREATE TABLE IF NOT EXISTS PSZ_PunktyZamowien (PSZ_ID INTEGER PRIMARY KEY, PSZ_Nazwa NVARCHAR(50) NOT NULL);
CREATE TABLE IF NOT EXISTS KAT_Kategorie (KAT_ID INTEGER PRIMARY KEY, KAT_Nazwa NVARCHAR(50));
CREATE TABLE IF NOT EXISTS ART_Artykuly (ART_ID INTEGER PRIMARY KEY, ART_Nr INT, ART_Nazwa NVARCHAR(80) NOT NULL, ART_PSZID INT, ART_KATID INT,
  ART_JMS NVARCHAR(10), ART_JMZ NVARCHAR(10), ART_CzyWazony BIT NOT NULL DEFAULT 0, ART_CzasWykonania INT NOT NULL DEFAULT 0,
  ART_CzySprzedazNaMinuty BIT NOT NULL DEFAULT 0);
CREATE TABLE IF NOT EXISTS REN_RecepturyNaglowki (REN_ID INTEGER PRIMARY KEY, REN_ARTID INT NOT NULL, REN_IloscPorcji DECIMAL(9,3));
CREATE TABLE IF NOT EXISTS REL_RecepturyLinijki (REL_ID INTEGER PRIMARY KEY, REL_RENID INT NOT NULL, REL_ARTID INT NOT NULL, REL_IloscJMZ DECIMAL(12,3));
CREATE TABLE IF NOT EXISTS SXA_StanyArtykulow (SXA_STAID INT NOT NULL, SXA_ARTID INT NOT NULL, SXA_SSGID SMALLINT,
  SXA_Ilosc DECIMAL(12,3) NOT NULL DEFAULT 0, SXA_CzyWybrany BIT NOT NULL DEFAULT 1, PRIMARY KEY (SXA_STAID, SXA_ARTID));
CREATE TABLE IF NOT EXISTS TOR_TypyOtwarciaRachunku (TOR_ID INTEGER PRIMARY KEY, TOR_Nazwa NVARCHAR(30), TOR_CzyNaStolik BIT NOT NULL DEFAULT 0,
  TOR_CzyNaWynos BIT NOT NULL DEFAULT 0, TOR_CzyZDostawa BIT NOT NULL DEFAULT 0, TOR_CzyGrupowy BIT NOT NULL DEFAULT 0, TOR_Kolor INT NOT NULL DEFAULT 0);
CREATE TABLE IF NOT EXISTS STO_Stoliki (STO_ID INTEGER PRIMARY KEY, STO_Nr SMALLINT, STO_Skrot NVARCHAR(10));
CREATE TABLE IF NOT EXISTS DSR_DokumentySprzedazyRachunki (DSR_ID INTEGER PRIMARY KEY, DSR_STAID INT, DSR_TORID INT, DSR_OPRID INT, DSR_STOID INT,
  DSR_NrRachunku INT, DSR_NrDzienny SMALLINT, DSR_NrNaWynos SMALLINT, DSR_Opis NVARCHAR(200),
  DSR_DataOtwarcia DATETIME NOT NULL DEFAULT (strftime('%Y-%m-%d %H:%M:%f','now','localtime')), DSR_DataOstatniejObslugi DATETIME, DSR_DataZamkniecia DATETIME,
  DSR_KwotaRachunku DECIMAL(19,4) NOT NULL DEFAULT 0, DSR_IloscGosci DECIMAL(9,2) NOT NULL DEFAULT 0, DSR_Telefon NVARCHAR(30), AdresDostawy NVARCHAR(200),
  DSR_CzasZamowienia DATETIME, DSR_CzasPrzygotowania DATETIME, DSR_CzasDostarczenia DATETIME, SSG_Nr INT);
CREATE TABLE IF NOT EXISTS DSL_DokumentySprzedazyLinijki (DSL_ID INTEGER PRIMARY KEY, DSL_DSRID BIGINT NOT NULL, DSL_DSLIDPowiazana BIGINT,
  DSL_ARTID INT NOT NULL, DSL_OPRID INT, DSL_DLSID TINYINT NOT NULL DEFAULT 4, DSL_DLTID INT NOT NULL DEFAULT 1, DSL_NrPozycji INT,
  DSL_KolejnoscPodawania INT NOT NULL DEFAULT 1, DSL_NrGoscia INT, DSL_Opis NVARCHAR(200), Rozmiar NVARCHAR(20), DSL_Zawartosc DECIMAL(9,3) NOT NULL DEFAULT 1,
  DSL_InformacjeDoKuchni NVARCHAR(200), DSL_Ilosc DECIMAL(12,3) NOT NULL DEFAULT 1, DSL_CenaSprzedazyBrutto DECIMAL(19,4) NOT NULL DEFAULT 0,
  DSL_IloscCzesciDzielona INT NOT NULL DEFAULT 0, DSL_IloscCzesciKrojona INT NOT NULL DEFAULT 0, DSL_IloscTalerzy INT NOT NULL DEFAULT 0,
  DSL_DataOperacji DATETIME NOT NULL DEFAULT (strftime('%Y-%m-%d %H:%M:%f','now','localtime')), DSL_DataZamowienia DATETIME, DSL_DataStorna DATETIME,
  DSL_DataPrzygotowania DATETIME, DSL_IloscWydrukowanaNaZamowieniu DECIMAL(12,3) NOT NULL DEFAULT 0);
CREATE TABLE IF NOT EXISTS WIA_Wiadomosci (WIA_ID INTEGER PRIMARY KEY, WIA_Tresc NVARCHAR(1000), WIA_OPRID INT, WIA_OPGID INT, WIA_KONID INT, WIA_KOGID INT,
  WIA_WaznaOd DATETIME, WIA_WaznaDo DATETIME, WIA_OPRIDNadawca INT, WIA_IDWOdpowiedziNa INT,
  WIA_DataUtworzenia DATETIME NOT NULL DEFAULT (strftime('%Y-%m-%d %H:%M:%f','now','localtime')));
";

        // Dictionary rows of a new point-of-sale database: one KDS seat, 2-digit amounts, the semaphore row, the POS version,
        // the bill opening types.
        const string DaneStartowe = @"
INSERT INTO ZMI_Zmienne VALUES (1, 0);
INSERT INTO SEM_Semafor VALUES (strftime('%Y-%m-%d %H:%M:%f','now','localtime'), strftime('%Y-%m-%d %H:%M:%f','now','localtime'));
INSERT INTO HIW_HistoriaWersji (HIW_WersjaProgramu, HIW_Data) VALUES ('2025.10.1', strftime('%Y-%m-%d %H:%M:%f','now','localtime'));
INSERT INTO TOR_TypyOtwarciaRachunku (TOR_ID, TOR_Nazwa, TOR_CzyNaStolik, TOR_CzyNaWynos, TOR_CzyZDostawa) VALUES
  (1, 'Na stolik', 1, 0, 0), (2, 'Na wynos', 0, 1, 0), (3, 'Dostawa', 0, 0, 1), (4, 'Inne', 0, 0, 0);
";

        // fnDSR_RachunkiDlaAndroidKDS(@STA_ID, @OPR_ID, @NazwyPSZ, @iMin, @iMax): bills having a main line of the chosen
        // production points ($3) whose status is between $4 and $5. STA_ID and OPR_ID choose nothing here (0 = every station).
        const string Rachunki = @"
SELECT R.DSR_ID, R.DSR_NrRachunku, R.DSR_NrDzienny, R.DSR_NrNaWynos, R.DSR_Opis, T.TOR_CzyNaStolik, T.TOR_CzyNaWynos, T.TOR_CzyZDostawa,
  S.STO_Nr, S.STO_Skrot, R.DSR_DataOtwarcia, R.DSR_DataOstatniejObslugi, R.DSR_DataZamkniecia, R.DSR_KwotaRachunku, R.DSR_OPRID,
  trim(coalesce(O.OPR_Nazwisko, '') || ' ' || coalesce(O.OPR_Imie, '')) AS OPR_NazwiskoIImie, R.SSG_Nr, R.AdresDostawy, T.TOR_Kolor,
  R.DSR_IloscGosci, R.DSR_Telefon, R.DSR_CzasZamowienia, R.DSR_CzasPrzygotowania, R.DSR_CzasDostarczenia
FROM DSR_DokumentySprzedazyRachunki R
LEFT JOIN TOR_TypyOtwarciaRachunku T ON T.TOR_ID = R.DSR_TORID
LEFT JOIN STO_Stoliki S ON S.STO_ID = R.DSR_STOID
LEFT JOIN OPR_Operatorzy O ON O.OPR_ID = R.DSR_OPRID
WHERE EXISTS (SELECT 1 FROM DSL_DokumentySprzedazyLinijki L JOIN ART_Artykuly A ON A.ART_ID = L.DSL_ARTID
  LEFT JOIN PSZ_PunktyZamowien P ON P.PSZ_ID = A.ART_PSZID
  WHERE L.DSL_DSRID = R.DSR_ID AND coalesce(L.DSL_DSLIDPowiazana, 0) = 0 AND L.DSL_DLSID BETWEEN $4 AND $5 AND czy_psz($3, P.PSZ_ID, P.PSZ_Nazwa))
ORDER BY R.DSR_ID";

        // fnDSL_LinijkiDlaAndroidKDS(same parameters): main lines with status between $4 and $5 and their components;
        // PSZ_Wybrany says whether the main line's production point is one of $3. Parents first (ORDER BY DSL_DSLIDPowiazana).
        const string Linijki = @"
WITH G AS (SELECT L.DSL_ID, czy_psz($3, P.PSZ_ID, P.PSZ_Nazwa) AS Wybrany FROM DSL_DokumentySprzedazyLinijki L
  JOIN ART_Artykuly A ON A.ART_ID = L.DSL_ARTID LEFT JOIN PSZ_PunktyZamowien P ON P.PSZ_ID = A.ART_PSZID
  WHERE coalesce(L.DSL_DSLIDPowiazana, 0) = 0 AND L.DSL_DLSID BETWEEN $4 AND $5)
SELECT L.DSL_ID, L.DSL_DSLIDPowiazana, L.DSL_DSRID, L.DSL_NrPozycji, L.DSL_KolejnoscPodawania, L.DSL_NrGoscia, ST.STA_SSPID AS SSPID,
  A.ART_CzySprzedazNaMinuty, A.ART_JMZ AS JMZ, A.ART_JMS AS JMS, L.DSL_ARTID, A.ART_CzasWykonania, L.DSL_Opis, L.Rozmiar, L.DSL_Zawartosc,
  A.ART_Nazwa, L.DSL_InformacjeDoKuchni, L.DSL_Ilosc, L.DSL_CenaSprzedazyBrutto, L.DSL_IloscCzesciDzielona, L.DSL_IloscCzesciKrojona,
  L.DSL_IloscTalerzy, L.DSL_DataOperacji, L.DSL_DataZamowienia, L.DSL_DataStorna, L.DSL_DataPrzygotowania, L.DSL_IloscWydrukowanaNaZamowieniu,
  P.PSZ_Nazwa, P.PSZ_ID, R.SSG_Nr, O.OPR_Nazwisko, O.OPR_Imie, L.DSL_DLSID, L.DSL_DLTID, G.Wybrany AS PSZ_Wybrany
FROM G JOIN DSL_DokumentySprzedazyLinijki L ON L.DSL_ID = G.DSL_ID OR L.DSL_DSLIDPowiazana = G.DSL_ID
JOIN DSR_DokumentySprzedazyRachunki R ON R.DSR_ID = L.DSL_DSRID
LEFT JOIN STA_Stanowiska ST ON ST.STA_ID = R.DSR_STAID
LEFT JOIN ART_Artykuly A ON A.ART_ID = L.DSL_ARTID
LEFT JOIN PSZ_PunktyZamowien P ON P.PSZ_ID = A.ART_PSZID
LEFT JOIN OPR_Operatorzy O ON O.OPR_ID = L.DSL_OPRID
ORDER BY L.DSL_DSLIDPowiazana, L.DSL_ID";

        // fnRELPobierzRecepturyLinijki(@ART_ID): ingredients of the article's recipe.
        const string Receptura = @"
SELECT L.REL_ARTID AS ART_IDSkladnika, A.ART_Nazwa, L.REL_IloscJMZ, A.ART_JMZ AS JemNazwa, L.REL_RENID
FROM REN_RecepturyNaglowki N JOIN REL_RecepturyLinijki L ON L.REL_RENID = N.REN_ID JOIN ART_Artykuly A ON A.ART_ID = L.REL_ARTID
WHERE N.REN_ARTID = $1 ORDER BY L.REL_ID";

        // dbo.fnSXA_ListaDlaNowegoKDS(@STA_ID): deli stock of the station.
        const string Garmazerka = @"
SELECT X.SXA_SSGID, X.SXA_ARTID, X.SXA_Ilosc, X.SXA_CzyWybrany, A.ART_Nazwa, A.ART_Nr, K.KAT_Nazwa
FROM SXA_StanyArtykulow X JOIN ART_Artykuly A ON A.ART_ID = X.SXA_ARTID LEFT JOIN KAT_Kategorie K ON K.KAT_ID = A.ART_KATID
WHERE X.SXA_STAID = $1 ORDER BY A.ART_Nazwa";

        const string Wlasciciel = @"
SELECT DSL_OPRID, DSR_OPRID, TOR_CzyGrupowy FROM DSL_DokumentySprzedazyLinijki
JOIN DSR_DokumentySprzedazyRachunki ON DSL_DSRID = DSR_ID JOIN TOR_TypyOtwarciaRachunku ON DSR_TORID = TOR_ID WHERE DSL_ID = $1";

        // Functions of the point-of-sale database written above, as sys.sysobjects lists them (procedures come from Procedury).
        static readonly string[] FunkcjeTabelaryczne = { "fnDSR_RachunkiDlaAndroidKDS", "fnDSL_LinijkiDlaAndroidKDS", "fnSEM_Semafory",
            "fnPAR_OdczytajParametry", "fnHIW_AktualnaWersja", "fnRELPobierzRecepturyLinijki", "fnSXA_ListaDlaNowegoKDS" };

        readonly SqliteConnection pol;
        readonly object zamek = new object();
        readonly Dictionary<string, TypKolumny> typy = new Dictionary<string, TypKolumny>(StringComparer.OrdinalIgnoreCase);
        readonly List<(Regex wzor, Func<Match, List<object>> wykonaj)> instrukcje = new List<(Regex, Func<Match, List<object>>)>();
        readonly Dictionary<string, Func<Dictionary<string, object>, int>> procedury;

        public Baza(string plik)
        {
            string katalog = Path.GetDirectoryName(Path.GetFullPath(plik));
            Directory.CreateDirectory(katalog);
            pol = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = plik, DefaultTimeout = 5, Pooling = false }.ToString());
            pol.Open();
            pol.CreateFunction<string, long?, string, bool>("czy_psz", CzyPsz);
            Polecenie("PRAGMA journal_mode=WAL");
            Polecenie(Schemat);
            foreach (string tabela in new[] { "DSR_DokumentySprzedazyRachunki", "DSL_DokumentySprzedazyLinijki" })
                foreach (string zdarzenie in new[] { "INSERT", "UPDATE", "DELETE" })
                    Polecenie($"CREATE TRIGGER IF NOT EXISTS tr{tabela.Substring(0, 3)}_{zdarzenie} AFTER {zdarzenie} ON {tabela} BEGIN " +
                        $"UPDATE SEM_Semafor SET SEM_ZmianaRachunkowPOS = {Teraz}, SEM_ZmianaRachunkowPOSKDS = {Teraz}; END");
            if (Convert.ToInt64(Skalar("SELECT count(*) FROM ZMI_Zmienne")) == 0) Polecenie(DaneStartowe);
            PoznajTypy();
            procedury = new Dictionary<string, Func<Dictionary<string, object>, int>>(StringComparer.OrdinalIgnoreCase)
            {
                ["spDSL_ZmienStanZamowieniaKDS"] = p => ZmienStan(p, "spDSL_ZmienStanZamowieniaKDS"),
                ["spDSL_ZmienStanZamowienia"] = p => ZmienStan(p, "spDSL_ZmienStanZamowienia"),
                ["spDSL_ZmienIlosc"] = ZmienIlosc,
                ["spWIA_WyslijWiadomosc"] = WyslijWiadomosc,
                ["spSXA_SetQuantity"] = UstawIloscGarmazerki,
                ["spBlokadaZaloz"] = BlokadaZaloz,
            };
            Instrukcje();
        }

        #region Statements of the app

        void Dodaj(string wzor, Func<Match, List<object>> wykonaj)
        {
            instrukcje.Add((new Regex("^" + wzor + "$", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant), wykonaj));
        }

        void Instrukcje()
        {
            const string Tekst = "'((?:[^']|'')*)'", Liczba = @"(-?\d+)";
            Dodaj(@"SELECT TOP 1 \* FROM dbo\.HIW_HistoriaWersji with \(nolock\) ORDER BY HIW_Data DESC FOR JSON AUTO",
                m => Lista(Json(Zapytanie("SELECT * FROM HIW_HistoriaWersji ORDER BY HIW_Data DESC LIMIT 1"))));
            // Spacing inside a pattern is literal: after whitespace runs are collapsed, "where
            // STA_Nr=5" matches but "where STA_Nr = 5" does not and gets error 102, although SQL
            // Server accepts both; only letter case is ignored.
            Dodaj(@"select top 1 STA_ID from STA_Stanowiska with \(nolock\) where STA_Nr=" + Liczba,
                m => Lista(Zapytanie("SELECT STA_ID FROM STA_Stanowiska WHERE STA_Nr = $1 LIMIT 1", L(m, 1))));
            Dodaj(@"select top 1 STA_SSPID from STA_Stanowiska with \(nolock\) where STA_ID=" + Liczba,
                m => Lista(Zapytanie("SELECT STA_SSPID FROM STA_Stanowiska WHERE STA_ID = $1 LIMIT 1", L(m, 1))));
            Dodaj(@"select ZMI_IloscKDS from ZMI_Zmienne with \(nolock\)", m => Lista(Zapytanie("SELECT ZMI_IloscKDS FROM ZMI_Zmienne")));
            Dodaj(@"select id from sys\.sysobjects with \(nolock\) where name='(\w+)' and xtype='(\w+)'", m => Lista(Obiekt(m.Groups[1].Value, m.Groups[2].Value)));
            Dodaj(@"Select @@version as Opis, SERVERPROPERTY\('ProductVersion'\) as Wersja", m => Lista(Wersja()));
            Dodaj(@"select SSP_ID, SSP_Nazwa from SSP_StanowiskaSprzedazy with \(nolock\)",
                m => Lista(Zapytanie("SELECT SSP_ID, SSP_Nazwa FROM SSP_StanowiskaSprzedazy")));
            // SQL Server would reach the select -1 branch after a statement error; here a failing
            // SQLite update throws error 50000 instead, so the batch only ever yields the row
            // count followed by a one-row result holding 1.
            Dodaj(@"UPDATE dbo\.SEM_Semafor SET SEM_ZmianaRachunkowPOSKDS='([^']*)' if @@error>0 select -1 else select 1", m =>
            {
                long n = Polecenie("UPDATE SEM_Semafor SET SEM_ZmianaRachunkowPOSKDS = $1", Data(m.Groups[1].Value).ToString(FormatDaty, Inw));
                return new List<object> { n, Jedna("", new TypKolumny(Rodzaj.Int), 1) };
            });
            Dodaj(@"select PAR_FirmaNazwa1 from fnPAR_OdczytajParametry\(" + Liczba + @"\)",
                m => Lista(Zapytanie("SELECT PAR_FirmaNazwa1 FROM PAR_Parametry LIMIT 1")));
            Dodaj(@"select dbo\.fnKNF_PodajWartosc\(" + Tekst + "," + Liczba + "," + Liczba + @"\)", m =>
            {
                // scalar function: one row always; the station's value, else the value for every station (KNF_STAID NULL)
                Wynik w = Zapytanie("SELECT (SELECT KNF_Wartosc FROM KNF_Konfiguracja WHERE KNF_Klucz = $1 AND (KNF_STAID = $2 OR KNF_STAID IS NULL) " +
                    "ORDER BY KNF_STAID IS NULL LIMIT 1) AS KNF_Wartosc", S(m, 1), L(m, 3));
                w.Nazwy[0] = "";
                return Lista(w);
            });
            // NOCASE in SQLite folds only ASCII letters, so abbreviations that differ in the case
            // of letters such as Ł or Ś do not match, where a case-insensitive SQL Server
            // collation would match them.
            Dodaj(@"select top 1 OPR_ID from OPR_Operatorzy with \(nolock\) where OPR_Skrot=" + Tekst,
                m => Lista(Zapytanie("SELECT OPR_ID FROM OPR_Operatorzy WHERE OPR_Skrot = $1 COLLATE NOCASE LIMIT 1", S(m, 1))));
            Dodaj(@"select top 1 OPR_PIN from OPR_Operatorzy with \(nolock\) WHERE OPR_ID=" + Liczba,
                m => Lista(Zapytanie("SELECT OPR_PIN FROM OPR_Operatorzy WHERE OPR_ID = $1 LIMIT 1", L(m, 1))));
            Dodaj(@"select top 1 ZMI_TrzyCyfroweKwoty from ZMI_Zmienne with \(nolock\)",
                m => Lista(Zapytanie("SELECT ZMI_TrzyCyfroweKwoty FROM ZMI_Zmienne LIMIT 1")));
            Dodaj(@"select REN_IloscPorcji from REN_RecepturyNaglowki with \(nolock\) WHERE REN_ID = " + Liczba,
                m => Lista(Zapytanie("SELECT REN_IloscPorcji FROM REN_RecepturyNaglowki WHERE REN_ID = $1", L(m, 1))));
            Dodaj(@"select \* from fnDSR_RachunkiDlaAndroidKDS\(" + Liczba + "," + Liczba + "," + Tekst + "," + Liczba + "," + Liczba + @"\)",
                m => Lista(Zapytanie(Rachunki, L(m, 1), L(m, 2), S(m, 3), L(m, 4), L(m, 5))));
            Dodaj(@"select ART_ID from ART_Artykuly with \(nolock\) where ART_CzyWazony = 1",
                m => Lista(Zapytanie("SELECT ART_ID FROM ART_Artykuly WHERE ART_CzyWazony = 1")));
            Dodaj(@"SELECT \* FROM fnRELPobierzRecepturyLinijki\(" + Liczba + @"\) for json auto", m => Lista(Json(Zapytanie(Receptura, L(m, 1)))));
            Dodaj(@"select SEM_ZmianaRachunkowPOS,SEM_ZmianaRachunkowPOSKDS from fnSEM_Semafory\(\)",
                m => Lista(Zapytanie("SELECT SEM_ZmianaRachunkowPOS, SEM_ZmianaRachunkowPOSKDS FROM SEM_Semafor LIMIT 1")));
            Dodaj(@"select HIW_WersjaProgramu from fnHIW_AktualnaWersja\(\)",
                m => Lista(Zapytanie("SELECT HIW_WersjaProgramu FROM HIW_HistoriaWersji ORDER BY HIW_Data DESC LIMIT 1")));
            Dodaj(@"SELECT \* FROM dbo\.fnSXA_ListaDlaNowegoKDS\(" + Liczba + @"\) for json auto", m => Lista(Json(Zapytanie(Garmazerka, L(m, 1)))));
            Dodaj(@"select \* from fnDSL_LinijkiDlaAndroidKDS\(" + Liczba + "," + Liczba + "," + Tekst + "," + Liczba + "," + Liczba + @"\) order by DSL_DSLIDPowiazana",
                m => Lista(Zapytanie(Linijki, L(m, 1), L(m, 2), S(m, 3), L(m, 4), L(m, 5))));
            Dodaj(@"SELECT GETDATE\(\)", m => Lista(Jedna("", new TypKolumny(Rodzaj.DateTime), DateTime.Now)));
            Dodaj(@"DECLARE @DSLID BIGINT SET @DSLID=" + Liczba + @" SELECT DSL_OPRID,DSR_OPRID,TOR_CzyGrupowy FROM dbo\.DSL_DokumentySprzedazyLinijki WITH \(NOLOCK\) " +
                @"JOIN dbo\.DSR_DokumentySprzedazyRachunki WITH \(NOLOCK\) ON DSL_DSRID=DSR_ID JOIN dbo\.TOR_TypyOtwarciaRachunku WITH \(NOLOCK\) ON DSR_TORID=TOR_ID WHERE DSL_ID=@DSLID",
                m => Lista(Zapytanie(Wlasciciel, L(m, 1))));
        }

        /// <summary>Runs one SQL batch of the app; returns its result sets (Wynik) and row counts (long) in order.</summary>
        public List<object> Wykonaj(string sql)
        {
            // whitespace runs outside string literals become one space
            string tekst = Regex.Replace(sql, @"('(?:[^']|'')*')|\s+", m => m.Groups[1].Success ? m.Value : " ").Trim().TrimEnd(';').Trim();
            foreach (var (wzor, wykonaj) in instrukcje)
            {
                Match m = wzor.Match(tekst);
                if (m.Success)
                    lock (zamek) return Sqlite(() => wykonaj(m));
            }
            throw new BladSql(102, "Incorrect syntax: the replacement of the point-of-sale's SQL Server runs only the statements of the KDS app, not: " + tekst, 15);
        }

        /// <summary>Runs a stored procedure called by RPC; returns its return status.</summary>
        public int Procedura(string nazwa, Dictionary<string, object> parametry)
        {
            string krotka = nazwa.Replace("[", "").Replace("]", "");
            // Only bracket characters and a leading dbo. are stripped, so [dbo].[spDSL_ZmienIlosc]
            // becomes spDSL_ZmienIlosc; a name under any other schema, or any procedure outside
            // the six registered in procedury, gets error 2812 instead of being looked up in a
            // database.
            if (krotka.StartsWith("dbo.", StringComparison.OrdinalIgnoreCase)) krotka = krotka.Substring(4);
            if (!procedury.TryGetValue(krotka, out var procedura))
                throw new BladSql(2812, "Could not find stored procedure '" + nazwa + "'.");
            lock (zamek) return Sqlite(() => procedura(parametry));
        }

        static T Sqlite<T>(Func<T> f)
        {
            try { return f(); }
            catch (SqliteException e) { throw new BladSql(50000, "SQLite: " + e.Message); }
        }

        Wynik Obiekt(string nazwa, string xtype)
        {
            var w = new Wynik { Nazwy = new[] { "id" }, Typy = new[] { new TypKolumny(Rodzaj.Int) } };
            List<string> obiekty = xtype.ToUpperInvariant() switch
            {
                "P" => procedury.Keys.ToList(),
                "TF" => FunkcjeTabelaryczne.ToList(),
                "FN" => new List<string> { "fnKNF_PodajWartosc" },
                _ => new List<string>()
            };
            int i = obiekty.FindIndex(x => x.Equals(nazwa, StringComparison.OrdinalIgnoreCase));
            // Ids are invented rather than assigned by a server: 1000, plus 100 per letter of the
            // xtype, plus the list index, so fnSEM_Semafory (TF, index 2) gets 1202 and the first
            // key of procedury (P, index 0) gets 1100; an unknown name or xtype gives no row.
            if (i >= 0) w.Wiersze.Add(new object[] { 1000 + (xtype.Length * 100) + i });
            return w;
        }

        static Wynik Wersja()
        {
            // The reported version is assembled from Serwer's constants with a fixed last part of
            // .5, and the @@version text is fixed, instead of describing an installed server.
            string v = Serwer.WersjaGlowna + "." + Serwer.WersjaPomocnicza + "." + Serwer.Kompilacja + ".5";
            var w = new Wynik { Nazwy = new[] { "Opis", "Wersja" }, Typy = new[] { new TypKolumny(Rodzaj.NVarChar), new TypKolumny(Rodzaj.NVarChar) } };
            w.Wiersze.Add(new object[] { "Microsoft SQL Server 2019 (RTM) - " + v + " (X64)\n\tKDS_Android replacement of the point-of-sale's SQL Server (data in SQLite)", v });
            return w;
        }

        #endregion

        #region Stored procedures

        static object Par(Dictionary<string, object> p, string nazwa, string procedura)
        {
            if (!p.TryGetValue(nazwa, out object v))
                throw new BladSql(201, "Procedure or function '" + procedura + "' expects parameter '" + nazwa + "', which was not supplied.");
            return v is DBNull ? null : v;
        }

        /// <summary>spDSL_ZmienStanZamowieniaKDS / spDSL_ZmienStanZamowienia: the line and its components get status @p_tiDLS_ID (1..12).</summary>
        int ZmienStan(Dictionary<string, object> p, string nazwa)
        {
            long dsl = Convert.ToInt64(Par(p, "@p_biDSL_ID", nazwa));
            Par(p, "@p_iSTA_ID", nazwa); Par(p, "@p_iOPR_ID", nazwa);
            int stan = Convert.ToInt32(Par(p, "@p_tiDLS_ID", nazwa));
            if (stan < 1 || stan > 12) return 0;
            return Polecenie("UPDATE DSL_DokumentySprzedazyLinijki SET DSL_DLSID = $1 WHERE DSL_ID = $2 OR DSL_DSLIDPowiazana = $2", stan, dsl) > 0 ? 1 : 0;
        }

        /// <summary>spDSL_ZmienIlosc: new quantity (weight) of a line of a bill that is not closed.</summary>
        int ZmienIlosc(Dictionary<string, object> p)
        {
            const string Nazwa = "spDSL_ZmienIlosc";
            long dsl = Convert.ToInt64(Par(p, "@p_biDSL_ID", Nazwa));
            Par(p, "@p_iSTA_ID", Nazwa); Par(p, "@p_iOPR_ID", Nazwa);
            decimal ilosc = Convert.ToDecimal(Par(p, "@p_decNowaIlosc", Nazwa));
            return Polecenie("UPDATE DSL_DokumentySprzedazyLinijki SET DSL_Ilosc = $1 WHERE DSL_ID = $2 AND EXISTS (SELECT 1 FROM DSR_DokumentySprzedazyRachunki " +
                "WHERE DSR_ID = DSL_DSRID AND DSR_DataZamkniecia IS NULL)", ilosc, dsl) > 0 ? 1 : 0;
        }

        /// <summary>spWIA_WyslijWiadomosc: stores a message to an operator; returns its WIA_ID.</summary>
        int WyslijWiadomosc(Dictionary<string, object> p)
        {
            const string Nazwa = "spWIA_WyslijWiadomosc";
            string[] nazwy = { "@Tresc", "@OPRID", "@OPGID", "@KONID", "@KOGID", "@WaznaOd", "@WaznaDo", "@OPRIDNadawca", "@p_WIA_IDWOdpowiedziNa" };
            object[] wartosci = nazwy.Select(n => Par(p, n, Nazwa)).Select(v => v is DateTime d ? d.ToString(FormatDaty, Inw) : v).ToArray();
            Polecenie("INSERT INTO WIA_Wiadomosci (WIA_Tresc, WIA_OPRID, WIA_OPGID, WIA_KONID, WIA_KOGID, WIA_WaznaOd, WIA_WaznaDo, WIA_OPRIDNadawca, " +
                "WIA_IDWOdpowiedziNa) VALUES ($1, $2, $3, $4, $5, $6, $7, $8, $9)", wartosci);
            return Convert.ToInt32(Skalar("SELECT last_insert_rowid()"));
        }

        /// <summary>spSXA_SetQuantity: deli stock of an article at the station with number @StaTionNumber (STA_Nr).</summary>
        int UstawIloscGarmazerki(Dictionary<string, object> p)
        {
            const string Nazwa = "spSXA_SetQuantity";
            int art = Convert.ToInt32(Par(p, "@ARTID", Nazwa));
            Par(p, "@ARTShortCut", Nazwa);
            decimal ilosc = Convert.ToDecimal(Par(p, "@Quantity", Nazwa));
            object sta = Skalar("SELECT STA_ID FROM STA_Stanowiska WHERE STA_Nr = $1", Convert.ToInt32(Par(p, "@StaTionNumber", Nazwa)));
            if (sta == null || Skalar("SELECT ART_ID FROM ART_Artykuly WHERE ART_ID = $1", art) == null) return 0;
            Polecenie("INSERT INTO SXA_StanyArtykulow (SXA_STAID, SXA_ARTID, SXA_Ilosc) VALUES ($1, $2, $3) " +
                "ON CONFLICT (SXA_STAID, SXA_ARTID) DO UPDATE SET SXA_Ilosc = excluded.SXA_Ilosc", sta, art, ilosc);
            return 1;
        }

        /// <summary>spBlokadaZaloz: the KDS licence seat check. This replacement holds no licence: it always refuses.</summary>
        int BlokadaZaloz(Dictionary<string, object> p)
        {
            Par(p, "@p_strZasob", "spBlokadaZaloz");
            return -1;
        }

        #endregion

        #region SQLite and types

        static bool CzyPsz(string lista, long? id, string nazwa)
        {
            if (string.IsNullOrWhiteSpace(lista)) return true;
            foreach (string s in lista.Split(',', ';'))
            {
                string x = s.Trim();
                if (x.Length == 0) continue;
                if (nazwa != null && x.Equals(nazwa.Trim(), StringComparison.OrdinalIgnoreCase)) return true;
                if (id != null && x == id.Value.ToString(Inw)) return true;
            }
            return false;
        }

        SqliteCommand Komenda(string sql, object[] parametry)
        {
            SqliteCommand k = pol.CreateCommand();
            k.CommandText = sql;
            for (int i = 0; i < parametry.Length; i++) k.Parameters.AddWithValue("$" + (i + 1), parametry[i] ?? DBNull.Value);
            return k;
        }

        long Polecenie(string sql, params object[] parametry)
        {
            using SqliteCommand k = Komenda(sql, parametry);
            return k.ExecuteNonQuery();
        }

        object Skalar(string sql, params object[] parametry)
        {
            using SqliteCommand k = Komenda(sql, parametry);
            object v = k.ExecuteScalar();
            return v is DBNull ? null : v;
        }

        /// <summary>Runs a query; the columns get the SQL Server types of the table columns of the same name, else types from the values.</summary>
        Wynik Zapytanie(string sql, params object[] parametry)
        {
            using SqliteCommand k = Komenda(sql, parametry);
            using SqliteDataReader r = k.ExecuteReader();
            var w = new Wynik { Nazwy = new string[r.FieldCount], Typy = new TypKolumny[r.FieldCount] };
            for (int i = 0; i < r.FieldCount; i++) w.Nazwy[i] = r.GetName(i);
            while (r.Read())
            {
                var v = new object[r.FieldCount];
                r.GetValues(v);
                w.Wiersze.Add(v);
            }
            for (int i = 0; i < w.Nazwy.Length; i++)
            {
                w.Typy[i] = typy.TryGetValue(w.Nazwy[i], out TypKolumny t) ? t : ZWartosci(w.Wiersze, i);
                foreach (object[] wiersz in w.Wiersze) wiersz[i] = Zamien(wiersz[i], w.Typy[i]);
                if (w.Typy[i].Rodzaj == Rodzaj.NVarChar && w.Wiersze.Any(x => x[i] is string s && s.Length > 4000)) w.Typy[i] = new TypKolumny(Rodzaj.NVarCharMax);
            }
            return w;
        }

        static Wynik Jedna(string nazwa, TypKolumny typ, object wartosc)
        {
            var w = new Wynik { Nazwy = new[] { nazwa }, Typy = new[] { typ } };
            w.Wiersze.Add(new[] { wartosc });
            return w;
        }

        static List<object> Lista(Wynik w) => new List<object> { w };

        static long L(Match m, int grupa)
        {
            if (!long.TryParse(m.Groups[grupa].Value, NumberStyles.AllowLeadingSign, Inw, out long v))
                throw new BladSql(8115, "Arithmetic overflow error converting expression to data type bigint.");
            return v;
        }

        static string S(Match m, int grupa) => m.Groups[grupa].Value.Replace("''", "'");

        static DateTime Data(string tekst)
        {
            if (!DateTime.TryParse(tekst, Inw, DateTimeStyles.AllowWhiteSpaces, out DateTime d))
                throw new BladSql(241, "Conversion failed when converting date and/or time from character string.");
            return d;
        }

        /// <summary>SQL Server type of each table column, from the declared types of the schema.</summary>
        void PoznajTypy()
        {
            var tabele = new List<string>();
            using (SqliteCommand k = Komenda("SELECT name FROM sqlite_master WHERE type = 'table'", Array.Empty<object>()))
            using (SqliteDataReader r = k.ExecuteReader())
                while (r.Read()) tabele.Add(r.GetString(0));
            foreach (string tabela in tabele)
            {
                using SqliteCommand k = Komenda("SELECT name, type FROM pragma_table_info($1)", new object[] { tabela });
                using SqliteDataReader r = k.ExecuteReader();
                while (r.Read())
                {
                    TypKolumny? t = ZDeklaracji(r.GetString(1));
                    if (t != null && !typy.ContainsKey(r.GetString(0))) typy[r.GetString(0)] = t.Value;
                }
            }
            typy["DSR_ID"] = typy["DSL_ID"] = new TypKolumny(Rodzaj.BigInt); // bigint keys (INTEGER PRIMARY KEY in SQLite)
            typy["PSZ_Wybrany"] = new TypKolumny(Rodzaj.Bit);
        }

        static TypKolumny? ZDeklaracji(string deklaracja)
        {
            string d = deklaracja.ToUpperInvariant();
            if (d.StartsWith("BIT")) return new TypKolumny(Rodzaj.Bit);
            if (d.StartsWith("TINYINT")) return new TypKolumny(Rodzaj.TinyInt);
            if (d.StartsWith("SMALLINT")) return new TypKolumny(Rodzaj.SmallInt);
            if (d.StartsWith("BIGINT")) return new TypKolumny(Rodzaj.BigInt);
            if (d.StartsWith("INT")) return new TypKolumny(Rodzaj.Int);
            if (d.StartsWith("DATETIME")) return new TypKolumny(Rodzaj.DateTime);
            if (d.StartsWith("FLOAT") || d.StartsWith("REAL")) return new TypKolumny(Rodzaj.Float);
            if (d.Contains("CHAR") || d.StartsWith("TEXT")) return new TypKolumny(Rodzaj.NVarChar);
            Match m = Regex.Match(d, @"^(?:DECIMAL|NUMERIC)\s*\(\s*(\d+)\s*,\s*(\d+)\s*\)");
            if (m.Success) return new TypKolumny(Rodzaj.Decimal, byte.Parse(m.Groups[1].Value), byte.Parse(m.Groups[2].Value));
            return null;
        }

        static TypKolumny ZWartosci(List<object[]> wiersze, int i)
        {
            // Columns with no table column of the same name (aliases, expressions) get a type
            // guessed from their values, where SQL Server takes it from the expression: integers
            // give int unless some value lies outside the int range (3000000000 gives bigint),
            // reals give float, and anything else, including a column holding only NULLs, gives
            // nvarchar.
            object v = wiersze.Select(x => x[i]).FirstOrDefault(x => !(x is DBNull));
            if (v is long)
                return new TypKolumny(wiersze.All(x => !(x[i] is long l) || (l >= int.MinValue && l <= int.MaxValue)) ? Rodzaj.Int : Rodzaj.BigInt);
            if (v is double) return new TypKolumny(Rodzaj.Float);
            return new TypKolumny(Rodzaj.NVarChar);
        }

        static object Zamien(object v, TypKolumny t)
        {
            if (v == null || v is DBNull) return DBNull.Value;
            try
            {
                switch (t.Rodzaj)
                {
                    case Rodzaj.Bit: return v is string s ? s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase) : Convert.ToDouble(v, Inw) != 0;
                    case Rodzaj.TinyInt: return Convert.ToByte(v, Inw);
                    case Rodzaj.SmallInt: return Convert.ToInt16(v, Inw);
                    case Rodzaj.Int: return Convert.ToInt32(v, Inw);
                    case Rodzaj.BigInt: return Convert.ToInt64(v, Inw);
                    case Rodzaj.Decimal:
                        decimal d = v is double f ? (decimal)f : Convert.ToDecimal(v, Inw);
                        // Rounding to the column's scale happens here: 2.3456 read from a
                        // DECIMAL(12,3) column gives 2.346, because SQLite itself keeps such a
                        // value as a floating-point number with no scale.
                        return decimal.Parse(d.ToString("F" + t.Skala, Inw), Inw); // the column's scale, as SQL Server gives it
                    case Rodzaj.Float: return Convert.ToDouble(v, Inw);
                    case Rodzaj.DateTime: return v is string dt ? DateTime.Parse(dt, Inw, DateTimeStyles.AllowWhiteSpaces) : throw new FormatException();
                    default: return v is byte[] b ? Convert.ToBase64String(b) : Convert.ToString(v, Inw);
                }
            }
            catch (Exception e) when (e is FormatException || e is OverflowException || e is InvalidCastException)
            {
                throw new BladSql(245, "Conversion failed when converting the value '" + v + "' to data type " + t.Rodzaj.ToString().ToLowerInvariant() + ".");
            }
        }

        /// <summary>FOR JSON AUTO: one nvarchar(max) column holding the whole JSON array in one row (no row when there is no data).
        /// NULL columns are left out, bit gives true/false, datetime an ISO string.</summary>
        static Wynik Json(Wynik w)
        {
            var wynik = new Wynik { Nazwy = new[] { "JSON_F52E2B61-18A1-11d1-B105-00805F49916B" }, Typy = new[] { new TypKolumny(Rodzaj.NVarCharMax) } };
            if (w.Wiersze.Count == 0) return wynik;
            var bufor = new MemoryStream();
            // The relaxed encoder leaves characters such as / and non-ASCII letters unescaped; SQL
            // Server's FOR JSON writes / as \/, so the two texts can differ while parsing to the
            // same JSON.
            using (var j = new Utf8JsonWriter(bufor, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
            {
                j.WriteStartArray();
                foreach (object[] r in w.Wiersze)
                {
                    j.WriteStartObject();
                    for (int i = 0; i < r.Length; i++)
                    {
                        object v = r[i];
                        if (v is DBNull) continue;
                        string n = w.Nazwy[i];
                        switch (v)
                        {
                            case bool b: j.WriteBoolean(n, b); break;
                            case decimal d: j.WriteNumber(n, d); break;
                            case double f: j.WriteNumber(n, f); break;
                            case DateTime dt: j.WriteString(n, dt.ToString(dt.Millisecond == 0 ? "yyyy-MM-ddTHH:mm:ss" : "yyyy-MM-ddTHH:mm:ss.fff", Inw)); break;
                            case string s: j.WriteString(n, s); break;
                            default: j.WriteNumber(n, Convert.ToInt64(v, Inw)); break;
                        }
                    }
                    j.WriteEndObject();
                }
                j.WriteEndArray();
            }
            wynik.Wiersze.Add(new object[] { Encoding.UTF8.GetString(bufor.ToArray()) });
            return wynik;
        }

        #endregion

        public void Dispose()
        {
            lock (zamek) pol.Dispose();
        }
    }
}
