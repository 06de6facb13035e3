/*
 * Sends one plain-text e-mail with the given subject and body to AdresDocelowy over SMTP with SSL,
 * from a fixed sender account. Wyslij checks the three text fields, builds the message and
 * connects. It reports any failure through its boolean result and errorMessage instead of
 * throwing. The server comes from KDS_SMTP as "host:port" when that is set, otherwise from the
 * built-in host and port, and the password is read from KDS_SMTP_HASLO at send time.
 */
using System;
using System.Net;
using System.Net.Mail;

namespace KDS_Android
{
    public class WysylkaMaili
    {
        /// <summary>
        /// Rebuilt on each successful validation in Wyslij.
        /// </summary>
        private MailMessage Przesylka;
        private const string SERWEREMAIL = "ssl0.ovh.net";
        private const string ADRESATEMAILNAZWA = "App no-reply";
        private const string ADRESATEMAILKONTO = "noreply@mail.example";
        private static string ADRESATEMAILHASLO => Environment.GetEnvironmentVariable("KDS_SMTP_HASLO"); // hasło konta z ustawienia KDS_SMTP_HASLO, nie z kodu
        private const int PORTEMAIL = 587;
        public string Tresc;
        public string Temat;
        /// <summary>
        /// A public field, so callers can change the recipient before calling Wyslij.
        /// </summary>
        public string AdresDocelowy = "logs@mail.example";

        public WysylkaMaili(string tresc, string temat)
        {
            Tresc = tresc;
            Temat = temat;
        }
        /// <summary>
        /// Returns true only when Send completes, and errorMessage is then empty.
        /// </summary>
        public bool Wyslij(out string errorMessage)
        {
            errorMessage = string.Empty;

            // Walidacja danych wejściowych
            if (string.IsNullOrWhiteSpace(AdresDocelowy) || string.IsNullOrWhiteSpace(Tresc) || string.IsNullOrWhiteSpace(Temat))
            {
                errorMessage = "Adres docelowy, treść i temat nie mogą być puste.";
                return false;
            }
            try
            {
                Przesylka = new MailMessage()
                {
                    From = new MailAddress(ADRESATEMAILKONTO, ADRESATEMAILNAZWA),
                    Subject = Temat,
                    Body = Tresc,
                    IsBodyHtml = false // Ustaw na true, jeśli treść jest w HTML
                };

                // Dodanie adresu docelowego
                Przesylka.To.Add(new MailAddress(AdresDocelowy));

                // Example: a KDS_SMTP value of "host:2525" sends to port 2525. A value without a
                // colon makes serwer[1] throw, and that ends up in errorMessage.
                string[] serwer = (Environment.GetEnvironmentVariable("KDS_SMTP") ?? SERWEREMAIL + ":" + PORTEMAIL).Split(':'); // KDS_SMTP "host:port" kieruje wysyłkę na inny serwer
                using (SmtpClient smtpClient = new SmtpClient(serwer[0], int.Parse(serwer[1])))
                {
                    smtpClient.EnableSsl = true;
                    // If KDS_SMTP_HASLO is not set, the password is null and the server decides
                    // whether to accept the login.
                    smtpClient.Credentials = new NetworkCredential(ADRESATEMAILKONTO, ADRESATEMAILHASLO);
                    // The timeout is given in milliseconds, so this is 60 seconds.
                    smtpClient.Timeout = 60000; // Ustawienie limitu czasu połączenia
                    smtpClient.Send(Przesylka);
                }
            }
            catch (Exception ex)
            {
                // Every failure lands here, including bad addresses, port parsing and server
                // errors.
                errorMessage = ex.Message;
                return false;
            }

            return true;
        }
    }
}
