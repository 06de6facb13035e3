// Replacement of the point-of-sale's SQL Server (stand-in for the Microsoft SQL Server that KDS_Android reaches through
// System.Data.SqlClient): listens on 127.0.0.1, one thread per client connection, answers from the SQLite data in Baza.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SqlServer
{
    public sealed class Serwer : IDisposable
    {
        // Reported as SQL Server 2019 (15.0.2000): the app needs a major version of 13 or more for FOR JSON.
        public const byte WersjaGlowna = 15, WersjaPomocnicza = 0;
        public const int Kompilacja = 2000;

        readonly TcpListener nasluch;
        readonly Baza baza;
        readonly string nazwaBazy, uzytkownik, haslo;
        readonly List<TcpClient> klienci = new List<TcpClient>();
        int ostatniSpid = 50;
        volatile bool koniec;

        public int Port { get; }

        Serwer(int port, string plikBazy, string nazwaBazy, string uzytkownik, string haslo)
        {
            baza = new Baza(plikBazy);
            this.nazwaBazy = nazwaBazy; this.uzytkownik = uzytkownik; this.haslo = haslo;
            nasluch = new TcpListener(IPAddress.Loopback, port);
            nasluch.Start();
            Port = ((IPEndPoint)nasluch.LocalEndpoint).Port;
            new Thread(Przyjmuj) { IsBackground = true, Name = "SqlServer" }.Start();
        }

        /// <summary>Starts the server on 127.0.0.1:port (0 = any free port) with its data in plikBazy.</summary>
        public static Serwer Start(int port, string plikBazy, string nazwaBazy = "KDS", string uzytkownik = "kds", string haslo = "kds")
        {
            return new Serwer(port, plikBazy, nazwaBazy, uzytkownik, haslo);
        }

        void Przyjmuj()
        {
            while (!koniec)
            {
                TcpClient klient;
                try { klient = nasluch.AcceptTcpClient(); }
                catch (Exception) { return; }
                klient.NoDelay = true;
                int spid;
                lock (klienci) { klienci.Add(klient); spid = ++ostatniSpid; }
                new Thread(() => Obsluz(klient, spid)) { IsBackground = true, Name = "SqlServer " + spid }.Start();
            }
        }

        void Obsluz(TcpClient klient, int spid)
        {
            var pakiety = new Pakiety(klient.GetStream(), spid);
            bool zalogowany = false;
            try
            {
                while (!koniec)
                {
                    byte[] dane = pakiety.Czytaj(out int typ, out int status);
                    if (dane == null) break;
                    var z = new Zapis();
                    if ((status & 0x18) != 0) z.ZmianaSrodowiskaBinarna(18, Array.Empty<byte>()); // reset connection: acknowledged; the session keeps no state
                    if (typ == 18 && !zalogowany) Prelogin(z);
                    else if (typ == 16 && !zalogowany)
                    {
                        zalogowany = Logowanie(new Odczyt(dane), z, pakiety);
                        pakiety.Wyslij(4, z.Bajty());
                        if (!zalogowany) break;
                        continue;
                    }
                    else if (typ == 1 && zalogowany) Wsad(new Odczyt(dane), z);
                    else if (typ == 3 && zalogowany) Rpc(new Odczyt(dane), z);
                    else if (typ == 6) z.Done(0xFD, 0x20, 0, 0); // attention: the request already finished, acknowledge it
                    else break;
                    pakiety.Wyslij(4, z.Bajty());
                }
            }
            catch (IOException) { }
            catch (Exception e) when (!koniec)
            {
                Console.Error.WriteLine("SqlServer: connection " + spid + " closed: " + e.Message);
            }
            catch (Exception) { }
            finally
            {
                lock (klienci) klienci.Remove(klient);
                klient.Close();
            }
        }

        static void Prelogin(Zapis z)
        {
            // Options VERSION, ENCRYPTION (2 = ENCRYPT_NOT_SUP), INSTOPT, THREADID, MARS; then their data.
            byte[][] dane = { new byte[] { WersjaGlowna, WersjaPomocnicza, Kompilacja >> 8, Kompilacja & 0xFF, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[0], new byte[] { 0 } };
            int przesuniecie = dane.Length * 5 + 1;
            for (int i = 0; i < dane.Length; i++)
            {
                z.B(i); z.B(przesuniecie >> 8); z.B(przesuniecie); z.B(0); z.B(dane[i].Length);
                przesuniecie += dane[i].Length;
            }
            z.B(0xFF);
            foreach (byte[] d in dane) z.Bajty(d);
        }

        bool Logowanie(Odczyt o, Zapis z, Pakiety pakiety)
        {
            // LOGIN7: fixed part of 36 bytes, then offset/length pairs of HostName, UserName, Password, AppName,
            // ServerName, Extension, CltIntName, Language, Database.
            o.I32(); o.I32();
            int rozmiarPakietu = o.I32();
            o.Bajty(24);
            var dane = new (int przes, int dl)[9];
            for (int i = 0; i < 9; i++) dane[i] = (o.U16(), o.U16());
            string login = Czytaj(o, dane[1]), hasloKlienta = CzytajHaslo(o, dane[2]), baza_ = Czytaj(o, dane[8]);
            // Only the one login and password given to Start are accepted, compared as plain text,
            // whereas SQL Server checks against its own configured logins and also offers
            // integrated authentication.
            if (login != uzytkownik || hasloKlienta != haslo)
            {
                z.Blad(18456, 14, "Login failed for user '" + login + "'.");
                z.Done(0xFD, 0x02, 0, 0);
                return false;
            }
            // Only the database named at Start can be opened; an empty name selects it, as a
            // login's default database would.
            if (!string.IsNullOrEmpty(baza_) && !string.Equals(baza_, nazwaBazy, StringComparison.OrdinalIgnoreCase))
            {
                z.Blad(4060, 11, "Cannot open database \"" + baza_ + "\" requested by the login. The login failed.");
                z.Done(0xFD, 0x02, 0, 0);
                return false;
            }
            rozmiarPakietu = Math.Clamp(rozmiarPakietu, 512, 32767);
            z.ZmianaSrodowiska(1, nazwaBazy, "master");
            z.SortowanieDomyslne();
            z.ZmianaSrodowiska(2, "us_english", "");
            z.LoginAck(WersjaGlowna, WersjaPomocnicza, Kompilacja);
            z.ZmianaSrodowiska(4, rozmiarPakietu.ToString(), pakiety.Rozmiar.ToString());
            z.Done(0xFD, 0, 0, 0);
            pakiety.Rozmiar = rozmiarPakietu;
            return true;
        }

        static string Czytaj(Odczyt o, (int przes, int dl) pole) => o.TekstOd(pole.przes, pole.dl);

        static string CzytajHaslo(Odczyt o, (int przes, int dl) pole)
        {
            byte[] b = o.BajtyOd(pole.przes, pole.dl * 2);
            for (int i = 0; i < b.Length; i++) { int x = b[i] ^ 0xA5; b[i] = (byte)(((x << 4) | (x >> 4)) & 0xFF); }
            return Encoding.Unicode.GetString(b);
        }

        void Wsad(Odczyt o, Zapis z)
        {
            o.PominNaglowki();
            string sql = o.Reszta();
            try
            {
                List<object> elementy = baza.Wykonaj(sql);
                for (int i = 0; i < elementy.Count; i++)
                {
                    bool wiecej = i < elementy.Count - 1;
                    if (elementy[i] is Wynik w) z.ZestawWynikow(w, wiecej);
                    else z.Done(0xFD, 0x10 | (wiecej ? 1 : 0), 0xC5, (long)elementy[i]);
                }
                if (elementy.Count == 0) z.Done(0xFD, 0, 0, 0);
            }
            catch (BladSql b)
            {
                z.Blad(b.Numer, b.Klasa, b.Message);
                z.Done(0xFD, 0x02, 0, 0);
            }
        }

        void Rpc(Odczyt o, Zapis z)
        {
            o.PominNaglowki();
            string nazwa = "";
            try
            {
                int dl = o.U16();
                // A procedure given by number is always refused here, whereas SQL Server runs its
                // well-known procedure numbers such as sp_executesql.
                if (dl == 0xFFFF) throw new BladSql(2812, "Could not find stored procedure with id " + o.U16() + ".");
                nazwa = o.Tekst(dl);
                // Option flags such as recompile or no-metadata are read and ignored.
                o.U16(); // option flags
                var parametry = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                while (!o.Koniec)
                {
                    var p = o.Parametr();
                    parametry[p.Key] = p.Value;
                }
                int status = baza.Procedura(nazwa, parametry);
                // Only the return status goes back: output parameters get no RETURNVALUE tokens,
                // unlike SQL Server.
                z.StatusPowrotu(status);
                z.Done(0xFE, 0, 0xE0, 0);
            }
            catch (BladSql b)
            {
                z.Blad(b.Numer, b.Klasa, b.Message, nazwa);
                z.Done(0xFE, 0x02, 0xE0, 0);
            }
        }

        public void Dispose()
        {
            koniec = true;
            nasluch.Stop();
            lock (klienci) foreach (TcpClient k in klienci) k.Close();
            baza.Dispose();
        }
    }
}
