/*
 * Exercises the app's device code against local substitutes: scales on a socat pseudoterminal
 * pair, Bluetooth printing into a file, Wi-Fi printing to a loopback TCP listener, sound playback,
 * and log mail sent to an in-process SMTP server with STARTTLS. Devices are found through
 * process-wide environment variables (KDS_WAGA_PORT, KDS_BT_DIR, KDS_SMTP, KDS_SMTP_HASLO) and
 * static state such as Pomocnicza.MainActivity and the Biezace settings. Each test sets these
 * before calling the app and, where it uses try/finally, clears or restores them afterwards so
 * later tests don't inherit them. ZWaga, UstawRachunekDoDruku, SprawdzBilet and SerwerSmtp are the
 * shared setup and checking helpers.
 */
using System;
using System.Collections.Generic;
using Process = System.Diagnostics.Process;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Runtime;
using KDS_Android.Pomocnicze;
using KDS_Android.Printer;
using KDS_Android.Waga;
using Xunit;

namespace KDS_Android.Tests
{
    // Urządzenia aplikacji na zastępstwach: waga na pseudoterminalu (socat), drukarki Bluetooth (plik w KDS_BT_DIR)
    // i Wi-Fi (TCP), dźwięk i poczta z logami (lokalny serwer SMTP z STARTTLS, ustawienie KDS_SMTP).
    public class UrzadzeniaTests
    {
        /// <summary>
        /// Creates an empty temp directory whose name ends in a GUID in "N" format (32 hex digits,
        /// no hyphens), so each call gets its own folder.
        /// </summary>
        static string NowyFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "kds-urzadzenia-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        // Para pseudoterminali: KDS_WAGA_PORT na jednym końcu, "waga" odpowiada na drugim (i chwilę później, gdy poChwili).
        internal static void ZWaga(Func<byte[], byte[]> odpowiedz, Action test, Func<byte[], byte[]> poChwili = null)
        {
            string folder = NowyFolder();
            string port = Path.Combine(folder, "waga"), skala = Path.Combine(folder, "skala");
            using Process socat = Process.Start("socat", $"pty,raw,echo=0,link={port} pty,raw,echo=0,link={skala}");
            try
            {
                // Polls up to 50 times at 100 ms, about five seconds, until socat has created both
                // links; opening the port before that would fail.
                for (int i = 0; i < 50 && !(File.Exists(port) && File.Exists(skala)); i++)
                    Thread.Sleep(100);
                using SerialPort waga = new SerialPort(skala);
                waga.Open();
                // Background responder: each Read is treated as one query, its bytes go to
                // odpowiedz, and any non-null reply is written back at once.
                Task.Run(() =>
                {
                    byte[] bufor = new byte[64];
                    while (waga.IsOpen)
                    {
                        int n = waga.Read(bufor, 0, bufor.Length);
                        byte[] zapytanie = bufor.Take(n).ToArray();
                        byte[] wynik = odpowiedz(zapytanie);
                        if (wynik != null)
                            waga.Write(wynik, 0, wynik.Length);
                        // The same query is passed to poChwili; a non-null result is written 300
                        // ms after the first reply, which lets a test send an acknowledgement and
                        // then a separate data frame.
                        byte[] potem = poChwili?.Invoke(zapytanie);
                        if (potem != null)
                        {
                            Thread.Sleep(300);
                            waga.Write(potem, 0, potem.Length);
                        }
                    }
                });
                // The variable is set only after the responder is running, so the scale code can
                // find the port and get answers as soon as test() starts.
                Environment.SetEnvironmentVariable("KDS_WAGA_PORT", port);
                Pomocnicza.MainActivity = new Activity();
                test();
            }
            finally
            {
                // Runs even if the test fails, so the port path is not left for other tests, and
                // the socat process is killed to remove the pseudoterminals.
                Environment.SetEnvironmentVariable("KDS_WAGA_PORT", null);
                socat.Kill();
            }
        }

        [Fact]
        public void WagaCAS_OdpowiadaNaENQiDC1_AplikacjaCzytaWage()
        {
            // ENQ (0x05) gets ACK (0x06); DC1 (0x11) gets a frame holding "00.500kg", which the
            // test expects read as 0.5 with an empty error message.
            ZWaga(p => p[0] == 0x05 ? new byte[] { 0x06 }
                : p[0] == 0x11 ? Encoding.ASCII.GetBytes("\x01\x02S 00.500kg\x30\x03\x04") : null, () =>
            {
                DataFromScaleStruct wynik = new WagaCOM_CAS().ReadScale();
                Assert.Equal(0.5m, wynik.Result);
                Assert.Equal(string.Empty, wynik.ErrorMessage);
            });
        }

