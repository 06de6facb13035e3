/*
 * Static helpers for a KDS client that call stored procedures and queries through SQLDostep, turn
 * the returned DataSets or JSON into objects, and store the results in the shared static state of
 * Biezace. For open bills, PobierzRachunki builds the bill list, PobierzLinijkiRachunkow fills in
 * their lines, and ZaktualizujRachunki filters, sorts and publishes that list under
 * Biezace.LockRachunkow. For completed bills, PobierzRachunkiWykonane must run before
 * PobierzLinijkiRachunkowWykonane, because the second one attaches lines to the list the first
 * stored in Biezace.RachunkiWykonane. Aktualnyczas keeps a cached offset to the database clock,
 * and most log entries here take their timestamps from it. Through the static import, an
 * unqualified STA_ID refers to Biezace.STA_ID.
 */
using static KDS_Android.Biezace;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.SqlClient;
using Exception = System.Exception;

namespace KDS_Android
{
    /// <summary>
    /// Holds no instance state; the only private state is the two clock fields used by
    /// Aktualnyczas, and every other result is written to Biezace or returned.
    /// </summary>
    public static class SQLObiekty
    {
        #region Wywolania procedur

        /// <summary>
        /// Local time of the last attempt to read the server clock; DateTime.MinValue makes the
        /// next Aktualnyczas call query the server.
        /// </summary>
        private static DateTime OstatniaKontrola = DateTime.MinValue;
        /// <summary>
        /// Server time minus local time, as measured at the last successful read; it stays
        /// TimeSpan.Zero until the first read succeeds.
        /// </summary>
        private static TimeSpan RoznicaZSerwerem;

        /// <summary>
        /// Zmiana stanu zamówienia
        /// <param name="DSL_ID">Id dokumentu do zmiany stanu</param>
        /// <param name="STA_ID">Id stanowiska</param>
        /// <param name="OPR_ID">Id operatora zmieniającego stan</param>
        /// <param name="DLS_ID">Docelowy stan</param>
        /// <returns>Wynik wykonania SQL</returns>
        /// </summary>
        public static int DSL_ZmienStanZamowienia(long DSL_ID, int STA_ID, int OPR_ID, byte DLS_ID)
        {
            // Chooses which stored procedure to call from a database flag kept in Biezace; both
            // get the same four parameters plus the return value.
            string proceduraName=Biezace.CzyBazaNowaProceduraZapisuZamowienia?"spDSL_ZmienStanZamowieniaKDS": "spDSL_ZmienStanZamowienia";
            using (SqlCommand cmdSQL = new SqlCommand(proceduraName))
            {
                SqlParameter parDSL_ID = new SqlParameter("@p_biDSL_ID", SqlDbType.BigInt); parDSL_ID.Value = DSL_ID; cmdSQL.Parameters.Add(parDSL_ID);
                SqlParameter parSTA_ID = new SqlParameter("@p_iSTA_ID", SqlDbType.Int); parSTA_ID.Value = STA_ID; cmdSQL.Parameters.Add(parSTA_ID);
                SqlParameter parOPR_ID = new SqlParameter("@p_iOPR_ID", SqlDbType.Int); parOPR_ID.Value = OPR_ID; cmdSQL.Parameters.Add(parOPR_ID);
                SqlParameter parDLS_ID = new SqlParameter("@p_tiDLS_ID", SqlDbType.TinyInt); parDLS_ID.Value = DLS_ID; cmdSQL.Parameters.Add(parDLS_ID);
                // The ReturnValue parameter receives the integer that the procedure returns, and
                // the method passes that number on.
                SqlParameter parRESULT = new SqlParameter("@RETURN_VALUE", SqlDbType.Int); parRESULT.Direction = ParameterDirection.ReturnValue; cmdSQL.Parameters.Add(parRESULT);

                int Wynik = SQLDostep.WykonajProcedure(cmdSQL);
                // The semaphores move only on a positive result, so a zero or negative result
                // leaves them unchanged.
                if(Wynik>0)
                    Biezace.SEM_SemaforyData.PosunSemafory();
                return Wynik;
            }
        }

        /// <summary>
        /// Wysyłanie wiadomości
        /// </summary>
        public static int CallspWIA_WyslijWiadomosc(string tresc, int oprid, int opgid, int konid, int kogid,
    DateTime waznaDo, DateTime waznaOd, int opridNadawca, int p_WIA_IDWOdpowiedziNa)
        {
            using (SqlCommand cmdSQL = new SqlCommand("spWIA_WyslijWiadomosc"))
            {
                cmdSQL.CommandType = System.Data.CommandType.StoredProcedure;
                cmdSQL.Parameters.Add(new SqlParameter("@Tresc", SqlDbType.NVarChar)).Value = tresc;
                cmdSQL.Parameters.Add(new SqlParameter("@OPRID", SqlDbType.Int)).Value = oprid;
                cmdSQL.Parameters.Add(new SqlParameter("@OPGID", SqlDbType.Int)).Value = opgid;
                cmdSQL.Parameters.Add(new SqlParameter("@KONID", SqlDbType.Int)).Value = konid;
                cmdSQL.Parameters.Add(new SqlParameter("@KOGID", SqlDbType.Int)).Value = kogid;
                cmdSQL.Parameters.Add(new SqlParameter("@WaznaDo", SqlDbType.SmallDateTime)).Value = waznaDo;
                cmdSQL.Parameters.Add(new SqlParameter("@WaznaOd", SqlDbType.SmallDateTime)).Value = waznaOd;
                cmdSQL.Parameters.Add(new SqlParameter("@OPRIDNadawca", SqlDbType.Int)).Value = opridNadawca;
                cmdSQL.Parameters.Add(new SqlParameter("@p_WIA_IDWOdpowiedziNa", SqlDbType.Int)).Value = p_WIA_IDWOdpowiedziNa;

                SqlParameter parRESULT = new SqlParameter("@RETURN_VALUE", SqlDbType.Int);
                parRESULT.Direction = System.Data.ParameterDirection.ReturnValue;
                cmdSQL.Parameters.Add(parRESULT);
                return SQLDostep.WykonajProcedure(cmdSQL);
            }
        }

