/*
 * The tests open the app's dialogs and screens where the app opens them, click and type through
 * UiLoop, and check the result in the SQLite file, in toasts, in the current activity or in the
 * LiteDB settings. xUnit builds one DialogiTestyFixture for the whole class. It seeds a new SQL
 * replacement server with one station, one operator, two articles and two bills, writes the app's
 * settings to point at that server, and opens a session. Because the tests share that state, each
 * one resets screens and flags, and any test that changes a setting puts it back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using KDS_Android.Pomocnicze;
using KDS_Android.ViewHolders;
using Microsoft.Data.Sqlite;
using SqlServer;
using Xunit;

namespace KDS_Android.Tests
{
    // Okienka i kawałki aplikacji dopisane do niej (waga, PIN, Tak/Nie, pytanie, nagłówek rachunku, karta rachunku),
    // otwierane tam, gdzie otwiera je aplikacja, na zastępczym serwerze SQL i w jednym folderze danych.
    public class DialogiTestyFixture : IDisposable
    {
        /// <summary>
        /// The SQLite file behind the server; Sql reads and writes it directly, so a test sees what
        /// the app saved through the server.
        /// </summary>
        public readonly string Plik;
        public readonly Serwer Serwer;

        public DialogiTestyFixture()
        {
            // A new Guid folder for each fixture keeps runs apart; AppHost.DataDir is set before
            // any LiteDB call below.
            string katalog = Path.Combine(Path.GetTempPath(), "kds-dialogi-" + Guid.NewGuid().ToString("N"));
            AppHost.DataDir = Path.Combine(katalog, "dane");
            Plik = Path.Combine(katalog, "kds.db");
            Serwer = Serwer.Start(0, Plik);
            Sql($@"INSERT INTO SSP_StanowiskaSprzedazy VALUES (1, 'Sala');
INSERT INTO STA_Stanowiska (STA_ID, STA_Nr, STA_SSPID) VALUES (12, 5, 1);
INSERT INTO OPR_Operatorzy (OPR_ID, OPR_Skrot, OPR_Imie, OPR_Nazwisko, OPR_PIN) VALUES (3, 'KU', 'Jan', 'Kowalski', '{Biezace.PIN(4321)}');
INSERT INTO PSZ_PunktyZamowien VALUES (1, 'KUCHNIA');
INSERT INTO ART_Artykuly (ART_ID, ART_Nazwa, ART_PSZID, ART_CzyWazony) VALUES (101, 'Pierogi', 1, 1), (102, 'Zupa', 1, 0);
INSERT INTO DSR_DokumentySprzedazyRachunki (DSR_ID, DSR_STAID, DSR_TORID, DSR_OPRID, DSR_NrRachunku) VALUES (500, 12, 1, 3, 123), (501, 12, 1, 3, 124);
INSERT INTO DSL_DokumentySprzedazyLinijki (DSL_ID, DSL_DSRID, DSL_ARTID, DSL_Ilosc, DSL_CenaSprzedazyBrutto) VALUES (9001, 500, 101, 2, 18.5), (9011, 501, 102, 1, 9);");
            // These values must match the seeded rows: station number 5 is STA_Nr 5, shortcut KU
            // is operator 3, and KUCHNIA is the order point of both articles.
            var ustawienia = new Dictionary<EnumDefinicjaLinijkiKonfiguracji, string>
            {
                [EnumDefinicjaLinijkiKonfiguracji.Serwer] = "127.0.0.1," + Serwer.Port, [EnumDefinicjaLinijkiKonfiguracji.BazaDanych] = "KDS",
                [EnumDefinicjaLinijkiKonfiguracji.User] = "kds", [EnumDefinicjaLinijkiKonfiguracji.Haslo] = "kds",
                [EnumDefinicjaLinijkiKonfiguracji.NumerStanowiska] = "5", [EnumDefinicjaLinijkiKonfiguracji.SkrotOperatora] = "KU",
                [EnumDefinicjaLinijkiKonfiguracji.NazwaPSZ] = "KUCHNIA", [EnumDefinicjaLinijkiKonfiguracji.RodzajWagi] = "Ręcznie"
            };
            ObslugaLiteDB.Singleton.StartLiteDB();
            ObslugaLiteDB.Singleton.KonfiguracjaNaStart();
            foreach (var u in ustawienia)
                ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(u.Key, u.Value));
            // stanowisko czytane od nowa z tych ustawień; za blokadą licencji (spBlokadaZaloz zawsze odmawia) test sam otwiera sesję
            Biezace.WyczyscListyKonfiguracji();
            ObslugaLiteDB.Singleton.KonfiguracjaNaStart();
            // If the settings cannot be read back, the fixture cannot be built and every test in
            // the class fails.
            Assert.True(Biezace.OdczytKonfiguracji());
            Biezace.CzyAktywnaSesja = true;
        }

        /// <summary>
        /// ExecuteScalar gives the first column of the first row, or null for statements that
        /// return no rows, such as the seeding INSERTs; Pooling=False closes the file for real when
        /// the connection is disposed.
        /// </summary>
        public object Sql(string sql)
        {
            using var pol = new SqliteConnection("Data Source=" + Plik + ";Pooling=False");
            pol.Open();
            using var k = pol.CreateCommand();
            k.CommandText = sql;
            return k.ExecuteScalar();
        }

        // aplikacja zostaje bez ekranu i sesji, żeby wątek synchronizacji nie sięgał do zamkniętego serwera
        public void Dispose()
        {
            UiLoop.Invoke(() =>
            {
                // Dialogs are dismissed before activities are finished, all on the UI loop.
                AppHost.Dialogs.ToList().ForEach(d => d.Dismiss());
                AppHost.Activities.ToList().ForEach(a => a.Finish());
            });
            Biezace.EkranGlowny = null;
            Pomocnicza.MainActivity = null;
            Biezace.CzyAktywnaSesja = false;
            // The server is stopped last, after the screen and session references are cleared.
            Serwer.Dispose();
        }
    }

    public class DialogiTests : IClassFixture<DialogiTestyFixture>
    {
        readonly DialogiTestyFixture baza;

        public DialogiTests(DialogiTestyFixture fixture)
        {
            baza = fixture;
        }

        /// <summary>
        /// The dialogs are searched first, and the last open dialog holding the id wins; if none
        /// does, the current activity is searched. A null result makes Kliknij or Wpisz throw.
        /// </summary>
        static T Widok<T>(int id) where T : View => UiLoop.Invoke(() =>
            AppHost.Dialogs.Select(d => d.Window.Content.FindViewById<T>(id)).LastOrDefault(w => w != null) ?? AppHost.CurrentActivity.FindViewById<T>(id));

        static void Kliknij(int id) => UiLoop.Invoke(() => Widok<View>(id).PerformClick());

        /// <summary>
        /// The text is set directly, without first giving focus to the field.
        /// </summary>
        static void Wpisz(int id, string tekst) => UiLoop.Invoke(() => Widok<EditText>(id).Text = tekst);

        /// <summary>
        /// The condition is polled on the UI loop up to 200 times, 100 ms apart (about 20 s); a
        /// last check asserts it, so a timeout fails the test.
        /// </summary>
        static void Czekaj(Func<bool> warunek)
        {
            for (int i = 0; i < 200 && !UiLoop.Invoke(warunek); i++)
                Thread.Sleep(100);
            Assert.True(UiLoop.Invoke(warunek));
        }

        /// <summary>
        /// Each test starts from one fresh activity, whatever the previous test left open.
        /// </summary>
        static void Uruchom(Type aktywnosc) => UiLoop.Invoke(() =>
        {
            AppHost.Dialogs.ToList().ForEach(d => d.Dismiss());
            AppHost.Activities.ToList().ForEach(a => a.Finish());
            AppHost.Start(aktywnosc);
        });

        // Ekran główny z dwoma rachunkami stanowiska pobranymi przez wątek synchronizacji
        static void EkranZRachunkami()
        {
            // bez zaznaczeń, blokady odświeżania i semafora zostawionych przez inne testy
            Biezace.ListaZaznaczonychIDLinijek.Clear();
            // Without these resets, a selection or a refresh block left by an earlier test would
            // change what the main screen shows.
            Biezace.CzyBlokadaOdswiezania = false;
            Biezace.CzyWykonane = false;
            Uruchom(typeof(MainActivity));
            Watek.Singleton.ResetSemafora();
            // The test waits until layout positions 0 and 1 both hold cards of bills 500 or 501,
            // that is, until the synchronization thread has shown them.
            Czekaj(() => new[] { 0, 1 }.All(i => Biezace.EkranGlowny?.p_RecyclerRachunek?.FindViewHolderForLayoutPosition(i) is ViewHolderRachunekGlowny k
                && (k.DSRID == 500 || k.DSRID == 501)));
        }

        static ViewHolderRachunekGlowny Karta(int pozycja) =>
            UiLoop.Invoke(() => (ViewHolderRachunekGlowny)Biezace.EkranGlowny.p_RecyclerRachunek.FindViewHolderForLayoutPosition(pozycja));

        /// <summary>
        /// The two bills may be shown in either order, so position 0 is used if its card is the one
        /// asked for, else position 1.
        /// </summary>
        static ViewHolderRachunekGlowny KartaRachunku(long DSR_ID) => Karta(Karta(0).DSRID == DSR_ID ? 0 : 1);

        static Type Aktywnosc() => UiLoop.Invoke(() => AppHost.CurrentActivity.GetType());

        [Fact]
        public void WagaZZaznaczonaLinijka_ZapisujeWpisanaWage()
        {
            EkranZRachunkami();
            var linijka = UiLoop.Invoke(() => (ViewHolderLinijkiRachunku)KartaRachunku(500).p_RecyclerView.FindViewHolderForLayoutPosition(0));
            Assert.Equal(9001, linijka.DaneLinijki.DSL_ID);
            // Clicking the line selects it; the weight button acts on the selected line.
            UiLoop.Invoke(() => linijka.ConstraintStylu.PerformClick());

            Kliknij(Resource.Id.constraint_btn_waga);
            // The weight dialog opens with "0". The decimal comma in "0,35" must be accepted,
            // because the saved quantity changes from 2 to 0.35.
            Assert.Equal("0", Widok<EditText>(Resource.Id.editTextWaga).Text);
            Wpisz(Resource.Id.editTextWaga, "0,35");
            Kliknij(Resource.Id.buttonZapiszWage);

            Assert.Empty(AppHost.Dialogs);
            Assert.Equal(0.35, Convert.ToDouble(baza.Sql("SELECT DSL_Ilosc FROM DSL_DokumentySprzedazyLinijki WHERE DSL_ID = 9001")));
            // After the save, the dialog is closed and the refresh block is released.
            Assert.False(Biezace.CzyBlokadaOdswiezania);
        }

        [Fact]
        public void MenuZBlednymPinem_MowiBledneHaslo_ZPinemOperatoraOtwieraKonfiguracje()
        {
            EkranZRachunkami();
            Kliknij(Resource.Id.constraint_btn_menu);
            // 1111 is not any operator's PIN, so the app shows a toast and stays on the main
            // screen; 4321 matches operator KU and opens the configuration.
            Wpisz(Resource.Id.editTextPin, "1111");
            Kliknij(Resource.Id.buttonZatwierdzPin);
            Assert.Equal("Błędne hasło", AppHost.Toasts.Last());
            Assert.Equal(typeof(MainActivity), Aktywnosc());

            Kliknij(Resource.Id.constraint_btn_menu);
            Wpisz(Resource.Id.editTextPin, "4321");
            Kliknij(Resource.Id.buttonZatwierdzPin);
            Assert.Equal(typeof(ConfigAcivity), Aktywnosc());
        }

        [Fact]
        public void WyjdzIUstawDomyslne_PytajaZanimZadzialaja()
        {
            Uruchom(typeof(ConfigAcivity));
            Kliknij(Resource.Id.BtnWyjdz);
            Assert.EndsWith("Czy na pewno chcesz wyjść z konfiguracji?", Widok<TextView>(Resource.Id.textViewPytanie).Text);
            // No is answered to both questions. The operator shortcut KU is still stored
            // afterwards, which shows the reset did not run.
            Kliknij(Resource.Id.buttonNie);

            Kliknij(Resource.Id.BtnUstawDomyslne);
            Assert.Equal("Czy na pewno chcesz zresetować ustawienia?", Widok<TextView>(Resource.Id.textViewPytanie).Text);
            Kliknij(Resource.Id.buttonNie);

            Assert.Empty(AppHost.Dialogs);
            Assert.Equal("KU", ObslugaLiteDB.Singleton.PobierzLinijkeKonfiguracji<string>(EnumDefinicjaLinijkiKonfiguracji.SkrotOperatora));
        }

        [Fact]
        public void MenuKonfiguracji_JestPokolorowaneOdRazu()
        {
            Uruchom(typeof(ConfigAcivity));
            Assert.Same(Pomocnicza.KolorMenu, Widok<View>(Resource.Id.button_KonfiguracjaSystemu).BackgroundTintList);
            Assert.Same(Pomocnicza.KolorMenu, Widok<View>(Resource.Id.button_KonfiguracjaRachunku).BackgroundTintList);
        }

        [Fact]
        public void PytanieOJezyk_ZmieniaJezyk_RezygnacjaGoNieZmienia()
        {
            Uruchom(typeof(ConfigAcivity));
            Kliknij(Resource.Id.button_KonfiguracjaSystemu);
            try
            {
                Kliknij(Resource.Id.textView_KonfiguracjaJezyk);
                // Item 1 of the answer spinner is English; the screen title then reads
                // "Configuration".
                UiLoop.Invoke(() => Widok<Spinner>(Resource.Id.spinnerOdpowiedzi).SetSelection(1));
                Kliknij(Resource.Id.buttonWybierz);
                Assert.Equal(EnumJezyk.EN, Biezace.WybranyJezyk);
                Assert.Equal("Configuration", Widok<TextView>(Resource.Id.textViewKonfiguracja).Text);

                Kliknij(Resource.Id.textView_KonfiguracjaJezyk);
                // On reopening, the spinner starts at the current language, and Cancel leaves the
                // language unchanged.
                Assert.Equal(1, Widok<Spinner>(Resource.Id.spinnerOdpowiedzi).SelectedItemPosition);
                Kliknij(Resource.Id.buttonRezygnuj);
                Assert.Equal(EnumJezyk.EN, Biezace.WybranyJezyk);
            }
            finally
            {
                // Polish is restored in finally, so the other tests still see Polish texts even
                // when an assertion fails.
                Kliknij(Resource.Id.textView_KonfiguracjaJezyk);
                UiLoop.Invoke(() => Widok<Spinner>(Resource.Id.spinnerOdpowiedzi).SetSelection(0));
                Kliknij(Resource.Id.buttonWybierz);
            }
            Assert.Equal(EnumJezyk.PL, Biezace.WybranyJezyk);
        }

        [Fact]
        public void Naglowek_ZapisujeSchematNaglowka_PodgladGoPokazuje()
        {
            Uruchom(typeof(ConfigAcivity));
            Kliknij(Resource.Id.button_KonfiguracjaRachunku);
            Kliknij(Resource.Id.textView_KonfiguracjaRachunek);
            // The order-number button is already disabled when the dialog opens; the opening-type
            // button is disabled once it has been placed.
            Assert.False(Widok<View>(Resource.Id.buttonNumerZamowienia).Enabled);

            Kliknij(Resource.Id.buttonTypOtwarciaRachunku);
            // Row 11 of the schema list receives the opening type of the bill; the schema entry at
            // index 11 checks this after the confirm.
            UiLoop.Invoke(() => Widok<RecyclerView>(Resource.Id.RecyclerViewP).GetChildAt(11).PerformClick());
            Kliknij(Resource.Id.buttonSubmit);
            Assert.False(Widok<View>(Resource.Id.buttonTypOtwarciaRachunku).Enabled);
            Kliknij(Resource.Id.BtnZatwierdz);

            Assert.Equal(EnumPozycjeRachunku.TypOtwarciaRachunku, ObslugaLiteDB.Singleton.Lista_SchematRachunku()[11].DefinicjaRachunku);
            Kliknij(Resource.Id.BtnPodglad);
            // In the preview, the value of bill type 1 is "Na wynos" in the fourth top-right
            // field, and the first top-right field is hidden.
            Assert.Equal("Na wynos", Widok<TextView>(Resource.Id.LWPrawyGorny4).Text);
            Assert.Equal(ViewStates.Visible, Widok<View>(Resource.Id.LWPrawyGorny4).Visibility);
            Assert.Equal(ViewStates.Gone, Widok<View>(Resource.Id.LWPrawyGorny1).Visibility);

            // With the preview closed, row 11 is clicked again and the schema is confirmed once
            // more.
            UiLoop.Invoke(() => AppHost.Dialogs.ToList().ForEach(d => d.Dismiss()));
            UiLoop.Invoke(() => Widok<RecyclerView>(Resource.Id.RecyclerViewP).GetChildAt(11).PerformClick());
            Kliknij(Resource.Id.BtnZatwierdz);
        }

        [Fact]
        public void KartaRachunku_PokazujePolaZKonfiguracjiNaglowka()
        {
            EkranZRachunkami();
            var karta = KartaRachunku(500);
            UiLoop.Invoke(() =>
            {
                // The bill 500 card shows the operator as surname then first name, aligns its
                // fields as the header configuration says, and hides the fields it leaves empty.
                Assert.Equal(("23", GravityFlags.Left), (karta.TextView1.Text, karta.TextView1.Gravity));
                Assert.Equal(ViewStates.Gone, karta.TextView3.Visibility);
                Assert.Equal(GravityFlags.Right, karta.TextView4.Gravity);
                Assert.Equal("Kowalski Jan", karta.TextView5.Text);
                Assert.Equal(ViewStates.Gone, karta.TextView6.Visibility);
                Assert.Equal(ViewStates.Gone, karta.LinearLayout3.Visibility);
            });
        }
    }
}
