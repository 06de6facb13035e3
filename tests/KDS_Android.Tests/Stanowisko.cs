using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Host;
using KDS_Android.Pomocnicze;
using Microsoft.Data.Sqlite;
using SqlServer;
using Xunit;

namespace KDS_Android.Tests
{
    // Stanowisko kuchni jak u kucharza: zastępczy serwer SQL (w procesie, wolny port, plik SQLite) z kuchnią, stanowiskiem 5,
    // operatorem KU, artykułami (ważone pierogi z recepturą, garmażerka) i trzema rachunkami; ustawienia aplikacji zapisane
    // tak, jak zapisuje je konfiguracja (ObslugaLiteDB); drukarka Wi-Fi na porcie tej maszyny; ekran główny w gospodarzu.
    public class Stanowisko : IDisposable
    {
        public readonly string Plik;
        public readonly Serwer Serwer;
        /// <summary>
        /// Port 0 gives a free port; it is written into PrinterName, so Wi-Fi tickets arrive at
        /// this listener.
        /// </summary>
        public readonly TcpListener Drukarka = new TcpListener(IPAddress.Loopback, 0);
        public readonly HostLoop Host = new HostLoop();

        // 500 na stolik: pierogi 2 x 18,50 i zupa; 501 na wynos sprzed 30 minut: zupa; 502 inne: bigos (w produkcji),
        // pierogi 3 x 18,50 i zupa na drugie podanie; wpisane razem, żeby wątek synchronizacji nie przeczytał ich w połowie
        const string Rachunki = @"BEGIN; DELETE FROM DSL_DokumentySprzedazyLinijki; DELETE FROM DSR_DokumentySprzedazyRachunki; DELETE FROM WIA_Wiadomosci;
DELETE FROM SXA_StanyArtykulow;
INSERT INTO SXA_StanyArtykulow (SXA_STAID, SXA_ARTID, SXA_Ilosc) VALUES (12, 101, 5), (12, 102, 3), (12, 104, 8);
INSERT INTO DSR_DokumentySprzedazyRachunki (DSR_ID, DSR_STAID, DSR_TORID, DSR_OPRID, DSR_NrRachunku, DSR_DataOtwarcia) VALUES
  (500, 12, 1, 3, 123, datetime('now', 'localtime', '-2 minutes')), (501, 12, 2, 3, 124, datetime('now', 'localtime', '-30 minutes')),
  (502, 12, 4, 3, 125, datetime('now', 'localtime', '-1 minutes'));
INSERT INTO DSL_DokumentySprzedazyLinijki (DSL_ID, DSL_DSRID, DSL_ARTID, DSL_Ilosc, DSL_CenaSprzedazyBrutto, DSL_KolejnoscPodawania, DSL_DLSID) VALUES
  (9001, 500, 101, 2, 18.5, 1, 4), (9002, 500, 102, 1, 9, 1, 4), (9011, 501, 102, 1, 9, 1, 4),
  (9021, 502, 104, 1, 20, 1, 5), (9022, 502, 101, 3, 18.5, 1, 4), (9023, 502, 102, 1, 9, 2, 4); COMMIT;";