        /// <summary>
        /// Zmiana ilości artykułu na garmażerce
        /// <param name="Obiekt">Obiekt Garmazerka w postaci</param>
        /// <returns>Wynik wykonania procedury</returns>
        /// </summary>
        public static int SXA_SetQuantity(Garmazerka Obiekt, int NumerStanowiska)
        {
            using (SqlCommand cmdSQL = new SqlCommand("spSXA_SetQuantity"))
            {
                SqlParameter parARTID = new SqlParameter("@ARTID", SqlDbType.Int); parARTID.Value = Obiekt.SXA_ARTID; cmdSQL.Parameters.Add(parARTID);
                // The article is identified only by SXA_ARTID; the shortcut parameter is always
                // sent as an empty string.
                SqlParameter parARTShortCut = new SqlParameter("@ARTShortCut", SqlDbType.NVarChar); parARTShortCut.Value = string.Empty; cmdSQL.Parameters.Add(parARTShortCut);
                SqlParameter parQuantity = new SqlParameter("@Quantity", SqlDbType.Decimal); parQuantity.Value = Obiekt.SXA_Ilosc; cmdSQL.Parameters.Add(parQuantity);
                SqlParameter parStaTionNumber = new SqlParameter("@StaTionNumber", SqlDbType.Int); parStaTionNumber.Value = NumerStanowiska; cmdSQL.Parameters.Add(parStaTionNumber);
                SqlParameter parRESULT = new SqlParameter("@RETURN_VALUE", SqlDbType.Int); parRESULT.Direction = ParameterDirection.ReturnValue; cmdSQL.Parameters.Add(parRESULT);
                return SQLDostep.WykonajProcedure(cmdSQL);
            }
        }

        public static int Garmazerka_EdytujArtykul(int ARTID, decimal Ilosc)
        {
            using (SqlCommand cmdSQL = new SqlCommand("spSXA_DodajART"))
            {
                // STA_ID here is Biezace.STA_ID through the static import, since this method has
                // no parameter of that name; it is sent as BigInt although it is an int.
                SqlParameter parSTA_ID = new SqlParameter("@p_STA_ID", SqlDbType.BigInt); parSTA_ID.Value = STA_ID; cmdSQL.Parameters.Add(parSTA_ID);
                SqlParameter parOPR_ID = new SqlParameter("@p_OPRID", SqlDbType.Int); parOPR_ID.Value = Biezace.OPR_ID; cmdSQL.Parameters.Add(parOPR_ID);
                SqlParameter parARTID = new SqlParameter("@p_ARTID", SqlDbType.Int); parARTID.Value = ARTID; cmdSQL.Parameters.Add(parARTID);
                SqlParameter parIlosc = new SqlParameter("@p_Ilosc", SqlDbType.Decimal); parIlosc.Value = Ilosc; cmdSQL.Parameters.Add(parIlosc);
                SqlParameter parRESULT = new SqlParameter("@RETURN_VALUE", SqlDbType.Int); parRESULT.Direction = ParameterDirection.ReturnValue; cmdSQL.Parameters.Add(parRESULT);

                return SQLDostep.WykonajProcedure(cmdSQL);
            }
        }

