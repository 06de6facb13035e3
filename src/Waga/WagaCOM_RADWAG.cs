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
            DeviceConnectionStruct struct_ = FindDevice();
            DataFromScaleStruct stringStruct = new DataFromScaleStruct(string.Empty, string.Empty, 0);

            if (struct_.Connection == null || struct_.Driver == null)
            {
                stringStruct.ErrorMessage += struct_.ErrorMessage + "\n";
                return stringStruct;
            }
            var driver = struct_.Driver;
            var connection = struct_.Connection;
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
                stringStruct.ErrorMessage += "Error = " + ex.Message + "\n";
                Port.Close();
                return stringStruct;
            }

            try
            {
                Port.Write(odpytajWage, Timeout5000);
            }
            catch (Exception ex)
            {
                stringStruct.ErrorMessage += "Can not communicate with scale.\nDetails : " + ex.Message + "\n";
                Port.Close();
                return stringStruct;
            }

            Thread.Sleep(250);

            try
            {
                IloscBajtow = Port.Read(m_BufferToRead, Timeout400);
            }
            catch (Exception ex)
            {
                stringStruct.ErrorMessage += "Can not read scale.\nDetails : " + ex.Message + "\n";
                Port.Close();
                return stringStruct;
            }

            if (IloscBajtow >= 3 && Encoding.ASCII.GetString(m_BufferToRead, 0, 3) == "S A")
            {
                for (int i = 10; i > 0; i--)
                {
                    try
                    {
                        IloscBajtow = Port.Read(m_BufferToRead1, Timeout400);
                    }
                    catch (Exception ex)
                    {
                        Port.Close();
                        stringStruct.ErrorMessage += "Can not read scale.\nDetails : " + ex.Message;
                        return stringStruct;
                    }
                    if (IloscBajtow >= 3)
                        break;
                    Thread.Sleep(WagaBazowa.Timeout25);
                }
                if (IloscBajtow >= 16)
                {
                    decimal m_wartosc = (decimal)0;
                    string m_StringFromScale = Encoding.ASCII.GetString(m_BufferToRead1, 0, IloscBajtow);
                    stringStruct.InfoMessage += "string from scale : " + m_StringFromScale + "\n";
                    m_StringFromScale = m_StringFromScale.Substring(7, 9).Trim().Replace(".", ",").Replace("[", string.Empty).Replace("]", string.Empty);
                    stringStruct.InfoMessage += "string from scale after substring : " + m_StringFromScale + "\n";
                    try
                    {
                        decimal.TryParse(m_StringFromScale, out m_wartosc);
                        stringStruct.Result = m_wartosc / (decimal)1000;
                        stringStruct.InfoMessage += "Returned : " + m_wartosc.ToString("0.000") + "\n";
                        Port.Close();
                    }
                    catch
                    {
                        stringStruct.ErrorMessage += "Cannot read good data from scale\n";
                        Port.Close();
                    }
                }
                else
                {
                    stringStruct.ErrorMessage += "Cannot read data from scale\n";
                    Port.Close();
                }
            }
            else
            {
                stringStruct.ErrorMessage += "Can not read data from scale\n";
                Port.Close();
            }

            return stringStruct;
        }
    }
}