        public Stanowisko()
        {
            string katalog = Path.Combine(Path.GetTempPath(), "kds-stanowisko-" + Guid.NewGuid().ToString("N"));
            AppHost.DataDir = Path.Combine(katalog, "dane");
            Plik = Path.Combine(katalog, "kds.db");
            Serwer = Serwer.Start(0, Plik);
            Drukarka.Start();
            // Mąka (103) has no order point and no category; it appears only in the recipe of
            // pierogi.
            Sql(@"INSERT INTO SSP_StanowiskaSprzedazy VALUES (1, 'Sala');
INSERT INTO STA_Stanowiska (STA_ID, STA_Nr, STA_SSPID) VALUES (12, 5, 1);
INSERT INTO OPR_Operatorzy (OPR_ID, OPR_Skrot, OPR_Imie, OPR_Nazwisko) VALUES (3, 'KU', 'Jan', 'Kowalski');
INSERT INTO PSZ_PunktyZamowien VALUES (1, 'KUCHNIA');
INSERT INTO KAT_Kategorie VALUES (1, 'Dania'), (2, 'Zupy');
INSERT INTO ART_Artykuly (ART_ID, ART_Nazwa, ART_PSZID, ART_CzyWazony, ART_KATID, ART_JMZ) VALUES
  (101, 'Pierogi', 1, 1, 1, 'szt'), (102, 'Zupa', 1, 0, 2, 'l'), (103, 'Mąka', NULL, 0, NULL, 'kg'), (104, 'Bigos', 1, 0, 1, 'kg');
INSERT INTO REN_RecepturyNaglowki VALUES (1, 101, 1);
INSERT INTO REL_RecepturyLinijki VALUES (1, 1, 103, 0.25);");
            var ustawienia = new Dictionary<EnumDefinicjaLinijkiKonfiguracji, string>
            {
                [EnumDefinicjaLinijkiKonfiguracji.Serwer] = "127.0.0.1," + Serwer.Port, [EnumDefinicjaLinijkiKonfiguracji.BazaDanych] = "KDS",
                [EnumDefinicjaLinijkiKonfiguracji.User] = "kds", [EnumDefinicjaLinijkiKonfiguracji.Haslo] = "kds",
                [EnumDefinicjaLinijkiKonfiguracji.NumerStanowiska] = "5", [EnumDefinicjaLinijkiKonfiguracji.SkrotOperatora] = "KU",
                [EnumDefinicjaLinijkiKonfiguracji.NazwaPSZ] = "KUCHNIA", [EnumDefinicjaLinijkiKonfiguracji.KonfiguracjaTypowLinijek] = "4,5,9",
                [EnumDefinicjaLinijkiKonfiguracji.CzyZaznaczacCalaKolejnosc] = "true", [EnumDefinicjaLinijkiKonfiguracji.CzyLiczycRachunki] = "true",
                [EnumDefinicjaLinijkiKonfiguracji.CzyPokazywacZegar] = "true", [EnumDefinicjaLinijkiKonfiguracji.CzyWyswietlacGarmazerke] = "true",
                [EnumDefinicjaLinijkiKonfiguracji.CzyPokazywacPinezke] = "true", [EnumDefinicjaLinijkiKonfiguracji.CzyWysylacWiadomoscDoKelnera] = "true",
                [EnumDefinicjaLinijkiKonfiguracji.JakZmieniamyKolorRachunkow] = "1", [EnumDefinicjaLinijkiKonfiguracji.CzasDrugiKolorRachunku] = "10",
                [EnumDefinicjaLinijkiKonfiguracji.CzasTrzeciKolorRachunku] = "60",
                [EnumDefinicjaLinijkiKonfiguracji.CzyDrukowacWifi] = "true", [EnumDefinicjaLinijkiKonfiguracji.PrinterName] = "127.0.0.1:" + ((IPEndPoint)Drukarka.LocalEndpoint).Port,
            };
            // Configuration is loaded once before saving and again after the lists are cleared, so
            // Biezace ends up with exactly the saved values.
            ObslugaLiteDB.Singleton.StartLiteDB();
            ObslugaLiteDB.Singleton.KonfiguracjaNaStart();
            foreach (var u in ustawienia)
                ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(u.Key, u.Value));
            Biezace.WyczyscListyKonfiguracji();
            ObslugaLiteDB.Singleton.KonfiguracjaNaStart();
            Assert.True(Biezace.OdczytKonfiguracji());
            // wątek synchronizacji mógł jeszcze czytać konfigurację poprzedniego testu (bez stanowiska czyta ją co 5 s):
            // stanowisko ma się utrzymać dłużej, potem listy konfiguracji od nowa
            var od = DateTime.Now;
            // od moves to now whenever STA_ID is not 12, so the loop ends after 6 unbroken seconds
            // of 12 (longer than one 5 s reread) or after 60 s in total; the assert below tells
            // which.
            for (var poczatek = od; DateTime.Now - od < TimeSpan.FromSeconds(6) && DateTime.Now - poczatek < TimeSpan.FromSeconds(60); Thread.Sleep(100))
                if (Biezace.STA_ID != 12)
                    od = DateTime.Now;
            Assert.Equal(12, Biezace.STA_ID);
            Biezace.WyczyscListyKonfiguracji();
            ObslugaLiteDB.Singleton.KonfiguracjaNaStart();
        }

        public object Sql(string sql)
        {
            using var pol = new SqliteConnection("Data Source=" + Plik + ";Pooling=False");
            pol.Open();
            using var k = pol.CreateCommand();
            k.CommandText = sql;
            return k.ExecuteScalar();
        }