        /// <summary>
        /// Blokada KDS
        /// </summary>
        /// <returns>Jeżeli zepnie KDS zwróci true</returns>
        public static bool BlokadaKDS()
        {
            // Tries the resources "KDS0", "KDS1" and so on, in order, up to IloscKDS - 1, and
            // stops at the first one for which BlokadaSQL returns 0. For example, with IloscKDS =
            // 3, if "KDS0" fails and "KDS1" returns 0, the method returns true and never tries
            // "KDS2". With IloscKDS of 0, or when none return 0, it returns false.
            for (int i = 0; i < Biezace.IloscKDS; i++)
            {
                using (SqlCommand cmdSQL = new SqlCommand("spBlokadaZaloz"))
                {
                    cmdSQL.Parameters.AddWithValue("@p_strZasob", "KDS" + i.ToString());
                    SqlParameter parRESULT = new SqlParameter("@RETURN_VALUE", SqlDbType.Int);
                    parRESULT.Direction = ParameterDirection.ReturnValue;
                    cmdSQL.Parameters.Add(parRESULT);

                    if (SQLDostep.BlokadaSQL(cmdSQL) == 0)
                        return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Sends the new quantity to spDSL_ZmienIlosc and returns the procedure's result; unlike
        /// DSL_ZmienStanZamowienia, it does not move the semaphores.
        /// </summary>
        public static int DSL_ZmienWage(long DSL_ID, int STA_ID, int OPR_ID, decimal Waga)
        {
            using (SqlCommand cmdSQL = new SqlCommand("spDSL_ZmienIlosc"))
            {
                SqlParameter parDSL_ID = new SqlParameter("@p_biDSL_ID", SqlDbType.BigInt); parDSL_ID.Value = DSL_ID; cmdSQL.Parameters.Add(parDSL_ID);
                SqlParameter parSTA_ID = new SqlParameter("@p_iSTA_ID", SqlDbType.Int); parSTA_ID.Value = STA_ID; cmdSQL.Parameters.Add(parSTA_ID);
                SqlParameter parOPR_ID = new SqlParameter("@p_iOPR_ID", SqlDbType.Int); parOPR_ID.Value = OPR_ID; cmdSQL.Parameters.Add(parOPR_ID);
                SqlParameter parDecNowaIlosc = new SqlParameter("@p_decNowaIlosc", SqlDbType.Decimal); parDecNowaIlosc.Value = Waga; cmdSQL.Parameters.Add(parDecNowaIlosc);
                SqlParameter parRESULT = new SqlParameter("@RETURN_VALUE", SqlDbType.Int); parRESULT.Direction = ParameterDirection.ReturnValue; cmdSQL.Parameters.Add(parRESULT);
                return SQLDostep.WykonajProcedure(cmdSQL);
            }
        }

        #endregion

        #region Pobieranie danych


        /// <summary>
        /// Pobieranie artykułów ważonych
        /// </summary>
        public static bool PobierzART_Wazone()
        {
            // The list is replaced before the query, so a failed fetch returns false and leaves an
            // empty list, not the previous one.
            Biezace.ListaARTID_Wazone = new List<int>();
            DataSet Zestaw = SQLDostep.PobierzARTID_Wazone();
            if (Zestaw == null || Zestaw.Tables.Count == 0)
                return false;
            foreach (DataRow Wiersz in Zestaw.Tables[0].Rows)
            {
                try
                {
                    // A row whose ART_ID cannot be converted to int is skipped with no log, and
                    // the loop goes on with the next row.
                    Biezace.ListaARTID_Wazone.Add(Convert.ToInt32(Wiersz["ART_ID"]));
                }
                catch (Exception ex)
                {

                }
            }

            return true;
        }

        /// <summary>
        /// Pobieranie stanowisk sprzedaży
        /// </summary>
        public static bool PobierzStanowiskaSprzedazy()
        {
            // The previous Biezace.StanowiskaSprzedazy list is kept when the fetch returns
            // nothing, because the list is only replaced after this check passes.
            DataSet Zestaw = SQLDostep.PobierzSSPNazwy();
            if (Zestaw == null || Zestaw.Tables.Count == 0)
                return false;
            Biezace.StanowiskaSprzedazy = new List<StanowiskaSprzedazy>();
            foreach (DataRow Wiersz in Zestaw.Tables[0].Rows)
            {
                try
                {
                    StanowiskaSprzedazy NoweSSP = new StanowiskaSprzedazy();
                    NoweSSP.FromDataRow(Wiersz);
                    Biezace.StanowiskaSprzedazy.Add(NoweSSP);
                }
                catch (Exception ex)
                {
                    // Logs the failed row and skips it, so one bad row does not stop the rest from
                    // loading.
                    ObslugaLiteDB.Singleton.Zapisz_LOG(new LOG("Error in converting datarow to StanowiskaSprzedazy", DateTime.Now, EnumTypLog.Exception), ex);
                }
            }
            return true;
        }

        /// <summary>
        /// Pobieranie rachunków
        /// </summary>
        public static List<Rachunek> PobierzRachunki(string NazwaPSZ, int STA_ID, out bool CzyOK)
        {
            // CzyOK becomes true only when at least one row came back, even if every row was then
            // filtered out or failed to convert.
            CzyOK = false;
            // Asks for bills whose line types fall between Biezace.MinimalnyTypLinijki and
            // Biezace.MaksymalnyTypLinijki for this station, operator and PSZ name.
            DataSet Zestaw = SQLDostep.PobierzRachunkiZBazy(STA_ID, Biezace.OPR_ID, NazwaPSZ, Biezace.MinimalnyTypLinijki, Biezace.MaksymalnyTypLinijki);
            List<Rachunek> ListaRachunkow = new List<Rachunek>();

            try
            {
                if (Zestaw != null && Zestaw.Tables.Count > 0 && Zestaw.Tables[0].Rows.Count > 0)
                {
                    string Blad = string.Empty;
                    foreach (DataRow Wiersz in Zestaw.Tables[0].Rows)
                    {
                        Rachunek Nowy = new Rachunek();
                        // A row that fails conversion is logged with the message from FromDataRow
                        // and left out, and the loop continues.
                        if (Nowy.FromDataRow(Wiersz, out Blad))
                        {
                            //W zależności od ustawień pochodzących z definicji stanowiska sprzedaży wyświetlam lub nie wyświetlam różne rachunki
                            if (Biezace.CzyPokazywacWszystko)//Jeżeli na stanowisku nie ustalono co należy pokazywać to pokazujemy wszystko
                                ListaRachunkow.Add(Nowy);
                            else if ((Nowy.TOR_CzyInne && Biezace.CzyPokazywacInne)
                                || (Nowy.TOR_CzyNaStolik && Biezace.CzyPokazywacNaStolik)
                                || (Nowy.TOR_CzyNaWynos && Biezace.CzyPokazywacNaWynos)
                                || (Nowy.TOR_CzyZDostawa && Biezace.CzyPokazywacNaDostawe))
                                ListaRachunkow.Add(Nowy);
                        }
                        else
                        {
                            //DEBUG informacje
                            ObslugaLiteDB.Singleton.Zapisz_LOG(new LOG("Error in converting datarow to Rachunek " + Blad, SQLObiekty.Aktualnyczas(), EnumTypLog.Exception));
                        }
                    }
                    // Reached only when rows existed; an empty result takes the else branch below,
                    // leaves CzyOK false and returns an empty list.
                    CzyOK = true;
                }
                else
                {
                    //DEBUG informacje
                    ObslugaLiteDB.Singleton.Zapisz_LOG(new LOG("Empty list of bills", SQLObiekty.Aktualnyczas(), EnumTypLog.Information));
                    ListaRachunkow = new List<Rachunek>();
                }
            }
            catch (Exception ex)
            {
                //DEBUG informacje
                ObslugaLiteDB.Singleton.Zapisz_LOG(new LOG("Error deserializing List<rachunek>", SQLObiekty.Aktualnyczas(), EnumTypLog.Exception), ex);
                // An exception returns null rather than a list, so callers must tell null
                // (failure) apart from an empty list (no bills).
                ListaRachunkow = null;
            }
            return ListaRachunkow;
        }

        /// <summary>
        /// Pobieranie linijek rachunków
        /// </summary>
        public static List<Rachunek> PobierzLinijkiRachunkow(string NazwaPSZ, int STA_ID, List<Rachunek> ListaRachunkowPomocnicza, out bool czyOK)
        {
            // When the query returns null, the given list is returned unchanged and czyOK stays
            // false.
            czyOK = false;
            DataSet Zestaw = SQLDostep.PobierzLinijkiZBazy(STA_ID, Biezace.OPR_ID, NazwaPSZ, Biezace.MinimalnyTypLinijki, Biezace.MaksymalnyTypLinijki);
            if (Zestaw == null)
            {
                //DEBUG informacje
                ObslugaLiteDB.Singleton.Zapisz_LOG(new LOG("Empty list of bill lines", SQLObiekty.Aktualnyczas(), EnumTypLog.Information));
                return ListaRachunkowPomocnicza;
            }
            try
            {
                //Linijki są w kolekcji posortowanych sortedlist'ach, do użytku potrzebny jest do wszystkich linijek tam KOD HASH albo polaczony typ DSL Typ i ID
                SortedList<long, Linijka> Lista = new SortedList<long, Linijka>();
                long DSLIDPowiazana;
                Linijka LinijkaRodzic;
                // Rows whose PSZ_Wybrany is null or false are skipped. A row with a nonzero
                // DSL_DSLIDPowiazana is a Skladnik of the line whose DSL_ID equals that value. The
                // other rows are Linijka objects keyed by DSL_ID, so a parent must appear earlier
                // in the row order than its components.
                foreach (DataRow Wiersz in Zestaw.Tables[0].Rows)
                {
                    if (Wiersz["PSZ_Wybrany"] != DBNull.Value && Convert.ToBoolean(Wiersz["PSZ_Wybrany"]))
                    {
                        DSLIDPowiazana = Wiersz["DSL_DSLIDPowiazana"] == DBNull.Value ? 0 : Convert.ToInt64(Wiersz["DSL_DSLIDPowiazana"]);
                        if (DSLIDPowiazana != 0)
                        {
                            // A component whose parent is not yet in Lista is logged and dropped.
                            // This includes components whose parent was left out by the line type
                            // check below.
                            if (Lista.TryGetValue(DSLIDPowiazana, out LinijkaRodzic))//Musi mniec rodzica, bo najpierw w sortedliscie tworzony jest rodzic
                            {
                                //Dodaje polaczony typ DSL
                                Skladnik NowySkladnik = new Skladnik();
                                if (NowySkladnik.FromDataRow(Wiersz))
                                {
                                    LinijkaRodzic.Skladniki.Add(NowySkladnik);
                                }
                                else
                                {
                                    //DEBUG informacje
                                    ObslugaLiteDB.Singleton.Zapisz_LOG(new LOG("Error in converting datarow to Skladnik", SQLObiekty.Aktualnyczas(), EnumTypLog.Exception));
                                }
                            }
                            else
                            {
                                //DEBUG informacje
                                ObslugaLiteDB.Singleton.Zapisz_LOG(new LOG("Error finding Linijka for skladnik", SQLObiekty.Aktualnyczas(), EnumTypLog.Exception));
                            }

                        }
                        else
                        {
                            //Konstruktor tworzy skladowne na podstawie wiersza
                            Linijka NowaLinijka = new Linijka();
                            if (NowaLinijka.FromDataRow(Wiersz))
                            {
                                // Only lines whose DSL_DLSID is below Biezace.MaksymalnyTypLinijki
                                // are added; for example, with a maximum of 10, a line with type
                                // 10 is left out together with its components.
                                if(NowaLinijka.DSL_DLSID< Biezace.MaksymalnyTypLinijki)//Zabezpieczenie przed otwartymi jeszcze rachunkami na lewo
                                    Lista.Add(NowaLinijka.DSL_ID, NowaLinijka);
                            }
                            else
                            {
                                //DEBUG informacje
                                ObslugaLiteDB.Singleton.Zapisz_LOG(new LOG("Error in converting datarow to Linijka", SQLObiekty.Aktualnyczas(), EnumTypLog.Exception));
                            }
                        }
                    }
                }

                // With no collected lines, the bills keep whatever Linijki they already had, and
                // czyOK is still set true.
                if(Lista.Count> 0)
                {
                    foreach (var R in ListaRachunkowPomocnicza)
                    {
                        if (R.Linijki == null)
                            R.Linijki = new List<Linijka>();
                        else
                            R.Linijki.Clear();

                        // Each bill gets the lines whose DSL_DSRID matches its DSR_ID, ordered by
                        // DSL_KolejnoscPodawania and then DSL_DLSID. For example, lines with
                        // (order, type) of (2,5), (1,7) and (1,3) end up as (1,3), (1,7), (2,5).
                        R.Linijki.AddRange(
                            Lista.Values.Where(X=>X.DSL_DSRID== R.DSR_ID)
                                        .OrderBy(X=>X.DSL_KolejnoscPodawania).ThenBy(X=> X.DSL_DLSID)//Od najwczesniejszej dodajemy linijki
                            );
                        foreach (var linijka in R.Linijki)//I ustawiam pozycje
                        {
                            // Pozycja becomes the 0-based place in the ordered list, so in the
                            // example above the positions are 0, 1 and 2.
                            linijka.Pozycja = R.Linijki.IndexOf(linijka);//Bez tego leci Index out of range w GrupKDS
                        }
                        // The bill amount is recomputed from its current lines as the sum of
                        // quantity times gross price; for example, 2 × 10.50 + 1 × 4.00 gives
                        // 25.00.
                        R.DSR_KwotaRachunku = R.Linijki.Sum(X => X.DSL_Ilosc * X.DSL_CenaSprzedazyBrutto);
                    }
                }
                czyOK = true;
                Lista = null;
            }
            catch (Exception ex)
            {
                //DEBUG informacje
                ObslugaLiteDB.Singleton.Zapisz_LOG(new LOG("Error getting lines of bills", SQLObiekty.Aktualnyczas(),EnumTypLog.Exception), ex);
            }
            Zestaw = null;
            return ListaRachunkowPomocnicza;
        }




        /// <summary>
        /// Pobieranie rachunków wykonanych
        /// </summary>
        public static void PobierzRachunkiWykonane(string NazwaPSZ, int STA_ID)
        {
            // The range starts at Biezace.MaksymalnyTypLinijki and ends at 11, so this selects
            // bills at or above the type limit used for open bills.
            DataSet Zestaw = SQLDostep.PobierzRachunkiZBazy(STA_ID, Biezace.OPR_ID, NazwaPSZ, Biezace.MaksymalnyTypLinijki, 11);
            // On no data the method returns and leaves Biezace.RachunkiWykonane as it was.
            if (Zestaw == null || Zestaw.Tables.Count == 0)
                return;

            try
            {
                List<Rachunek> ListaRachunkow = new List<Rachunek>();
                string Blad = string.Empty;
                foreach (DataRow Wiersz in Zestaw.Tables[0].Rows)
                {
                    Rachunek Nowy = new Rachunek();
                    if (Nowy.FromDataRow(Wiersz, out Blad))
                        ListaRachunkow.Add(Nowy);
                    else
                    {
                        //DEBUG informacje
                        ObslugaLiteDB.Singleton.Zapisz_LOG(new LOG("Error in converting datarow to Rachunek " + Blad, SQLObiekty.Aktualnyczas(), EnumTypLog.Exception));
                    }
                }
                // The whole list is swapped in one assignment under LockRachunkowWykonanych, so
                // readers holding that lock see either the old list or the new one.
                lock (Biezace.LockRachunkowWykonanych)
                {
                    Biezace.RachunkiWykonane = ListaRachunkow;
                }
            }
            catch (Exception ex)
            {
                ObslugaLiteDB.Singleton.Zapisz_LOG(new LOG("Error getting completed bills", DateTime.Now, EnumTypLog.Exception), ex);
                // After an exception, the list is only made non-null; a list that already exists
                // is kept.
                if (Biezace.RachunkiWykonane == null)
                    Biezace.RachunkiWykonane = new List<Rachunek>();

            }
        }

        /// <summary>
        /// Pobieranie linijek rachunków wykonanych
        /// </summary>
        public static void PobierzLinijkiRachunkowWykonane(string NazwaPSZ, int STA_ID)
        {
            // Fetches lines with the same type range as PobierzRachunkiWykonane, to match the
            // bills that method stored.
            DataSet Zestaw = SQLDostep.PobierzLinijkiZBazy(STA_ID, Biezace.OPR_ID, NazwaPSZ, Biezace.MaksymalnyTypLinijki, 11);
            if (Zestaw == null)
                return;
            try
            {
                // Linijki są w kolekcji posortowanych sortedlist'ach, do użytku potrzebny jest do wszystkich linijek tam KOD HASH albo polaczony typ DSL Typ i ID
                SortedList<long, Linijka> Lista = new SortedList<long, Linijka>();
                long DSLIDPowiazana;
                Linijka LinijkaRodzic;
                foreach (DataRow Wiersz in Zestaw.Tables[0].Rows)
                {
                    if (Wiersz["PSZ_Wybrany"] != DBNull.Value && Convert.ToBoolean(Wiersz["PSZ_Wybrany"]))
                    {
                        DSLIDPowiazana = Wiersz["DSL_DSLIDPowiazana"] == DBNull.Value ? 0 : Convert.ToInt64(Wiersz["DSL_DSLIDPowiazana"]);
                        if (DSLIDPowiazana != 0)
                        {
                            if (Lista.TryGetValue(DSLIDPowiazana, out LinijkaRodzic))//Musi mnieć rodzica, bo najpierw w sortedliscie tworzony jest rodzic
                            {
                                //Dodaje polaczony typ DSL
                                Skladnik NowySkladnik = new Skladnik();
                                if (NowySkladnik.FromDataRow(Wiersz))
                                {
                                    LinijkaRodzic.Skladniki.Add(NowySkladnik);
                                }
                                else
                                {
                                    //DEBUG informacje
                                    ObslugaLiteDB.Singleton.Zapisz_LOG(new LOG("Error in converting datarow to Skladnik", SQLObiekty.Aktualnyczas(), EnumTypLog.Exception));
                                }
                            }
                            else
                            {
                                //DEBUG informacje
                                ObslugaLiteDB.Singleton.Zapisz_LOG(new LOG("Error finding Linijka for skladnik", SQLObiekty.Aktualnyczas(), EnumTypLog.Exception));
                            }

                        }
                        else
                        {
                            //Konstruktor tworzy skladowne na podstawie wiersza
                            Linijka NowaLinijka = new Linijka();
                            // Unlike the open bill version, there is no check on line type here,
                            // so every converted line is kept.
                            if (NowaLinijka.FromDataRow(Wiersz))
                                Lista.Add(NowaLinijka.DSL_ID, NowaLinijka);
                            else
                            {
                                //DEBUG informacje
                                ObslugaLiteDB.Singleton.Zapisz_LOG(new LOG("Error in converting datarow to Linijka", SQLObiekty.Aktualnyczas(), EnumTypLog.Exception));
                            }
                        }
                    }
                }

                if (Lista.Count > 0)
                {
                    // Works on the list object that PobierzRachunkiWykonane last stored, and runs
                    // without taking LockRachunkowWykonanych.
                    foreach (var R in Biezace.RachunkiWykonane)
                    {
                        if (R.Linijki == null)
                            R.Linijki = new List<Linijka>();
                        else
                            R.Linijki.Clear();

                        // Lines are added in DSL_ID order, the key order of the SortedList, with
                        // no resorting and no Pozycja values.
                        R.Linijki.AddRange(
                            Lista.Values.Where(X => X.DSL_DSRID == R.DSR_ID)
                            );
                        R.DSR_KwotaRachunku = R.Linijki.Sum(X => X.DSL_Ilosc * X.DSL_CenaSprzedazyBrutto);
                    }
                }
                Lista = null;

                //Linijka ze stanem 10 znaczy, że rachunek już został rozkręcony i dlatego w wykonanych musi mieć linijki - jeżeli działamy wstecz to RachunekWykonany jest wstanie stworzyć sobie linijki żeby pokazać je poprawnie
                Biezace.RachunkiWykonane.RemoveAll(X => !X.Linijki.Any());
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Pobieranie paskow z garmażerką
        /// </summary>
        public static List<Garmazerka> StanyGarmazerki()
        {
            // Without a valid station number (zero or negative), no query is made and an empty
            // list is returned.
            if (STA_ID <= 0)
                return new List<Garmazerka>();
            string StanyGarmazerki = SQLDostep.PobierzGarmazerka_StanyArtykulow(STA_ID);
            try
            {
                // The server sends the states as a JSON array of Garmazerka objects, and a parse
                // error gives an empty list.
                return Newtonsoft.Json.JsonConvert.DeserializeObject<List<Garmazerka>>(StanyGarmazerki);
            }
            catch (Exception ex)
            {

                return new List<Garmazerka>();
            }
        }

        /// <summary>
        /// Pobieranie informacji o ostatnim operatorze tego dokumentu
        /// </summary>
        /// <param name="DSLID">DSL do którego należy </param>
        /// <param name="DSL_OPRID">Operator ktory ostatnio zmienił stan linijki dokumentu, nie wagi</param>
        /// <param name="DSR_OPRID">Operator który otworzył rachunek</param>
        public static bool InformacjeOWlascicieluLinijki(long DSLID, out int DSL_OPRID, out int DSR_OPRID, out bool CzyGrupowy)
        {
            // The out values are set first, so they hold 0 and false whenever the method returns
            // false.
            DSL_OPRID = 0;
            DSR_OPRID = 0;
            CzyGrupowy = false;

            // DSLID is a long, so the SQL text only ever contains its decimal digits; only the
            // first result row is read.
            DataSet Zestaw = SQLDostep.PobierzDataSet("DECLARE @DSLID BIGINT SET @DSLID=" + DSLID.ToString()
                                                + " SELECT DSL_OPRID,DSR_OPRID,TOR_CzyGrupowy " +
                                                    " FROM dbo.DSL_DokumentySprzedazyLinijki WITH (NOLOCK) " +
                                                    "JOIN dbo.DSR_DokumentySprzedazyRachunki WITH (NOLOCK) ON DSL_DSRID=DSR_ID" +
                                                    " JOIN dbo.TOR_TypyOtwarciaRachunku WITH (NOLOCK) ON DSR_TORID=TOR_ID" +
                                                    " WHERE DSL_ID=@DSLID");
            if (Zestaw == null || Zestaw.Tables.Count == 0 || Zestaw.Tables[0].Rows.Count == 0)
                return false;
            // A NULL operator column becomes 0, and a NULL TOR_CzyGrupowy becomes false.
            DSL_OPRID = Zestaw.Tables[0].Rows[0]["DSL_OPRID"] != DBNull.Value ? Convert.ToInt32(Zestaw.Tables[0].Rows[0]["DSL_OPRID"]) : 0;
            DSR_OPRID = Zestaw.Tables[0].Rows[0]["DSR_OPRID"] != DBNull.Value ? Convert.ToInt32(Zestaw.Tables[0].Rows[0]["DSR_OPRID"]) : 0;
            CzyGrupowy = Zestaw.Tables[0].Rows[0]["TOR_CzyGrupowy"] != DBNull.Value && Convert.ToBoolean(Zestaw.Tables[0].Rows[0]["TOR_CzyGrupowy"]);
            return true;
        }

        #endregion

        #region Inne

        /// <summary>
        /// Zaktualizuj rachunki na ekranie
        /// </summary>
        public static void ZaktualizujRachunki(List<Rachunek> listaRachunkowPomocnicza)
        {
            // Everything below runs under LockRachunkow, so readers that take this lock never see
            // a half-sorted Biezace.Rachunki.
            lock (Biezace.LockRachunkow)
            {
                //Usuwanie rachunków którym nie ustaliliśmy linijek z SQLa
                listaRachunkowPomocnicza = listaRachunkowPomocnicza.Where(X => X.Linijki.Any()).ToList();

                List<long> ids = listaRachunkowPomocnicza.Select(X => X.DSR_ID).ToList();
                //Dodajemy do SLOWNIKA te ktore zmieniły mieejsce, na koniec po konwersji usuniamy te których nie ma w obecnej liście 
                Biezace.ListaZmienionychMiejscRachunkowNaLiscie = Biezace.ListaZmienionychMiejscRachunkowNaLiscie.Where(X => ids.Contains(X.Value)).ToDictionary(X => X.Key, X => X.Value);

                Biezace.Rachunki = listaRachunkowPomocnicza.Where(X => X.Linijki.Any()).ToList();
                //Sortowanie. 1.Najważniejszy jest czy Przypięty. linijki przypięte zawsze są na początku
                //Później sortowanie po czasie. I tutaj jest wybór czasu 
                //Można sortować wedug: DataNajstarszejLinijki, DataNajnowszejLinijki,DataNajnowszejNiewydanejLinijki

                if (Biezace.JakZmieniamyRachunki == EnumPoCzymZmieniamyRachunki.PoCzasieOdZabonowaniaNajnowszejNiewydanejLinijki)
                {
                    // OrderBy on the bool CzyPrzypiety puts bills with false before those with
                    // true. Within each group, bills are sorted by their newest line time, and the
                    // newest come first when CzyNoweRachunkiZLewej is set.
                    if (Biezace.CzyNoweRachunkiZLewej)
                        Biezace.Rachunki = Biezace.Rachunki.OrderBy(X => X.CzyPrzypiety).ThenByDescending(X => X.DataNajnowszejLinijki).ToList();
                    else
                        Biezace.Rachunki = Biezace.Rachunki.OrderBy(X => X.CzyPrzypiety).ThenBy(X => X.DataNajnowszejLinijki).ToList();
                }
                else
                if (Biezace.CzyNoweRachunkiZLewej)
                {
                    // The other modes sort by the oldest line time. For example, with oldest lines
                    // at 10:05 and 10:20 and CzyNoweRachunkiZLewej set, the 10:20 bill comes
                    // first.
                    Biezace.Rachunki = Biezace.Rachunki.OrderBy(X => X.CzyPrzypiety).ThenByDescending(X => X.DataNajstarszejLinijki).ToList();
                }
                else
                {
                    Biezace.Rachunki = Biezace.Rachunki.OrderBy(X => X.CzyPrzypiety).ThenBy(X => X.DataNajstarszejLinijki).ToList();
                }
                foreach (var rachunek in Biezace.Rachunki)//I ustawiam pozycje
                {
                    // Pozycja is the 0-based index after sorting, so it matches the order in which
                    // the bills appear on screen.
                    rachunek.Pozycja = Biezace.Rachunki.IndexOf(rachunek);
                }
            }
        }

        /// <summary>
        /// Pobieranie receptury artykułu
        /// </summary>
        public static void PobierzRecepture(long DSL_ID)
        {
            // The list is cleared first, so every early return below leaves an empty recipe list
            // rather than the previous article's recipe.
            Biezace.RecepturaLista = new List<Receptura>();
            decimal Ilosc = 0;
            int ARTID = 0;
            try
            {
                Linijka linijka = null;
                lock (Biezace.LockRachunkow)
                {
                    // When no line has this DSL_ID, linijka is null and the next line throws. The
                    // empty catch then leaves Ilosc and ARTID at 0, and the check below returns.
                    linijka = Biezace.Rachunki.SelectMany(X => X.Linijki).FirstOrDefault(X => X.DSL_ID == DSL_ID);
                }
                Ilosc = linijka.DSL_Ilosc;
                ARTID = linijka.DSL_ARTID;
            }
            catch (Exception ex)
            {

            }

            // A zero or negative quantity or article id ends the method before the recipe query.
            if (Ilosc <= 0 || ARTID <= 0)
                return;


            string Receptura = SQLDostep.PobierzReceptureArtykulu(ARTID);
            // A null or empty recipe string leaves the empty list that was set at the start.
            if (!string.IsNullOrEmpty(Receptura))
            {
                try
                {
                    List<Receptura> Temp = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Receptura>>(Receptura);
                    if (Temp == null)
                        return;
                    // The lock is taken on the list object that is current at that moment, and
                    // that object is then replaced by Temp.
                    lock (Biezace.RecepturaLista)
                    {
                        Biezace.RecepturaLista = Temp;
                    }
                }
                catch (Exception ex)
                {
                    Biezace.RecepturaLista = new List<Receptura>();
                }
            }

        }


        /// <summary>
        /// Aktualny czas pobrany z bazy
        /// </summary>
        /// <returns>Czas</returns>
        public static DateTime Aktualnyczas()
        {
            // Within 12 hours of the last attempt, the result is local time shifted by the stored
            // offset. For example, if local was 08:00:00 and the server 08:00:30, the offset is
            // +30 s; a call at 14:00:00 local returns 14:00:30, and the first call at or after
            // 20:00:00 queries the server again.
            DateTime Lokalnie = DateTime.Now;

            if (Lokalnie- OstatniaKontrola< TimeSpan.FromHours(12))
                return Lokalnie + RoznicaZSerwerem; //Co dwanaście godzin pobieram czas z serwera

            try
            {
                // The time is stored before the query, so any call to this method made while the
                // query runs gets the cached path instead of querying again.
                OstatniaKontrola = Lokalnie; //log błędu tego pytania sam pyta o czas: do końca pytania bez serwera
                DateTime PobraneZSerwera;
                // When the server text cannot be parsed, the last attempt is reset to MinValue so
                // the next call tries again, and this call returns local time without the offset.
                if(!DateTime.TryParse(SQLDostep.PobierzCzasZBazy(), out PobraneZSerwera))
                {
                    OstatniaKontrola = DateTime.MinValue;
                    return Lokalnie;
                }    
                // The offset is stored as server minus local, so a server that is behind gives a
                // negative offset that later calls add.
                RoznicaZSerwerem = PobraneZSerwera-Lokalnie;
                OstatniaKontrola = Lokalnie;


                return PobraneZSerwera;
            }
            catch (Exception)
            {
                // Any exception is handled the same way as a parse failure: the next call retries,
                // and this call returns unadjusted local time.
                OstatniaKontrola = DateTime.MinValue;
                return Lokalnie;
            }


        }

        /// <summary>
        /// Pobieranie nazwy restauracji
        /// </summary>
        public static string PobierzNazweRestauracji()
        {
            // Uses Biezace.STA_ID through the static import.
            return SQLDostep.PobierzNazweRestauracji(STA_ID);
        }


        /// <summary>
        /// Pobieranie Nr Referencyjny za wielkość nr R
        /// </summary>
        /// <returns>ilość cyfr</returns>
        public static byte PobierzIloscCyfrNrR()
        {
            string IloscCyfrString = SQLDostep.PobierzIloscCyfrNrR(STA_ID);
            byte IloscCyfr;

            // Returns 0 for null, blank, non-numeric or out-of-range text; for example, "4" gives
            // 4, while "300" gives 0 because it does not fit in a byte.
            if (!string.IsNullOrWhiteSpace(IloscCyfrString) && byte.TryParse(IloscCyfrString, out IloscCyfr))
                return IloscCyfr;
            else
                return 0;
        }

        #endregion
    }
}
