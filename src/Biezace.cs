/*
 * Holds the app's shared static state and the routines that read it: connection and station
 * settings, display and printer options, the active and completed bill lists with their locks, and
 * the set of selected line IDs. OdczytKonfiguracji loads the settings from local storage and
 * checks them against the SQL database. It then resolves the numeric IDs, checks the back-office
 * version and reports each outcome through Watek.Singleton. ListaNaglowkowRachunkow and
 * ListaLinijekRachunku produce the orderings whose indexes the view-holder lookups pass to the
 * RecyclerViews as layout positions. The layout lists and the scale type are loaded lazily from
 * ObslugaLiteDB and cached until cleared, and the two methods that hold both the selection lock
 * and LockRachunkow take the selection lock first.
 */
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Firebase;
using KDS_Android.Fragmenty;
using KDS_Android.ViewHolders;
using Newtonsoft.Json;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace KDS_Android
{
    public static class Biezace
    {
        public static string IDUrzadzenia { get; set; } = string.Empty;
        /// <summary>
        /// Finds the bill holding the line and takes that bill's index in the mode's bill ordering.
        /// It asks the bill RecyclerView for the row at that index, then repeats the step with the
        /// line's index from ListaLinijekRachunku inside that bill's own RecyclerView. It returns
        /// null when the main screen is absent, the line is unknown or either row is not laid out.
        /// LI is set once the bill row exists, even if the line row is missing, and any exception
        /// resets both outputs to null.
        /// </summary>
        public static ViewHolderLinijkiRachunku? PodajViewHolderLinijkiRachunku(long DSLID, out Linijka LI)
        {
            LI = null;
            if (EkranGlowny == null)
                return null;
            try
            {
                // The same CzyWykonane flag picks both the list searched here and the ordering
                // used for the index below.
                Rachunek? Rach = (CzyWykonane ? RachunkiWykonane : Rachunki).FirstOrDefault(x => x.Linijki.Any(y => y.DSL_ID == DSLID));
                if (Rach == null)
                    return null;
                if (Rach.Linijki == null)
                    return null;

                // Completed bills are indexed in the date-sorted copy from ListaNaglowkowRachunkow
                // and active bills in Rachunki directly. IndexOf still finds the bill in the copy
                // because the copy holds the same Rachunek references.
                int IndeksR = (CzyWykonane ? ListaNaglowkowRachunkow() : Rachunki).IndexOf(Rach);
                if (IndeksR < 0)
                    return null;
                // FindViewHolderForLayoutPosition returns null for rows that are not currently
                // laid out, so bills scrolled off screen end here with null.
                ViewHolderRachunekGlowny? Rac = EkranGlowny.p_RecyclerRachunek.FindViewHolderForLayoutPosition(IndeksR) as ViewHolderRachunekGlowny;

                if (Rac == null)
                    return null;
                LI = Rach.Linijki.FirstOrDefault(x => x.DSL_ID == DSLID);
                if (LI == null)
                    return null;
                // The index is reused for the line's position within the order given by
                // ListaLinijekRachunku, which depends on the configured line types.
                IndeksR = ListaLinijekRachunku(Rach).IndexOf(LI);

                return Rac.p_RecyclerView.FindViewHolderForLayoutPosition(IndeksR) as ViewHolderLinijkiRachunku;
            }
            catch (Exception)
            {
                LI = null;
                return null;
            }
        }
        /// <summary>
        /// Works on active bills only and uses the index in Rachunki directly as the layout
        /// position. Temp is set whenever the bill exists, even when no holder comes back because
        /// the screen is missing or the row is not laid out.
        /// </summary>
        public static ViewHolderRachunekGlowny? PodajViewHolderRachunku(long DSRID, out Rachunek Temp)
        {
            Temp = Rachunki.FirstOrDefault(X => X.DSR_ID == DSRID);
            if (Temp == null)
                return null;
            int IndeksR = Rachunki.IndexOf(Temp);
            if (IndeksR < 0)
                return null;
            if (EkranGlowny == null)
                return null;
            return EkranGlowny.p_RecyclerRachunek.FindViewHolderForLayoutPosition(IndeksR) as ViewHolderRachunekGlowny;
        }

        public static MainActivity? GlownaAktywnosc { get; set; } = null;
        /// <summary>
        /// While this is null, both view-holder lookups return null without searching.
        /// </summary>
        public static FragmentEkranGlowny? EkranGlowny { get; set; } = null;

        private static bool m_CzyOknoKonfiguracji = false;

        /// <summary>
        /// Filled on the first read of ListaKonfiguracjiRachunku and dropped by
        /// WyczyscListyKonfiguracji, so the next read reloads it from ObslugaLiteDB.
        /// </summary>
        private static List<KonfiguracjaRachunku>? m_konfiguracjaRachunku = null;
        public static List<KonfiguracjaRachunku> ListaKonfiguracjiRachunku
        {
            get
            {
                if (m_konfiguracjaRachunku == null)
                    m_konfiguracjaRachunku = ObslugaLiteDB.Singleton.Lista_SchematRachunku();
                return m_konfiguracjaRachunku;
            }
        }

        private static List<KonfiguracjaLinijkiRachunku>? m_konfiguracjaLinijka = null;
        private static string LockLinijek = string.Empty;
        /// <summary>
        /// Uses the same lazy load as the bill layout list, done under a lock so that first reads
        /// running at the same time load it only once.
        /// </summary>
        public static List<KonfiguracjaLinijkiRachunku> ListaKonfiguracjaLinijkiRachunku
        {
            get
            {
                lock (LockLinijek)
                {
                    if (m_konfiguracjaLinijka == null)
                        m_konfiguracjaLinijka = ObslugaLiteDB.Singleton.Lista_SchematLinijekRachunku();
                }
                return m_konfiguracjaLinijka;

            }
        }
        /// <summary>
        /// Drops both cached layout lists here and in ObslugaLiteDB, and the next getter call
        /// reloads them.
        /// </summary>
        public static void WyczyscListyKonfiguracji()
        {
            m_konfiguracjaRachunku = null;
            m_konfiguracjaLinijka = null;
            ObslugaLiteDB.Singleton.WyczyscListyKonfiguracji();
        }

        /// <summary>
        /// OdczytKonfiguracji needs every one of these except NazwaPSZ to be non-empty before it
        /// tries to connect.
        /// </summary>
        public static string Serwer = string.Empty, BazaDanych = string.Empty, User = string.Empty, Haslo = string.Empty, Nr_Stanowska = string.Empty, OPR_Skrot = string.Empty, NazwaPSZ = string.Empty;
        public static List<StanowiskaSprzedazy> StanowiskaSprzedazy = new List<StanowiskaSprzedazy>();
        public static EnumMotywyAplikacji AktualnyMotyw = EnumMotywyAplikacji.CiemnyMotyw;
        public static EnumJezyk WybranyJezyk = EnumJezyk.PL;

        /// <summary>
        /// Database IDs resolved by OdczytKonfiguracji, where 0 means unresolved. Several of its
        /// failure paths reset them to 0.
        /// </summary>
        public static int STA_ID = 0, OPR_ID = 0, SSP_ID = 0, IloscKDS = 0;
        public static bool CzyBazaNowaProceduraZapisuZamowienia = false;
        public static bool CzyAktywnaSesja = false;
        /// <summary>
        /// Set by OdczytKonfiguracji from the version check: false below 2022.42, true from there
        /// on.
        /// </summary>
        public static bool CzyWersjaPozwalaNaGarmazerke = false;
        public static bool CzyWyswietlacGarmazerke = false, CzyPokazywacNaStolik = false, CzyPokazywacNaWynos = false, CzyPokazywacNaDostawe = false, CzyPokazywacInne = false, CzyPokazywacWszystko = false, CzyZaznaczacCalaKolejnosc = false;
        public static int PoJakimCzasieLinijkaJakoDobonowana = 1;

        public static List<Receptura> RecepturaLista = new List<Receptura>();


        public static int WielkoscCzcionki = 0;
        public static CzasySemafora SEM_SemaforyData = new CzasySemafora();

        /// <summary>
        /// This list object is also its own lock in every method here that reads it, so reassigning
        /// the field changes which object later callers lock.
        /// </summary>
        public static List<long> ListaZaznaczonychIDLinijek = new List<long>();
        /// <summary>
        /// Stamps the current time into OstatnieKlikniecieCzas. ResetujCzasOstatnieKlikniecie puts
        /// back DateTime.MinValue, the value the field starts with.
        /// </summary>
        public static void ZmienCzasOstatnieKlikniecie()
        {
            OstatnieKlikniecieCzas = DateTime.Now;
        }

        public static void ResetujCzasOstatnieKlikniecie()
        {
            OstatnieKlikniecieCzas = DateTime.MinValue;
        }

        /// <summary>
        /// Each query takes the list's own lock, so it never runs while another holder of that lock
        /// is changing the list.
        /// </summary>
        public static bool CzyListaZaznaczonychZawieraDSLID(long DSL_ID)
        {
            lock (ListaZaznaczonychIDLinijek)
                return ListaZaznaczonychIDLinijek.Contains(DSL_ID);
        }
        public static bool CzyListaZaznaczonychDSLJestPusta()
        {
            lock (ListaZaznaczonychIDLinijek)
                return ListaZaznaczonychIDLinijek.Count == 0;
        }
        public static bool CzyListaZaznaczonychDSLZawieraWiecejNizJedenElement()
        {
            lock (ListaZaznaczonychIDLinijek)
                return ListaZaznaczonychIDLinijek.Count > 1;
        }

        public static EnumCzcionki BiezacaCzcionka = EnumCzcionki.Arial;
        public static List<List<HistoriaWykonanaOperacja>> ListaWykonanychOperacji = new List<List<HistoriaWykonanaOperacja>>();

        /// <summary>
        /// Calls UstawZaznaczenie on the holder of each line of the given active bill that is
        /// currently laid out. If no bill has that DSR_ID, FirstOrDefault yields null, the
        /// dereference throws, and the catch only logs it. The selection list is locked before
        /// LockRachunkow.
        /// </summary>
        public static void ObsluzLinijkiKliknietegoRachunku(long DSR_ID)
        {
            lock (ListaZaznaczonychIDLinijek)
            {
                lock (LockRachunkow)
                {
                    try
                    {

                        foreach (long DSLID in Rachunki.FirstOrDefault(X => X.DSR_ID == DSR_ID).Linijki.Select(X => X.DSL_ID).ToList())
                        {
                            ViewHolderLinijkiRachunku? VHL = PodajViewHolderLinijkiRachunku(DSLID, out Linijka? LI);
                            if (VHL != null)
                            {
                                VHL.UstawZaznaczenie();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ObslugaLiteDB.Singleton.Zapisz_LOG(new LOG("Błąd obsługi liniejk klikniętego rachunku", DateTime.Now, EnumTypLog.Exception), ex, "ObsluzLinijkiKliknietegoRachunku");
                    }
                }


            }
        }
        /// <summary>
        /// Calls UstawZaznaczenie on the laid-out holder of every selected line ID, then resets the
        /// semaphore. An empty list returns early and also skips the semaphore reset.
        /// </summary>
        public static void WyzerujListeZaznaczonychDSL()
        {
            // A null field is replaced with a fresh list before it is used as the lock object.
            if (ListaZaznaczonychIDLinijek == null)
                ListaZaznaczonychIDLinijek = new List<long>();
            lock (ListaZaznaczonychIDLinijek)
            {
                if (ListaZaznaczonychIDLinijek.Count == 0)
                    return;
                // Iterates a copy, so the enumerator stays valid even if the list changes during
                // the UstawZaznaczenie calls.
                foreach (long DSL_ID in ListaZaznaczonychIDLinijek.Select(X => X).ToList())
                {
                    ViewHolderLinijkiRachunku? VHL = PodajViewHolderLinijkiRachunku(DSL_ID, out Linijka? LI);
                    if (VHL != null)
                        VHL.UstawZaznaczenie();
                }
            }
            // Runs after the selection lock has been released.
            Watek.Singleton.ResetSemafora();
        }


        #region"KONFIGURACJA ROBOTA"
        public static int TypRobota { get; set; } = 0;
        public static string ParametryRobota { get; set; } = string.Empty;
        #endregion
        #region "FIREBASE i RODZAJ SYSTEMU i OSTATNIA WERSJA SQL"
        public static FirebaseApp ObiektFirebase = null;
        public static List<string> WersjaSQL = new List<string>();
        public static string WersjaS4H = string.Empty;
        public static string RodzajSystemu { get; set; } = "S4H";
        #endregion
        #region "LISTY RACHUNKOW"
        public static List<Rachunek> Rachunki = new List<Rachunek>();
        public static List<Rachunek> RachunkiWykonane = new List<Rachunek>();
        // Listy rachunków są podmieniane w całości, więc blokuje się stałe obiekty, nie same listy
        public static readonly object LockRachunkow = new object();
        public static readonly object LockRachunkowWykonanych = new object();

        /// <summary>
        /// Returns the bills in display order for the current mode. Completed bills come back as a
        /// new list sorted with the newest opening date first. Active bills come back as Rachunki
        /// itself, reordered in place by the manual moves, so callers receive the shared list and
        /// not a copy.
        /// </summary>
        public static List<Rachunek> ListaNaglowkowRachunkow()
        {

            if (CzyWykonane)
            {
                // A null list gives an empty result instead of throwing.
                if (RachunkiWykonane == null)
                    return new List<Rachunek>();
                lock (LockRachunkowWykonanych)
                    return RachunkiWykonane.OrderByDescending(X => X.DSR_DataOtwarcia).ToList();
            }
            else
            {
                if (Rachunki == null)
                    return new List<Rachunek>();
                lock (LockRachunkow)
                {
                    // An empty list is returned as it is, without applying any moves.
                    if (Rachunki.Count == 0)
                        return Rachunki;
                    // Lista is the same object as Rachunki, so the moves below change the shared
                    // list.
                    List<Rachunek> Lista = Rachunki;


                    // Example with entries {0: 17, 1: 5} over IDs 5, 17. For the first entry, the
                    // ID at position 0 (5) is one of the moved IDs, so bill 17 is removed and
                    // reinserted at 0, giving 17, 5. The second entry finds 5 at position 1 and
                    // reinserts it there, leaving 17, 5.
                    foreach (KeyValuePair<int, long> Pozycja in ListaZmienionychMiejscRachunkowNaLiscie)
                    {
                        try
                        {
                            // If no bill has this ID, this is null and a move inserts null, which
                            // the RemoveAll after the loop strips out.
                            Rachunek PrzesuwanyRachunek = Lista.FirstOrDefault(X => X.DSR_ID == Pozycja.Value);
                            if (ListaZmienionychMiejscRachunkowNaLiscie.Values.ToList().Contains(Lista[Pozycja.Key].DSR_ID))
                            {
                                Lista.Remove(PrzesuwanyRachunek);
                                Lista.Insert(Pozycja.Key, PrzesuwanyRachunek);
                            }
                        }
                        catch (Exception ex)
                        {
                            // A key past the end of the list throws for that entry only; the error
                            // is sent and the remaining moves still run.
                            ObslugaLiteDB.Singleton.WyslijLogCS(new LOG() { Kontent = "Błąd", Czas = DateTime.Now, Typ = EnumTypLog.Exception }, ex, "Biezace.ListarRchunkow");
                        }
                    }

                    Lista.RemoveAll(X => X == null);
                    return Lista;
                }

            }
        }
        #endregion

        #region "AKTUALNE & UPRZYWILEJOWANE GARMAZERKI KTORE TRZYMAMY NA ALL"
        public static List<int> ListaARTID_Wazone = new List<int>();
        #endregion
        public static string KonfiguracjaRachunku { get; set; } = string.Empty;

        /// <summary>
        /// Appends, comma-separated, the translated names of settings whose IDs resolved to 0. The
        /// sale point is reported only when the station resolved, because its ID is looked up from
        /// the station. Example: STA_ID 0 and OPR_ID 5 add only the station entry.
        /// </summary>
        private static string ZleUzupelnioneDaneWKonfiguracji(string NieuzupelnioneDaneLista)
        {
            if (STA_ID == 0)
            {
                if (!string.IsNullOrEmpty(NieuzupelnioneDaneLista))
                    NieuzupelnioneDaneLista += ", ";
                NieuzupelnioneDaneLista += NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Numer stanowiska");
            }
            if (OPR_ID == 0)
            {
                if (!string.IsNullOrEmpty(NieuzupelnioneDaneLista))
                    NieuzupelnioneDaneLista += ", ";
                NieuzupelnioneDaneLista += NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Skrót operatora");
            }
            if (SSP_ID == 0 && STA_ID != 0)
            {
                if (!string.IsNullOrEmpty(NieuzupelnioneDaneLista))
                    NieuzupelnioneDaneLista += ", ";
                NieuzupelnioneDaneLista += NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Numer stanowiska sprzedaży");
            }
            return NieuzupelnioneDaneLista;
        }

        /// <summary>
        /// Uses the same appending pattern over the six text settings that OdczytKonfiguracji
        /// requires. When the input is not empty, a comma goes before the first added name.
        /// </summary>
        private static string NieuzupelnioneDaneKonfiguracji(string NieuzupelnioneDaneLista)
        {
            if (string.IsNullOrEmpty(Serwer))
            {
                if (!string.IsNullOrEmpty(NieuzupelnioneDaneLista))
                    NieuzupelnioneDaneLista += ", ";
                NieuzupelnioneDaneLista += NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Serwer");
            }
            if (string.IsNullOrEmpty(BazaDanych))
            {
                if (!string.IsNullOrEmpty(NieuzupelnioneDaneLista))
                    NieuzupelnioneDaneLista += ", ";
                NieuzupelnioneDaneLista += NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Baza danych");
            }
            if (string.IsNullOrEmpty(User))
            {
                if (!string.IsNullOrEmpty(NieuzupelnioneDaneLista))
                    NieuzupelnioneDaneLista += ", ";
                NieuzupelnioneDaneLista += NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Użytkownik");
            }
            if (string.IsNullOrEmpty(Haslo))
            {
                if (!string.IsNullOrEmpty(NieuzupelnioneDaneLista))
                    NieuzupelnioneDaneLista += ", ";
                NieuzupelnioneDaneLista += NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Hasło");
            }
            if (string.IsNullOrEmpty(Nr_Stanowska))
            {
                if (!string.IsNullOrEmpty(NieuzupelnioneDaneLista))
                    NieuzupelnioneDaneLista += ", ";
                NieuzupelnioneDaneLista += NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Numer stanowiska");
            }
            if (string.IsNullOrEmpty(OPR_Skrot))
            {
                if (!string.IsNullOrEmpty(NieuzupelnioneDaneLista))
                    NieuzupelnioneDaneLista += ", ";
                NieuzupelnioneDaneLista += NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Skrót operatora");
            }
            return NieuzupelnioneDaneLista;
        }

        /// <summary>
        /// Returns false only when an exception escapes the connection phase, or when the version
        /// is too old and the cutoff has passed. Missing fields or a failed connection test are
        /// reported through WywolajNawiazaniePolaczeniaZBaza but still return true.
        /// </summary>
        public static bool OdczytKonfiguracji()
        {
            // The startup configuration is requested from ObslugaLiteDB only when a required field
            // is empty. The same six fields are then checked again.
            if (string.IsNullOrEmpty(Serwer) || string.IsNullOrEmpty(BazaDanych) || string.IsNullOrEmpty(User) || string.IsNullOrEmpty(Haslo) || string.IsNullOrEmpty(Nr_Stanowska) || string.IsNullOrEmpty(OPR_Skrot))
            {
                ObslugaLiteDB.Singleton.KonfiguracjaNaStart();
            }

            if (string.IsNullOrEmpty(Serwer) || string.IsNullOrEmpty(BazaDanych) || string.IsNullOrEmpty(User) || string.IsNullOrEmpty(Haslo) || string.IsNullOrEmpty(Nr_Stanowska) || string.IsNullOrEmpty(OPR_Skrot))
            {
                string Brakuj = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Nieuzupelnione dane w konfiguracji:\n");
                string NieuzupelnioneDane = string.Empty;
                NieuzupelnioneDane = NieuzupelnioneDaneKonfiguracji(NieuzupelnioneDane);
                Brakuj += NieuzupelnioneDane;
                Watek.Singleton.WywolajNawiazaniePolaczeniaZBaza(Brakuj);


                // SSP_ID is left as it is on this path.
                STA_ID = 0;
                OPR_ID = 0;
                Watek.Singleton.ResetSemafora();
            }
            else
            {
                try
                {
                    // If building the connection string throws, the IDs are reset, but execution
                    // still goes on to the connection test below.
                    SQLDostep.CreateConnectionString(Serwer, BazaDanych, User, Haslo);
                }
                catch (Exception ex)
                {
                    Watek.Singleton.WywolajNawiazaniePolaczeniaZBaza(ex.Message);
                    STA_ID = 0;
                    OPR_ID = 0;
                    SSP_ID = 0;
                    Watek.Singleton.ResetSemafora();
                }
                try
                {
                    string Bledy = string.Empty;
                    // Bledy receives the test's error text, which is shown when the test fails.
                    if (SQLDostep.TestPolaczniaZBazaWatek(out Bledy))
                    {

                        string STIDSTR = SQLDostep.PobierzIDStanowiska(Nr_Stanowska);
                        string OPRIDSTR = SQLDostep.PobierzIDOperatora(OPR_Skrot);

                        // The sale point is looked up from the station ID string, so it depends on
                        // the station lookup above.
                        string SSPIDSTR = SQLDostep.PobierzIDStanowiskaSprzedazy(STIDSTR);
                        string IloscKDSS = SQLDostep.PobierzIloscKDS();
                        CzyBazaNowaProceduraZapisuZamowienia = SQLDostep.SprawdzObecnoscspDSL_ZmienStanZamowieniaKDS();
                        SQLObiekty.PobierzStanowiskaSprzedazy();
                        // All four strings must parse. The && stops at the first failure, and that
                        // TryParse sets its own value to 0, while IDs after it keep their earlier
                        // values until the else branch resets STA_ID, OPR_ID and SSP_ID. IloscKDS
                        // is not reset there.
                        if (int.TryParse(STIDSTR, out STA_ID) && int.TryParse(OPRIDSTR, out OPR_ID) && int.TryParse(SSPIDSTR, out SSP_ID) && int.TryParse(IloscKDSS, out IloscKDS))
                        {
                            // The text "False" selects two decimal places for amounts; any other
                            // answer selects three.
                            if (SQLDostep.PobierzIloscMiejscPoPrzecinkuDlaKwot() == "False")
                                Wyswietlanie.IloscCyfrDziesietnychDlaKwot = 2;
                            else
                                Wyswietlanie.IloscCyfrDziesietnychDlaKwot = 3;
                            SQLObiekty.PobierzART_Wazone();
                            NazwaRestauracji = SQLObiekty.PobierzNazweRestauracji();
                            IloscCyfrNrR = SQLObiekty.PobierzIloscCyfrNrR();
                            // A count of zero or less falls back to 2.
                            if (IloscCyfrNrR <= 0)
                                IloscCyfrNrR = 2;
                            if (GlownaAktywnosc != null)
                                GlownaAktywnosc.SprawdzWersje();
                        }
                        else
                        {
                            string Brakuj = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Nie udało się pobrać danych (dane niepoprawne):\n");
                            string ZleDane = string.Empty;
                            ZleDane = ZleUzupelnioneDaneWKonfiguracji(ZleDane);
                            Brakuj += ZleDane;

                            Watek.Singleton.WywolajNawiazaniePolaczeniaZBaza(Brakuj);
                            STA_ID = 0;
                            OPR_ID = 0;
                            SSP_ID = 0;
                            Watek.Singleton.ResetSemafora();
                        }
                        // Version data is read whether or not the IDs parsed.
                        WersjaSQL = SQLDostep.WersjaSQL();
                        WersjaS4H = SQLDostep.fnHIW_AktualnaWersja();
                        // 2020 and 40 are used when the version string has fewer than two
                        // dot-separated parts or a part is not numeric. Example: "2024.47.1" gives
                        // W 2024 and M 47, while "2024" alone keeps 2020 and 40.
                        int W = 2020;
                        int M = 40;
                        string[] Wersja = WersjaS4H.Split(".", StringSplitOptions.RemoveEmptyEntries);
                        if (Wersja.Length > 1)
                        {
                            if (int.TryParse(Wersja[0], out W) == false)
                                W = 2020;
                            if (int.TryParse(Wersja[1], out M) == false)
                                M = 40;
                        }

                        // A year below 2022, or 2022 with a minor below 42, disables it. Example:
                        // 2022.41 gives false, while 2022.42 and 2023.1 give true.
                        if (W < 2022 || (W == 2022 && M < 42))
                            CzyWersjaPozwalaNaGarmazerke = false;
                        else
                            CzyWersjaPozwalaNaGarmazerke = true;

                        // Versions below 2024.47 are reported as too old. Before the date compared
                        // with the database's current time this is only a warning and the method
                        // goes on. From that date on, the IDs are reset and the method returns
                        // false.
                        if (W < 2024 || (W == 2024 && M < 47))
                        {
                            if (SQLObiekty.Aktualnyczas() < new DateTime(2025, 1, 7) == true)
                            {
                                Watek.Singleton.WywolajNawiazaniePolaczeniaZBaza(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Zbyt stara wersja oprogramowania S4H wymagana co najmnniej 2024.47 "));
                            }
                            else
                            {
                                Watek.Singleton.WywolajNawiazaniePolaczeniaZBaza(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Zbyt stara wersja oprogramowania S4H wymagana co najmnniej 2024.47 "));

                                STA_ID = 0;
                                OPR_ID = 0;
                                SSP_ID = 0;
                                Watek.Singleton.ResetSemafora();
                                return false;
                            }

                        }
                        else if (STA_ID > 0)
                            Watek.Singleton.WywolajNawiazaniePolaczeniaZBaza(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Nawiązano połączenie z bazą"));
                    }
                    else
                    {
                        // A failed connection test leaves the IDs as they were, and the method
                        // still returns true.
                        Watek.Singleton.WywolajNawiazaniePolaczeniaZBaza(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Niepoprawne dane w konfiguracji: ") + Bledy);
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from the lookups or the version checks ends the method with
                    // false, without resetting the IDs.
                    Watek.Singleton.WywolajNawiazaniePolaczeniaZBaza(ex.Message);
                    Watek.Singleton.ResetSemafora();
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Setting the comma-separated line-type text drops the parsed cache, so the next
        /// MozliweTypyLinijek call parses it again and updates the minimum and maximum.
        /// </summary>
        public static string KonfiguracjaTypowLinijek
        {
            get
            {
                return m_KonfiguracjaTypowLinijek;
            }
            set
            {
                m_KonfiguracjaTypowLinijek = value;
                m_MozliweTypyLinijek = null;
            }
        }
        private static string m_KonfiguracjaTypowLinijek = "4,9";

        /// <summary>
        /// Filled by MozliweTypyLinijek. Both stay 0 until a non-empty list is first parsed, and
        /// they keep their old values if a later list parses empty.
        /// </summary>
        public static byte MinimalnyTypLinijki { get; set; } = 0;
        public static byte MaksymalnyTypLinijki { get; set; } = 0;
        private static byte[] m_MozliweTypyLinijek = null;


        public static string PrinterName = string.Empty;
        public static string FooterDruku = string.Empty;
        public static bool CzyMozeUsuwac = false, CzyDrukowac = false, CzyLiczycRachunki = false;
        public static int WybranyDzwiek = 1;
        public static bool CzyWylaczycDzwiek = false;
        #region[Przechowywanie Wyboru Usera]

        public static bool CzyZmianaTypowOperacjiPoKolei = true;
        public static byte WybranyTypOperacji = 8;


        public static byte WielkoscRachunku = 3;
        public static byte WielkoscMenuDolnego = 4;
        #endregion
        /// <summary>
        /// Switches the list helpers here between completed bills and active bills.
        /// </summary>
        public static bool CzyWykonane = false;
        public static bool CzyPokazywacTylkoZmienione = false, CzyPokazywacZawartoscSkladnika = false;
        public static int CzasDrugiKolorRachunku = 0;
        public static int CzasTrzeciKolorRachunku = 0;
        public static string TymczasoweHasloDoMenu = "1132";

        private static EnumRodzajWagi m_RodzajWagi = EnumRodzajWagi.NieWybrana;
        /// <summary>
        /// On first read, compares the stored scale name with translated labels and maps it to an
        /// enum value. If the text matches none of them, the field stays NieWybrana and every later
        /// read queries ObslugaLiteDB again. The setter only changes the in-memory value.
        /// </summary>
        public static EnumRodzajWagi RodzajWagi
        {
            get
            {
                if (m_RodzajWagi == EnumRodzajWagi.NieWybrana)
                {
                    string Rodzaj = ObslugaLiteDB.Singleton.PobierzLinijkeKonfiguracji<string>(EnumDefinicjaLinijkiKonfiguracji.RodzajWagi);
                    if (Rodzaj == NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Ręcznie"))
                        m_RodzajWagi = EnumRodzajWagi.Recznie;
                    if (Rodzaj == NazwyZTlumaczeniem.NazwaPoTlumaczeniu("CAS"))
                        m_RodzajWagi = EnumRodzajWagi.CAS;
                    if (Rodzaj == NazwyZTlumaczeniem.NazwaPoTlumaczeniu("DIGI"))
                        m_RodzajWagi = EnumRodzajWagi.DIGI;
                    if (Rodzaj == NazwyZTlumaczeniem.NazwaPoTlumaczeniu("FAWAGWS1"))
                        m_RodzajWagi = EnumRodzajWagi.FAWAGWS1;
                    if (Rodzaj == NazwyZTlumaczeniem.NazwaPoTlumaczeniu("RADWAG"))
                        m_RodzajWagi = EnumRodzajWagi.RADWAG;
                    if (Rodzaj == NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Brak"))
                        m_RodzajWagi = EnumRodzajWagi.Brak;
                }
                return m_RodzajWagi;
            }
            set
            {
                m_RodzajWagi = value;
            }
        }
        public static string ParametryPodlaczeniaWagi { get; set; } = string.Empty;
        public static bool CzyBlokadaOdswiezania { get; set; } = false;

        public static EnumPoCzymZmieniamyRachunki JakZmieniamyRachunki = EnumPoCzymZmieniamyRachunki.StalyKolorRachunkow;
        public static int VendorIDWagi = 0;

        public static bool CzySchowanasuma = false;
        public static List<long> ListaPrzypietychRachunkow = new List<long>();
        public static bool CzyPokazywacPinezke = false;
        public static bool CzyPokazywacZegar = false;
        public static bool CzySumaLinijekBezDzieleniaNaKolejnosc = false;
        public static bool CzyNoweRachunkiZLewej = false;
        public static bool CzyDrukowacWifi = false;
        public static bool CzyKursywaSkladnikow = false;
        public static bool CzyPogrubioneSkladniki = false;

        public static int WielkoscEkranuNaRachunki = 0;
        public static int WielkoscCzcionkiSkladnikow = 0;
        public static DateTime OstatnieKlikniecieCzas = DateTime.MinValue;
        public static byte SekundyDoOdswierzeniaRachunkow = 0;

        public static List<Wyjatek> Wyjatki = new List<Wyjatek>();
        public static readonly object LockWyjatkow = new object();

        /// <summary>
        /// Manual bill positions: the key is the target index in the active list and the value is
        /// the DSR_ID placed there. ListaNaglowkowRachunkow applies them.
        /// </summary>
        public static Dictionary<int, long> ListaZmienionychMiejscRachunkowNaLiscie = new Dictionary<int, long>();

        public static string PrinterFontSize_Czas = string.Empty;
        public static string PrinterFontSize_TypOtwarciaRachunku = string.Empty;
        public static string PrinterFontSize_NumerZamowienia = string.Empty;
        public static string PrinterFontSize_Opis = string.Empty;
        public static string PrinterFontSize_NazwaNumerStolika = string.Empty;
        public static string PrinterFontSize_KtoPrzyjalZamowienie = string.Empty;
        public static string PrinterFontSize_Linijki = string.Empty;


        public static string NazwaRestauracji { get; set; } = "Brak nazwy restauracji";

        public static List<long> ListaDSLIDRachunkow = new List<long>();
        public static List<ObiektDoWyswietlania> ListaObiektowDoWyswietlenia = new List<ObiektDoWyswietlania>();

        /// <summary>
        /// Stays 0 until OdczytKonfiguracji reads it from the database, which puts 2 in place of
        /// values of zero or less.
        /// </summary>
        public static byte IloscCyfrNrR { get; set; } = 0;




        #region "LISTY PRZYGOTOWAN"
        private static int S2 = 1985724571;
        private static string S3 = "817463689";

        /// <summary>
        /// Returns 0 for zero or negative input; otherwise it doubles the number and XORs it with
        /// S2. The ToString and TryParse round trip always succeeds for a positive int and leaves
        /// it unchanged. In C#'s default unchecked context the doubling wraps for inputs above
        /// 1073741823.
        /// </summary>
        public static int PIN(int Weszlo)
        {
            if (Weszlo <= 0)
                return 0;
            string Tekst = Weszlo.ToString().Trim();
            if (!int.TryParse(Tekst, out Weszlo))
                return 0;
            Weszlo *= 2;
            Weszlo ^= S2;
            return Weszlo;
        }

        public static bool CzyWysylacWiadomoscDoKelnera = false;
        /// <summary>
        /// Looks up an active bill by ID and returns its ordered lines. An unknown ID gives an
        /// empty list.
        /// </summary>
        public static List<Linijka> ListaLinijekRachunku(long DSRID)
        {
            Rachunek? Rach = Rachunki.Where(X => X.DSR_ID == DSRID).FirstOrDefault();
            if (Rach == null)
                return new List<Linijka>();
            return ListaLinijekRachunku(Rach);
        }

        /// <summary>
        /// With more than two configured line types, lines are sorted by DSL_DLSID and then by
        /// serving order; otherwise by serving order alone. The default "4,9" has two types, so
        /// only DSL_KolejnoscPodawania sorts, while "4,7,9" adds the DSL_DLSID key.
        /// PodajViewHolderLinijkiRachunku uses this order as layout positions, so changing it
        /// shifts which holder a line maps to.
        /// </summary>
        public static List<Linijka> ListaLinijekRachunku(Rachunek Rach)
        {
            if (Rach == null)
                return new List<Linijka>();
            if (Rach.Linijki == null)
                return new List<Linijka>();
            if (MozliweTypyLinijek().Count() > 2)
                return Rach.Linijki.OrderBy(X => X.DSL_DLSID).ThenBy(X => X.DSL_KolejnoscPodawania).ToList();
            return Rach.Linijki.OrderBy(X => X.DSL_KolejnoscPodawania).ToList();
        }

        /// <summary>
        /// When CzyPokazywacTylkoZmienione is set, only added and removed components come back;
        /// otherwise a new list holding all of them.
        /// </summary>
        public static List<Skladnik> ListaSkladnikowLinijki(Linijka Lin)
        {
            if (Lin == null)
                return new List<Skladnik>();
            if (Lin.Skladniki == null)
                return new List<Skladnik>();
            if (CzyPokazywacTylkoZmienione == false)
                return Lin.Skladniki.ToList();
            return Lin.Skladniki.Where(M => M.DSL_DLTID == EnumRodzajSkladnika.Dodany || M.DSL_DLTID == EnumRodzajSkladnika.Odjety).ToList();
        }

        /// <summary>
        /// Takes the lines with no void date across all bills of the current mode. It groups them
        /// by article name plus component description, sums their quantities and collects their
        /// line IDs.
        /// </summary>
        public static List<SumaPomocnicza> ListaSumaPomocnicza()
        {
            // Empty or missing source lists give an empty result before any lock is taken.
            if (Rachunki == null || (CzyWykonane == true && (RachunkiWykonane == null || !RachunkiWykonane.Any()) || (CzyWykonane == false && !Rachunki.Any())))
                return new List<SumaPomocnicza>();
            lock (LockRachunkow)
            {
                List<long>? DSLIDLista = null;
                List<SumaPomocnicza> SumaPomocnicza = new List<SumaPomocnicza>();
                IEnumerable<Linijka> WszystkieLinijki = (CzyWykonane ? RachunkiWykonane.SelectMany(X => X.Linijki) : Rachunki.SelectMany(X => X.Linijki)).Where(x => x.DSL_DataStorna == null);

                // Without the split by serving order, every row gets serving order 0. Rows sort by
                // name, with larger totals first among equal names. Example: Pizza ×1 and Pizza ×2
                // with the same components become one row of 3 holding both line IDs.
                if (CzySumaLinijekBezDzieleniaNaKolejnosc == true)
                {
                    foreach (IGrouping<(string ART_Nazwa, string? SkladnikiOpis), Linijka> Grupa2 in WszystkieLinijki.GroupBy(x => (x.ART_Nazwa, x.SkladnikiOpis)))
                    {
                        DSLIDLista = Grupa2.Select(x => x.DSL_ID).ToList();
                        decimal IloscLinijek = Grupa2.Sum(x => x.DSL_Ilosc);
                        string? Temp1 = Grupa2.Key.ART_Nazwa;
                        string? Temp2 = Grupa2.Key.SkladnikiOpis;
                        SumaPomocnicza.Add(new SumaPomocnicza(IloscLinijek, Temp1, 0, Temp2, DSLIDLista));
                    }
                    return SumaPomocnicza.OrderBy(x => x.NazwaObiektu).ThenByDescending(x => x.LiczbaObiektow).ToList();
                }

                // Otherwise lines are grouped by serving order first, so the same dish in orders 1
                // and 2 yields two rows. These sort by order, then by name, then by larger totals.
                foreach (IGrouping<int, Linijka> Grupa in WszystkieLinijki.GroupBy(x => x.DSL_KolejnoscPodawania))
                {
                    foreach (IGrouping<(string ART_Nazwa, string? SkladnikiOpis), Linijka> Grupa2 in Grupa.GroupBy(x => (x.ART_Nazwa, x.SkladnikiOpis)))
                    {
                        DSLIDLista = Grupa2.Select(x => x.DSL_ID).ToList();
                        decimal IloscLinijek = Grupa2.Sum(x => x.DSL_Ilosc);
                        string? Temp1 = Grupa2.Key.ART_Nazwa;
                        string? Temp2 = Grupa2.Key.SkladnikiOpis;
                        SumaPomocnicza.Add(new SumaPomocnicza(IloscLinijek, Temp1, Grupa.Key, Temp2, DSLIDLista));
                    }

                }

                return SumaPomocnicza.OrderBy(x => x.KolejnoscPodawania).ThenBy(x => x.NazwaObiektu).ThenByDescending(x => x.LiczbaObiektow).ToList();
            }

        }

        /// <summary>
        /// Returns the active bills that hold at least one selected line ID. It locks in the same
        /// order as ObsluzLinijkiKliknietegoRachunku.
        /// </summary>
        public static List<Rachunek> RachunkiZLinijkamiDoOddania()
        {
            lock (ListaZaznaczonychIDLinijek)
                lock (LockRachunkow)
                    return Rachunki.Where(X => X.Linijki.Select(Y => Y.DSL_ID).Intersect(ListaZaznaczonychIDLinijek).Any()).ToList();
        }

        /// <summary>
        /// Parses KonfiguracjaTypowLinijek once and caches the array until the setter clears it; an
        /// empty result is cached too. Parts that are not valid bytes are dropped, so "4,x,9,300"
        /// gives 4 and 9. The minimum and maximum are updated only when something parsed.
        /// </summary>
        public static byte[] MozliweTypyLinijek()
        {
            if (m_MozliweTypyLinijek != null)
                return m_MozliweTypyLinijek;
            byte[] Typy = KonfiguracjaTypowLinijek.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Where(s => byte.TryParse(s, out byte n)).Select(s => byte.Parse(s)).ToArray();
            if (Typy.Count() > 0)
            {
                MinimalnyTypLinijki = Typy.Min();
                MaksymalnyTypLinijki = Typy.Max();
            }
            return m_MozliweTypyLinijek = Typy;
        }

        #endregion
    }

}