        // Rachunki od nowa i aplikacja jak po starcie procesu; za blokadą licencji (spBlokadaZaloz zawsze odmawia) sesję
        // otwiera test. Czeka, aż wątek synchronizacji pokaże trzy rachunki z ich sześcioma linijkami.
        public void Start(bool sesja = true)
        {
            // Wiped and rewritten in one transaction at every start, so each test sees the same
            // three bills whatever earlier tests changed.
            Sql(Rachunki);
            UiLoop.Invoke(() =>
            {
                // Dialogs and activities left from earlier are closed first, so Host.Start builds
                // a fresh main screen.
                AppHost.Dialogs.ToList().ForEach(d => d.Dismiss());
                AppHost.Activities.ToList().ForEach(a => a.Finish());
            });
            // stan procesu aplikacji jak po jej starcie (inne testy zostawiają swój)
            Biezace.CzyWykonane = false;
            Biezace.CzyBlokadaOdswiezania = false;
            Biezace.RodzajWagi = EnumRodzajWagi.NieWybrana;
            Biezace.ListaZaznaczonychIDLinijek.Clear();
            Biezace.ListaWykonanychOperacji.Clear();
            Biezace.ListaPrzypietychRachunkow.Clear();
            Biezace.ListaZmienionychMiejscRachunkowNaLiscie.Clear();
            // With sesja false the session stays closed, for tests that open it themselves past
            // the licence lock.
            Biezace.CzyAktywnaSesja = sesja;
            Host.Start();
            Watek.Singleton.ResetSemafora();
            if (sesja)
                Czekaj(() => Host.Screen() is string e && e.Split("#ConstraintStylu").Length == 7
                    && new[] { "\"46\"", "\"9\"", "\"84.5\"" }.All(s => e.Contains("#ZC_TextView4 " + s)), 60);
        }

        public static void Czekaj(Func<bool> warunek, int sekundy = 15)
        {
            // Checks ten times a second; the condition is evaluated once more after the loop, so a
            // timeout ends in a failed assert.
            for (int i = 0; i < 10 * sekundy && !warunek(); i++)
                Thread.Sleep(100);
            Assert.True(warunek());
        }

        /// <summary>
        /// Searches the view and all its descendants for a TextView with exactly this text.
        /// </summary>
        static bool Zawiera(View w, string tekst) => w is TextView t && t.Text == tekst || w is ViewGroup g && g.Children.Any(d => Zawiera(d, tekst));

        // Numer widoku o tym id na ekranie gospodarza: ostatni, albo pierwszy, w którym jest tekst
        public int Nr(int id, string tekst = null)
        {
            // Numbers are 1-based positions in Host.Numbered(), the numbering the click command in
            // Klik is given.
            var numery = UiLoop.Invoke(() => Host.Numbered().Select((w, i) => (w, i)).Where(x => x.w.Id == id && (tekst == null || Zawiera(x.w, tekst)))
                .Select(x => x.i + 1).ToList());
            Assert.True(numery.Count > 0, "brak na ekranie: " + AppHost.ResourceName("Id", id) + " " + tekst);
            return tekst == null ? numery.Last() : numery.First();
        }

        public string Klik(int id, string tekst = null) => Host.Execute("click " + Nr(id, tekst));

        public static string OstatniToast()
        {
            // Read under the lock the tests take on AppHost.Toasts, so a toast added meanwhile
            // cannot disturb the read.
            lock (AppHost.Toasts)
                return AppHost.Toasts.LastOrDefault();
        }

        /// <summary>
        /// od is the count of toasts seen earlier; only toasts added after them are returned.
        /// </summary>
        public static List<string> ToastyOd(int od)
        {
            lock (AppHost.Toasts)
                return AppHost.Toasts.Skip(od).ToList();
        }

        // aplikacja zostaje bez ekranu i sesji, żeby wątek synchronizacji nie sięgał do zamkniętego serwera
        public void Dispose()
        {
            UiLoop.Invoke(() =>
            {
                AppHost.Dialogs.ToList().ForEach(d => d.Dismiss());
                AppHost.Activities.ToList().ForEach(a => a.Finish());
            });
            // References to the finished screen are dropped, so nothing later reaches it through
            // Biezace or Pomocnicza.
            Biezace.EkranGlowny = null;
            Pomocnicza.MainActivity = null;
            Biezace.CzyAktywnaSesja = false;
            Drukarka.Stop();
            Serwer.Dispose();
        }
    }
}
