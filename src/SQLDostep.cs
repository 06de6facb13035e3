using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using System.Data;

namespace KDS_Android
{
    /// <summary>
    /// Each query opens a new connection per attempt and retries up to three times. BlokadaSQL is
    /// the exception: it reuses one long-lived connection.
    /// </summary>
    public static class SQLDostep
    {
        /// <summary>
        /// Empty means not configured. Every helper then returns its empty or failure value without
        /// connecting.
        /// </summary>
        public static string connectionString = String.Empty;
        private static SqlConnection sqlPolaczenieBlokada = null;

        /// <summary>
        /// All four values must be non-empty. Otherwise the method returns false and the previous
        /// connectionString stays in force. The English session language fixes how the server reads
        /// date literals, such as the one sent by PrzesunSemafor.
        /// </summary>
        public static bool CreateConnectionString(string myServerName, string myDataBase, string myUsername, string myPassword)
        {
            if (String.IsNullOrEmpty(myServerName) || String.IsNullOrEmpty(myDataBase)
                || String.IsNullOrEmpty(myUsername) || String.IsNullOrEmpty(myPassword))
            {
                return false;
            }
            connectionString = new SqlConnectionStringBuilder { DataSource = myServerName, InitialCatalog = myDataBase, UserID = myUsername, Password = myPassword, CurrentLanguage = "English", ApplicationName = "S4HKDS" }.ConnectionString;
            return true;
        }

        /// <summary>
        /// Pobiera z wyniku info o najnowszej wersji programu POS.
        /// </summary>
        /// <returns>JSON wyniku.</returns>
        public static string PobierzInfoOS4H()
        {
            // FOR JSON returns the row as JSON text. The result is empty when there is no row or
            // the query fails.
            return PobierzString("SELECT TOP 1 * FROM dbo.HIW_HistoriaWersji with (nolock) ORDER BY HIW_Data DESC FOR JSON AUTO");
        }

        /// <summary>
        /// Pobiera jeden wynik gdzie STA_ID
        /// </summary>
        /// <param name="STA_Nr">Nr stanowiska POS KDS</param>
        /// <returns></returns>
        public static string PobierzIDStanowiska(string STA_Nr)
        {
            // Only the reparsed long goes into the SQL text, so a non-numeric argument returns
            // empty without querying.
            if (!long.TryParse(STA_Nr, out long nrStanowiska))
            {
                return string.Empty;
            }
            return PobierzString("select top 1 STA_ID from STA_Stanowiska with (nolock) where STA_Nr=" + nrStanowiska);
        }

        /// <summary>
        /// Pobiera jeden wynik gdzie STA_SSPID
        /// </summary>
        /// <param name="STA_ID">ID stanowiska tabela STA_Stanowiska</param>
        /// <returns></returns>
        public static string PobierzIDStanowiskaSprzedazy(string STA_ID)
        {
            if (!long.TryParse(STA_ID, out long idStanowiska))
            {
                return string.Empty;
            }
            return PobierzString("select top 1 STA_SSPID from STA_Stanowiska  with (nolock) where STA_ID=" + idStanowiska);
        }

        /// <summary>
        /// Pobiera ilość kds w systemie ZMI_IloscKDS.
        /// </summary>
        /// <returns></returns>
        public static string PobierzIloscKDS()
        {
            // There is no TOP, so only the first row's value is returned.
            return PobierzString("select ZMI_IloscKDS from ZMI_Zmienne  with (nolock)");
        }

