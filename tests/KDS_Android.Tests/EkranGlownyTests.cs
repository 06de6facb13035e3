/*
 * Drives the main kitchen screen through the shared Stanowisko fixture. Each test calls s.Start
 * and acts through s.Klik or host commands on numbered views. It then checks the screen text dump,
 * the static state in Biezace, database rows read back with s.Sql, toasts, dialogs and the
 * fixture's printer listener. One fixture instance serves the whole class, and the app keeps its
 * state in statics, so a test can see what an earlier one left behind. Some tests therefore reset
 * that state themselves. Widget reads and clicks run inside UiLoop.Invoke.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using KDS_Android.Pomocnicze;
using Xunit;

namespace KDS_Android.Tests
{
    // Prace ekranu głównego tak, jak wykonuje je kucharz: start w gospodarzu na stanowisku z bazy, klik w widoki ekranu,
    // odczyt ekranu i pliku danych zastępczego serwera.
    public class EkranGlownyTests : IClassFixture<Stanowisko>
    {
        /// <summary>
        /// Single fixture instance handed to every test of this class by xUnit through
        /// IClassFixture, so database rows and the running host are shared between tests.
        /// </summary>
        readonly Stanowisko s;

        public EkranGlownyTests(Stanowisko stanowisko)
        {
            s = stanowisko;
        }

        /// <summary>
        /// Full text dump of the host screen; assertions look for lines shaped like #ViewId "text"
        /// within it.
        /// </summary>
        string Ekran() => s.Host.Screen();

        /// <summary>
        /// Reads the status id of one sales line; the id is joined into the query text, and
        /// Convert.ToInt32 turns the scalar s.Sql returns into an int for comparison with 4, 5 or
        /// 9.
        /// </summary>
        int Status(long dsl) => Convert.ToInt32(s.Sql("SELECT DSL_DLSID FROM DSL_DokumentySprzedazyLinijki WHERE DSL_ID = " + dsl));

        /// <summary>
        /// Sorted ascending so the expected lists do not depend on the order in which the lines
        /// were clicked.
        /// </summary>
        static List<long> Zaznaczone() => Biezace.ListaZaznaczonychIDLinijek.OrderBy(x => x).ToList();

        /// <summary>
        /// Looks in every open dialog and keeps the last one holding the id, which is the newest
        /// window. It falls back to the current activity and returns null when neither has the
        /// view. This is how tests read popup menus, recipe and scale windows.
        /// </summary>
        static T Widok<T>(int id) where T : View => UiLoop.Invoke(() =>
            AppHost.Dialogs.Select(d => d.Window.Content.FindViewById<T>(id)).LastOrDefault(w => w != null) ?? AppHost.CurrentActivity.FindViewById<T>(id));

        /// <summary>
        /// Adds up every dx and dy it receives, so a test can compare the net scroll distance after
        /// several button clicks.
        /// </summary>
        class Przewijanie : RecyclerView.OnScrollListener
        {
            public int X, Y;
            public override void OnScrolled(RecyclerView recyclerView, int dx, int dy) { X += dx; Y += dy; }
        }

        /// <summary>
        /// Licence refusal first, then bills once the session flag is set, with the synchronisation
        /// thread doing the work between checks.
        /// </summary>
        [Fact]
        public void Start_LicencjaOdmawia_PoOtwarciuSesjiPlanszaZRachunkami()
        {
            // Started without an open session, so the licence result is observed before any bill
            // is loaded.
            s.Start(sesja: false);
            // Toast count taken before the wait, so ToastyOd only searches toasts raised after
            // this point.
            int toasty = AppHost.Toasts.Count;
            // Station id zeroed so it has to be resolved again; after the wait the test expects
            // station 12, operator 3 and stand 1.
            Biezace.STA_ID = 0;
            Watek.Singleton.ResetSemafora();
            // Three conditions must hold together: the licence refusal is the latest toast, the
            // connection toast is among the new ones, and no line card (#ConstraintStylu) is on
            // screen. The last argument, 60, is the timeout passed to Czekaj.
            Stanowisko.Czekaj(() => Stanowisko.OstatniToast() == "Przekroczono ilość dostępnych KDS w licencji"
                && Stanowisko.ToastyOd(toasty).Contains("Nawiązano połączenie z bazą") && !Ekran().Contains("#ConstraintStylu"), 60);
            Assert.Equal((12, 3, 1), (Biezace.STA_ID, Biezace.OPR_ID, Biezace.SSP_ID));

            // Only after the session flag is set and the semaphore reset does bill 25 appear in
            // ZC_TextView1.
            Biezace.CzyAktywnaSesja = true;
            Watek.Singleton.ResetSemafora();
            Stanowisko.Czekaj(() => Ekran().Contains("#ZC_TextView1 \"25\""));
        }

        [Fact]
        public void Rachunki_LinijkiZBazy_NowaLinijkaPoOdswiezeniu_StaryRachunekDrugimKolorem()
        {
            s.Start();
            string ekran = Ekran();
            // On start bill 23 is in ZC_TextView1 and its Bigos line shows the status text W
            // produkcji.
            Assert.Contains("#ZC_TextView1 \"23\"", ekran);
            Assert.Contains("#TextView1 \"Bigos\"", ekran);
            Assert.Contains("#TextView_TypLinijki \"W produkcji\"", ekran);

            s.Sql("INSERT INTO DSL_DokumentySprzedazyLinijki (DSL_ID, DSL_DSRID, DSL_ARTID, DSL_Ilosc, DSL_CenaSprzedazyBrutto) VALUES (9012, 501, 104, 2, 20)");
            // The wait ends when a ZC_TextView4 shows 49, the value expected once the new line is
            // counted.
            Stanowisko.Czekaj(() => Ekran().Contains("#ZC_TextView4 \"49\""));
            // View holders are read on the UI loop: bill 501 must have the second colour and bill
            // 500 the default one, with the colour taken from the ColorDrawable background.
            UiLoop.Invoke(() =>
            {
                Assert.Equal(Pomocnicza.DrugiKolorRachunkuC, ((ColorDrawable)Biezace.PodajViewHolderRachunku(501, out _).p_ConstraintZawartoscRachunku.Background).Color);
                Assert.Equal(Pomocnicza.DomyslnyKolorRachunkuC, ((ColorDrawable)Biezace.PodajViewHolderRachunku(500, out _).p_ConstraintZawartoscRachunku.Background).Color);
            });
            // w motywie wysokiego kontrastu rachunek między drugim a trzecim progiem (10 i 60 minut) ma także drugi kolor
            Assert.Equal(Pomocnicza.DrugiKolorRachunkuC, new PomocniczeKlasy.KoloryRachunkow().UstawKolorRachunkuHighKontrast(Biezace.Rachunki.Single(r => r.DSR_ID == 501)));
        }

        [Fact]
        public void Zaznaczanie_LiniaNaglowekSumaStatusIKolejnosc()
        {
            s.Start();
            s.Klik(Resource.Id.ConstraintStylu, "Zupa");
            Assert.Equal(new List<long> { 9002 }, Zaznaczone());
            // Clicking the content area of bill 25 adds all of its lines, 9021 to 9023, to the
            // selection.
            s.Klik(Resource.Id.constraintZawartoscRachunku, "25");
            Assert.Equal(new List<long> { 9002, 9021, 9022, 9023 }, Zaznaczone());
            // A second click on the same bill removes its lines again, and the Bigos row of the
            // sum panel then adds only 9021.
            s.Klik(Resource.Id.constraintZawartoscRachunku, "25");
            s.Klik(Resource.Id.ConstraintPodgladSumy, "Bigos");
            Assert.Equal(new List<long> { 9002, 9021 }, Zaznaczone());
            // After clicking a status text and the order number 2, the selection must be exactly
            // 9002 and 9023.
            s.Klik(Resource.Id.TextView_TypLinijki, "W produkcji");
            s.Klik(Resource.Id.TextViewKolejnosc, "2");
            Assert.Equal(new List<long> { 9002, 9023 }, Zaznaczone());
            // odznaczona kliknięciem ma kolor linijki niezaznaczonej (biały, jak po związaniu karty)
            s.Klik(Resource.Id.ConstraintStylu, "Zupa");
            Assert.Equal(new List<long> { 9023 }, Zaznaczone());
            // BackgroundTintList may be null; then ?. yields a null int? and the comparison with
            // White fails instead of throwing.
            Assert.Equal(Android.Graphics.Color.White.ToArgb(), UiLoop.Invoke(() => Biezace.PodajViewHolderLinijkiRachunku(9002, out _).ConstraintStylu.BackgroundTintList?.DefaultColor));
        }

        [Fact]
        public void Zatwierdz_StatusZMenu_ZapisanyWydrukowanyIWiadomoscDoKelnera()
        {
            s.Start();
            // Accepts and drops every print connection already queued on the printer listener, so
            // Pending below can only see the ticket from this approval.
            while (s.Drukarka.Pending())
                s.Drukarka.AcceptTcpClient().Dispose();
            s.Klik(Resource.Id.ConstraintPodgladSumy, "Bigos");
            // The approve button opens a menu; the assertion fixes the labels per id, so AKWydruk
            // shows W produkcji and AKWProdukcji shows Wydane.
            s.Klik(Resource.Id.constraint_btn_zatwierdz);
            Assert.Equal(new[] { "W produkcji", "Wydane" }, new[] { Resource.Id.MenuZycieRachunku_AKWydruk, Resource.Id.MenuZycieRachunku_AKWProdukcji }
                .Select(id => Widok<TextView>(id).Text));
            s.Klik(Resource.Id.MenuZycieRachunku_AKWProdukcji);

            Assert.Equal(9, Status(9021));
            Assert.True(s.Drukarka.Pending());
            // ReadToEnd returns only when the app closes its side of the connection, so the whole
            // ticket is read before the Bigos check.
            using (var bilet = new StreamReader(s.Drukarka.AcceptTcpClient().GetStream()))
                Assert.Contains("Bigos", bilet.ReadToEnd());
            Assert.Equal("Artykuł: Bigos\nJest gotowy", s.Sql("SELECT WIA_Tresc FROM WIA_Wiadomosci WHERE WIA_OPRID = 3"));
            string ekran = Ekran();
            // The issued line disappears from every view, and the sum panel's ZC_TextView4 becomes
            // 64.5.
            Assert.DoesNotContain("\"Bigos\"", ekran);
            Assert.Contains("#ZC_TextView4 \"64.5\"", ekran);
        }

        [Fact]
        public void Cofnij_BezOperacjiKomunikat_PoZmianieStatusuPrzywracaStary()
        {
            s.Start();
            // With no operation done yet, undo only raises a toast.
            s.Klik(Resource.Id.constraint_btn_cofnij);
            Assert.Equal("Brak operacji do cofnięcia", Stanowisko.OstatniToast());

            s.Klik(Resource.Id.ConstraintStylu, "Zupa");
            s.Klik(Resource.Id.constraint_btn_zatwierdz);
            s.Klik(Resource.Id.MenuZycieRachunku_AKWydruk);
            Assert.Equal(5, Status(9002));
            s.Klik(Resource.Id.constraint_btn_cofnij);
            Stanowisko.Czekaj(() => Status(9002) == 4);
        }

        [Fact]
        public void Receptura_ZaznaczonejLinijki_BrakKilkaIBezRecepturyKomunikaty()
        {
            s.Start();
            // Without a selection the recipe button only toasts.
            s.Klik(Resource.Id.constraint_btn_receptura);
            Assert.Equal("Żaden element nie jest zaznaczony", Stanowisko.OstatniToast());

            s.Klik(Resource.Id.ConstraintStylu, "Pierogi");
            s.Klik(Resource.Id.constraint_btn_receptura);
            // The title joins the article name and the portion count with three tab characters,
            // the count shown with three decimals.
            Assert.Equal("Pierogi\t\t\tPorcje : 1.000", Widok<TextView>(Resource.Id.TytulReceptury).Text);
            string ekran = Ekran();
            Assert.Contains("#TextViewNazwaSkladnika \"Mąka\"", ekran);
            Assert.Contains("#TextViewIlosc \"0.25\"", ekran);
            // back closes the recipe dialog before the next case.
            s.Host.Execute("back");

            s.Klik(Resource.Id.ConstraintStylu, "Zupa");
            s.Klik(Resource.Id.constraint_btn_receptura);
            Assert.Equal("Receptura nie istnieje", Stanowisko.OstatniToast());
            Assert.Empty(AppHost.Dialogs);

            // The expected toasts show the selection is empty again after each recipe attempt, so
            // Zupa and Bigos here end up selected together.
            s.Klik(Resource.Id.ConstraintStylu, "Zupa");
            s.Klik(Resource.Id.ConstraintStylu, "Bigos");
            s.Klik(Resource.Id.constraint_btn_receptura);
            Assert.Equal("Tylko jeden obiekt może być zaznaczony", Stanowisko.OstatniToast());
        }

        [Fact]
        public void Waga_NieWazonyBezWagiIZamkniety_Komunikaty()
        {
            s.Start();
            // Zupa is not a weighed article, so only a toast appears.
            s.Klik(Resource.Id.ConstraintStylu, "Zupa");
            s.Klik(Resource.Id.constraint_btn_waga);
            Assert.Equal("Ten artykuł nie jest ważony", Stanowisko.OstatniToast());
            // Pierogi is weighed, but no scale type is configured yet.
            s.Klik(Resource.Id.ConstraintStylu, "Pierogi");
            s.Klik(Resource.Id.constraint_btn_waga);
            Assert.Equal("Brak wybranej wagi w konfiguracji", Stanowisko.OstatniToast());
            // RADWAG niedostępny: sam komunikat, bez okienka wagi i zaznaczenia
            Biezace.RodzajWagi = EnumRodzajWagi.RADWAG;
            s.Klik(Resource.Id.ConstraintStylu, "Pierogi");
            s.Klik(Resource.Id.constraint_btn_waga);
            // An empty UiLoop.Invoke gives the loop one turn after the click before toasts,
            // dialogs and the selection are read, the same step the menu test uses.
            UiLoop.Invoke(() => { });
            Assert.Equal("Niedostępne na ten moment", Stanowisko.OstatniToast());
            Assert.Empty(AppHost.Dialogs);
            // This scale type also clears the selection.
            Assert.Empty(Biezace.ListaZaznaczonychIDLinijek);

            // Closes bill 500 directly in the database; its card shows the change by making
            // topLine visible, which the wait checks.
            s.Sql("UPDATE DSR_DokumentySprzedazyRachunki SET DSR_DataZamkniecia = datetime('now', 'localtime') WHERE DSR_ID = 500");
            // PodajViewHolderRachunku can return null while the card is not bound;
            // null?.topLine.Visibility compared with Visible is then false, so the wait keeps
            // going instead of throwing.
            Stanowisko.Czekaj(() => UiLoop.Invoke(() => Biezace.PodajViewHolderRachunku(500, out _)?.topLine.Visibility == ViewStates.Visible));
            s.Klik(Resource.Id.ConstraintStylu, "Pierogi");
            s.Klik(Resource.Id.constraint_btn_waga);
            Assert.Equal("Rachunek zamknięty", Stanowisko.OstatniToast());
            // A refused weighing on a closed bill must not leave the refresh blocked.
            Assert.False(Biezace.CzyBlokadaOdswiezania);
            Assert.Empty(AppHost.Dialogs);
        }

        // Waga CAS wybrana w konfiguracji, waga na pseudoterminalu odpowiada ACK na ENQ i wagą 0,5 kg na DC1
        [Fact]
        public void Waga_CASZKonfiguracji_OkienkoZWagaZWagi_ZapisDoLinijki()
        {
            // UrzadzeniaTests.ZWaga runs the body with a scale that answers through this function;
            // it looks only at the first byte of each request and returns null for any other byte.
            UrzadzeniaTests.ZWaga(p => p[0] == 0x05 ? new byte[] { 0x06 }
                : p[0] == 0x11 ? System.Text.Encoding.ASCII.GetBytes("\x01\x02S 00.500kg\x30\x03\x04") : null, () =>
            {
                // The scale type is stored before Start so that the start reads it. The finally
                // block stores an empty value and sets NieWybrana, so later tests run with no
                // scale.
                ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.RodzajWagi, "CAS"));
                try
                {
                    s.Start();
                    // rachunek 500 otwarty także na planszy (test zamkniętego rachunku mógł go zostawić zamkniętym)
                    Stanowisko.Czekaj(() => UiLoop.Invoke(() => Biezace.PodajViewHolderRachunku(500, out _)?.topLine.Visibility != ViewStates.Visible));
                    s.Klik(Resource.Id.ConstraintStylu, "Pierogi");
                    s.Klik(Resource.Id.constraint_btn_waga);
                    // The dialog count is read on the UI loop; exactly one dialog means the scale
                    // window opened.
                    Stanowisko.Czekaj(() => UiLoop.Invoke(() => AppHost.Dialogs.Count) == 1);
                    // The weight field shows the reading from the scale with three decimals.
                    Assert.Equal("0.500", Widok<EditText>(Resource.Id.editTextWaga).Text);
                    UiLoop.Invoke(() => Widok<View>(Resource.Id.buttonZapiszWage).PerformClick());

                    Assert.Equal(0.5, Convert.ToDouble(s.Sql("SELECT DSL_Ilosc FROM DSL_DokumentySprzedazyLinijki WHERE DSL_ID = 9001")));
                    Assert.Empty(AppHost.Dialogs);
                }
                finally
                {
                    ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.RodzajWagi, string.Empty));
                    Biezace.RodzajWagi = EnumRodzajWagi.NieWybrana;
                }
            });
        }

        [Fact]
        public void Wykonane_ZatwierdzonaLinijka_OdwolanieZatwierdzenia_DoWykonania()
        {
            s.Start();
            s.Klik(Resource.Id.ConstraintStylu, "Pierogi");
            s.Klik(Resource.Id.constraint_btn_zatwierdz);
            s.Klik(Resource.Id.MenuZycieRachunku_AKWProdukcji);
            Assert.Equal(9, Status(9001));

            // The WYKONANE button switches to finished lines: approve reads ODWOŁAJ ZATW., MENU is
            // disabled and a single line card is shown.
            s.Klik(Resource.Id.constraint_btn_gotowe);
            string ekran = Ekran();
            Assert.Contains("#constraint_btn_zatwierdz \"ODWOŁAJ ZATW.\"", ekran);
            Assert.Contains("#constraint_btn_menu \"MENU\" (disabled)", ekran);
            // Splitting on the marker and subtracting one counts its occurrences: one card gives
            // two parts, and 2 - 1 = 1.
            Assert.Equal(1, ekran.Split("#ConstraintStylu").Length - 1);
            Assert.Contains("#TextView_TypLinijki \"Wydane\"", ekran);

            s.Klik(Resource.Id.ConstraintPodgladSumy, "Pierogi");
            s.Klik(Resource.Id.constraint_btn_zatwierdz);
            Assert.Equal(4, Status(9001));

            // A second click restores the WYKONANE label; the total becomes 46 only after a
            // refresh, hence Czekaj.
            s.Klik(Resource.Id.constraint_btn_gotowe);
            Assert.Contains("#constraint_btn_gotowe \"WYKONANE\"", Ekran());
            Stanowisko.Czekaj(() => Ekran().Contains("#ZC_TextView4 \"46\""));
        }

        [Fact]
        public void LewoPrawo_PrzewijajaRachunkiOSzerokoscKarty()
        {
            s.Start();
            var przewijanie = new Przewijanie();
            // The listener is attached on the UI loop before any click, so it records every scroll
            // the buttons cause.
            UiLoop.Invoke(() => Biezace.EkranGlowny.p_RecyclerRachunek.AddOnScrollListener(przewijanie));
            s.Klik(Resource.Id.constraint_btn_prawo);
            // Each PRAWO or LEWO click scrolls 150 times WielkoscRachunku. One right then two left
            // nets minus one step: with a size of 5 that is 750, then -750.
            Assert.Equal(150 * Biezace.WielkoscRachunku, przewijanie.X);
            s.Klik(Resource.Id.constraint_btn_lewo);
            s.Klik(Resource.Id.constraint_btn_lewo);
            Assert.Equal(-150 * Biezace.WielkoscRachunku, przewijanie.X);
        }

        [Fact]
        public void Suma_IlosciWgKolejnosci_PrzewijanieIZwijanie()
        {
            s.Start();
            string ekran = Ekran();
            // Cuts the dump from the sum recycler up to the bills recycler, so only sum panel
            // lines are compared.
            string suma = ekran.Substring(ekran.IndexOf("#RecyclerSuma"), ekran.IndexOf("#RecyclerRachunek") - ekran.IndexOf("#RecyclerSuma"));
            // Keeps article rows and ZC_TextView lines; Split('"')[1] takes the text between the
            // first pair of quotes on each line.
            Assert.Equal(new[] { "1", "Bigos", "1", "Pierogi", "5", "Zupa", "2", "2", "Zupa", "1" },
                suma.Split('\n').Where(l => l.Contains("#FrameLayoutLinijka") || l.Contains("#ZC_TextView")).Select(l => l.Split('"')[1]));
            var przewijanie = new Przewijanie();
            UiLoop.Invoke(() => Widok<RecyclerView>(Resource.Id.RecyclerSuma).AddOnScrollListener(przewijanie));
            // If every step is the same size, two down and one up leave one net step of 150.
            s.Klik(Resource.Id.BtnDol);
            s.Klik(Resource.Id.BtnDol);
            s.Klik(Resource.Id.BtnGora);
            Assert.Equal(150, przewijanie.Y);

            // Collapsing removes the sum recycler from the screen and sets CzySchowanasuma; the
            // second click undoes both.
            s.Klik(Resource.Id.BtnZwinRozwin);
            Assert.DoesNotContain("#RecyclerSuma", Ekran());
            Assert.True(Biezace.CzySchowanasuma);
            s.Klik(Resource.Id.BtnZwinRozwin);
            Assert.Contains("#RecyclerSuma", Ekran());
            Assert.False(Biezace.CzySchowanasuma);
        }

        [Fact]
        public void Przypinanie_IPrzeciaganieRachunkuWGospodarzu()
        {
            s.Start();
            // Dragging an unpinned bill by offset 0 is refused: the host answers nothing moved and
            // the app toasts.
            Assert.Equal("nothing moved", s.Host.Execute($"drag {s.Nr(Resource.Id.constraintZawartoscRachunku, "25")} 0"));
            Assert.Equal("Nie można wykonać operacji na nie przypiętym rachunku", Stanowisko.OstatniToast());

            // After the first pin bill 502 leads the list; after the second, 501 and 502 lead the
            // header list in either order.
            s.Klik(Resource.Id.ImageViewPinezka);
            Stanowisko.Czekaj(() => UiLoop.Invoke(() => Biezace.EkranGlowny.ObiektAdapterRachunki.ListaObiektow[0].DSR_ID) == 502);
            s.Klik(Resource.Id.ImageViewPinezka);
            Stanowisko.Czekaj(() => Biezace.ListaNaglowkowRachunkow().Take(2).Select(r => r.DSR_ID).OrderBy(x => x).SequenceEqual(new long[] { 501, 502 }));
            // Whichever pinned bill is first is read back, and its own number (25 when it is 502,
            // otherwise 24) is dragged to position 1.
            long pierwszy = UiLoop.Invoke(() => Biezace.EkranGlowny.ObiektAdapterRachunki.ListaObiektow[0].DSR_ID);
            Assert.Equal("", s.Host.Execute($"drag {s.Nr(Resource.Id.constraintZawartoscRachunku, pierwszy == 502 ? "25" : "24")} 1"));

            // After the next synchronisation pass the dragged bill must sit at index 1.
            Watek.Singleton.ResetSemafora();
            Stanowisko.Czekaj(() => UiLoop.Invoke(() => Biezace.EkranGlowny.ObiektAdapterRachunki.ListaObiektow[1].DSR_ID) == pierwszy);
        }

        [Fact]
        public void LicznikiRachunkowIZegar()
        {
            s.Start();
            // The counter text has fixed runs of spaces between categories, so the expected string
            // must match them exactly.
            Assert.Contains("#InfoORachunkach \"Na stolik: 1,                  Na wynos: 1,                  Dostawa: 0,                  Inne: 1\"", Ekran());
            string zegar = Widok<TextView>(Resource.Id.timeNumber).Text;
            // The clock may be read just after a minute boundary, so both the current and the
            // previous minute are accepted.
            Assert.Contains(zegar, new[] { DateTime.Now.ToString("HH:mm"), DateTime.Now.AddMinutes(-1).ToString("HH:mm") });
        }

        [Fact]
        public void Garmazerka_SortWyszukajIZmianaIlosci()
        {
            s.Start();
            s.Klik(Resource.Id.BtnGarmazerka);
            // Joins name and quantity texts of the list rows in screen order, so one string shows
            // both the order and the values.
            string Lista() => string.Join(",", Ekran().Split('\n').Where(l => l.Contains("#TV_NazwaItem") || l.Contains("#TV_IloscItem")).Select(l => l.Split('"')[1]));
            Assert.Equal("Bigos,8,Pierogi,5,Zupa,3", Lista());
            // After two clicks on the quantity header the expected order is ascending by quantity:
            // 3, 5, 8.
            s.Klik(Resource.Id.TVSortilość);
            s.Klik(Resource.Id.TVSortilość);
            Assert.Equal("Zupa,3,Pierogi,5,Bigos,8", Lista());
            // wiersz związany na nowo po sortowaniu ma jedną obsługę kliknięcia
            Assert.Single(((Delegate)typeof(View).GetField("Click", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Widok<View>(Resource.Id.GarmazerkaLinearDoItemowRecyclera))).GetInvocationList());
            // type fills the search field, and after the search icon Pierogi must be the first
            // row.
            s.Host.Execute($"type {s.Nr(Resource.Id.ETSzukaj)} Pie");
            s.Klik(Resource.Id.IMGSzukaj);
            Assert.StartsWith("Pierogi,5", Lista());

            // IMGSortuj saves the edited quantity; with no row chosen it fails with a toast.
            s.Klik(Resource.Id.IMGSortuj);
            Assert.Equal("Nie udało się wprowadzić zmian", Stanowisko.OstatniToast());
            // Choosing Bigos fills the edit panel; saving 7 updates SXA_Ilosc for article 104 and
            // the list row.
            s.Klik(Resource.Id.GarmazerkaLinearDoItemowRecyclera, "Bigos");
            Assert.Equal("Bigos", Widok<TextView>(Resource.Id.TVNazwaWybrany).Text);
            s.Host.Execute($"type {s.Nr(Resource.Id.ETIloscWybrany)} 7");
            s.Klik(Resource.Id.IMGSortuj);
            Assert.Equal("Pomyślnie zmieniono ilość", Stanowisko.OstatniToast());
            Assert.Equal(7.0, Convert.ToDouble(s.Sql("SELECT SXA_Ilosc FROM SXA_StanyArtykulow WHERE SXA_ARTID = 104")));
            Assert.Contains("Bigos,7", Lista());
        }

        [Fact]
        public void Menu_PinZLiterKomunikat_HasloTymczasoweOtwieraKonfiguracje()
        {
            s.Start();
            // The main fragment is kept before leaving it, so its timer can be inspected
            // afterwards.
            var ekranGlowny = Biezace.EkranGlowny;
            s.Klik(Resource.Id.constraint_btn_menu);
            // Letters in the PIN field give the wrong-PIN toast.
            s.Host.Execute($"type {s.Nr(Resource.Id.editTextPin)} abc");
            s.Klik(Resource.Id.buttonZatwierdzPin);
            Assert.Equal(NazwyZTlumaczeniem.KomunikatPrzyZlymPinie, Stanowisko.OstatniToast());

            // The temporary menu password opens the configuration activity in place of the main
            // screen.
            s.Host.Execute($"type {s.Nr(Resource.Id.editTextPin)} {Biezace.TymczasoweHasloDoMenu}");
            s.Klik(Resource.Id.buttonZatwierdzPin);
            Assert.StartsWith("== ConfigAcivity", Ekran());

            // zamknięty ekran główny nie zostaje w zdarzeniach wątku synchronizacji, jego zegar stoi
            UiLoop.Invoke(() => { });
            // Watek's private event fields are read by reflection; a null field (no subscribers)
            // counts as an empty invocation list.
            foreach (string zdarzenie in new[] { "NazwiazanoPolaczenieZBaza", "BrakWolnejSesji" })
            {
                var obsluga = (Delegate)typeof(Watek).GetField(zdarzenie, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Watek.Singleton);
                Assert.DoesNotContain(obsluga?.GetInvocationList() ?? new Delegate[0], d => d.Target is MainActivity || d.Target is Fragmenty.FragmentEkranGlowny);
            }
            // The private Zegar timer of the kept fragment must be disabled.
            Assert.False(((System.Timers.Timer)typeof(Fragmenty.FragmentEkranGlowny).GetField("Zegar", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ekranGlowny)).Enabled);
        }
    }
}
