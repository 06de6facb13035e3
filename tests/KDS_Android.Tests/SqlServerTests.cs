/*
 * Seeds one bill for station 5 into a fresh SQLite file behind an in-process server, points the
 * app's connection settings and Biezace at it, and checks what the app reads back. The tests cover
 * the configuration lookup, bills with kitchen lines, line-state and weight changes, the licence
 * lock, login errors and a failing procedure call. Sql writes to the file directly to set up or
 * verify state. Dispose stops the server and removes the temporary directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using KDS_Android;
using Microsoft.Data.Sqlite;
using SqlServer;
using Xunit;

namespace KDS_Android.Tests
{
    // The app's SQL (SQLDostep / SQLObiekty through System.Data.SqlClient) against the replacement of the point-of-sale's
    // SQL Server (stubs/SqlServer), started in-process on a free loopback port with a fresh SQLite file.
    public class SqlServerTests : IDisposable
    {
        /// <summary>
        /// A per-instance directory, since xUnit builds a new instance for each test.
        /// </summary>
        readonly string katalog = Path.Combine(Path.GetTempPath(), "kds-sql-" + Guid.NewGuid().ToString("N"));
        readonly string plik;
        readonly Serwer serwer;

        public SqlServerTests()
        {
            plik = Path.Combine(katalog, "kds.db");
            // Port 0 is passed, and the actual port is read back from serwer.Port for the
            // connection strings.
            serwer = Serwer.Start(0, plik);
            Sql(@"INSERT INTO SSP_StanowiskaSprzedazy VALUES (1, 'Sala');
INSERT INTO STA_Stanowiska (STA_ID, STA_Nr, STA_SSPID) VALUES (12, 5, 1);
INSERT INTO OPR_Operatorzy (OPR_ID, OPR_Skrot, OPR_Imie, OPR_Nazwisko) VALUES (3, 'KU', 'Jan', 'Kowalski');
INSERT INTO PSZ_PunktyZamowien VALUES (1, 'KUCHNIA'), (2, 'BAR');
INSERT INTO ART_Artykuly (ART_ID, ART_Nazwa, ART_PSZID, ART_CzyWazony) VALUES (101, 'Pierogi', 1, 1), (102, 'Śmietana', 1, 0), (103, 'Piwo', 2, 0);
INSERT INTO DSR_DokumentySprzedazyRachunki (DSR_ID, DSR_STAID, DSR_TORID, DSR_OPRID, DSR_NrRachunku) VALUES (500, 12, 1, 3, 123);
INSERT INTO DSL_DokumentySprzedazyLinijki (DSL_ID, DSL_DSRID, DSL_ARTID, DSL_Ilosc, DSL_CenaSprzedazyBrutto) VALUES (9001, 500, 101, 2, 18.5), (9003, 500, 103, 1, 9);
INSERT INTO DSL_DokumentySprzedazyLinijki (DSL_ID, DSL_DSRID, DSL_DSLIDPowiazana, DSL_ARTID) VALUES (9002, 500, 9001, 102);");
            SQLDostep.CreateConnectionString("127.0.0.1," + serwer.Port, "KDS", "kds", "kds");
            Biezace.Serwer = "127.0.0.1," + serwer.Port; Biezace.BazaDanych = "KDS"; Biezace.User = "kds"; Biezace.Haslo = "kds";
            Biezace.Nr_Stanowska = "5"; Biezace.OPR_Skrot = "KU"; Biezace.NazwaPSZ = "KUCHNIA";
            Biezace.KonfiguracjaTypowLinijek = "4,9"; Biezace.MozliweTypyLinijek();
            Biezace.CzyPokazywacWszystko = true;
        }

        object Sql(string sql)
        {
            // Pooling is off, so no connection keeps the file open and Dispose can delete the
            // directory.
            using var pol = new SqliteConnection("Data Source=" + plik + ";Pooling=False");
            pol.Open();
            using var k = pol.CreateCommand();
            k.CommandText = sql;
            // ExecuteScalar returns the first column of the first row, so it serves both
            // statements and single-value queries.
            return k.ExecuteScalar();
        }

        /// <summary>
        /// Lines are loaded onto the bills from the first query, and each step's ok flag must be
        /// true.
        /// </summary>
        List<Rachunek> RachunkiZLinijkami()
        {
            List<Rachunek> rachunki = SQLObiekty.PobierzRachunki(Biezace.NazwaPSZ, Biezace.STA_ID, out bool ok);
            Assert.True(ok);
            rachunki = SQLObiekty.PobierzLinijkiRachunkow(Biezace.NazwaPSZ, Biezace.STA_ID, rachunki, out ok);
            Assert.True(ok);
            return rachunki;
        }

        [Fact]
        public void KonfiguracjaZBazy_IRachunekZLinijkamiKuchni()
        {
            Assert.True(Biezace.OdczytKonfiguracji());
            // Station number 5 resolves to STA_ID 12, skrot KU to operator 3, and station 12 to
            // SSP 1.
            Assert.Equal((12, 3, 1, 1), (Biezace.STA_ID, Biezace.OPR_ID, Biezace.SSP_ID, Biezace.IloscKDS));
            Assert.True(Biezace.CzyBazaNowaProceduraZapisuZamowienia);
            // Only article 101 is seeded with ART_CzyWazony = 1.
            Assert.Equal(new List<int> { 101 }, Biezace.ListaARTID_Wazone);
            Assert.Equal("2025.10.1", Biezace.WersjaS4H);

            Rachunek r = Assert.Single(RachunkiZLinijkami());
            Assert.Equal((500L, 123, "Kowalski Jan", true), (r.DSR_ID, r.DSR_NrRachunku, r.OPR_NazwiskoIImie, r.TOR_CzyNaStolik));
            Linijka l = Assert.Single(r.Linijki); // the bar's beer is not for this kitchen
            Assert.Equal((9001L, "Pierogi", 2m, (byte)4), (l.DSL_ID, l.ART_Nazwa, l.DSL_Ilosc, l.DSL_DLSID));
            Assert.Equal("Śmietana", Assert.Single(l.Skladniki).ART_Nazwa);
            // 2 × 18.50 = 37; the beer's 9 is not counted, and the component row has no price.
            Assert.Equal(37m, r.DSR_KwotaRachunku);
        }

        [Fact]
        public void ZmianaStanuLinijkiZostajeWBazie_ISemaforSiePrzesuwa()
        {
            Assert.True(Biezace.OdczytKonfiguracji());
            // A fixed past time gives a known baseline, so the later strictly-greater check proves
            // the change moved the semaphore.
            Sql("UPDATE SEM_Semafor SET SEM_ZmianaRachunkowPOSKDS = '2025-01-01 10:00:00'");
            DateTime semafor = SQLDostep.fnSEM_Semafory().CzasZmianyRachunkowKDS;
            Assert.True(SQLObiekty.DSL_ZmienStanZamowienia(9001, Biezace.STA_ID, Biezace.OPR_ID, 6) > 0);
            // Read straight from SQLite: the state set on 9001 must also reach its linked
            // component 9002.
            Assert.Equal(6, Convert.ToInt32(Sql("SELECT DSL_DLSID FROM DSL_DokumentySprzedazyLinijki WHERE DSL_ID = 9002")));
            Assert.Equal((byte)6, RachunkiZLinijkami().Single().Linijki.Single().DSL_DLSID);
            Assert.True(SQLDostep.fnSEM_Semafory().CzasZmianyRachunkowKDS > semafor);

            // Closing every bill turns the next weight change into a refused one.
            Sql("UPDATE DSR_DokumentySprzedazyRachunki SET DSR_DataZamkniecia = datetime('now', 'localtime')");
            Assert.True(SQLObiekty.DSL_ZmienWage(9001, Biezace.STA_ID, Biezace.OPR_ID, 0.5m) <= 0); // closed bill: weight refused
        }

        [Fact]
        public void LicencjaKDS_ZawszeOdmowiona()
        {
            // The licence count is raised to 3 so that the refusal below cannot come from a count
            // of 1.
            Sql("UPDATE ZMI_Zmienne SET ZMI_IloscKDS = 3");
            Assert.True(Biezace.OdczytKonfiguracji());
            Assert.Equal(3, Biezace.IloscKDS);
            Assert.False(SQLObiekty.BlokadaKDS());
        }

        [Fact]
        public void ZleHaslo_DajeKomunikatAplikacji()
        {
            // The same server and user with the wrong password "zle".
            SQLDostep.CreateConnectionString("127.0.0.1," + serwer.Port, "KDS", "kds", "zle");
            Assert.False(SQLDostep.TestPolaczniaZBazaWatek(out string blad));
            // The message joins the translated "Użytkownik" and "Hasło" names with a comma.
            Assert.Equal(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Użytkownik") + ", " + NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Hasło"), blad);

            // a password with a semicolon is the password, not the end of its field
            using Serwer zHaslemZeSrednikiem = Serwer.Start(0, plik, haslo: "kd;s");
            SQLDostep.CreateConnectionString("127.0.0.1," + zHaslemZeSrednikiem.Port, "KDS", "kds", "kd;s");
            Assert.True(SQLDostep.TestPolaczniaZBazaWatek(out blad));
        }

        [Fact]
        public void Procedura_BazaNiedostepna_PrzyczynaWLogu()
        {
            // Loopback port 1 with a one-second timeout makes the connection fail quickly.
            SQLDostep.connectionString = "Server=127.0.0.1,1;Database=KDS;User Id=kds;Password=kds;Connect Timeout=1";
            // Old log entries are cleared, so the Contains check sees only this call's log.
            ObslugaLiteDB.Singleton.Usun_LOGI();
            // -99999999 is the result expected when the procedure cannot run.
            Assert.Equal(-99999999, SQLObiekty.DSL_ZmienWage(9001, 12, 3, 0.5m));
            Assert.Contains(ObslugaLiteDB.Singleton.Lista_LOG(), l => l.Contains("MEMBER - WykonajProcedure"));
        }

        public void Dispose()
        {
            serwer.Dispose();
            SqliteConnection.ClearAllPools();
            // A failed delete is ignored, so cleanup never fails the test.
            try { Directory.Delete(katalog, true); } catch (IOException) { }
        }
    }
}