        /// <summary>
        /// Sprawdza czy wybrana baza posiada funkcję o nazwie fnDSL_LinijkiDlaAndroidKDS.
        /// </summary>
        /// <returns></returns>
        public static bool SprawdzObecnoscFnDSL_LinijkiDlaAndroidKDS()
        {
            // 'TF' selects table-valued functions and 'P' selects stored procedures. Any returned
            // id counts as present, and a failed query reads as absent.
            string odpowiedz = PobierzString("select id from sys.sysobjects  with (nolock) where name='fnDSL_LinijkiDlaAndroidKDS' and xtype='TF'");
            if (string.IsNullOrEmpty(odpowiedz))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sprawdza czy wybrana baza posiada procedurę o nazwie spDSL_ZmienStanZamowieniaKDS
        /// </summary>
        /// <returns></returns>
        public static bool SprawdzObecnoscspDSL_ZmienStanZamowieniaKDS()
        {
            string odpowiedz = PobierzString("select id from sys.sysobjects  with (nolock) where name='spDSL_ZmienStanZamowieniaKDS' and xtype='P'");
            if (string.IsNullOrEmpty(odpowiedz))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Sprawdza wersję programu SQL na jakim wykonywana jest baza.
        /// W liście w pierwszej pozycji umieszczana jest nazwa programu, w drugiej pozycji wersja programu.
        /// </summary>
        /// <returns>Lista, w pierwszej pozycji umieszczana jest nazwa programu, w drugiej pozycji wersja programu.</returns>
        public static List<string> WersjaSQL()
        {
            List<string> listaPozycji = new List<string>();
            // The list is empty when there is no connection string or no row comes back.
            DataSet daneSQLWersja = PobierzDataSet("Select @@version as Opis, SERVERPROPERTY('ProductVersion') as Wersja");
            if (daneSQLWersja != null && daneSQLWersja.Tables.Count > 0 && daneSQLWersja.Tables[0].Rows.Count > 0)
            {
                listaPozycji.Add(daneSQLWersja.Tables[0].Rows[0]["Opis"].ToString());
                listaPozycji.Add(daneSQLWersja.Tables[0].Rows[0]["Wersja"].ToString());
            }
            return listaPozycji;
        }

        /// <summary>
        /// Sprawdza czy wybrana baza posiada funkcję o nazwie fnDSR_RachunkiDlaAndroidKDS.
        /// </summary>
        /// <returns></returns>
        public static bool SprawdzObecnoscFnDSR_RachunkiDlaAndroidKDS()
        {
            string odpowiedz = PobierzString("select id from sys.sysobjects  with (nolock) where name='fnDSR_RachunkiDlaAndroidKDS' and xtype='TF'");
            if (string.IsNullOrEmpty(odpowiedz))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        ///  Pobiera informację o nazwach stanowisk sprzedaży.
        /// </summary>
        /// <returns></returns>
        public static DataSet PobierzSSPNazwy()
        {
            return PobierzDataSet("select SSP_ID, SSP_Nazwa from SSP_StanowiskaSprzedazy  with (nolock)");
        }

        /// <summary>
        /// Przesuwa semafor do wskazanej daty i godziny.
        /// </summary>
        /// <param name="Czas"></param>
        /// <returns></returns>
        public static bool PrzesunSemafor(DateTime Czas)
        {
            // The batch selects 1 unless the UPDATE raised an error, and only that 1 gives true.
            // An UPDATE touching zero rows still yields true.
            DataSet odpowiedz = PobierzDataSet("UPDATE dbo.SEM_Semafor SET SEM_ZmianaRachunkowPOSKDS='" + Czas.ToString("yyyy-MM-dd HH:mm:ss") + "' if @@error>0 select -1 else select 1");
            if (odpowiedz != null && odpowiedz.Tables.Count > 0 && odpowiedz.Tables[0].Rows.Count > 0 && odpowiedz.Tables[0].Rows[0][0].ToString() == "1")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Pobiera z bazy danych nazwę restauracji na stanowisku host.
        /// </summary>
        /// <param name="STA_ID"></param>
        /// <returns>Nazwa restauracji</returns>
        public static string PobierzNazweRestauracji(int STA_ID)
        {
            return PobierzString("select PAR_FirmaNazwa1 from fnPAR_OdczytajParametry("+STA_ID+")");
        }

        /// <summary>
        /// Metoda pobiera z bazy ilość cyfr w numerze rachunku.
        /// </summary>
        /// <param name="STA_ID"></param>
        /// <returns></returns>
        public static string PobierzIloscCyfrNrR(int STA_ID)
        {
            return PobierzString("select dbo.fnKNF_PodajWartosc('P.IloscCyfr',0," + STA_ID.ToString() + ")");
        }

        /// <summary>
        /// Metoda pobiera z bazy PIN dla wskazanego operatora.
        /// </summary>
        /// <param name="OPR_ID"></param>
        /// <returns></returns>
        public static string PobierzPINPoOPR(int OPR_ID)
        {
            return PobierzString("select top 1 OPR_PIN from OPR_Operatorzy  with (nolock) WHERE OPR_ID=" + OPR_ID);
        }

        /// <summary>
        /// Metoda pobiera z bazy ID operatora z bazy danych dla wskazanego OPR_Skrot.
        /// </summary>
        /// <param name="OPR_Skrot"></param>
        /// <returns></returns>
        public static string PobierzIDOperatora(string OPR_Skrot)
        {
            // Doubling single quotes keeps the name as one SQL literal. A null name becomes the
            // empty literal ''.
            return PobierzString("select top 1 OPR_ID from OPR_Operatorzy  with (nolock) where OPR_Skrot='" + OPR_Skrot?.Replace("'", "''") + "'");
        }

        /// <summary>
        /// Pobiera wartość ZMI_TrzyCyfroweKwoty.
        /// </summary>
        /// <returns></returns>
        public static string PobierzIloscMiejscPoPrzecinkuDlaKwot()
        {
            return PobierzString(String.Format("select top 1 ZMI_TrzyCyfroweKwoty from ZMI_Zmienne  with (nolock)"));
        }

        /// <summary>
        /// Pobiera dla wskazanej receptury liczbę porcji gotowych po tej recepturze.
        /// </summary>
        /// <returns></returns>
        public static string PobierzIloscPorcjiPoRENID(int RENID)
        {
            return PobierzString(String.Format("select REN_IloscPorcji from REN_RecepturyNaglowki  with (nolock) WHERE REN_ID = {0}", RENID));
        }

        /// <summary>
        /// Pobiera rachunki z bazy danych.
        /// </summary>
        /// <param name="STA_ID">ID stanowiska dla którego pobierane są rachunki</param>
        /// <param name="OPR_ID">ID operatora dla którego pobierane są rachunki</param>
        /// <param name="NazwyPSZ">Lista Id obszarów sprzedaży dla których pobierane są rachunki</param>
        /// <param name="iMin">Rachunki większe od iMin</param>
        /// <param name="iMax">Rachunki mniejsze od iMax</param>
        /// <returns>DataSet rachunków. Z listą linijek</returns>
        public static DataSet PobierzRachunkiZBazy(long STA_ID, int OPR_ID, string NazwyPSZ, int iMin, int iMax)
        {
            // NazwyPSZ is sent as one quoted literal with quotes doubled; null becomes ''.
            return PobierzDataSet(string.Format("select * from fnDSR_RachunkiDlaAndroidKDS({0},{1},'{2}',{3},{4})", STA_ID, OPR_ID, NazwyPSZ?.Replace("'", "''"), iMin, iMax));
        }

        /// <summary>
        /// Wykonuje dla wskazanej komendy procedurę na serwerze.
        /// </summary>
        /// <param name="p_sqlKomenda">Odpowiednio zbudowana odwołanie do procedury</param>
        /// <returns>
        /// Odpowiedź co do wykonania procedury.
        /// </returns>
        public static int WykonajProcedure(SqlCommand p_sqlKomenda)
        {
            // -99999998 means no connection string, and -99999999 means all three attempts failed.
            // The command must carry an int parameter named @RETURN_VALUE, or each attempt throws
            // and counts as a failure.
            if (string.IsNullOrEmpty(connectionString)) return -99999998;
            int iLicz = 3;
            while (iLicz > 0)
            {
                iLicz--;
                using (SqlConnection sqlPolaczenie = new SqlConnection(connectionString))
                {
                    try
                    {
                        // A failed open is only logged. The execute that follows then fails, and
                        // the attempt is used up.
                        sqlPolaczenie.Open();
                    }
                    catch (Exception ex)
                    {
                        ObslugaLiteDB.Singleton.Zapisz_LOG(new LOG("Open connection exception.", DateTime.Now, EnumTypLog.Exception), ex, "WykonajProcedure");
                    }
                    try
                    {
                        p_sqlKomenda.Connection = sqlPolaczenie;
                        p_sqlKomenda.CommandType = CommandType.StoredProcedure;
                        p_sqlKomenda.ExecuteNonQuery();
                        return ((int)p_sqlKomenda.Parameters["@RETURN_VALUE"].Value);
                    }
                    catch (SqlException e)
                    {
                        ObslugaLiteDB.Singleton.Zapisz_LOG(new LOG("SQL exception occurred.", DateTime.Now, EnumTypLog.Exception), e, "WykonajProcedure");
                    }
                    catch (Exception ex)
                    {
                        ObslugaLiteDB.Singleton.Zapisz_LOG(new LOG("Generic exception occurred.", DateTime.Now, EnumTypLog.Exception), ex, "WykonajProcedure");
                    }
                }
                // This is reached only after a failed attempt, since success returns. Three
                // failures block the caller for at least 600 ms plus any timeouts.
                System.Threading.Thread.Sleep(200);
            }
            return -99999999;
        }

    
        /// <summary>
        /// Przechodzi test połączenia z bazą.
        /// </summary>
        /// <returns>Odpowiedź co do spełnienia wszystkich wymogów wobec bazy danych.</returns>
        public static bool TestPolaczniaZBazaWatek(out string KomunikatBledu)
        {
            // False with an empty message means no connection string is set.
            KomunikatBledu = string.Empty;
            if (string.IsNullOrEmpty(connectionString))
            {
                return false;
            }
            using (SqlConnection sqlPolaczenie = new SqlConnection(connectionString))
            {
                try
                {
                    sqlPolaczenie.Open();
                    // ServerVersion such as "13.00.5026" yields major version 13. "12.0.2000"
                    // yields 12 and is rejected.
                    string glownaWersja = (sqlPolaczenie.ServerVersion.Split(new char[] { '.' }))[0];
                    int wersja = int.Parse(glownaWersja);
                    if (wersja < 13)
                    {
                        KomunikatBledu = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Posiadasz starą wersję SQL.\nKDS współpracuje z SQL w wersji 13 lub wyższej.");
                        return false;
                    }
                    return true;
                }
                catch (SqlException e)
                {
                    // 0 is an unreachable server, 4060 a database that can't be opened, and 18456
                    // a failed login. Each message names the setting to check.
                    switch (e.Number)
                    {
                        case 0:
                            KomunikatBledu = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Serwer");
                            break;
                        case 4060:
                            KomunikatBledu = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Baza danych");
                            break;
                        case 18456:
                            KomunikatBledu = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Użytkownik") + ", " + NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Hasło");
                            break;
                        default:
                            KomunikatBledu = "Error number: " + e.Number.ToString();
                            break;
                    }
                    return false;
                }
                catch (Exception ex)
                {
                    KomunikatBledu = ex.Message;
                    return false;
                }
            }
        }

        /// <summary>
        /// Metoda wykonania na serwerze bazodanowym SQL Server dowolnego zapytania SQL.
        /// </summary>
        /// <param name="p_strKomenda"></param>
        /// <returns>DataSet</returns>
        public static DataSet PobierzDataSet(string p_strKomenda)
        {
            // Null comes only from a missing connection string. After three failures the DataSet
            // comes back as the last attempt left it, so callers check the table and row counts.
            if (string.IsNullOrEmpty(connectionString)) return null;
            DataSet retDataSet = new DataSet();
            int iLicz = 3;
            while (iLicz > 0)
            {
                iLicz--;
                try
                {
                    using (SqlConnection sqlConnection = new SqlConnection(connectionString))
                    {
                        try
                        {
                            sqlConnection.Open();
                            using (SqlDataAdapter sqlAdapter = new SqlDataAdapter(p_strKomenda, sqlConnection))
                            {
                                // Reset runs only once the connection is open. A failure before
                                // that leaves whatever the previous attempt filled.
                                retDataSet.Reset(); // bez wierszy z nieudanej wcześniejszej próby
                                sqlAdapter.Fill(retDataSet);
                                return retDataSet;
                            }
                        }
                        catch (SqlException e)
                        {
                            ObslugaLiteDB.Singleton.Zapisz_LOG(new LOG("SQL exception occurred.", SQLObiekty.Aktualnyczas(), EnumTypLog.Exception), e, "PobierzDataSet");
                        }
                        catch (Exception ex)
                        {
                            ObslugaLiteDB.Singleton.Zapisz_LOG(new LOG("Generic exception occurred 1 place.", SQLObiekty.Aktualnyczas(), EnumTypLog.Exception), ex, "PobierzDataSet");
                        }
                    }
                }
                catch (Exception ex)
                {
                    ObslugaLiteDB.Singleton.Zapisz_LOG(new LOG("Generic exception occurred 2 place.", SQLObiekty.Aktualnyczas(), EnumTypLog.Exception), ex, "PobierzDataSet");
                }

                Thread.Sleep(200);
            }
            return retDataSet;
        }

        /// <summary>
        /// Pobiera jedną wartość z bazy danych.
        /// </summary>
        /// <param name="p_strKomenda"></param>
        /// <returns></returns>
        public static string PobierzString(string p_strKomenda)
        {
            // There is no pause between these retries. A query with no row returns null, while a
            // NULL value or three failures return "". Callers use IsNullOrEmpty for that reason.
            if (string.IsNullOrEmpty(connectionString)) return string.Empty;
            int iLicz = 3;
            while (iLicz > 0)
            {
                iLicz--;
                try
                {
                    using (SqlConnection sqlConnection = new SqlConnection(connectionString))
                    {
                        try
                        {
                            sqlConnection.Open();
                            using (SqlCommand sqlComm = new SqlCommand(p_strKomenda, sqlConnection))
                            {
                                return sqlComm.ExecuteScalar()?.ToString();
                            }
                        }
                        catch (SqlException e)
                        {
                            ObslugaLiteDB.Singleton.Zapisz_LOG(new LOG("SQL exception occurred.", SQLObiekty.Aktualnyczas(), EnumTypLog.Exception), e, "PobierzString");
                        }
                        catch (Exception ex)
                        {
                            ObslugaLiteDB.Singleton.Zapisz_LOG(new LOG("Generic exception occurred 1 place .", SQLObiekty.Aktualnyczas(), EnumTypLog.Exception), ex, "PobierzString");
                        }
                    }
                }
                catch (Exception ex)
                {
                    ObslugaLiteDB.Singleton.Zapisz_LOG(new LOG("Generic exception occurred 2 place.", SQLObiekty.Aktualnyczas(), EnumTypLog.Exception), ex, "PobierzString");
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Pobiera Artykuły Ważone.
        /// </summary>
        /// <returns></returns>
        public static DataSet PobierzARTID_Wazone()
        {
            return PobierzDataSet("select ART_ID from ART_Artykuly  with (nolock) where ART_CzyWazony = 1");
        }

        /// <summary>
        /// Pobiera przez funkcję ich recepturę.
        /// </summary>
        /// <param name="ART_ID"></param>
        /// <returns></returns>
        public static string PobierzReceptureArtykulu(int ART_ID)
        {
            return PobierzString(string.Format("SELECT * FROM fnRELPobierzRecepturyLinijki({0}) for json auto", ART_ID));
        }

        /// <summary>
        /// Pobiera z bazy danych obrazek artykułu.
        /// </summary>
        /// <param name="DSL_ARTID"></param>
        /// <returns></returns>
        public static string PobierzObrazekArtykulu(int DSL_ARTID)
        {
            return PobierzString("SELECT OBR_Image FROM OBR_Obrazki  with (nolock) inner join ART_Artykuly  with (nolock) on ART_OBRIDMaly = OBR_ID where ART_ID = "
                + DSL_ARTID + " ");
        }

        /// <summary>
        /// Pobiera daty semafora ZmianaRachunków POS.
        /// </summary>
        /// <returns></returns>
        public static CzasySemafora fnSEM_Semafory()
        {
            // A missing row leaves both times at their defaults. A NULL or unparsable column
            // becomes DateTime.MinValue.
            DataSet dane = PobierzDataSet("select SEM_ZmianaRachunkowPOS,SEM_ZmianaRachunkowPOSKDS from fnSEM_Semafory()");
            CzasySemafora wynik = new CzasySemafora();
            if (dane != null && dane.Tables.Count > 0 && dane.Tables[0].Rows.Count > 0)
            {
                DateTime temp;
                if (!DateTime.TryParse(dane.Tables[0].Rows[0]["SEM_ZmianaRachunkowPOS"].ToString(), out temp))
                {
                    temp = DateTime.MinValue;
                }
                wynik.CzasZmianyRachunkow = temp;
                // The KDS column is converted only when it is a DateTime. The round-trip "o"
                // format keeps the value intact through the parse.
                if (!DateTime.TryParse((dane.Tables[0].Rows[0]["SEM_ZmianaRachunkowPOSKDS"] as DateTime?)?.ToString("o"), out temp))
                {
                    temp = DateTime.MinValue;
                }
                wynik.CzasZmianyRachunkowKDS = temp;
                return wynik;
            }
            return wynik;
        }

        /// <summary>
        /// Pobiera stan zamówienia.
        /// </summary>
        /// <param name="DSL_ID"></param>
        /// <returns></returns>
        public static string PobierzStanZamowienia(long DSL_ID)
        {
            return PobierzString(String.Format("SELECT DSL_DLSID,DSL_DataStorna FROM DSL_DokumentySprzedazyLinijki  with (nolock) WHERE DSL_ID={0} for json auto", DSL_ID));
        }

        /// <summary>
        /// Pobiera wersję S4HPOS według bazy danych.
        /// </summary>
        /// <returns></returns>
        public static string fnHIW_AktualnaWersja()
        {
            return PobierzString(string.Format("select HIW_WersjaProgramu from fnHIW_AktualnaWersja()"));
        }

        /// <summary>
        /// Metoda pobiera informacje o stanach asortymentu programu Garmażerka od wskazanego POS.
        /// </summary>
        /// <param name="STA_ID">Stanowisko POS dla którego pobrane mają być informacje.</param>
        /// <returns></returns>
        public static string PobierzGarmazerka_StanyArtykulow(int STA_ID)
        {
            return PobierzString(string.Format("SELECT * FROM dbo.fnSXA_ListaDlaNowegoKDS({0}) for json auto", STA_ID));
        }

        /// <summary>
        /// Pobiera linijki z bazy danych.
        /// </summary>
        /// <param name="STA_ID">ID stanowiska dla którego pobierane są linijki</param>
        /// <param name="OPR_ID">ID operatora dla którego pobierane są linijki</param>
        /// <param name="NazwyPSZ">Lista Id obszarów sprzedaży dla których pobierane są linijki</param>
        /// <param name="iMin">Linijki większe od iMin</param>
        /// <param name="iMax">Linijki mniejsze od iMax</param>
        /// <returns>DataSet Linijek</returns>
        public static DataSet PobierzLinijkiZBazy(long STA_ID, int OPR_ID, string NazwyPSZ, int iMin, int iMax)
        {
            // Linked lines are returned ordered by DSL_DSLIDPowiazana.
            return PobierzDataSet(string.Format("select * from fnDSL_LinijkiDlaAndroidKDS({0},{1},'{2}',{3},{4}) order by DSL_DSLIDPowiazana", STA_ID, OPR_ID, NazwyPSZ?.Replace("'", "''"), iMin, iMax));
        }

        /// <summary>
        /// Pobieranie aktualnego czasu serwera baz danych SQL.
        /// </summary>
        /// <returns></returns>
        public static string PobierzCzasZBazy()
        {
            return PobierzString("SELECT GETDATE()");
        }

        /// <summary>
        /// Wykonuje na serwerze procedurę przez stale otwarte połączenie blokady.
        /// </summary>
        /// <param name="p_sqlKomenda">Odpowiednio zbudowane odwołanie do procedury</param>
        /// <returns>Wartość zwrócona przez procedurę lub kod błędu.</returns>
        public static int BlokadaSQL(SqlCommand p_sqlKomenda)
        {
            // Without a connection string this returns 0, not an error code. Failure codes here
            // are -999999998 for an open failure and -999999999 for an execute failure, which
            // differ from WykonajProcedure's. There is a single attempt and no retry.
            if (string.IsNullOrEmpty(connectionString)) return 0;
            // The connection is created once and reused across calls. Session-scoped state left by
            // one call is still there for the next.
            if (sqlPolaczenieBlokada == null)
            {
                sqlPolaczenieBlokada = new SqlConnection(connectionString);
            }
            if (sqlPolaczenieBlokada.State != ConnectionState.Open)
            {
                try
                {
                    sqlPolaczenieBlokada.Open();
                }
                catch (Exception)
                {
                    return -999999998;
                }
            }
            p_sqlKomenda.Connection = sqlPolaczenieBlokada;
            p_sqlKomenda.CommandType = CommandType.StoredProcedure;
            try
            {
                p_sqlKomenda.ExecuteNonQuery();
                return ((int)p_sqlKomenda.Parameters["@RETURN_VALUE"].Value);
            }
            catch (Exception)
            {
                return -999999999;
            }
        }
    }
}
