/*
 * Reads the weight from a scale over USB serial with a single text query. ReadScale gets a
 * connection from FindDevice, opens port 0 at 9600 baud 8N1 and writes an "S" command ended by CR
 * LF. It expects a first reply beginning with "S A", followed by a data frame of at least 16
 * bytes. The weight text is cut from that frame, parsed and divided by 1000. Each failure appends
 * to ErrorMessage and returns early; every path closes the port itself, since there is no finally
 * block.
 */
namespace KDS_Android.Waga
{
    using System;
    using System.Linq;
    using System.Text;
    using System.Threading;

    public class WagaCOM_RADWAG : WagaBazowa
    {
        Hoho.Android.UsbSerial.Driver.UsbSerialPort Port;

        public override DataFromScaleStruct ReadScale()
        {
            DeviceConnectionStruct Urzadzenie = FindDevice();
            DataFromScaleStruct Wynik = new DataFromScaleStruct(string.Empty, string.Empty, 0);

            if (Urzadzenie.Connection == null || Urzadzenie.Driver == null)
            {
                Wynik.ErrorMessage += Urzadzenie.ErrorMessage + "\n";
                return Wynik;
            }
            var driver = Urzadzenie.Driver;
            var connection = Urzadzenie.Connection;
            byte[] odpytajWage = Encoding.ASCII.GetBytes(string.Concat("S", Convert.ToString(Convert.ToChar(0x0D)), Convert.ToString(Convert.ToChar(0x0A))));
            byte[] m_BufferToRead = new byte[1024];
            byte[] m_BufferToRead1 = new byte[1024];
            int IloscBajtow = 0;
            try
            {
                Port = driver.Ports.ElementAt(0);
                Port.Open(connection);
                Port.SetParameters(9600, 8, Hoho.Android.UsbSerial.Driver.StopBits.One, Hoho.Android.UsbSerial.Driver.Parity.None);
            }
            catch (Exception ex)
            {
                Wynik.ErrorMessage += "Error = " + ex.Message + "\n";
                Port.Close();
                return Wynik;
            }

            try
            {
                // The write timeout is Timeout5000, longer than the 400 ms used for reads.
                Port.Write(odpytajWage, Timeout5000);
            }
            catch (Exception ex)
            {
                Wynik.ErrorMessage += "Can not communicate with scale.\nDetails : " + ex.Message + "\n";
                Port.Close();
                return Wynik;
            }

            // Gives the scale 250 ms to answer before the first read.
            Thread.Sleep(250);

            try
            {
                IloscBajtow = Port.Read(m_BufferToRead, Timeout400);
            }
            catch (Exception ex)
            {
                Wynik.ErrorMessage += "Can not read scale.\nDetails : " + ex.Message + "\n";
                Port.Close();
                return Wynik;
            }

            // The first reply must start with "S A"; the weight itself is taken from the next
            // read.
            if (IloscBajtow >= 3 && Encoding.ASCII.GetString(m_BufferToRead, 0, 3) == "S A")
            {
                // Makes up to ten reads of 400 ms each, with 25 ms pauses, until one returns at
                // least 3 bytes.
                for (int i = 10; i > 0; i--)
                {
                    try
                    {
                        IloscBajtow = Port.Read(m_BufferToRead1, Timeout400);
                    }
                    catch (Exception ex)
                    {
                        Port.Close();
                        Wynik.ErrorMessage += "Can not read scale.\nDetails : " + ex.Message;
                        return Wynik;
                    }
                    if (IloscBajtow >= 3)
                        break;
                    Thread.Sleep(Timeout25);
                }
                // At least 16 bytes are needed because the weight text is characters 7 to 15 of
                // the frame.
                if (IloscBajtow >= 16)
                {
                    decimal m_wartosc = 0;
                    string m_StringFromScale = Encoding.ASCII.GetString(m_BufferToRead1, 0, IloscBajtow);
                    Wynik.InfoMessage += "string from scale : " + m_StringFromScale + "\n";
                    // '.' becomes ',' and square brackets are removed before decimal.Parse, which
                    // then applies the current culture.
                    m_StringFromScale = m_StringFromScale.Substring(7, 9).Trim().Replace(".", ",").Replace("[", string.Empty).Replace("]", string.Empty);
                    Wynik.InfoMessage += "string from scale after substring : " + m_StringFromScale + "\n";
                    try
                    {
                        m_wartosc = decimal.Parse(m_StringFromScale);
                        // Example: a parsed 1250 gives Result 1.250, but the info line logs the
                        // value before the division.
                        Wynik.Result = m_wartosc / 1000;
                        Wynik.InfoMessage += "Returned : " + m_wartosc.ToString("0.000") + "\n";
                        Port.Close();
                    }
                    catch
                    {
                        Wynik.ErrorMessage += "Cannot read good data from scale\n";
                        Port.Close();
                    }
                }
                else
                {
                    Wynik.ErrorMessage += "Cannot read data from scale\n";
                    Port.Close();
                }
            }
            else
            {
                Wynik.ErrorMessage += "Can not read data from scale\n";
                Port.Close();
            }

            return Wynik;
        }
    }
}