        [Fact]
        public void WagaFAWAG_OdpowiadaNaW_AplikacjaCzytaWage()
        {
            // Any chunk containing 'W' gets "  1.250 kg", expected to parse as 1.25.
            ZWaga(p => p.Contains((byte)'W') ? Encoding.ASCII.GetBytes("  1.250 kg\r\n") : null, () =>
            {
                Assert.Equal(1.25m, new WagaFAWAG_WS1().ReadScale().Result);
            });
        }

        // RADWAG: na "S" potwierdza "S A", chwilę później ramka z wagą w gramach
        [Fact]
        public void WagaRADWAG_PotwierdzenieIRamka_AplikacjaCzytaWage()
        {
            // Worked case: the frame reports 500 g, and the test expects ReadScale to return 0.5,
            // the same weight in kilograms.
            ZWaga(p => p[0] == 'S' ? Encoding.ASCII.GetBytes("S A\r\n") : null, () =>
            {
                DataFromScaleStruct wynik = new WagaCOM_RADWAG().ReadScale();
                Assert.Equal(0.5m, wynik.Result);
                Assert.Equal(string.Empty, wynik.ErrorMessage);
            }, p => p[0] == 'S' ? Encoding.ASCII.GetBytes("S            500 g \r\n") : null);
        }

        // Waga, która nie odpowiada albo przysyła zamiast liczby kreski: błąd w wyniku, nie waga zero bez słowa
        [Fact]
        public void WagaBezOdpowiedziLubBezLiczby_FAWAGiRADWAG_Blad()
        {
            // Three runs: a silent scale yields the exact "No data from scale" message, dashes
            // instead of a FAWAG number give a message containing "Details", and dashes in the
            // RADWAG frame give "Cannot read good data from scale".
            ZWaga(p => null, () => Assert.Equal("No data from scale \n", new WagaFAWAG_WS1().ReadScale().ErrorMessage));
            ZWaga(p => p.Contains((byte)'W') ? Encoding.ASCII.GetBytes(" ------ kg\r\n") : null, () =>
                Assert.Contains("Details", new WagaFAWAG_WS1().ReadScale().ErrorMessage));
            ZWaga(p => p[0] == 'S' ? Encoding.ASCII.GetBytes("S A\r\n") : null, () =>
                Assert.Equal("Cannot read good data from scale\n", new WagaCOM_RADWAG().ReadScale().ErrorMessage),
                p => p[0] == 'S' ? Encoding.ASCII.GetBytes("S            --- g \r\n") : null);
        }

