/*
 * Stores the app's settings, receipt layout schemas, exception entries and version history as
 * string values in Android SharedPreferences files, with each value keyed by an integer id. It
 * also keeps daily UTF-8 text log files in a "logs" folder under the app's files directory. One
 * lazily created instance is shared through Singleton. Preference reads and writes go through
 * WriteToSharedPreferences, ReadFromSharedPreferences and GetAllPreferences under one lock, and
 * log file work uses a second lock. At start-up, KonfiguracjaNaStart seeds every missing setting
 * with a default, creates default receipt header and line schemas when their collections are
 * empty, and then copies the parsed settings into the static Biezace state under LockKonfiguracji.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.Util;
using KDS_Android.Klasy;
using KDS_Android.Pomocnicze;
using Newtonsoft.Json;

namespace KDS_Android
{
    //** Poprzednia wersja LiteDB nie obslugiwala kodowania utf8. Dlatego postanowilem zastapic klasy dostepowe do plikow lite
    //** prostym odczytem z plikow sharedPreferences
    public class ObslugaLiteDB
    {
        /// <summary>
        /// Backing field for Singleton; it stays null until the first read of Singleton creates the
        /// instance.
        /// </summary>
        private static ObslugaLiteDB ObiektLiteDB;

        /// <summary>
        /// The first get creates the instance, which also runs the constructor's culture setup.
        /// Every later get returns that same object.
        /// </summary>
        public static ObslugaLiteDB Singleton
        {
            get
            {
                if (ObiektLiteDB == null)
                {
                    ObiektLiteDB = new ObslugaLiteDB();
                }
                return ObiektLiteDB;
            }
        }

        /// <summary>
        /// Field initializers run before the constructor body, so Application.Context is read as
        /// soon as the instance is created. Every log method uses this folder, and Zapisz_LOG
        /// creates it on demand.
        /// </summary>
        private string SciezkaDoPlikowLogu = Path.Combine(Android.App.Application.Context.FilesDir.AbsolutePath, "logs");

        /// <summary>
        /// These five names are used as SharedPreferences file names. The same five are listed in
        /// PobierzCalaKonfiguracje and UsunLite, so a new collection has to be added to both lists
        /// to be exported and cleared.
        /// </summary>
        private readonly string KolekcjaKonfiguracji = "ZALTAREN_KDSLinijkiKonfiguracj";
        private readonly string KolekcjaSchematRachunku = "ZALTAREN_KDSSchematRachunku";
        private readonly string KolekcjaSchematLinijekRachunku = "ZALTAREN_KDSSchematLinijekRachunku";
        private readonly string KolekcjaWyjatki = "ZALTAREN_KDSWyjatki";
        private readonly string KolekcjaHistoria = "ZALTAREN_KDSHistoriaWersji";

        public ObslugaLiteDB()
        {
            // Sets the default culture for threads that have not set their own. Culture-sensitive
            // formatting, parsing and ToUpper then follow en-US rules; for example, a decimal is
            // written with a dot, as in "68.99".
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = new System.Globalization.CultureInfo("en-US");
            System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = new System.Globalization.CultureInfo("en-US");
        }

        public void StartLiteDB()
        {
            
        }

        // Lock object for thread safety
        private readonly object _preferencesLock = new();
        /// <summary>
        /// Guards the log directory and is separate from _preferencesLock. Zapisz_LOG can be
        /// entered while _preferencesLock is held, from the catch blocks of the preference readers.
        /// C# lock allows re-entry by the same thread, which lets Lista_LOG log its own failures
        /// while already holding this lock.
        /// </summary>
        private readonly object _logLock = new();
        // Lista konfiguracji jest czyszczona i czytana od nowa, więc blokuje się ten obiekt, nie samą listę
        public readonly object LockKonfiguracji = new();

        // Write a string value to SharedPreferences
        public bool WriteToSharedPreferences(string preferenceName, int id, string value)
        {
            // Every preference write, read, clear and enumeration in this class takes this one
            // lock, so an enumeration never overlaps a write made through these methods.
            lock (_preferencesLock)
            {
                try
                {
                    // Opens the named file in private mode; a name never used before gives an
                    // empty file. The integer id is turned into its decimal text as the key, so id
                    // 7 is stored under "7" and GetAllPreferences can parse it back.
                    ISharedPreferencesEditor editor = Android.App.Application.Context.GetSharedPreferences(preferenceName, FileCreationMode.Private).Edit();
                    editor.PutString(id.ToString(), value);
                    // Commit writes synchronously before returning, so a read made right after
                    // this call sees the new value.
                    editor.Commit();
                }
                catch (Exception)
                {
                    // Any exception from opening, putting or committing turns into false. Callers
                    // such as Zapisz_LinijkeKonfiguracji and ZapiszWyjatek pass this result on to
                    // their own callers.
                    return false;
                }

                return true;
            }
        }

        // Read a string value from SharedPreferences
        public string ReadFromSharedPreferences(string preferenceName, int id)
        {
            // Returns null both when the key is absent and when reading fails. CzyIstniejeLinijka,
            // Lista_LinijkiKonfiguracji and NadpiszMotyw treat null as "no such entry", which is
            // why stored configuration values are turned into empty strings rather than written as
            // null.
            lock (_preferencesLock)
            {
                try
                {
                    // Retrieve the result as a string from SharedPreferences
                    return Android.App.Application.Context.GetSharedPreferences(preferenceName, FileCreationMode.Private).GetString(id.ToString(), null);
                }
                catch (Exception ex)
                {
                    // Handle potential exceptions while accessing SharedPreferences
                    Zapisz_LOG(new LOG { Kontent = "Error reading SharedPreferences." }, ex);
                    return null; // Return null if an error occurs
                }
            }
        }

        /// <summary>
        /// Clears the named files in list order. The first exception stops the loop and returns
        /// false, and any files already cleared stay empty.
        /// </summary>
        public bool DeleteAllPreferences(List<string> preferenceNames)
        {
            lock (_preferencesLock)
            {
                try
                {
                    foreach (var name in preferenceNames)
                    {
                        var sharedPreferences = Android.App.Application.Context.GetSharedPreferences(name, FileCreationMode.Private);
                        if (sharedPreferences != null)
                        {
                            var editor = sharedPreferences.Edit();
                            editor.Clear(); // Clears all values from the preferences
                            editor.Commit();
                        }
                    }
                }
                catch (Exception)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Returns every entry whose key parses as an int and skips any other key. Each value is
        /// converted with ToString, so a non-string preference comes back as text. An empty file
        /// gives an empty list, while an exception gives null, and callers must tell the two apart.
        /// </summary>
        public List<KeyValuePair<int, string>> GetAllPreferences(string preferenceName)
        {
            List<KeyValuePair<int, string>> result = new();

            lock (_preferencesLock)
            {
                try
                {
                    var sharedPreferences = Android.App.Application.Context.GetSharedPreferences(preferenceName, FileCreationMode.Private);
                    // All is a map with no defined order, which is why Lista_SchematRachunku and
                    // Lista_SchematLinijekRachunku sort their results by position.
                    foreach (var pref in sharedPreferences.All)
                    {
                        if (int.TryParse(pref.Key, out int id))
                        {
                            result.Add(new KeyValuePair<int, string>(id, pref.Value.ToString()));
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Handle error while accessing SharedPreferences
                    Zapisz_LOG(new LOG { Kontent = "Error reading SharedPreferences." }, ex);
                    return null; // Return null in case of an exception
                }
            }

            return result;
        }

        /// <summary>
        /// Builds an export snapshot of the five collections as name/list pairs. A collection whose
        /// read fails (null from GetAllPreferences) is left out instead of failing the whole
        /// export.
        /// </summary>
        public List<DanePreferencji> PobierzCalaKonfiguracje()
        {
            List<DanePreferencji> DaneDoZwrotu = new();
            List<string> NazwyPreferencji = new()
            {
                KolekcjaKonfiguracji,KolekcjaSchematRachunku,KolekcjaSchematLinijekRachunku,KolekcjaWyjatki,KolekcjaHistoria
            };

            foreach (var nazwa in NazwyPreferencji)
            {
                List<KeyValuePair<int, string>> listaPrefencji = GetAllPreferences(nazwa);
                if (listaPrefencji != null)
                {
                    DanePreferencji temp = new();
                    temp.Nazwa = nazwa;
                    temp.NazwaList = listaPrefencji;
                    DaneDoZwrotu.Add(temp);
                }
            }
            return DaneDoZwrotu;
        }

        /// <summary>
        /// Re-imports a snapshot in the shape produced by PobierzCalaKonfiguracje by writing each
        /// key/value pair back into its named collection. Nothing is cleared first, so keys already
        /// stored but missing from the snapshot keep their values. It returns false only for a null
        /// list and true for any other list.
        /// </summary>
        public bool WczytajKonfiguracje(List<DanePreferencji> DaneDoWczytania)
        {
            if (DaneDoWczytania == null)
            {
                return false;
            }

            foreach (var dane in DaneDoWczytania)
            {
                // A pair with a null list is skipped, while the other collections are still
                // written.
                if (dane.NazwaList != null)
                {
                    foreach (var linijka in dane.NazwaList)
                    {
                        WriteToSharedPreferences(dane.Nazwa, linijka.Key, linijka.Value);
                    }
                }
            }
            return true;
        }

        // Wysyla mail z logiem
        public void WyslijLogCS(LOG log, Exception ex = null, [System.Runtime.CompilerServices.CallerMemberName] string memberName = "")
        {
            // The message is built from log.ToString(), then the inner-exception chain, then the
            // caller name, each on a new line.
            string tekst = log.ToString();

            if (ex != null)
            {
                tekst += Environment.NewLine + GetInnerExceptionMessage(ex);
            }
            if (!string.IsNullOrEmpty(memberName))
            {
                tekst += Environment.NewLine + "MemberName:" + memberName;
            }

            // The combined text goes to WysylkaMaili together with the fixed title. The error text
            // that Wyslij returns in bladWysylki is not used further here.
            WysylkaMaili mail = new(tekst, "BLAD PROGRAMU KDS");
            string bladWysylki = string.Empty;
            mail.Wyslij(out bladWysylki);
        }

        // Tylko czysci listy uzywane w programie
        public void UsunLite(bool CzyWszystko = false)
        {
            List<string> preferencesToDelete = new()
            {
                KolekcjaKonfiguracji,
                KolekcjaSchematRachunku,
                KolekcjaSchematLinijekRachunku,
                KolekcjaWyjatki,
                KolekcjaHistoria
            };
            DeleteAllPreferences(preferencesToDelete);
            Usun_LOGI();
            if (!CzyWszystko)
            {
                // The collection was just cleared, so the key is normally absent and
                // CzyIstniejeLinijka stores the current theme's byte value as text. For example, a
                // theme whose value is 2 is stored as "2".
                CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.MotywAplikacji, ((byte)Biezace.AktualnyMotyw).ToString());
            }
        }

        //*******************************
        //***** LOG jest zapisywany do tekstowego z data dnia
        public void Zapisz_LOG(LOG log, Exception ex = null, [System.Runtime.CompilerServices.CallerMemberName] string memberName = "")
        {
            // Changes the LOG object passed in: Kontent gains the caller name and, if an exception
            // is given, its message chain. The caller's object keeps this text, and the failure
            // path below mails the already extended content.
            log.Kontent = log.Kontent + Environment.NewLine + "MEMBER - " + memberName;
            if (ex != null)
            {
                log.Kontent = log.Kontent + Environment.NewLine + "Exception: " + GetInnerExceptionMessage(ex);
            }

            // Only one thread at a time checks the folder and appends to the file.
            lock (_logLock)
            {
                try
                {
                    // Ensure the directory exists
                    if (!Directory.Exists(SciezkaDoPlikowLogu))
                    {
                        Directory.CreateDirectory(SciezkaDoPlikowLogu);
                    }

                    // Generate file name based on current date
                    string fileName = $"LOG_{DateTime.Now:yyyy.MM.dd}.txt";
                    string filePath = Path.Combine(SciezkaDoPlikowLogu, fileName);

                    // Append log message to the file
                    File.AppendAllText(filePath, log.ToString(), System.Text.Encoding.UTF8);
                }
                catch (Exception exi)
                {
                    // Log the exception that occurred while writing the log
                    WyslijLogCS(log, exi, memberName + " - Failed to write log to file");
                }
            }
        }
        //
        //***********************
        //*******************************
        //***** Lista_LOG // zwraca string ***
        public List<string> Lista_LOG()
        {
            // Returns the full text of each LOG*.txt file as one string per file, in the order
            // that GetFiles returns them; the list is not sorted. A missing folder gives an empty
            // list.
            lock (_logLock)
            {
                List<string> logContents = new();

                try
                {
                    // Check if the directory exists
                    if (Directory.Exists(SciezkaDoPlikowLogu))
                    {
                        // Get all files matching the pattern LOG*.txt
                        string[] files = Directory.GetFiles(SciezkaDoPlikowLogu, "LOG*.txt");

                        foreach (var filePath in files)
                        {
                            try
                            {
                                // Read the file's content
                                string fileContent = File.ReadAllText(filePath);
                                logContents.Add(fileContent);
                            }
                            catch (Exception ex)
                            {
                                // Handle errors for individual file read operations
                                Zapisz_LOG(new LOG { Kontent = $"Failed to read file: {Path.GetFileName(filePath)}" }, ex);
                            }
                        }
                    }
                    else
                    {
                        // Logging this message goes through Zapisz_LOG, which creates the folder
                        // and writes the day's file, so the next call finds the folder and this
                        // new file in it.
                        Zapisz_LOG(new LOG { Kontent = "Log directory does not exist." });
                    }
                }
                catch (Exception ex)
                {
                    // Handle any general exception related to directory access or other issues
                    Zapisz_LOG(new LOG { Kontent = "Error while listing log files." }, ex);
                }

                return logContents;
            }
        }

        //******************************
        //** Usuwa wszystkie logi ******
        public void Usun_LOGI()
        {
            // Deletes every LOG*.txt file in the folder; other files there are left alone. A file
            // that fails to delete is skipped silently, and the loop moves on to the next one.
            lock (_logLock)
            {
                try
                {
                    // Check if the directory exists
                    if (!Directory.Exists(SciezkaDoPlikowLogu))
                    {
                        // Only goes to the console; nothing is logged to a file here, so this call
                        // does not create the folder.
                        Console.WriteLine("Log directory does not exist.");
                        return;
                    }

                    // Get all files matching the pattern LOG*.txt
                    string[] logFiles = Directory.GetFiles(SciezkaDoPlikowLogu, "LOG*.txt");

                    foreach (var filePath in logFiles)
                    {
                        FileInfo fileInfo = new(filePath);

                        try
                        {
                            // Delete the file
                            fileInfo.Delete();
                        }
                        catch (Exception)
                        {
                            // Silent exception handling
                        }
                    }
                }
                catch (Exception)
                {
                    // Silent exception handling
                }
            }
        }
        //** Usuwa logi starsze niz 7 dni ******
        public void Usun_LOGIOstanie7Dni()
        {
            // Deletes only log files whose last write time is earlier than now minus seven days,
            // using local time. Files written within the last seven days are kept.
            lock (_logLock)
            {
                try
                {
                    // Check if the directory exists
                    if (!Directory.Exists(SciezkaDoPlikowLogu))
                    {
                        Console.WriteLine("Log directory does not exist.");
                        return;
                    }

                    // Get all files matching the pattern LOG*.txt
                    string[] logFiles = Directory.GetFiles(SciezkaDoPlikowLogu, "LOG*.txt");

                    foreach (var filePath in logFiles)
                    {
                        // The last write time changes on every append, so a day's file counts from
                        // its last entry, not from its creation.
                        FileInfo fileInfo = new(filePath);

                        // Get the file's last modified date
                        DateTime lastModified = fileInfo.LastWriteTime;

                        // Check if the file is older than 7 days
                        if (lastModified < DateTime.Now.AddDays(-7))
                        {
                            try
                            {
                                // Delete the file
                                fileInfo.Delete();
                            }
                            catch (Exception)
                            {
                                // Silent exception handling
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // Silent exception handling
                }
            }
        }
        //***********************
        //******
        public bool CzyNowaWersja(string Wersja)
        {
            // Keeps one history record under key 1 of the history collection. It returns true, and
            // stores the given version with the current time, when no record exists, when the
            // record cannot be parsed, or when the stored version differs. It returns false only
            // when the stored version equals the argument. For example, stored "1.0" and argument
            // "1.1" gives true and stores "1.1", and a second call with "1.1" then gives false.
            KDS_Android.Klasy.HistoriaWersji historia = new();
            string historiaString = ReadFromSharedPreferences(KolekcjaHistoria, 1);
            if (string.IsNullOrEmpty(historiaString))
            {
                historia.Wersja = Wersja;
                historia.Data = DateTime.Now;
                WriteToSharedPreferences(KolekcjaHistoria, 1, historia.ToString());
                return true;
            }
            else
            {
                // FromString fills historia from the stored text. A false result means the text
                // could not be read, and it is handled the same way as a first run.
                if (!historia.FromString(historiaString))
                {
                    historia.Wersja = Wersja;
                    historia.Data = DateTime.Now;
                    WriteToSharedPreferences(KolekcjaHistoria, 1, historia.ToString());
                    return true;
                }

                if (historia.Wersja != Wersja)
                {
                    historia.Wersja = Wersja;
                    historia.Data = DateTime.Now;
                    WriteToSharedPreferences(KolekcjaHistoria, 1, historia.ToString());
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        //**********

        /// <summary>
        /// Przechodzi przez wszyskie exceptiony, az do ostatniego i laczy komunikaty w jeden do zwrotu
        /// </summary>
        /// <param name="ex">exception cs</param>
        /// <returns>pelny komunikat</returns>
        public string GetInnerExceptionMessage(Exception ex)
        {
            // A null exception gives an empty string, so callers can append the result without
            // checking.
            if (ex == null)
            {
                return string.Empty;
            }

            var messages = new StringBuilder();
            // Walks from the outer exception to the innermost, adding each message followed by a
            // space. For example, "A" wrapping "B" gives "A B " before trimming.
            while (ex != null)
            {
                messages.Append(ex.Message).Append(" ");
                ex = ex.InnerException;
            }
            // Trim removes the trailing space left by the last Append, so "A B " becomes "A B".
            return messages.ToString().Trim();
        }

        public bool Zapisz_LinijkeKonfiguracji(KonfiguracjaLinijka KL)
        {
            // A line with Id 0 is rejected, and nothing is stored under key "0" by this method.
            if (KL == null || KL.Id == 0)
            {
                return false;
            }
            // A null Dane becomes an empty string, so a later ReadFromSharedPreferences returns ""
            // rather than null and the line counts as present.
            if (KL.Dane == null)
            {
                KL.Dane = string.Empty;
            }
            return WriteToSharedPreferences(KolekcjaKonfiguracji, KL.Id, KL.Dane);
        }

        /// <summary>
        /// In-memory copy of the configuration lines. It is null until first read and is not
        /// updated by Zapisz_LinijkeKonfiguracji.
        /// </summary>
        private List<KonfiguracjaLinijka> m_OdczytamaKonfiguracja;
        /// <summary>
        /// Loads the lines from storage on first access and then keeps returning the same list.
        /// Writes made after that are seen only after WyczyscListyKonfiguracji drops the cache.
        /// </summary>
        public List<KonfiguracjaLinijka> ListaKonfiguracjaOgolnej
        {
            get
            {
                if (m_OdczytamaKonfiguracja == null)
                {
                    m_OdczytamaKonfiguracja = Lista_LinijkiKonfiguracji();
                }
                return m_OdczytamaKonfiguracja;
            }
        }

        /// <summary>
        /// Drops the cache so that the next read of ListaKonfiguracjaOgolnej reloads every line
        /// from storage.
        /// </summary>
        public void WyczyscListyKonfiguracji()
        {
            m_OdczytamaKonfiguracja = null;
        }

        /// <summary>
        /// Finds a line by the enum value cast to byte and converts its text to T. A missing line
        /// gives default(T): 0 for numbers, false for bool and null for string. Supported types are
        /// byte, int, string and bool; any other T also gives default(T).
        /// </summary>
        public T PobierzLinijkeKonfiguracji<T>(EnumDefinicjaLinijkiKonfiguracji Def)
        {
            int Id = (byte)Def;
            T domyslnyZwrot = default(T);

            KonfiguracjaLinijka linijka = ListaKonfiguracjaOgolnej.Where(X => X.Id == Id).FirstOrDefault();
            if (linijka != null)
            {
                Type type = typeof(T);

                // byte.TryParse fails for text that is not a number and for values outside 0 to
                // 255, and 0 is returned in that case. For example, "8" gives 8 while "300" gives
                // 0.
                if (type == typeof(byte))
                {
                    byte value = 0;
                    if (byte.TryParse(linijka.Dane, out value))
                    {
                        domyslnyZwrot = (T)Convert.ChangeType(value, typeof(T));
                    }
                    else
                    {
                        domyslnyZwrot = (T)Convert.ChangeType(0, typeof(T));  // Default value on failure
                    }
                }
                else if (type == typeof(int))
                {
                    int value = 0;
                    // For example, "12" gives 12, while an empty string (the seeded value of
                    // several lines) gives 0.
                    if (int.TryParse(linijka.Dane, out value))
                    {
                        domyslnyZwrot = (T)Convert.ChangeType(value, typeof(T));
                    }
                    else
                    {
                        domyslnyZwrot = (T)Convert.ChangeType(0, typeof(T));  // Default value on failure
                    }
                }
                else if (type == typeof(string))
                {
                    // The stored text is returned unchanged. Lines in the cache never hold null,
                    // so a present line with empty data gives "".
                    domyslnyZwrot = (T)Convert.ChangeType(linijka.Dane, typeof(T));
                }
                else if (type == typeof(bool))
                {
                    bool value = false;
                    // bool.TryParse accepts "true" or "false" in any letter case. Other text, such
                    // as "1", gives false.
                    if (bool.TryParse(linijka.Dane, out value))
                    {
                        domyslnyZwrot = (T)Convert.ChangeType(value, typeof(T));
                    }
                    else
                    {
                        domyslnyZwrot = (T)Convert.ChangeType(false, typeof(T));  // Default value on failure
                    }
                }

            }
            return domyslnyZwrot;
        }

        /// <summary>
        /// For each value of the enum, builds a line and reads its key from the configuration
        /// collection. Only keys that exist are kept, so PobierzLinijkeKonfiguracji falls back to
        /// defaults for the rest. Stored keys that match no enum value are never loaded.
        /// </summary>
        public List<KonfiguracjaLinijka> Lista_LinijkiKonfiguracji()
        {
            List<KonfiguracjaLinijka> zwrot = new();
            foreach (EnumDefinicjaLinijkiKonfiguracji wartosc in Enum.GetValues(typeof(EnumDefinicjaLinijkiKonfiguracji)))
            {
                KonfiguracjaLinijka temp = new(wartosc, string.Empty);
                // This replaces the empty placeholder given to the constructor. A null result
                // marks the key as absent, and the line is then left out.
                temp.Dane = ReadFromSharedPreferences(KolekcjaKonfiguracji, temp.Id);
                if (temp.Dane != null)
                {
                    zwrot.Add(temp);
                }
            }
            return zwrot;
        }

        /// <summary>
        /// Returns true at once when the key already exists, so a value already stored is never
        /// overwritten. Otherwise it stores the default and returns the write result. For example,
        /// a stored language of "EN" stays "EN" when KonfiguracjaNaStart offers "PL".
        /// </summary>
        private bool CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji EDLK, string DomyslnaWartosc)
        {
            // Check if the key exists in SharedPreferences
            if (ReadFromSharedPreferences(KolekcjaKonfiguracji, ((byte)EDLK)) != null)
            {
                return true;
            }
            KonfiguracjaLinijka nowaKonfiguracja = new(EDLK, DomyslnaWartosc);
            return Zapisz_LinijkeKonfiguracji(nowaKonfiguracja);
        }

        /// <summary>
        /// Acts only when the theme line already exists. If it is missing, nothing is written and
        /// Biezace.AktualnyMotyw stays as it was.
        /// </summary>
        public void NadpiszMotyw(byte PrzyszloDoZapisu)
        {
            EnumDefinicjaLinijkiKonfiguracji definicjaMotywu = EnumDefinicjaLinijkiKonfiguracji.MotywAplikacji;
            string DaneKonfiguracji = ReadFromSharedPreferences(KolekcjaKonfiguracji, ((byte)definicjaMotywu));
            if (DaneKonfiguracji != null)
            {
                KonfiguracjaLinijka temp = new(definicjaMotywu, DaneKonfiguracji);
                // The new theme is stored as decimal text of the byte, for example 3 as "3",
                // replacing the value that was just read.
                temp.Dane = PrzyszloDoZapisu.ToString();
                Zapisz_LinijkeKonfiguracji(temp);

                // Recomputes the current theme under LockKonfiguracji so that it does not overlap
                // KonfiguracjaNaStart's block, which takes the same lock.
                lock (Singleton.LockKonfiguracji)
                {
                    Biezace.WyczyscListyKonfiguracji();
                    int DaneZListy = Singleton.PobierzLinijkeKonfiguracji<int>(EnumDefinicjaLinijkiKonfiguracji.MotywAplikacji);
                    // A positive value is cast to the theme enum. A value of 0 or less, including
                    // a missing or unparseable line, falls back to CiemnyMotyw.
                    if (DaneZListy > 0)
                    {
                        Biezace.AktualnyMotyw = (EnumMotywyAplikacji)(byte)DaneZListy;
                    }
                    else
                    {
                        Biezace.AktualnyMotyw = EnumMotywyAplikacji.CiemnyMotyw;
                    }
                }
            }
        }

        /// <summary>
        /// Every stored entry is parsed with FromString, and entries that fail to parse are
        /// skipped. Each kept entry gets its storage key as ID, so ZapiszWyjatek can write it back
        /// under the same key.
        /// </summary>
        public List<Wyjatek> PobierzWyjatki()
        {
            List<Wyjatek> wyjatek = new();
            List<KeyValuePair<int, string>> listaWyjatkow = GetAllPreferences(KolekcjaWyjatki);
            foreach (var wyj in listaWyjatkow)
            {
                Wyjatek odczytanyWyjatek = new();
                if (odczytanyWyjatek.FromString(wyj.Value))
                {
                    odczytanyWyjatek.ID = wyj.Key;
                    wyjatek.Add(odczytanyWyjatek);
                }
            }

            return wyjatek;
        }

        /// <summary>
        /// When an entry with the same ID is already stored, it is overwritten under its key.
        /// Otherwise the entry is added under a new key.
        /// </summary>
        public bool ZapiszWyjatek(Wyjatek Dodawany)
        {
            List<Wyjatek> listaWyjatkow = PobierzWyjatki();

            //***************
            //** sprawdzam czy nie ma juz takiego wyjatku
            Wyjatek znaleziony = listaWyjatkow.Where(X => X.ID == Dodawany.ID).FirstOrDefault();
            if (znaleziony != null)
            {
                return WriteToSharedPreferences(KolekcjaWyjatki, znaleziony.ID, Dodawany.ToString());
            }
            else
            {
                // **** dodaje do bazy danych ****
                int Index = 0;
                // A new key is one above the highest stored ID, or 1 for an empty collection. For
                // example, stored IDs 1, 2 and 5 give key 6.
                if (listaWyjatkow.Count() > 0)
                {
                    Index = listaWyjatkow.Max(X => X.ID);
                    Index = Index + 1;
                }
                else
                {
                    Index = 1;
                }
                return WriteToSharedPreferences(KolekcjaWyjatki, Index, Dodawany.ToString());
            }
        }

        // Schemat rachunku
        private bool CzyIstniejeSchematRachunku()
        {
            var wyniki = GetAllPreferences(KolekcjaSchematRachunku);
            if (wyniki == null)
            {
                return StworzNaglowekRachunku();
            }
            if (wyniki.Count() > 0)
            {
                return true;
            }
            return StworzNaglowekRachunku();
        }

        public bool ZapiszSchematRachunku(KonfiguracjaRachunku KR)
        {
            // Position 0 is rejected. The position is the storage key, so each position holds one
            // entry, and saving the same position again replaces it.
            if (KR == null || KR.PozycjaRachunku == 0)
            {
                return false;
            }
            // A null display text becomes an empty string before ToStringData builds the stored
            // text.
            if (KR.TekstWyswietlany == null)
            {
                KR.TekstWyswietlany = string.Empty;
            }
            return WriteToSharedPreferences(KolekcjaSchematRachunku, KR.PozycjaRachunku, KR.ToStringData());
        }
        /// <summary>
        /// Builds a header entry with font size 10 and no italic, underline or bold. The display
        /// text starts as the enum name, so Brak shows "Brak", and the switch replaces it with
        /// sample text for the listed kinds. The take-away label goes through NazwyZTlumaczeniem
        /// for translation.
        /// </summary>
        private KonfiguracjaRachunku UtworzDomyslnaWartosc(EnumPozycjeRachunku Definicja, int Pozycja)
        {
            KonfiguracjaRachunku zwrot = new();
            zwrot.DefinicjaRachunku = Definicja;
            zwrot.PozycjaRachunku = Pozycja;
            zwrot.WielkoscCzcionki = 10;
            zwrot.CzyKursywa = false;
            zwrot.CzyPodkreslenie = false;
            zwrot.CzyPogrubienie = false;
            zwrot.TekstWyswietlany = Definicja.ToString();

            switch (Definicja)
            {
                case (EnumPozycjeRachunku.AdresZamowienia):
                    zwrot.TekstWyswietlany = "xxxxx xxx 12/2";
                    break;
                case (EnumPozycjeRachunku.CzasGotowosciDoWydania):
                    zwrot.TekstWyswietlany = "12:59";
                    break;
                case (EnumPozycjeRachunku.CzasOdOtwarciaZamowienia):
                    zwrot.TekstWyswietlany = "13";
                    break;
                case (EnumPozycjeRachunku.CzasOdPrzyjeciaOstatniejPotrawy):
                    zwrot.TekstWyswietlany = "10";
                    break;
                case (EnumPozycjeRachunku.KtoPrzyjalZamowienie):
                    zwrot.TekstWyswietlany = "Marek";
                    break;
                case (EnumPozycjeRachunku.NumerStolika):
                    zwrot.TekstWyswietlany = "21";
                    break;
                case (EnumPozycjeRachunku.NumerZamowienia):
                    zwrot.TekstWyswietlany = "1";
                    break;
                case (EnumPozycjeRachunku.TypOtwarciaRachunku):
                    zwrot.TekstWyswietlany = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Na wynos");
                    break;
                case (EnumPozycjeRachunku.WartoscZamowienia):
                    zwrot.TekstWyswietlany = "68.99";
                    break;
            }

            return zwrot;
        }

        /// <summary>
        /// Writes twelve header positions: 1 is the order number, 2 the table number, 4 the order
        /// value, 5 who took the order, and the others are Brak.
        /// </summary>
        private bool StworzNaglowekRachunku()
        {
            for (byte i = 1; i <= 12; i++)
            {
                KonfiguracjaRachunku temp = new();
                switch (i)
                {
                    case 1:
                        temp = UtworzDomyslnaWartosc(EnumPozycjeRachunku.NumerZamowienia, i);
                        break;
                    case 2:
                        temp = UtworzDomyslnaWartosc(EnumPozycjeRachunku.NumerStolika, i);
                        break;
                    case 3:
                        temp = UtworzDomyslnaWartosc(EnumPozycjeRachunku.Brak, i);
                        break;
                    case 4:
                        temp = UtworzDomyslnaWartosc(EnumPozycjeRachunku.WartoscZamowienia, i);
                        break;
                    case 5:
                        temp = UtworzDomyslnaWartosc(EnumPozycjeRachunku.KtoPrzyjalZamowienie, i);
                        break;
                    case 6:
                        temp = UtworzDomyslnaWartosc(EnumPozycjeRachunku.Brak, i);
                        break;
                    case 7:
                        temp = UtworzDomyslnaWartosc(EnumPozycjeRachunku.Brak, i);
                        break;
                    case 8:
                        temp = UtworzDomyslnaWartosc(EnumPozycjeRachunku.Brak, i);
                        break;
                    case 9:
                        temp = UtworzDomyslnaWartosc(EnumPozycjeRachunku.Brak, i);
                        break;
                    case 10:
                        temp = UtworzDomyslnaWartosc(EnumPozycjeRachunku.Brak, i);
                        break;
                    case 11:
                        temp = UtworzDomyslnaWartosc(EnumPozycjeRachunku.Brak, i);
                        break;
                    case 12:
                        temp = UtworzDomyslnaWartosc(EnumPozycjeRachunku.Brak, i);
                        break;
                    default:
                        temp = UtworzDomyslnaWartosc(EnumPozycjeRachunku.Brak, i);
                        break;
                }
                // Sets the position to the loop index again, so the key used by
                // ZapiszSchematRachunku is always 1 to 12.
                temp.PozycjaRachunku = i;
                // Stops at the first failed save and returns false. Positions already written stay
                // stored, so the next CzyIstniejeSchematRachunku finds entries and does not create
                // them again.
                if (!ZapiszSchematRachunku(temp))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Parses every stored header entry and sorts it by position, because the map from
        /// GetAllPreferences has no defined order. Any exception while parsing is logged and gives
        /// an empty list.
        /// </summary>
        public List<KonfiguracjaRachunku> Lista_SchematRachunku()
        {
            try
            {
                List<KonfiguracjaRachunku> zwrot = new();
                var wyniki = GetAllPreferences(KolekcjaSchematRachunku);
                if (wyniki == null)
                {
                    return new();
                }

                foreach (var w in wyniki)
                {
                    KonfiguracjaRachunku temp = KonfiguracjaRachunku.FromStringData(w.Value);
                    zwrot.Add(temp);
                }
                return zwrot.OrderBy(X => X.PozycjaRachunku).ToList();
            }
            catch (Exception ex)
            {
                Zapisz_LOG(new LOG { Kontent = "Error reading from SharedPreferences. schemat rachunku" }, ex);
            }
            return new();
        }

        /// <summary>
        /// Works like CzyIstniejeSchematRachunku but for the receipt line schema. An unreadable
        /// (null) or empty collection gets the twelve default lines, and any existing entry leaves
        /// the collection unchanged.
        /// </summary>
        private bool CzyIstniejeSchematLinijekRachunku()
        {
            var wyniki = GetAllPreferences(KolekcjaSchematLinijekRachunku);
            if (wyniki == null)
            {
                return StworzLinijkiRachunku();
            }
            if (wyniki.Count() > 0)
            {
                return true;
            }
            return StworzLinijkiRachunku();
        }

        public bool ZapiszSchematLinijekRachunku(KonfiguracjaLinijkiRachunku KR)
        {
            // Line position 0 is rejected, and the position is the storage key, so each position
            // holds one entry.
            if (KR == null || KR.PozycjaLinijki == 0)
            {
                return false;
            }
            if (KR.TekstWyswietlany == null)
            {
                KR.TekstWyswietlany = string.Empty;
            }
            return WriteToSharedPreferences(KolekcjaSchematLinijekRachunku, KR.PozycjaLinijki, KR.ToStringData());
        }
        /// <summary>
        /// Builds a line entry with font size 10 and no italic, underline or bold. The display text
        /// starts as the enum name, and the switch sets sample text for the listed kinds. Four of
        /// the samples go through NazwyZTlumaczeniem for translation.
        /// </summary>
        private KonfiguracjaLinijkiRachunku StworzDomyslnaLinijkeRachunku(EnumPozycjeLinijekRachunku Rodzaj, byte Pozycja)
        {
            KonfiguracjaLinijkiRachunku temp = new();
            temp.DefinicjaLinijki = Rodzaj;
            temp.PozycjaLinijki = Pozycja;
            temp.TekstWyswietlany = Rodzaj.ToString();
            temp.CzyKursywa = false;
            temp.CzyPodkreslenie = false;
            temp.CzyPogrubienie = false;
            temp.WielkoscCzcionki = 10;
            switch (temp.DefinicjaLinijki)
            {
                case EnumPozycjeLinijekRachunku.CenaBrutto:
                    temp.TekstWyswietlany = "21.99";
                    break;
                case EnumPozycjeLinijekRachunku.CzasWykonania:
                    temp.TekstWyswietlany = "21";
                    break;
                case EnumPozycjeLinijekRachunku.DataPrzygotowania:
                    temp.TekstWyswietlany = "12:00";
                    break;
                case EnumPozycjeLinijekRachunku.DataStorna:
                    temp.TekstWyswietlany = "15:39";
                    break;
                case EnumPozycjeLinijekRachunku.DataZamowienia:
                    temp.TekstWyswietlany = "15:40";
                    break;
                case EnumPozycjeLinijekRachunku.DLSOPIS:
                    temp.TekstWyswietlany = "DLS";
                    break;
                case EnumPozycjeLinijekRachunku.DLTOpis:
                    temp.TekstWyswietlany = "DLT";
                    break;
                case EnumPozycjeLinijekRachunku.Ilosc:
                    temp.TekstWyswietlany = "2";
                    break;
                case EnumPozycjeLinijekRachunku.IloscTalerzy:
                    temp.TekstWyswietlany = "3";
                    break;
                case EnumPozycjeLinijekRachunku.InformacjeDlaKuchni:
                    temp.TekstWyswietlany = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Info. dla kuchni");
                    break;
                case EnumPozycjeLinijekRachunku.JMS:
                    temp.TekstWyswietlany = "JMS";
                    break;
                case EnumPozycjeLinijekRachunku.KolejnoscPodawania:
                    temp.TekstWyswietlany = "1";
                    break;
                case EnumPozycjeLinijekRachunku.NaIleDzielonaPizza:
                    temp.TekstWyswietlany = "8";
                    break;
                case EnumPozycjeLinijekRachunku.NaIleKrojonaPizza:
                    temp.TekstWyswietlany = "8";
                    break;
                case EnumPozycjeLinijekRachunku.NazwaArtykulu:
                    temp.TekstWyswietlany = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Pizza Capri");
                    break;
                case EnumPozycjeLinijekRachunku.NazwaReceptury:
                    temp.TekstWyswietlany = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Capri");
                    break;
                case EnumPozycjeLinijekRachunku.NazwiskoImie:
                    temp.TekstWyswietlany = "Marek";
                    break;
                case EnumPozycjeLinijekRachunku.NumerGoscia:
                    temp.TekstWyswietlany = "369";
                    break;
                case EnumPozycjeLinijekRachunku.NumerPozycji:
                    temp.TekstWyswietlany = "12";
                    break;
                case EnumPozycjeLinijekRachunku.Opis:
                    temp.TekstWyswietlany = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Opis storna");
                    break;
                case EnumPozycjeLinijekRachunku.Rozmiar:
                    temp.TekstWyswietlany = "XL";
                    break;
                case EnumPozycjeLinijekRachunku.Wartosc:
                    temp.TekstWyswietlany = "45.2";
                    break;
                case EnumPozycjeLinijekRachunku.Zawartosc:
                    temp.TekstWyswietlany = "1.5";
                    break;
            }

            return temp;
        }

        /// <summary>
        /// Writes twelve line positions: 1 is the article name, 2 the size, 3 the quantity, 4 the
        /// value, and 5 to 12 are Brak. It stops and returns false at the first failed save.
        /// </summary>
        private bool StworzLinijkiRachunku()
        {
            for (byte i = 1; i <= 12; i++)
            {
                KonfiguracjaLinijkiRachunku temp = new();
                switch (i)
                {
                    case 1:
                        temp = StworzDomyslnaLinijkeRachunku(EnumPozycjeLinijekRachunku.NazwaArtykulu, i);
                        break;
                    case 2:
                        temp = StworzDomyslnaLinijkeRachunku(EnumPozycjeLinijekRachunku.Rozmiar, i);
                        break;
                    case 3:
                        temp = StworzDomyslnaLinijkeRachunku(EnumPozycjeLinijekRachunku.Ilosc, i);
                        break;
                    case 4:
                        temp = StworzDomyslnaLinijkeRachunku(EnumPozycjeLinijekRachunku.Wartosc, i);
                        break;
                    case 5:
                        temp = StworzDomyslnaLinijkeRachunku(EnumPozycjeLinijekRachunku.Brak, i);
                        break;
                    case 6:
                        temp = StworzDomyslnaLinijkeRachunku(EnumPozycjeLinijekRachunku.Brak, i);
                        break;
                    case 7:
                        temp = StworzDomyslnaLinijkeRachunku(EnumPozycjeLinijekRachunku.Brak, i);
                        break;
                    case 8:
                        temp = StworzDomyslnaLinijkeRachunku(EnumPozycjeLinijekRachunku.Brak, i);
                        break;
                    case 9:
                        temp = StworzDomyslnaLinijkeRachunku(EnumPozycjeLinijekRachunku.Brak, i);
                        break;
                    case 10:
                        temp = StworzDomyslnaLinijkeRachunku(EnumPozycjeLinijekRachunku.Brak, i);
                        break;
                    case 11:
                        temp = StworzDomyslnaLinijkeRachunku(EnumPozycjeLinijekRachunku.Brak, i);
                        break;
                    case 12:
                        temp = StworzDomyslnaLinijkeRachunku(EnumPozycjeLinijekRachunku.Brak, i);
                        break;
                }
                temp.PozycjaLinijki = i;
                if (!ZapiszSchematLinijekRachunku(temp))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Parses every stored line entry and leaves out any that FromStringData returns as null.
        /// The result is sorted by position because the stored order is not defined, and an
        /// unreadable collection gives an empty list.
        /// </summary>
        public List<KonfiguracjaLinijkiRachunku> Lista_SchematLinijekRachunku()
        {
            List<KonfiguracjaLinijkiRachunku> zwrot = new();
            var wyniki = GetAllPreferences(KolekcjaSchematLinijekRachunku);
            if (wyniki == null)
            {
                return new();
            }

            foreach (var w in wyniki)
            {
                KonfiguracjaLinijkiRachunku temp = KonfiguracjaLinijkiRachunku.FromStringData(w.Value);
                if (temp != null)
                {
                    zwrot.Add(temp);
                }
            }

            return zwrot.OrderBy(X => X.PozycjaLinijki).ToList();
        }

        public bool KonfiguracjaNaStart()
        {
            //************************************
            //** TYPY DEFINICJE LINIJEK KONFIGURACJI
            //************************************
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.MotywAplikacji, ((byte)EnumMotywyAplikacji.CiemnyMotyw).ToString()); // Motyw aplikacji
            // Each call here stores its default only when the key is missing, so running start-up
            // again keeps any values already saved and fills only keys that were added later.
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.Jezyk, "PL"); // Domyslny jezyk w aplikacji
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.RodzajSystemu, "ZALTAREN");
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.WielkoscCzcionki, "12");
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.WielkoscCzcionkiSkladnikow, "12");
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.CzyKursywaSkladnikow, "false");
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.CzyPogrubioneSkladniki, "false");
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.StylCzcionki, EnumCzcionki.Arial.ToString());
            // The default is kept as plain text and copied unchanged to
            // Biezace.KonfiguracjaTypowLinijek further down; it is not parsed in this class.
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.CyklZyciaRachunku, "4,9");
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.CzyMozeUsuwac, "false");
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.CzyZmianaTypowOperacjiPoKolei, "false");
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.CzyPokazywacTylkoZmienione, "false");
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.CzyPokazywacZawartoscSkladnika, "false");
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.WielkoscRachunku, "8");
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.WielkoscMenuDolnego, "5");
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.SekundyDoOdswierzeniaRachunkow, "0");
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.IloscMiejscPoPrzecinku, "2");
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.PoIluMinutachDrugiKolorRachunku, "0");
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.PoIluMinutachTrzeciKolorRachunku, "0");
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.RodzajWagi, NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Brak"));
            // Colour defaults are stored as text strings. This method only seeds them and does not
            // copy them into Biezace.
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.DomyslnyKolorRachunku, "#c0e43c");
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.DrugiKolorRachunku, "#fffc3c");
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.TrzeciKolorRachunku, "#ff542c");
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.KolorPodkresleniaLinijki, "#b8c4dc");
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.PoJakimCzasieLinijkaJakoDobonowana, "1");
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.KolorTla, "0");
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.CzyPokazywacPinezke, "false");
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.CzyPokazywacZegar, "false");
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.CzySumaLinijekBezDzieleniaNaKolejnosc, "false");
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.KtoryDzwiek, "1");
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.CzyWyswietlacGarmazerke, "false");
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.CzyNoweRachunkiZLewej, "false");
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.CzyZaznaczacCalaKolejnosc, "false");
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.CzyLiczycRachunki, "false");
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.CzyWylaczycDzwiek, "false");
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.WybranaDrukarka, string.Empty);
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.FooterDruku, string.Empty);
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.CzyDrukowacWifi, "false");
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.CzyWysylacWiadomoscDoKelnera, "false");
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.TOR_CzyInne, "true");
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.TOR_CzyNaStolik, "true");
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.TOR_CzyNaWynos, "true");
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.TOR_CzyZDostawa, "true");
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.PrinterFontSize_Czas, string.Empty);
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.PrinterFontSize_TypOtwarciaRachunku, string.Empty);
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.PrinterFontSize_NumerZamowienia, string.Empty);
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.PrinterFontSize_Opis, string.Empty);
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.PrinterFontSize_NazwaNumerStolika, string.Empty);
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.PrinterFontSize_KtoPrzyjalZamowienie, string.Empty);
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.PrinterFontSize_Linijki, string.Empty);
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.TOR_CzyNaStolik, "false");
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.TOR_CzyNaWynos, "false");
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.TOR_CzyZDostawa, "false");
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.TOR_CzyInne, "false");
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.RodzajRobota, "0");
            CzyIstniejeLinijka(EnumDefinicjaLinijkiKonfiguracji.ParametryRobota, string.Empty);


            //**************************
            // Domyslne wartosci dla sprawdzania czy sa wpisy konfiguracji
            CzyIstniejeSchematRachunku();
            // The receipt header and line schemas are created only when their collections are
            // unreadable or empty.
            CzyIstniejeSchematLinijekRachunku();

            // Everything copied into Biezace below happens under LockKonfiguracji, the lock that
            // NadpiszMotyw also takes around its theme update.
            lock (LockKonfiguracji)
            {
                Biezace.WyczyscListyKonfiguracji();

                // The seeded default is "12". A stored value of 0 or less, or one that cannot be
                // parsed (which gives 0), becomes 14.
                int bdZListy = PobierzLinijkeKonfiguracji<int>(EnumDefinicjaLinijkiKonfiguracji.WielkoscCzcionki);
                if (bdZListy <= 0)
                {
                    bdZListy = 14;
                }
                Biezace.WielkoscCzcionki = bdZListy;

                int DaneZListy = 0;
                DaneZListy = PobierzLinijkeKonfiguracji<int>(EnumDefinicjaLinijkiKonfiguracji.WielkoscCzcionkiSkladnikow);
                if (DaneZListy <= 0)
                {
                    DaneZListy = 14;
                }

                Biezace.WielkoscCzcionkiSkladnikow = DaneZListy;

                DaneZListy = 0;
                // A positive value is cast to the theme enum, and 0 or less (including a missing
                // line) gives CiemnyMotyw. This is the same rule NadpiszMotyw uses.
                DaneZListy = PobierzLinijkeKonfiguracji<int>(EnumDefinicjaLinijkiKonfiguracji.MotywAplikacji);
                if (DaneZListy <= 0)
                {
                    Biezace.AktualnyMotyw = EnumMotywyAplikacji.CiemnyMotyw;
                }
                else
                {
                    Biezace.AktualnyMotyw = (EnumMotywyAplikacji)(byte)DaneZListy;
                }

                // Maps the stored language code to EnumJezyk. An empty value or any code other
                // than PL, AR or EN gives PL.
                string jezyk = PobierzLinijkeKonfiguracji<string>(EnumDefinicjaLinijkiKonfiguracji.Jezyk);
                if (string.IsNullOrEmpty(jezyk))
                {
                    Biezace.WybranyJezyk = EnumJezyk.PL;
                }
                else
                {
                    switch (jezyk)
                    {
                        case "PL":
                            Biezace.WybranyJezyk = EnumJezyk.PL;
                            break;
                        case "AR":
                            Biezace.WybranyJezyk = EnumJezyk.AR;
                            break;
                        case "EN":
                            Biezace.WybranyJezyk = EnumJezyk.EN;
                            break;
                        default:
                            Biezace.WybranyJezyk = EnumJezyk.PL;
                            break;
                    }
                }


                // The stored name must match an EnumCzcionki name exactly; an unknown, empty or
                // null name gives Arial. The seeded default is written with
                // EnumCzcionki.Arial.ToString(), so it matches the first case.
                string stylChcionki = PobierzLinijkeKonfiguracji<string>(EnumDefinicjaLinijkiKonfiguracji.StylCzcionki);
                switch (stylChcionki)
                {
                    case "Arial":
                        Biezace.BiezacaCzcionka = EnumCzcionki.Arial;
                        break;
                    case "Archivo_Black":
                        Biezace.BiezacaCzcionka = EnumCzcionki.Archivo_Black;
                        break;
                    case "Alex":
                        Biezace.BiezacaCzcionka = EnumCzcionki.Alex;
                        break;
                    case "Open_Sans":
                        Biezace.BiezacaCzcionka = EnumCzcionki.Open_Sans;
                        break;
                    default:
                        Biezace.BiezacaCzcionka = EnumCzcionki.Arial;
                        break;
                }

                string stringZWagi = PobierzLinijkeKonfiguracji<string>(EnumDefinicjaLinijkiKonfiguracji.RodzajWagi);
                // The seeded value is the translated "Brak", which is skipped here. Any other
                // non-empty text is upper-cased with the current culture and compared with the
                // known names. A name that matches no case leaves Biezace.RodzajWagi unchanged.
                if (stringZWagi != NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Brak") && stringZWagi != string.Empty)
                {
                    switch (stringZWagi.ToUpper())
                    {
                        case "CAS":
                            Biezace.RodzajWagi = EnumRodzajWagi.CAS;
                            break;
                        case "RADWAG":
                            Biezace.RodzajWagi = EnumRodzajWagi.RADWAG;
                            break;
                        case "FAWAGWS1":
                            Biezace.RodzajWagi = EnumRodzajWagi.FAWAGWS1;
                            break;
                        case "DIGI":
                            Biezace.RodzajWagi = EnumRodzajWagi.DIGI;
                            break;
                        case "RĘCZNIE":
                            Biezace.RodzajWagi = EnumRodzajWagi.Recznie;
                            break;
                    }
                }

                Biezace.KonfiguracjaTypowLinijek = PobierzLinijkeKonfiguracji<string>(EnumDefinicjaLinijkiKonfiguracji.CyklZyciaRachunku);
                Biezace.CzyMozeUsuwac = PobierzLinijkeKonfiguracji<bool>(EnumDefinicjaLinijkiKonfiguracji.CzyMozeUsuwac);
                Biezace.CzyZmianaTypowOperacjiPoKolei = PobierzLinijkeKonfiguracji<bool>(EnumDefinicjaLinijkiKonfiguracji.CzyZmianaTypowOperacjiPoKolei);
                Biezace.CzyPokazywacTylkoZmienione = PobierzLinijkeKonfiguracji<bool>(EnumDefinicjaLinijkiKonfiguracji.CzyPokazywacTylkoZmienione);
                Biezace.CzyPokazywacZawartoscSkladnika = PobierzLinijkeKonfiguracji<bool>(EnumDefinicjaLinijkiKonfiguracji.CzyPokazywacZawartoscSkladnika);
                Biezace.CzyPokazywacPinezke = PobierzLinijkeKonfiguracji<bool>(EnumDefinicjaLinijkiKonfiguracji.CzyPokazywacPinezke);
                Biezace.CzyKursywaSkladnikow = PobierzLinijkeKonfiguracji<bool>(EnumDefinicjaLinijkiKonfiguracji.CzyKursywaSkladnikow);
                Biezace.CzyPogrubioneSkladniki = PobierzLinijkeKonfiguracji<bool>(EnumDefinicjaLinijkiKonfiguracji.CzyPogrubioneSkladniki);
                Biezace.CzyPokazywacZegar = PobierzLinijkeKonfiguracji<bool>(EnumDefinicjaLinijkiKonfiguracji.CzyPokazywacZegar);

                Biezace.CzyNoweRachunkiZLewej = PobierzLinijkeKonfiguracji<bool>(EnumDefinicjaLinijkiKonfiguracji.CzyNoweRachunkiZLewej);
                Biezace.CzyZaznaczacCalaKolejnosc = PobierzLinijkeKonfiguracji<bool>(EnumDefinicjaLinijkiKonfiguracji.CzyZaznaczacCalaKolejnosc);
                Biezace.CzyLiczycRachunki = PobierzLinijkeKonfiguracji<bool>(EnumDefinicjaLinijkiKonfiguracji.CzyLiczycRachunki);
                Biezace.CzyWylaczycDzwiek = PobierzLinijkeKonfiguracji<bool>(EnumDefinicjaLinijkiKonfiguracji.CzyWylaczycDzwiek);
                Biezace.CzySumaLinijekBezDzieleniaNaKolejnosc = PobierzLinijkeKonfiguracji<bool>(EnumDefinicjaLinijkiKonfiguracji.CzySumaLinijekBezDzieleniaNaKolejnosc);

                Biezace.CzyWysylacWiadomoscDoKelnera = PobierzLinijkeKonfiguracji<bool>(EnumDefinicjaLinijkiKonfiguracji.CzyWysylacWiadomoscDoKelnera);

                Biezace.CzyDrukowacWifi = PobierzLinijkeKonfiguracji<bool>(EnumDefinicjaLinijkiKonfiguracji.CzyDrukowacWifi);
                // Printing is turned on only when a printer name is stored and is not empty. The
                // seeded empty string turns it off.
                Biezace.CzyDrukowac = !string.IsNullOrEmpty(PobierzLinijkeKonfiguracji<string>(EnumDefinicjaLinijkiKonfiguracji.WybranaDrukarka));


                Biezace.CzyPokazywacInne = PobierzLinijkeKonfiguracji<bool>(EnumDefinicjaLinijkiKonfiguracji.TOR_CzyInne);
                Biezace.CzyPokazywacNaStolik = PobierzLinijkeKonfiguracji<bool>(EnumDefinicjaLinijkiKonfiguracji.TOR_CzyNaStolik);
                Biezace.CzyPokazywacNaWynos = PobierzLinijkeKonfiguracji<bool>(EnumDefinicjaLinijkiKonfiguracji.TOR_CzyNaWynos);
                Biezace.CzyPokazywacNaDostawe = PobierzLinijkeKonfiguracji<bool>(EnumDefinicjaLinijkiKonfiguracji.TOR_CzyZDostawa);

                Biezace.CzyWyswietlacGarmazerke = PobierzLinijkeKonfiguracji<bool>(EnumDefinicjaLinijkiKonfiguracji.CzyWyswietlacGarmazerke);



                // This key is not seeded above. When it is missing, the int read gives 0, and 0
                // selects a constant receipt colour, as does any number outside 0 to 4.
                int jakZmieniamyKolor = PobierzLinijkeKonfiguracji<int>(EnumDefinicjaLinijkiKonfiguracji.JakZmieniamyKolorRachunkow);
                switch (jakZmieniamyKolor)
                {
                    case 0:
                        Biezace.JakZmieniamyRachunki = EnumPoCzymZmieniamyRachunki.StalyKolorRachunkow;
                        break;
                    case 1:
                        Biezace.JakZmieniamyRachunki = EnumPoCzymZmieniamyRachunki.PoCzasieOdDodaniaRachunku;
                        break;
                    case 2:
                        Biezace.JakZmieniamyRachunki = EnumPoCzymZmieniamyRachunki.DoWydaniaRachunku;
                        break;
                    case 3:
                        Biezace.JakZmieniamyRachunki = EnumPoCzymZmieniamyRachunki.PoCzasieOdZabonowaniaNajstarszejNiewydanejLinijki;
                        break;
                    case 4:
                        Biezace.JakZmieniamyRachunki = EnumPoCzymZmieniamyRachunki.PoCzasieOdZabonowaniaNajnowszejNiewydanejLinijki;
                        break;
                    default:
                        Biezace.JakZmieniamyRachunki = EnumPoCzymZmieniamyRachunki.StalyKolorRachunkow;
                        break;
                }

                // These values are parsed as byte. Text that is not a number, or a value above
                // 255, gives 0.
                Biezace.WielkoscRachunku = PobierzLinijkeKonfiguracji<byte>(EnumDefinicjaLinijkiKonfiguracji.WielkoscRachunku);
                Biezace.WielkoscMenuDolnego = PobierzLinijkeKonfiguracji<byte>(EnumDefinicjaLinijkiKonfiguracji.WielkoscMenuDolnego);
                Biezace.SekundyDoOdswierzeniaRachunkow = PobierzLinijkeKonfiguracji<byte>(EnumDefinicjaLinijkiKonfiguracji.SekundyDoOdswierzeniaRachunkow);



                Biezace.PrinterName = PobierzLinijkeKonfiguracji<string>(EnumDefinicjaLinijkiKonfiguracji.WybranaDrukarka);
                Biezace.FooterDruku = PobierzLinijkeKonfiguracji<string>(EnumDefinicjaLinijkiKonfiguracji.FooterDruku);

                Biezace.PrinterFontSize_Czas = PobierzLinijkeKonfiguracji<string>(EnumDefinicjaLinijkiKonfiguracji.PrinterFontSize_Czas);
                Biezace.PrinterFontSize_TypOtwarciaRachunku = PobierzLinijkeKonfiguracji<string>(EnumDefinicjaLinijkiKonfiguracji.PrinterFontSize_TypOtwarciaRachunku);
                Biezace.PrinterFontSize_NumerZamowienia = PobierzLinijkeKonfiguracji<string>(EnumDefinicjaLinijkiKonfiguracji.PrinterFontSize_NumerZamowienia);
                Biezace.PrinterFontSize_Opis = PobierzLinijkeKonfiguracji<string>(EnumDefinicjaLinijkiKonfiguracji.PrinterFontSize_Opis);
                Biezace.PrinterFontSize_NazwaNumerStolika = PobierzLinijkeKonfiguracji<string>(EnumDefinicjaLinijkiKonfiguracji.PrinterFontSize_NazwaNumerStolika);
                Biezace.PrinterFontSize_KtoPrzyjalZamowienie = PobierzLinijkeKonfiguracji<string>(EnumDefinicjaLinijkiKonfiguracji.PrinterFontSize_KtoPrzyjalZamowienie);
                Biezace.PrinterFontSize_Linijki = PobierzLinijkeKonfiguracji<string>(EnumDefinicjaLinijkiKonfiguracji.PrinterFontSize_Linijki);




                // A missing or unparseable robot type gives 0, which is also the seeded default.
                Biezace.TypRobota = PobierzLinijkeKonfiguracji<int>(EnumDefinicjaLinijkiKonfiguracji.RodzajRobota);
                Biezace.ParametryRobota = PobierzLinijkeKonfiguracji<string>(EnumDefinicjaLinijkiKonfiguracji.ParametryRobota);


                bdZListy = 0;
                bdZListy = PobierzLinijkeKonfiguracji<int>(EnumDefinicjaLinijkiKonfiguracji.PoIluMinutachDrugiKolorRachunku);
                Biezace.CzasDrugiKolorRachunku = bdZListy;
                bdZListy = 0;
                bdZListy = PobierzLinijkeKonfiguracji<int>(EnumDefinicjaLinijkiKonfiguracji.PoIluMinutachTrzeciKolorRachunku);
                Biezace.CzasTrzeciKolorRachunku = bdZListy;
                bdZListy = 0;
                bdZListy = PobierzLinijkeKonfiguracji<int>(EnumDefinicjaLinijkiKonfiguracji.KtoryDzwiek);
                Biezace.WybranyDzwiek = bdZListy;
                bdZListy = 0;
                bdZListy = PobierzLinijkeKonfiguracji<int>(EnumDefinicjaLinijkiKonfiguracji.PoJakimCzasieLinijkaJakoDobonowana);
                Biezace.PoJakimCzasieLinijkaJakoDobonowana = bdZListy;

                Biezace.RodzajSystemu = PobierzLinijkeKonfiguracji<string>(EnumDefinicjaLinijkiKonfiguracji.RodzajSystemu);
                // Serwer, BazaDanych, User, Haslo, NazwaPSZ, NumerStanowiska, SkrotOperatora,
                // ParametryPodlaczeniaWagi and KonfiguracjaRachunku are not seeded by this method.
                // When they are missing they come back as null.
                Biezace.Serwer = PobierzLinijkeKonfiguracji<string>(EnumDefinicjaLinijkiKonfiguracji.Serwer);
                Biezace.BazaDanych = PobierzLinijkeKonfiguracji<string>(EnumDefinicjaLinijkiKonfiguracji.BazaDanych);
                Biezace.User = PobierzLinijkeKonfiguracji<string>(EnumDefinicjaLinijkiKonfiguracji.User);
                Biezace.Haslo = PobierzLinijkeKonfiguracji<string>(EnumDefinicjaLinijkiKonfiguracji.Haslo);
                Biezace.NazwaPSZ = PobierzLinijkeKonfiguracji<string>(EnumDefinicjaLinijkiKonfiguracji.NazwaPSZ);
                Biezace.Nr_Stanowska = PobierzLinijkeKonfiguracji<string>(EnumDefinicjaLinijkiKonfiguracji.NumerStanowiska);
                Biezace.OPR_Skrot = PobierzLinijkeKonfiguracji<string>(EnumDefinicjaLinijkiKonfiguracji.SkrotOperatora);
                Biezace.ParametryPodlaczeniaWagi = PobierzLinijkeKonfiguracji<string>(EnumDefinicjaLinijkiKonfiguracji.ParametryPodlaczeniaWagi);
                Biezace.KonfiguracjaRachunku = PobierzLinijkeKonfiguracji<string>(EnumDefinicjaLinijkiKonfiguracji.KonfiguracjaRachunku);
                // The number of decimal places for amounts is limited to 0 to 3. Any value outside
                // that range becomes 2; for example, 5 becomes 2 and 3 stays 3.
                bdZListy = PobierzLinijkeKonfiguracji<int>(EnumDefinicjaLinijkiKonfiguracji.IloscMiejscPoPrzecinku);
                if (bdZListy < 0 || bdZListy > 3)
                {
                    bdZListy = 2;
                }
                Wyswietlanie.IloscCyfrDziesietnychDlaKwot = (byte)bdZListy;

                // The four order-type flags select which receipts are shown. Either all four false
                // or all four true turns on CzyPokazywacWszystko, and any mix turns it off. For
                // example, only the table flag set gives false.
                if (!Biezace.CzyPokazywacNaStolik && !Biezace.CzyPokazywacNaDostawe && !Biezace.CzyPokazywacNaWynos && !Biezace.CzyPokazywacInne)
                {
                    Biezace.CzyPokazywacWszystko = true;
                }
                else
                {
                    if (Biezace.CzyPokazywacNaStolik && Biezace.CzyPokazywacNaDostawe && Biezace.CzyPokazywacNaWynos && Biezace.CzyPokazywacInne)
                    {
                        Biezace.CzyPokazywacWszystko = true;
                    }
                    else
                    {
                        Biezace.CzyPokazywacWszystko = false;
                    }
                }

                // The exception list is reloaded from storage under Biezace's own lock, separate
                // from LockKonfiguracji.
                lock (Biezace.LockWyjatkow)
                {
                    Biezace.Wyjatki = PobierzWyjatki();
                }
                // Runs last, after every Biezace field above has been set.
                Pomocnicza.KoloryRachunkowDoZmiennych();
                //***************************
                return true;
            }
        }
        //********************************/
    }

}
