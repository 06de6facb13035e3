/*
 * Reads the weight from a scale over USB serial by polling. ReadScale gets a connection from
 * FindDevice and opens port 0 at 9600 baud, 8 data bits, one stop bit and no parity. It then
 * repeats up to ten passes: send a one-byte poll and read the reply. If the reply starts with byte
 * 6, it sends a second one-byte request and reads the frame that follows; otherwise the reply
 * itself is treated as the weight frame. OdczytWagi turns a frame into a number or a negative
 * code, and the first positive weight ends the loop.
 */
namespace KDS_Android.Waga
{
    using KDS_Android.Pomocnicze;
    using System;
    using System.Linq;
    using System.Text;
    using System.Threading;

    public class WagaCOM_CAS : WagaBazowa
    {
        /// <summary>
        /// Kept as a field so the finally block can close whatever port was opened.
        /// </summary>
        Hoho.Android.UsbSerial.Driver.UsbSerialPort Port;

        /// <summary>
        /// Returns -1 for frames of 10 bytes or fewer, and -2 when byte 2 is not 83 or the text
        /// does not parse; otherwise it returns the parsed weight. Example: from a 14-byte frame,
        /// characters 3 to 9 are taken, trimmed, both '.' and ',' are mapped to Kropka, and spaces
        /// are removed before parsing.
        /// </summary>
        private decimal OdczytWagi(byte[] Dane, int IloscBytow)
        {
            if (IloscBytow <= 10)
                return decimal.MinusOne;

            decimal m_Waga = 0;

            string odczyt = Encoding.ASCII.GetString(Dane, 0, IloscBytow).Substring(3, 7).Trim().Replace(".", Kropka).Replace(",", Kropka).Replace(" ", string.Empty);
            if (Dane[2] == 83 && decimal.TryParse(odczyt, out m_Waga))
                return m_Waga;
            else
                return -2;
        }
        
        public override DataFromScaleStruct ReadScale()
        {
            DeviceConnectionStruct m_Urzadzenie = FindDevice();
            DataFromScaleStruct m_Wynik = new DataFromScaleStruct(string.Empty, string.Empty, 0);

            if ( m_Urzadzenie.Connection == null || m_Urzadzenie.Driver == null )
            {
                m_Wynik.ErrorMessage += m_Urzadzenie.ErrorMessage + "\n";
                return m_Wynik;
            }
            var driver = m_Urzadzenie.Driver;
            var connection = m_Urzadzenie.Connection;
            byte[] wyslijTa = new byte[] { 0x05 };
            // The request byte is built from char 0x11 through ASCII encoding, giving a one-byte
            // array like the poll above.
            byte[] wyslijRCD = Encoding.ASCII.GetBytes(Convert.ToString(Convert.ToChar(0x11)));
            byte[] m_BufferToRead1 = new byte[512];
            int ReadLen = 0;
            try
            {
                // Success sets the counter to -1, so the decrement below makes it -2 and the loop
                // ends; otherwise the loop stops after ten passes.
                int loopCounter = 10;
                decimal m_wartosc = 0;
                Port = driver.Ports.ElementAt(0);
                Port.Open( connection );
                Port.SetParameters( 9600, 8, Hoho.Android.UsbSerial.Driver.StopBits.One, Hoho.Android.UsbSerial.Driver.Parity.None );
                do
                {
                    m_BufferToRead1 = new byte[512];

                    Thread.Sleep(Timeout25);
                    Port.Write(wyslijTa, Timeout400);
                    Thread.Sleep(50);
                    ReadLen = Port.Read(m_BufferToRead1, 600);
                    // Both hardware buffers are purged after every read so that leftover bytes do
                    // not start the next reply.
                    Port.PurgeHwBuffers(true, true);
                    if (ReadLen > 0)
                    {
                        if (m_BufferToRead1[0] == 6)
                        {
                            m_BufferToRead1 = new byte[512];
                            m_Wynik.InfoMessage += "RecivedDataString [6]" + Environment.NewLine;

                            byte[] m_tempBufor = new byte[m_BufferToRead1.Length];
                            Thread.Sleep( Timeout25 );
                            Port.Write( wyslijRCD, Timeout400 );
                            Thread.Sleep( 500 );
                            ReadLen = Port.Read( m_tempBufor, 600 );

                            if ( ReadLen > 10 )
                            {
                                Array.Copy(m_tempBufor, 0, m_BufferToRead1, 0, ReadLen);
                            }
                            Port.PurgeHwBuffers( true, true );

                            if (ReadLen >= 10 && m_BufferToRead1[2] == 83)
                            {
                                m_wartosc = OdczytWagi(m_BufferToRead1, ReadLen);
                                // Only positive results count; zero and the negative codes keep
                                // polling, so a reading of zero ends with Result 0 after all ten
                                // passes.
                                if (m_wartosc > 0)
                                {
                                    m_Wynik.Result = m_wartosc;
                                    m_Wynik.InfoMessage += "Returned = " + m_Wynik.Result.ToString() + "\n";
                                    loopCounter = -1;
                                }
                            }
                        }
                        else
                        {
                            m_wartosc = OdczytWagi(m_BufferToRead1, ReadLen);
                            if (m_wartosc > 0)
                            {
                                m_Wynik.Result = m_wartosc;
                                m_Wynik.InfoMessage += "Returned = " + m_Wynik.Result.ToString() + "\n";
                                loopCounter = -1;
                            }
                        }
                    }
                    loopCounter--;
                } while (loopCounter > 0);

            }
            catch (Exception ex)
            {
                // Any exception ends the loop; its message is appended, and Result keeps whatever
                // was set before.
                m_Wynik.ErrorMessage += "Error = " + ex.Message + "\n";
            }
            finally
            {
                // A failure while closing is only logged, not added to the result.
                try
                {
                    if ( Port != null)
                        Port.Close();
                }
                catch (Exception ex)
                {
                    ObslugaLiteDB.Singleton.Zapisz_LOG(new LOG()
                    {
                        Czas = System.DateTime.Now,
                        Kontent = "Error while closing port" + ex.Message,
                        Typ = EnumTypLog.Exception
                    }, null, "WagaCOM_CAS ReadScale");
                }
            }

            return m_Wynik;
        }
    }
}