        // Urządzenie wagi, które nie otwiera się jako port szeregowy: błąd otwarcia i koniec, bez zapisu i odczytu zamkniętego portu
        [Fact]
        public void WagaNieOtwieraSie_FAWAGiRADWAG_TylkoBladOtwarcia()
        {
            // An ordinary empty file is named as the scale port, so opening it as a serial port
            // fails.
            string plik = Path.Combine(NowyFolder(), "waga");
            File.WriteAllText(plik, string.Empty);
            Environment.SetEnvironmentVariable("KDS_WAGA_PORT", plik);
            Pomocnicza.MainActivity = new Activity();
            try
            {
                // Both scale types go through the common WagaBazowa.ReadScale path here.
                foreach (WagaBazowa waga in new WagaBazowa[] { new WagaFAWAG_WS1(), new WagaCOM_RADWAG() })
                {
                    DataFromScaleStruct wynik = waga.ReadScale();
                    Assert.StartsWith("Error = ", wynik.ErrorMessage);
                    // Exactly one non-empty line in the message means the open error was the only
                    // error reported, with no further read or write errors added.
                    Assert.Single(wynik.ErrorMessage.Split('\n', StringSplitOptions.RemoveEmptyEntries));
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("KDS_WAGA_PORT", null);
            }
        }

        [Fact]
        public void BezWagi_AplikacjaMowiZeNieMaSterownika()
        {
            // With no port variable the CAS scale returns weight 0 and the empty-driver-list
            // message instead of throwing.
            Environment.SetEnvironmentVariable("KDS_WAGA_PORT", null);
            Pomocnicza.MainActivity = new Activity();
            DataFromScaleStruct wynik = new WagaCOM_CAS().ReadScale();
            Assert.Equal(0m, wynik.Result);
            Assert.Equal("Driver's list is empty.\n", wynik.ErrorMessage);
        }

        // Rachunek 1234 stolika 5 z zaznaczoną linijką "2x Żurek", numer z 2 ostatnich cyfr, czcionka linijek GS ! 0x11, stopka ESC p.
        static void UstawRachunekDoDruku()
        {
            // The line's DSL_DSRID (7) matches the bill's DSR_ID, and its DSL_ID (70) is the one
            // marked selected below.
            Biezace.Rachunki = new List<Rachunek> { new Rachunek { DSR_ID = 7, STO_Nr = 5, DSR_NrRachunku = 1234, OPR_NazwiskoIImie = "Anna",
                TOR_CzyNaWynos = true, Linijki = new List<Linijka> { new Linijka { DSL_ID = 70, DSL_DSRID = 7, DSL_Ilosc = 2, ART_Nazwa = "Żurek" } } } };
            Biezace.ListaZaznaczonychIDLinijek = new List<long> { 70 };
            // Keeps the last two digits of the bill number: 1234 prints as 34, checked in
            // SprawdzBilet.
            Biezace.IloscCyfrNrR = 2;
            // The decimal bytes 29, 33, 17 are GS, '!' and 0x11, which SprawdzBilet expects before
            // the item lines.
            Biezace.PrinterFontSize_Linijki = "29,33,17";
            // The footer bytes 27, 112, 0, 50, 10 appear at the very end of the expected ticket as
            // ESC 'p' 0x00 '2' and a newline.
            Biezace.FooterDruku = "27,112,0,50,10";
            Biezace.CzyDrukowac = true;
        }

        static void SprawdzBilet(string bilet)
        {
            // Expects quantity and name joined without a space and the name without its Polish
            // letter, since the output is compared as ASCII.
            Assert.StartsWith("Numer stolika:5\n\n\x1d!\x11" + "2xZurek\n\nAnna\n", bilet);
            Assert.Contains("Numer zamowienia:34\n", bilet);
            Assert.EndsWith("\n\n\n\n\n\n\n\n\n\n\n\x1bp\x00\x32\n", bilet);
        }

        // Czas na bilecie przy niedostępnej bazie: log błędu pytania o czas nie pyta znów o czas (bez przepełnienia stosu).
        [Fact]
        public void CzasBiletu_BazaNiedostepna_CzasLokalny()
        {
            // Port 1 on loopback with a one-second connect timeout makes the database unreachable,
            // so the query fails quickly.
            SQLDostep.connectionString = "Server=127.0.0.1,1;Database=KDS;User Id=kds;Password=kds;Connect Timeout=1";
            // Sets the private static OstatniaKontrola to DateTime.MinValue through reflection, so
            // the call starts from a known value regardless of earlier tests.
            typeof(SQLObiekty).GetField("OstatniaKontrola", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, DateTime.MinValue);
            try
            {
                DateTime przed = DateTime.Now;
                // The returned time must fall between two local clock readings taken around the
                // call, which is only possible if the local time is used.
                Assert.InRange(SQLObiekty.Aktualnyczas(), przed, DateTime.Now);
            }
            finally
            {
                SQLDostep.connectionString = string.Empty;
            }
        }

        // Usługa Bluetooth łączy się z drukarką poza wątkiem głównym: czekamy, aż gniazdo będzie połączone.
        internal static void CzekajNaDrukarkeBluetooth() => Stanowisko.Czekaj(() =>
        {
            // Reads the private static socket field; while it is still null the cast result is
            // null and OutputStream throws, which counts as not connected yet.
            try
            {
                return ((Android.Bluetooth.BluetoothSocket)typeof(KDS_Android.Services.BluetoothService)
                    .GetField("_bluetoothSocket", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).OutputStream != null;
            }
            catch (Exception)
            {
                return false;
            }
        });

        [Fact]
        public void DrukarkaBluetooth_BiletTrafiaDoSparowanejDrukarki()
        {
            string folder = NowyFolder();
            // Printing to the printer named "KUCHNIA" ends up in this file, which is read back
            // afterwards.
            File.WriteAllText(Path.Combine(folder, "KUCHNIA"), string.Empty);
            Environment.SetEnvironmentVariable("KDS_BT_DIR", folder);
            Pomocnicza.MainActivity = new Activity();
            Biezace.PrinterName = "KUCHNIA";
            Biezace.CzyDrukowacWifi = false;
            UstawRachunekDoDruku();

            // The printer object is created and connected before Wydrukuj runs, because the
            // connection is made off the main thread.
            Pomocnicza.bluetoothPrinter = new BluetoothPrinter();
            CzekajNaDrukarkeBluetooth();
            new MainActivity().Wydrukuj();
            UiLoop.Invoke(() => { });

            string bilet = File.ReadAllText(Path.Combine(folder, "KUCHNIA"), Encoding.ASCII);
            // The last eight characters of the file are left out before the ticket contents are
            // compared.
            SprawdzBilet(bilet.Substring(0, bilet.Length - 8));
        }

        [Fact]
        public void DrukarkaWifi_BiletIdzieTcpNaAdresZUstawien()
        {
            TcpListener drukarka = new TcpListener(IPAddress.Loopback, 0);
            drukarka.Start();
            Task<string> odebrane = Task.Run(() =>
            {
                using TcpClient klient = drukarka.AcceptTcpClient();
                // ReadToEnd only returns once the client closes the connection, so the received
                // text is the whole ticket.
                return new StreamReader(klient.GetStream(), Encoding.UTF8).ReadToEnd();
            });
            Pomocnicza.MainActivity = new Activity();
            Biezace.PrinterName = "127.0.0.1:" + ((IPEndPoint)drukarka.LocalEndpoint).Port;
            Biezace.CzyDrukowacWifi = true;
            UstawRachunekDoDruku();

            new MainActivity().Wydrukuj();
            UiLoop.Invoke(() => { });

            // Waits up to five seconds for the print to arrive before checking its contents.
            Assert.True(odebrane.Wait(5000));
            SprawdzBilet(odebrane.Result);
            // The toast list is read under a lock on the list itself.
            lock (AppHost.Toasts)
                Assert.Contains("WYKONANE", AppHost.Toasts);
            drukarka.Stop();
        }

        [Fact]
        public void Dzwiek_OdtwarzaczZglaszaKoniecIZostajeZwolniony()
        {
            Biezace.GlownaAktywnosc = new MainActivity();
            Biezace.CzyWylaczycDzwiek = false;
            // The sound asset must exist, otherwise the playback check below would prove nothing.
            Assert.True(File.Exists(Android.Content.Res.AssetManager.PathOf("Audio.mp3")));
            Dzwiek.Singleton.NoweRachunki();
            UiLoop.Invoke(() => { });
            // Reads the private activePlayers list through reflection; after playback it must be
            // empty, meaning the player was removed once it reported completion.
            var grajace = (List<Android.Media.MediaPlayer>)typeof(Dzwiek).GetField("activePlayers", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Dzwiek.Singleton);
            Assert.Empty(grajace);
        }

        // Serwer SMTP na 127.0.0.1: EHLO, STARTTLS (certyfikat z podpisem własnym), AUTH LOGIN, MAIL, RCPT, DATA;
        // oddaje treść listu i na końcu "AUTH " z hasłem (base64).
        static Task<string> SerwerSmtp(X509Certificate2 certyfikat, out int port)
        {
            // The port is taken from the listener before the task starts, because an out parameter
            // cannot be assigned inside the lambda.
            TcpListener serwer = new TcpListener(IPAddress.Loopback, 0);
            serwer.Start();
            port = ((IPEndPoint)serwer.LocalEndpoint).Port;
            return Task.Run(() =>
            {
                using TcpClient klient = serwer.AcceptTcpClient();
                Stream strumien = klient.GetStream();
                StreamReader czytaj = new StreamReader(strumien);
                StreamWriter pisz = new StreamWriter(strumien) { NewLine = "\r\n", AutoFlush = true };
                pisz.WriteLine("220 localhost");
                string tresc = null, haslo = null, linia;
                while ((linia = czytaj.ReadLine()) != null)
                {
                    string polecenie = linia.Split(' ')[0].ToUpperInvariant();
                    if (polecenie == "EHLO")
                        pisz.WriteLine(strumien is SslStream ? "250-localhost\r\n250 AUTH LOGIN" : "250-localhost\r\n250 STARTTLS");
                    else if (polecenie == "STARTTLS")
                    {
                        pisz.WriteLine("220 go");
                        // Wraps the existing network stream in TLS with the given certificate and
                        // replaces the reader and writer, so all later commands go through the
                        // encrypted stream.
                        SslStream tls = new SslStream(strumien);
                        tls.AuthenticateAsServer(certyfikat);
                        strumien = tls;
                        czytaj = new StreamReader(tls);
                        pisz = new StreamWriter(tls) { NewLine = "\r\n", AutoFlush = true };
                    }
                    else if (polecenie == "AUTH")
                    {
                        // With fewer than three words the username was not sent on the AUTH line,
                        // so it is asked for separately and then discarded.
                        if (linia.Split(' ').Length < 3)
                        {
                            pisz.WriteLine("334 VXNlcm5hbWU6");
                            czytaj.ReadLine();
                        }
                        pisz.WriteLine("334 UGFzc3dvcmQ6");
                        // Keeps the password line exactly as the client sent it, still
                        // base64-encoded.
                        haslo = czytaj.ReadLine();
                        pisz.WriteLine("235 ok");
                    }
                    else if (polecenie == "DATA")
                    {
                        pisz.WriteLine("354 go");
                        StringBuilder dane = new StringBuilder();
                        // Collects message lines until a line containing only a dot, which ends
                        // DATA in SMTP.
                        while ((linia = czytaj.ReadLine()) != ".")
                            dane.AppendLine(linia);
                        tresc = dane.ToString();
                        pisz.WriteLine("250 ok");
                    }
                    else if (polecenie == "QUIT")
                    {
                        pisz.WriteLine("221 bye");
                        break;
                    }
                    else
                        pisz.WriteLine("250 ok");
                }
                serwer.Stop();
                // Appends "AUTH " and the password after the message, so one string carries both
                // for the asserts; if DATA never came, only "AUTH " and the password remain.
                return tresc + "AUTH " + haslo;
            });
        }

        [Fact]
        public void LogiMailem_KDS_SMTP_MailTrafiaNaLokalnySerwerPrzezSTARTTLS()
        {
            using RSA klucz = RSA.Create(2048);
            // Self-signed certificate valid from one day before to one day after now, for
            // CN=localhost.
            CertificateRequest zadanie = new CertificateRequest("CN=localhost", klucz, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            using X509Certificate2 certyfikat = zadanie.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1));
            // Process-wide callback that accepts only a certificate with the same hash as this
            // one; it is reset in the finally block.
            ServicePointManager.ServerCertificateValidationCallback = (s, c, l, b) => c.GetCertHashString() == certyfikat.GetCertHashString();
            Task<string> odebrane = SerwerSmtp(certyfikat, out int port);
            // The previous KDS_SMTP value is saved so it can be restored in the finally block.
            string smtp = Environment.GetEnvironmentVariable("KDS_SMTP");
            Environment.SetEnvironmentVariable("KDS_SMTP", "127.0.0.1:" + port);
            Environment.SetEnvironmentVariable("KDS_SMTP_HASLO", "haslo-z-ustawien");
            try
            {
                Biezace.NazwaRestauracji = "Test";
                OperacjeKDS.WyslijLogiMailem("290", out string blad);
                Assert.Equal(string.Empty, blad);
            }
            finally
            {
                Environment.SetEnvironmentVariable("KDS_SMTP", smtp);
                Environment.SetEnvironmentVariable("KDS_SMTP_HASLO", null);
                ServicePointManager.ServerCertificateValidationCallback = null;
            }
            Assert.True(odebrane.Wait(5000));
            Assert.Contains("Subject: LOGI KDS: Test", odebrane.Result);
            Assert.Contains("To: logs@mail.example", odebrane.Result);
            // The password from KDS_SMTP_HASLO must arrive as the base64 of its UTF-8 bytes.
            Assert.EndsWith("AUTH " + Convert.ToBase64String(Encoding.UTF8.GetBytes("haslo-z-ustawien")), odebrane.Result);
        }

        [Fact]
        public void WysylkaMaili_PustyTemat_KomunikatAplikacjiBezLaczenia()
        {
            // An empty subject makes Wyslij return false with the validation message, which the
            // test name says happens before any connection is made.
            Assert.False(new WysylkaMaili("Treść", string.Empty).Wyslij(out string blad));
            Assert.Equal("Adres docelowy, treść i temat nie mogą być puste.", blad);
        }
    }
}
