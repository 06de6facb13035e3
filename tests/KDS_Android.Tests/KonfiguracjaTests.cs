/*
 * Walks the configuration screens as a user would, in an in-process HostLoop, and checks the
 * effect after the next start, not on the open screen. NastepnyStart dismisses every dialog,
 * finishes every activity and starts the host again. The test then compares Biezace fields, the
 * configuration store or main screen views. Konfiguracja first puts each test on a fresh data
 * folder. Nr maps a resource id to the host's 1-based view number, and Klik, Wpisz and Wybierz
 * require an empty reply. The last test runs the host as a separate dotnet process driven over
 * standard input and output.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Host;
using KDS_Android.Pomocnicze;
using Xunit;

namespace KDS_Android.Tests
{
    // Ekran konfiguracji obsługiwany jak przez użytkownika w programie gospodarza (MENU bez stanowiska, klik, wpisz,
    // wybierz, wstecz); to, co zapisał, sprawdzane przy następnym starcie aplikacji (MainActivity -> KonfiguracjaNaStart).
    public class KonfiguracjaTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets its own HostLoop,
        /// reused for every restart within that test.
        /// </summary>
        readonly HostLoop host = new HostLoop();

        // Świeży folder danych, ekran główny bez stanowiska, MENU otwiera konfigurację, potem przycisk sekcji.
        void Konfiguracja(int sekcja)
        {
            // A new folder has no saved configuration, so there is no station and MENU leads to
            // configuration. STA_ID is static and is zeroed after the start as well.
            AppHost.DataDir = Path.Combine(Path.GetTempPath(), "kds-konfig-" + Guid.NewGuid().ToString("N"));
            NastepnyStart();
            Biezace.STA_ID = 0;
            Klik(Resource.Id.constraint_btn_menu);
            Klik(sekcja);
        }

        void NastepnyStart()
        {
            UiLoop.Invoke(() =>
            {
                // ToList takes a snapshot first, so dismissing or finishing inside the loop never
                // enumerates a collection that changes under it.
                AppHost.Dialogs.ToList().ForEach(d => d.Dismiss());
                AppHost.Activities.ToList().ForEach(a => a.Finish());
            });
            host.Start();
        }

        // Numer widoku na ekranie gospodarza (ostatni o tym id, czyli z okna na wierzchu).
        int Nr(int id, int ktory = 0)
        {
            // Pairs each view with its 1-based position and keeps the positions whose id matches,
            // in screen order.
            var numery = host.Numbered().Select((w, i) => (w, i)).Where(x => x.w.Id == id).Select(x => x.i + 1).ToList();
            // Fails with the resource name when fewer than ktory + 1 views carry the id.
            Assert.True(numery.Count > ktory, "brak na ekranie: " + AppHost.ResourceName("Id", id));
            // ktory 0 returns the last match, which belongs to the top window. A positive ktory
            // indexes from the start, so Nr(id, 4) is the fifth match.
            return ktory > 0 ? numery[ktory] : numery.Last();
        }

        /// <summary>
        /// The host answers an accepted command with an empty string; any other reply, such as an
        /// error text, fails the test.
        /// </summary>
        void Klik(int id, int ktory = 0) => Assert.Equal("", host.Execute("click " + Nr(id, ktory)));

        void Wpisz(int id, string tekst) => Assert.Equal("", host.Execute($"type {Nr(id)} {tekst}"));

        void Wybierz(int id, int pozycja) => Assert.Equal("", host.Execute($"choose {Nr(id)} {pozycja}"));

        /// <summary>
        /// Same dialog-first lookup as the main screen tests; it yields null when no view has the
        /// id, which tests use to prove a section is closed.
        /// </summary>
        static string Tekst(int id) => UiLoop.Invoke(() => AppHost.Dialogs.Select(d => d.Window.Content.FindViewById<TextView>(id))
            .LastOrDefault(w => w != null) ?? AppHost.CurrentActivity.FindViewById<TextView>(id))?.Text;

        // Port tej maszyny, na którym nikt nie słucha.
        static int ZamknietyPort()
        {
            // Port 0 lets the operating system pick a free loopback port; once the listener stops,
            // nothing listens there, so connecting is refused.
            var wolny = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            wolny.Start();
            int port = ((System.Net.IPEndPoint)wolny.LocalEndpoint).Port;
            wolny.Stop();
            return port;
        }

        static string OstatniToast()
        {
            // Yields null when no toast has been shown.
            lock (AppHost.Toasts)
                return AppHost.Toasts.LastOrDefault();
        }

        [Fact]
        public void Sekcje_PrzyciskOtwieraSwojaSekcjeZamykaInna_DrugiKlikZamyka()
        {
            Konfiguracja(Resource.Id.button_KonfiguracjaWygladu);
            // A non-null text means the appearance section is open; opening the bill section must
            // close it.
            Assert.NotNull(Tekst(Resource.Id.ImageView_Switch1));

            Klik(Resource.Id.button_KonfiguracjaRachunku);
            Assert.Null(Tekst(Resource.Id.ImageView_Switch1));
            Assert.Equal("Nagłówek", Tekst(Resource.Id.textView_KonfiguracjaRachunek));

            // A second click on the same section button closes it.
            Klik(Resource.Id.button_KonfiguracjaRachunku);
            Assert.Null(Tekst(Resource.Id.textView_KonfiguracjaRachunek));
        }

        [Fact]
        public void Serwer_WpisaneDanePolaczeniaIStanowiska_NastepnyStartIchUzywa()
        {
            Konfiguracja(Resource.Id.button_KonfiguracjaSystemu);
            Klik(Resource.Id.textView_KonfiguracjaSerwer);
            Wpisz(Resource.Id.textView_KonfiguracjaSerwerEdit, "127.0.0.1:1");
            Wpisz(Resource.Id.editText_BazaDanych, "KDS");
            Wpisz(Resource.Id.editText_User, "kds");
            Wpisz(Resource.Id.editText_Haslo, "tajne");
            Wpisz(Resource.Id.editText_SkrotOp, "KU");
            Wpisz(Resource.Id.editText_NumerStanowiska, "5");
            Wpisz(Resource.Id.editText_PSZ, "KUCHNIA");
            // back leaves the configuration, and the values are only checked after NastepnyStart.
            host.Execute("back");

            NastepnyStart();
            Assert.Equal(("127.0.0.1,1", "KDS", "kds", "tajne"), (Biezace.Serwer, Biezace.BazaDanych, Biezace.User, Biezace.Haslo));
            Assert.Equal(("KU", "5", "KUCHNIA"), (Biezace.OPR_Skrot, Biezace.Nr_Stanowska, Biezace.NazwaPSZ));
        }

        [Fact]
        public void Wyjatki_ZlaGodzinaDajeKomunikat_PoprawnyWyjatekWracaNaStarcie()
        {
            Konfiguracja(Resource.Id.button_KonfiguracjaSystemu);
            Klik(Resource.Id.textView_KonfiguracjaSerwer);
            Klik(Resource.Id.textView_Wyjatki);
            Wpisz(Resource.Id.editWs_STA, "5");
            Wpisz(Resource.Id.editWs_PSZ, "BAR");
            // An unreadable start hour makes Zapisz refuse with a toast while the dialog stays
            // open, so the fields can be corrected below.
            Wpisz(Resource.Id.editWs_OdGodzina, "ab:cd");
            Wpisz(Resource.Id.editWs_DoGodziny, "14:30");
            Klik(Resource.Id.button_Zapisz);
            Assert.StartsWith("Nie udało sie utworzyć przedziału czasowego", OstatniToast());

            Wpisz(Resource.Id.editWs_OdGodzina, "10:00");
            // Spinner positions 1 and 5 come back as Dzien_Od 1 and Dzien_Do 5, stored as short.
            Wybierz(Resource.Id.spinner_OdDnia, 1);
            Wybierz(Resource.Id.spinner_DoDnia, 5);
            Klik(Resource.Id.button_Zapisz);
            // A valid save closes the dialog.
            Assert.Empty(AppHost.Dialogs);

            NastepnyStart();
            var w = Assert.Single(Biezace.Wyjatki);
            Assert.Equal((5, "BAR", "10:00", "14:30", (short)1, (short)5), (w.STA_ID, w.Nazwa_PSZ, w.Godzina_Od, w.Godzina_Do, w.Dzien_Od, w.Dzien_Do));

            // zapisany wyjątek otwiera się w okienku; poprawiony zostaje tym samym wyjątkiem
            Klik(Resource.Id.constraint_btn_menu);
            Klik(Resource.Id.button_KonfiguracjaSystemu);
            Klik(Resource.Id.textView_KonfiguracjaSerwer);
            Klik(Resource.Id.textView_Wyjatki);
            // The reopened dialog shows the saved end hour. Single after the change to 15:00
            // proves no second entry was added.
            Assert.Equal("14:30", Tekst(Resource.Id.editWs_DoGodziny));
            Wpisz(Resource.Id.editWs_DoGodziny, "15:00");
            Klik(Resource.Id.button_Zapisz);
            NastepnyStart();
            Assert.Equal("15:00", Assert.Single(Biezace.Wyjatki).Godzina_Do);
        }

        [Fact]
        public void MiejscaPoPrzecinkuIWaga_WybraneWPytaniu_RezygnacjaNieZmieniaWagi()
        {
            Konfiguracja(Resource.Id.button_KonfiguracjaSystemu);
            Klik(Resource.Id.textView_KonfiguracjaIloscMiejscPoPrzecinku);
            // Spinner position 2 for decimal places comes back after restart as
            // IloscCyfrDziesietnychDlaKwot 3.
            Wybierz(Resource.Id.spinnerOdpowiedzi, 2);
            Klik(Resource.Id.buttonWybierz);
            Klik(Resource.Id.textView_KonfiguracjaIloscMiejscPoPrzecinku);
            // Cancelling the second question only toasts and keeps the earlier choice.
            Klik(Resource.Id.buttonRezygnuj);
            Assert.Equal("Zrezygnowano z wyboru", OstatniToast());
            Klik(Resource.Id.textView_KonfiguracjaRodzajWagi);
            // Position 1 of the scale list gives EnumRodzajWagi.CAS and its label in the edit
            // field; cancelling later leaves RodzajWagi as it is.
            Wybierz(Resource.Id.spinnerOdpowiedzi, 1);
            Klik(Resource.Id.buttonWybierz);
            Assert.Equal("CAS", Tekst(Resource.Id.textView_KonfiguracjaRodzajWagiEdit));
            Klik(Resource.Id.textView_KonfiguracjaRodzajWagi);
            Klik(Resource.Id.buttonRezygnuj);
            Assert.Equal(EnumRodzajWagi.CAS, Biezace.RodzajWagi);
            // "Ręcznie" działa od razu, jak zapisana
            Klik(Resource.Id.textView_KonfiguracjaRodzajWagi);
            // Position 5 gives Recznie and is applied to Biezace at once, before any restart.
            Wybierz(Resource.Id.spinnerOdpowiedzi, 5);
            Klik(Resource.Id.buttonWybierz);
            Assert.Equal(EnumRodzajWagi.Recznie, Biezace.RodzajWagi);

            // RodzajWagi is forced to another value before the restart, so the check proves
            // Recznie was read back from storage.
            Biezace.RodzajWagi = EnumRodzajWagi.CAS;
            NastepnyStart();
            Assert.Equal(3, Wyswietlanie.IloscCyfrDziesietnychDlaKwot);
            Assert.Equal(EnumRodzajWagi.Recznie, Biezace.RodzajWagi);
        }

        [Fact]
        public void StatusyLinijek_WybraneIUsuwanie_WracajaNaStarcie_IOkienkoPokazujeJeTakJakZapisano()
        {
            Konfiguracja(Resource.Id.button_KonfiguracjaSystemu);
            Klik(Resource.Id.textView_ZycieRachunku);
            // Clicking two status texts and the switch of element 7 must give the stored list
            // 4,5,9 and set both flags true after restart.
            Klik(Resource.Id.textView_TextElementu2);
            Klik(Resource.Id.textView_TextElementu7);
            Klik(Resource.Id.SC_TextElementu7);
            host.Execute("back");

            // The loop restarts and checks twice; between the passes the dialog is opened and
            // closed without changes.
            for (int start = 0; start < 2; start++)
            {
                NastepnyStart();
                Assert.Equal(("4,5,9", true, true), (Biezace.KonfiguracjaTypowLinijek, Biezace.CzyMozeUsuwac, Biezace.CzyZmianaTypowOperacjiPoKolei));
                // drugi raz: okienko otwarte i zamknięte bez zmian zapisuje to samo
                Klik(Resource.Id.constraint_btn_menu);
                Klik(Resource.Id.button_KonfiguracjaSystemu);
                Klik(Resource.Id.textView_ZycieRachunku);
                host.Execute("back");
            }
        }

        [Fact]
        public void Dzwiek_WybranyIOdsluchany_WracaNaStarcie()
        {
            Konfiguracja(Resource.Id.button_KonfiguracjaSystemu);
            Klik(Resource.Id.textView_Dzwiek);
            // The second element of the sound list comes back after restart as WybranyDzwiek 2.
            Klik(Resource.Id.textView_TextElementu2);
            host.Execute("back");

            // The static value is set to 1 first, so the restart has to restore 2 from storage.
            Biezace.WybranyDzwiek = 1;
            NastepnyStart();
            Assert.Equal(2, Biezace.WybranyDzwiek);
        }

        [Fact]
        public void DrukarkaWifi_TestDrukujeNaAdres_ZapisanaZFontamiWracaNaStarcie()
        {
            // A loopback listener on a free port receives the print. The background task accepts
            // one connection and returns everything sent until the sender closes it.
            var drukarka = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            drukarka.Start();
            var odebrane = System.Threading.Tasks.Task.Run(() =>
            {
                using var klient = drukarka.AcceptTcpClient();
                return new StreamReader(klient.GetStream()).ReadToEnd();
            });
            // The listener's port, typed into the form later.
            string port = ((System.Net.IPEndPoint)drukarka.LocalEndpoint).Port.ToString();

            Konfiguracja(Resource.Id.button_KonfiguracjaSystemu);
            Klik(Resource.Id.textView_Drukarka);
            Klik(Resource.Id.switchCompat_CzyWifi);
            Wpisz(Resource.Id.textView_AdressWifiET, "127.0.0.1");
            // drukarka wyłączona: test mówi, czemu nie drukuje
            Wpisz(Resource.Id.textView_PortWifiET, ZamknietyPort().ToString());
            Klik(Resource.Id.button_TestujPolaczenie);
            Assert.Contains("Connection refused", OstatniToast());
            Wpisz(Resource.Id.textView_PortWifiET, port);
            // Typing a printer model name into the footer field replaces it with a list of codes;
            // the test expects that exact list.
            Wpisz(Resource.Id.textView_FooterDruku_Drukarki, "VLine80B");
            Assert.Equal("27,112,0,50,10", Tekst(Resource.Id.textView_FooterDruku_Drukarki));
            Klik(Resource.Id.textView_FontSize);
            // Font sizes for the lines are entered as a comma-separated list.
            Wpisz(Resource.Id.LinijkiET, "29,33,17");
            Klik(Resource.Id.Zapisz);
            Assert.Equal("Zapisano", OstatniToast());
            // The second test print reaches the listener; Wait(5000) allows it five seconds.
            Klik(Resource.Id.button_TestujPolaczenie);
            Assert.True(odebrane.Wait(5000));
            // Only the heading with its prefix and the exact closing bytes are checked, not the
            // whole ticket.
            Assert.Contains("\x1d!\x11Pozycje rachunku\n", odebrane.Result);
            Assert.EndsWith("\x1bp\x00\x32\n", odebrane.Result);
            Assert.Equal("WYKONANE", OstatniToast());
            Klik(Resource.Id.button_ZapiszPolaczenie);
            // The listener is stopped after its single accepted connection.
            drukarka.Stop();

            // PrinterName is cleared so the restart must load it from storage, where it is kept as
            // address:port.
            Biezace.PrinterName = "";
            NastepnyStart();
            Assert.Equal(("127.0.0.1:" + port, true, true), (Biezace.PrinterName, Biezace.CzyDrukowacWifi, Biezace.CzyDrukowac));
            Assert.Equal(("27,112,0,50,10", "29,33,17"), (Biezace.FooterDruku, Biezace.PrinterFontSize_Linijki));
        }

        [Fact]
        public void DrukarkaBluetooth_NiesparowanaDajeKomunikat_SparowanaDrukujePoNastepnymStarcie()
        {
            // An empty file named KUCHNIA in a new folder given through KDS_BT_DIR; the test later
            // reads a print back from that file.
            string sparowane = Path.Combine(Path.GetTempPath(), "kds-konfig-bt-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(sparowane);
            File.WriteAllText(Path.Combine(sparowane, "KUCHNIA"), "");
            Environment.SetEnvironmentVariable("KDS_BT_DIR", sparowane);

            Konfiguracja(Resource.Id.button_KonfiguracjaSystemu);
            Klik(Resource.Id.textView_Drukarka);
            // A name with no matching file there gives the not-paired toast.
            Wpisz(Resource.Id.textView_NazwaBluetoothET, "BAR");
            Klik(Resource.Id.button_ZapiszPolaczenie);
            Assert.Equal("Nie jesteś sparowany z drukarka o takiej nazwie", OstatniToast());
            // Lower-case kuchnia is accepted and stored as KUCHNIA, so the name match ignores
            // case.
            Wpisz(Resource.Id.textView_NazwaBluetoothET, "kuchnia");
            // sparowana, ale aplikacja jeszcze się z nią nie połączyła: test druku mówi o błędzie, nie "WYKONANE"
            typeof(KDS_Android.Services.BluetoothService).GetField("_bluetoothSocket", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            Klik(Resource.Id.button_TestujPolaczenie);
            // The expected toast is taken from a new NullReferenceException, so the check holds
            // whatever the runtime wording is.
            Assert.Equal(new NullReferenceException().Message, OstatniToast());
            Klik(Resource.Id.button_ZapiszPolaczenie);
            Assert.Equal("Zapisano", OstatniToast());

            NastepnyStart();
            Assert.Equal(("KUCHNIA", false, true), (Biezace.PrinterName, Biezace.CzyDrukowacWifi, Biezace.CzyDrukowac));
            UrzadzeniaTests.CzekajNaDrukarkeBluetooth();
            Klik(Resource.Id.constraint_btn_menu);
            Klik(Resource.Id.button_KonfiguracjaSystemu);
            Klik(Resource.Id.textView_Drukarka);
            Klik(Resource.Id.button_TestujPolaczenie);
            // The test print ends up in the KUCHNIA file.
            Assert.Contains("Pozycje rachunku", File.ReadAllText(Path.Combine(sparowane, "KUCHNIA")));
        }

        [Fact]
        public void PolaLiczbowe_PozaZakresemKomunikatIGranica_NastepnyStartIchUzywa()
        {
            Konfiguracja(Resource.Id.button_KonfiguracjaSystemu);
            // 20 is out of range: the error toast is checked after the next field is typed, and
            // the field is clamped to 15.
            Wpisz(Resource.Id.textView_NazwaWielkoscRachunkuEdit, "20");
            Wpisz(Resource.Id.textView_WielkoscMenuDolnegoEdit, "4");
            Assert.Equal("Błąd - wielkość rachunku powinna wynosić od 1 do 15", OstatniToast());
            Assert.Equal("15", Tekst(Resource.Id.textView_NazwaWielkoscRachunkuEdit));
            // 40 lies outside 0 to 30 and, unlike the bill size, comes back after restart as 10,
            // not 30.
            Wpisz(Resource.Id.textView_SekundyDoOdswierzeniaRachunkowEdit, "40");
            Wpisz(Resource.Id.EditText_PoJakimCzasieLinijkaJakoDobonowana, "7");
            Assert.Equal("Błąd - ilość sekund musi znajdowac się w przedziale 0 - 30", OstatniToast());
            // The scale connection parameters are kept exactly as typed.
            Wpisz(Resource.Id.textView_CzyWagaPodlacznonaEdit, "9600");
            // Clicking a label moves on from the last field before the restart.
            Klik(Resource.Id.textView_NazwaWielkoscRachunku);

            NastepnyStart();
            Assert.Equal((15, 4, 10, 7), ((int)Biezace.WielkoscRachunku, (int)Biezace.WielkoscMenuDolnego, (int)Biezace.SekundyDoOdswierzeniaRachunkow, Biezace.PoJakimCzasieLinijkaJakoDobonowana));
            Assert.Equal("9600", Biezace.ParametryPodlaczeniaWagi);
            // Bottom menu size 4 gives the main screen's bottom menu a layout height of 100.
            Assert.Equal(100, UiLoop.Invoke(() => AppHost.CurrentActivity.FindViewById<View>(Resource.Id.constraintLayoutDolneMenu).LayoutParameters.Height));
        }

        [Fact]
        public void Przelaczniki_ZegarINaWynos_EkranGlownyPoNastepnymStarcie()
        {
            Konfiguracja(Resource.Id.button_KonfiguracjaSystemu);
            // Each click flips the default: the clock turns on and take-away turns off, and
            // CzyPokazywacWszystko also ends false.
            Klik(Resource.Id.SwitchCompat_CzyPokazywacZegar);
            Klik(Resource.Id.SwitchCompat_CzyPokazywacNaWynos);

            NastepnyStart();
            Assert.True(Biezace.CzyPokazywacZegar);
            Assert.Equal((false, false), (Biezace.CzyPokazywacNaWynos, Biezace.CzyPokazywacWszystko));
            // The clock view is visible on the restarted main screen.
            Assert.Equal(ViewStates.Visible, UiLoop.Invoke(() => AppHost.CurrentActivity.FindViewById<View>(Resource.Id.timeNumber).Visibility));
        }

        [Fact]
        public void KoloryRachunkow_SposobCzasyIKolor_WracajaNaStarcie()
        {
            Konfiguracja(Resource.Id.button_KonfiguracjaSystemu);
            Klik(Resource.Id.textView_ZmianaPoCzasie1);
            // Spinner position 1 gives PoCzasieOdDodaniaRachunku, with 5 and 15 as the times for
            // the second and third colour.
            Wybierz(Resource.Id.typeSpinner, 1);
            Wpisz(Resource.Id.secondColorTime, "5");
            Wpisz(Resource.Id.thirdColorTime, "15");
            Klik(Resource.Id.DrugiKolor);
            // Choosing buttoncolor5 for the second colour gives #3F51B5 after restart; btnOk
            // closes the dialog.
            Klik(Resource.Id.buttoncolor5);
            Klik(Resource.Id.btnOk);
            Assert.Empty(AppHost.Dialogs);

            NastepnyStart();
            Assert.Equal((EnumPoCzymZmieniamyRachunki.PoCzasieOdDodaniaRachunku, 5, 15), (Biezace.JakZmieniamyRachunki, Biezace.CzasDrugiKolorRachunku, Biezace.CzasTrzeciKolorRachunku));
            Assert.Equal(Android.Graphics.Color.ParseColor("#3F51B5"), Pomocnicza.DrugiKolorRachunkuC);

            // zapisany kolor podświetlenia linijki, którego nie da się odczytać: ten sam domyślny, co przy pustym
            ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.KolorPodkresleniaLinijki, "#zly"));
            NastepnyStart();
            Assert.Equal(Android.Graphics.Color.ParseColor("#04fcfc"), Pomocnicza.KolorPodswietleniaLinijkiC);
        }

        [Fact]
        public void Motyw_JasnyWybrany_EkranGlownyGoMaPoNastepnymStarcie()
        {
            Konfiguracja(Resource.Id.button_KonfiguracjaWygladu);
            // The second theme image applies the light theme at once.
            Klik(Resource.Id.ImageView_Motyw2);
            Assert.Equal(EnumMotywyAplikacji.JasnyMotyw, Biezace.AktualnyMotyw);

            // The static theme is set back to dark, so the restart must read light from storage.
            // The bills layout background then has the light theme's background colour.
            Biezace.AktualnyMotyw = EnumMotywyAplikacji.CiemnyMotyw;
            NastepnyStart();
            Assert.Equal(EnumMotywyAplikacji.JasnyMotyw, Biezace.AktualnyMotyw);
            Assert.Equal(Android.Graphics.Color.ParseColor(KoloryAplikacji.DajKolor(EnumMotywyAplikacji.JasnyMotyw, EnumKoloryAplikacji.KolorTlaAplikacji)),
                UiLoop.Invoke(() => ((Android.Graphics.Drawables.ColorDrawable)AppHost.CurrentActivity.FindViewById<View>(Resource.Id.LinearLayoutRachunków).Background).Color));
            Klik(Resource.Id.constraint_btn_menu);
            Klik(Resource.Id.button_KonfiguracjaWygladu);
            Klik(Resource.Id.ImageView_Motyw1);
        }

        [Fact]
        public void ListaLinijki_PolePoleZCzcionka_PodgladIZatwierdzenie_WracaNaStarcie()
        {
            Konfiguracja(Resource.Id.button_KonfiguracjaRachunku);
            Klik(Resource.Id.textView_KonfiguracjaLinijka);
            Klik(Resource.Id.buttonSSPNazwa);
            // The fifth P_LinearLayout slot, index 4 through Nr, receives the SSP name field.
            Klik(Resource.Id.P_LinearLayout, 4);
            // Font spinner position 7 is stored as size 18, with bold switched on.
            Wybierz(Resource.Id.spinnerFontSize, 7);
            Klik(Resource.Id.switchBold);
            Klik(Resource.Id.buttonSubmit);
            // After submit the SSPNazwa button is disabled.
            Assert.False(UiLoop.Invoke(() => AppHost.CurrentActivity.FindViewById<View>(Resource.Id.buttonSSPNazwa).Enabled));

            Klik(Resource.Id.BtnPodglad);
            // The last dialog section of the preview must show POS1.
            Assert.Contains("\"POS1\"", host.Screen().Substring(host.Screen().LastIndexOf("== dialog")));
            host.Execute("back");
            Klik(Resource.Id.BtnZatwierdz);

            NastepnyStart();
            // Slot 4 of the stored schema holds the field at size 18, bold.
            var slot = ObslugaLiteDB.Singleton.Lista_SchematLinijekRachunku()[4];
            Assert.Equal((EnumPozycjeLinijekRachunku.SSPNazwa, 18, true), (slot.DefinicjaLinijki, slot.WielkoscCzcionki, slot.CzyPogrubienie));
        }

        [Fact]
        public void CzcionkaRachunkuISkladniki_WybraneIZapisane_WracajaNaStarcie()
        {
            Konfiguracja(Resource.Id.button_KonfiguracjaRachunku);
            // Saving before any change only toasts.
            Klik(Resource.Id.ZapsizCzcionke);
            Assert.Equal("Nie wprowadzono żadnych zmian", OstatniToast());
            Klik(Resource.Id.TVWybierzCzcionke);
            // The font picked here comes back after restart as the font asserted below, with size
            // 20.
            Klik(Resource.Id.textViewSortujPoNumerzeRachunku);
            Wpisz(Resource.Id.ETWielkoscCzcionki, "20");
            Klik(Resource.Id.ZapsizCzcionke);
            Assert.Equal("Pomyślnie nadpisano czcionkę", OstatniToast());

            Klik(Resource.Id.textView_KonfiguracjaSkladnikow);
            // Bold is toggled on, italic is left alone and size 16 is typed; leaving with back
            // keeps them for the restart.
            Klik(Resource.Id.button_Pogrubienie);
            Wpisz(Resource.Id.editText1, "16");
            host.Execute("back");

            NastepnyStart();
            Assert.Equal((EnumCzcionki.Open_Sans, 20), (Biezace.BiezacaCzcionka, Biezace.WielkoscCzcionki));
            Assert.Equal((true, false, 16), (Biezace.CzyPogrubioneSkladniki, Biezace.CzyKursywaSkladnikow, Biezace.WielkoscCzcionkiSkladnikow));
        }

        [Fact]
        public void WyslijLogi_SerwerPocztyNieOdpowiada_OknoBleduILogiZostaja()
        {
            // The KDS_SMTP value set for the whole module is kept and put back in finally, so
            // later tests see the same address.
            string smtp = Environment.GetEnvironmentVariable("KDS_SMTP");
            // A local port nobody listens on makes sending the logs fail.
            Environment.SetEnvironmentVariable("KDS_SMTP", "127.0.0.1:" + ZamknietyPort());
            try
            {
                Konfiguracja(Resource.Id.BtnWyslijLogi);
                // Clicks the last view whose text is Tak, the confirm button of the newest dialog;
                // FindLastIndex is zero-based, hence + 1.
                Assert.Equal("", host.Execute("click " + (host.Numbered().FindLastIndex(w => w is TextView t && t.Text == "Tak") + 1)));
                // The newest dialog shows an error text, and the stored logs are still there.
                Assert.Contains("TextView \"ERROR: ", host.Screen().Substring(host.Screen().LastIndexOf("== dialog")));
                Assert.NotEmpty(ObslugaLiteDB.Singleton.Lista_LOG());
            }
            finally
            {
                Environment.SetEnvironmentVariable("KDS_SMTP", smtp);
            }
        }

        // Program gospodarza w osobnym procesie, bo WYJDŹ i USTAW DOMYŚLNE kończą proces aplikacji.
        sealed class Gospodarz
        {
            readonly Process proces;

            /// <summary>
            /// Runs the host assembly with dotnet in a child process, with the data folder passed
            /// in KDS_DATA. It reads the start-up output up to the first help line so later reads
            /// start clean.
            /// </summary>
            public Gospodarz(string dane)
            {
                var start = new ProcessStartInfo("dotnet", typeof(HostLoop).Assembly.Location) { RedirectStandardInput = true, RedirectStandardOutput = true, StandardOutputEncoding = Encoding.UTF8 };
                start.Environment["KDS_DATA"] = dane;
                proces = Process.Start(start);
                Czytaj();
            }

            string Czytaj()
            {
                var sb = new StringBuilder();
                string linia;
                // Collects lines up to, but not including, the first one starting with commands:;
                // it also stops at end of output if the process exits.
                while ((linia = proces.StandardOutput.ReadLine()) != null && !linia.StartsWith("commands:"))
                    sb.AppendLine(linia);
                return sb.ToString();
            }

            // ekran, a po nim pomoc jako znak końca odpowiedzi
            public string Ekran()
            {
                proces.StandardInput.WriteLine("screen");
                proces.StandardInput.WriteLine("?");
                return Czytaj();
            }

            /// <summary>
            /// Finds the view number on the screen by matching "[n] Type #id" with id as a whole
            /// word and takes the last match, the top window. Last throws when the id is absent.
            /// </summary>
            public void Polecenie(string polecenie, string id, string tekst = "") =>
                proces.StandardInput.WriteLine($"{polecenie} {Regex.Matches(Ekran(), @"\[(\d+)\] \w+ #" + id + @"\b").Last().Groups[1].Value} {tekst}");

            public void Koniec()
            {
                // Waits up to 30 seconds for the app to end on its own and requires exit code 0.
                Assert.True(proces.WaitForExit(30000));
                Assert.Equal(0, proces.ExitCode);
            }
        }

        [Fact]
        public void WyjdzZamykaAplikacje_NastepnyStartMaJezykIWpisanaWartosc_UstawDomyslneWracaDoDomyslnych()
        {
            // One data folder shared by the three processes carries the settings from each run to
            // the next.
            string dane = Path.Combine(Path.GetTempPath(), "kds-konfig-" + Guid.NewGuid().ToString("N"));
            var aplikacja = new Gospodarz(dane);
            aplikacja.Polecenie("click", "constraint_btn_menu");
            aplikacja.Polecenie("click", "button_KonfiguracjaSystemu");
            aplikacja.Polecenie("click", "textView_KonfiguracjaJezyk");
            // Language list position 1 turns the heading into Configuration after the next start.
            aplikacja.Polecenie("choose", "spinnerOdpowiedzi", "1");
            aplikacja.Polecenie("click", "buttonWybierz");
            // Bottom menu size 3 is typed, then WYJDŹ confirmed with Tak ends the process.
            aplikacja.Polecenie("type", "textView_WielkoscMenuDolnegoEdit", "3");
            aplikacja.Polecenie("click", "BtnWyjdz");
            aplikacja.Polecenie("click", "buttonTak");
            aplikacja.Koniec();

            aplikacja = new Gospodarz(dane);
            aplikacja.Polecenie("click", "constraint_btn_menu");
            aplikacja.Polecenie("click", "button_KonfiguracjaSystemu");
            string ekran = aplikacja.Ekran();
            Assert.Contains("#textView_WielkoscMenuDolnegoEdit \"3\"", ekran);
            Assert.Contains("#textViewKonfiguracja \"Configuration\"", ekran);
            // Restoring defaults brings back size 5 and the heading Konfiguracja after the next
            // start.
            aplikacja.Polecenie("click", "BtnUstawDomyslne");
            aplikacja.Polecenie("click", "buttonTak");
            aplikacja.Koniec();

            aplikacja = new Gospodarz(dane);
            aplikacja.Polecenie("click", "constraint_btn_menu");
            aplikacja.Polecenie("click", "button_KonfiguracjaSystemu");
            ekran = aplikacja.Ekran();
            Assert.Contains("#textView_WielkoscMenuDolnegoEdit \"5\"", ekran);
            Assert.Contains("#textViewKonfiguracja \"Konfiguracja\"", ekran);
            // A final exit, so the child process ends before the test returns.
            aplikacja.Polecenie("click", "BtnWyjdz");
            aplikacja.Polecenie("click", "buttonTak");
            aplikacja.Koniec();
        }
    }
}
