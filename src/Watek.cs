/*
 * Runs a background loop that keeps Biezace.Rachunki synchronised with the database. The first
 * read of Singleton creates the single instance and starts Online_Synchro on a background thread.
 * The loop waits for configuration and the main screen, then runs PrzebiegSynchronizujacy once
 * more than 60 s have passed since the last run, or whenever CzySemafor sees newer semaphore
 * times. Pauses use a ManualResetEvent with timeouts, so StopWaiting, ResetSemafora and StopThread
 * can wake the loop early from other threads.
 */
namespace KDS_Android
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using KDS_Android.Pomocnicze;
    using KDS_Android.PomocniczeKlasy;

    public class Watek
    {
        #region Zdarzenia

        public event EventHandler NazwiazanoPolaczenieZBaza;
        public event EventHandler BrakWolnejSesji;

        #endregion Zdarzenia

        #region Metody

        public void WywolajNawiazaniePolaczeniaZBaza(string tekst)
        {
            if (string.IsNullOrEmpty(tekst))
                tekst = "OK";
            // The text is passed as sender, not this object, so handlers read it by casting
            // sender.
            NazwiazanoPolaczenieZBaza?.Invoke(tekst, EventArgs.Empty);
        }

        #endregion Metody

        #region Zmienne i prametry

        private static Watek ObslugaWatkow;
        private Thread Online_SynchroThread;
        private bool _stopThread;
        /// <summary>
        /// Starts unsignalled; each pause resets it and then waits with a timeout, so a Set from
        /// StopWaiting cuts only the current pause short.
        /// </summary>
        private ManualResetEvent _waitHandle = new ManualResetEvent(false);

        public static Watek Singleton
        {
            get
            {
                // Later reads return the same instance; if starting the thread fails, the error is
                // logged and the instance is still returned, without a running loop.
                if (ObslugaWatkow == null)
                {
                    ObslugaWatkow = new Watek();
                    try
                    {
                        //na wszelki wypadek
                        ObslugaWatkow.Online_SynchroThread = new Thread(new ThreadStart(ObslugaWatkow.Online_Synchro))
                        {
                            Name = "Online_Synchro",
                            IsBackground = true,
                            Priority = ThreadPriority.AboveNormal
                        };

                        ObslugaWatkow.Online_SynchroThread.Start();
                    }
                    catch (Exception ex)
                    {
                        ObslugaLiteDB.Singleton.Zapisz_LOG(new LOG("Start on_line sychro error", DateTime.Now, EnumTypLog.Exception), ex, "Watek.Singleton");
                    }
                }
                return ObslugaWatkow;
            }
        }

        #endregion Zmienne i prametry

        #region Witek

        public void Start()
        {
        }

        public void ResetSemafora()
        {
            // Replaces the stored semaphore times with a fresh CzasySemafora and wakes the loop so
            // that its next pass checks CzySemafor at once.
            Biezace.SEM_SemaforyData = new CzasySemafora();
            StopWaiting();
        }

        public bool CzySemafor()
        {
            CzasySemafora czasySemaforaNow = SQLDostep.fnSEM_Semafory();
            // Stores the newer times before returning true, so each change in the database
            // triggers only one sync.
            if (czasySemaforaNow.JestPozniej(Biezace.SEM_SemaforyData))
            {
                Biezace.SEM_SemaforyData = czasySemaforaNow;
                return true;
            }
            else
                return false;
        }

        public bool PrzebiegSynchronizujacy()
        {
            // Returns false, doing nothing, when any of the three ids is not positive; every other
            // path returns true.
            if (Biezace.STA_ID > 0 && Biezace.OPR_ID > 0 && Biezace.SSP_ID > 0)
            {
                // BlokadaKDS is called only while no session is held, and a held session is kept
                // across passes.
                if (!Biezace.CzyAktywnaSesja)
                    Biezace.CzyAktywnaSesja = SQLObiekty.BlokadaKDS();

                if (Biezace.CzyAktywnaSesja)
                {
                    // Holds off while the last click was within SekundyDoOdswierzeniaRachunkow
                    // seconds, for at most 40 × 500 ms = 20 s.
                    for (int i = 40; (Biezace.OstatnieKlikniecieCzas.AddSeconds(Biezace.SekundyDoOdswierzeniaRachunkow) > DateTime.Now) && i > 0; i--)
                        Thread.Sleep(500);

                    bool m_Status = false;
                    int m_ilositerr = 10;
                    List<Rachunek> m_Rachunki = null;

                    // Makes up to ten attempts, stopping at the first one that reports success
                    // through m_Status.
                    for (; (m_ilositerr > 0) && !m_Status; m_ilositerr--)
                        m_Rachunki = SQLObiekty.PobierzRachunki(Biezace.NazwaPSZ, Biezace.STA_ID, out m_Status);

                    if (m_Status)
                    {
                        m_Status = false;
                        m_ilositerr = 10;

                        for (; !m_Status && m_ilositerr > 0; m_ilositerr--)
                            m_Rachunki = SQLObiekty.PobierzLinijkiRachunkow(Biezace.NazwaPSZ, Biezace.STA_ID, m_Rachunki, out m_Status);

                        // ZaktualizujRachunki runs only when both reads succeeded; otherwise the
                        // lists in Biezace are left as they were.
                        if (m_Status)
                            SQLObiekty.ZaktualizujRachunki(m_Rachunki);
                    }
                    m_Rachunki = null;
                }
                else
                {
                    // Without a session, Rachunki and RachunkiWykonane are emptied, each under its
                    // own lock, and BrakWolnejSesji is raised with a null sender.
                    lock (Biezace.LockRachunkow)
                        Biezace.Rachunki = new List<Rachunek>();

                    lock (Biezace.LockRachunkowWykonanych)
                        Biezace.RachunkiWykonane = new List<Rachunek>();

                    BrakWolnejSesji?.Invoke(null, EventArgs.Empty);
                }
            }
            else
                return false;
            
            // The main screen is notified after both the session and the no-session branches.
            if (Biezace.EkranGlowny != null)
                Biezace.EkranGlowny.ReakcjaNaAktualizacjeDanych(true);
            
            return true;
        }

        /// <summary>
        /// On line synchro method
        /// </summary>
        public void Online_Synchro()
        {
            Biezace.MozliweTypyLinijek();

            // counter of iteration synchronilation
            int m_LogCounter = 0;

            // while first start set logical date of start application
            DateTime m_logDateTime = DateTime.MinValue;
            DateTime m_KolorujRachunki = DateTime.MinValue;

            KoloryRachunkow m_kolory = new KoloryRachunkow();

            while (!_stopThread)
            {
                if (Biezace.STA_ID == 0 || Biezace.OPR_ID == 0 || Biezace.SSP_ID == 0)
                {
                    // A failed configuration read retries after 5 s; continue returns to the
                    // stop-flag check.
                    if (!Biezace.OdczytKonfiguracji())
                    {
                        ResumeWaiting();
                        _waitHandle.WaitOne(5000);
                        continue;
                    }
                }

                if (Biezace.EkranGlowny == null)
                {
                    ResumeWaiting();
                    _waitHandle.WaitOne(5000);
                }
                else if (Pomocnicza.MainActivity == null)
                {
                    ResumeWaiting();
                    _waitHandle.WaitOne(5000);
                }
                else if (Biezace.CzyBlokadaOdswiezania)
                {
                    // While refreshing is blocked, the loop polls every 300 ms instead of every 5
                    // s.
                    ResumeWaiting();
                    _waitHandle.WaitOne(300);
                }
                else
                { 
                    // On the first pass m_logDateTime is DateTime.MinValue, so a sync runs at once
                    // and the semaphore times are refreshed as well.
                    if (DateTime.Now.Subtract(m_logDateTime).TotalSeconds > 60
                        || CzySemafor())
                    {
                        PrzebiegSynchronizujacy();

                        // refresh semaphore times after a long break
                        if (DateTime.Now.Subtract(m_logDateTime).TotalMinutes > 3)
                            Biezace.SEM_SemaforyData = SQLDostep.fnSEM_Semafory();
                        // set current log date time
                        m_logDateTime = DateTime.Now;
                        // The colouring timer restarts with every sync, so the full recolouring
                        // below runs only after 50 s pass without one.
                        m_KolorujRachunki = m_logDateTime;
                        ResumeWaiting();
                        _waitHandle.WaitOne(500);
                    }
                    else
                    {
                        ResumeWaiting();
                        _waitHandle.WaitOne(2500);
                    }

                    if (DateTime.Now.Subtract(m_KolorujRachunki).TotalSeconds > 50)
                    {
                        foreach (var r in Biezace.Rachunki)
                        {
                            m_kolory.UstawKolorRachunkuFull(r);
                        }
                        m_KolorujRachunki = DateTime.Now;
                    }

                    // Counts only passes through this branch; every 1000th one calls
                    // Usun_LOGIOstanie7Dni.
                    m_LogCounter++;
                    if (m_LogCounter > 999)
                    {
                        m_LogCounter = 0;
                        ObslugaLiteDB.Singleton.Usun_LOGIOstanie7Dni();
                    }
                }
            }
        }

        public void StopWaiting()
        {
            _waitHandle.Set();
        }
        public void ResumeWaiting()
        {
            _waitHandle.Reset();
        }
        public void StopThread()
        {
            // The loop exits at its next check of the flag, after the current pause is cut short.
            _stopThread = true;
            StopWaiting();
        }

        #endregion Witek
    }
}
