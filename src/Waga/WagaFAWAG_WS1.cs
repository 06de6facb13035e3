/*
 * Reads a weight from a USB serial scale and builds a custom USB probe table. ReadScale locates
 * the device through the base class and opens its first port at 9600 baud, 8 data bits, one stop
 * bit and no parity. It sends a fixed three-byte query, waits one second, reads once and parses
 * the ASCII reply into a decimal. Failures are not thrown; they are appended to ErrorMessage and
 * Result stays 0. WagaSerialProber maps USB vendor/product id pairs to serial driver classes.
 */
using Android.Hardware.Usb;
using Hoho.Android.UsbSerial.Driver;
using System;
using System.Linq;
using System.Text;
using System.Threading;

namespace KDS_Android.Waga
{
    public class WagaFAWAG_WS1 : WagaBazowa
    {
        /// <summary>
        /// Assigned on each ReadScale call, and closed on every path that returns after the port
        /// was taken.
        /// </summary>
        private UsbSerialPort Port;

        public override DataFromScaleStruct ReadScale()
        {
            var Urzadzenie = FindDevice();
            // Result starts at 0, so every early return reports 0 together with its error text.
            DataFromScaleStruct Wynik = new DataFromScaleStruct(String.Empty, String.Empty, 0);
            if (Urzadzenie.Connection == null || Urzadzenie.Driver == null)
            {
                Wynik.ErrorMessage += Urzadzenie.ErrorMessage + "\n";
                return Wynik;
            }

            IUsbSerialDriver driver = Urzadzenie.Driver;
            UsbDeviceConnection connection = Urzadzenie.Connection;

            byte[] System_Query = new byte[3] { 0x57, 0x0d, 0x0a };
            byte[] ReceiveBytes = new byte[1024];

            decimal result = 0;

            try
            {
                // Only the first port of the driver is used.
                Port = driver.Ports.ElementAt(0);
                Port.Open(connection);
                Port.SetParameters(9600, 8, StopBits.One, Parity.None);
                Port.Write(System_Query, Timeout400);
            }
            catch (Exception e)
            {
                Wynik.ErrorMessage += "Error = " + e.Message + "\n";
                Port.Close();
                return Wynik;
            }

            // A single read follows this fixed wait, so the reply must arrive within the sleep
            // plus the read timeout.
            Thread.Sleep(1000);
            int IloscBajtow = 0;
            try { IloscBajtow = Port.Read(ReceiveBytes, Timeout400); }
            catch (Exception e)
            {
                Wynik.ErrorMessage += "Could not read from scale = " + e.Message + "\n";
                Port.Close();
                return Wynik;
            }

            // A read that returns no bytes is treated as no answer from the scale.
            if (IloscBajtow == 0)
            {
                Wynik.ErrorMessage += "No data from scale \n";
                Port.Close();
                return Wynik;
            }
            try
            {
                // The whole 1024-byte buffer is decoded and split into non-empty frames on CRLF.
                String[] Ramki = Encoding.ASCII.GetString(ReceiveBytes).Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

                string m_StringValue = string.Empty;

                // Frames are joined with no separator; for a reply of "  1,250 kg" plus CRLF the
                // joined string is "  1,250 kg".
                Ramki.ToList().ForEach(X => m_StringValue += X);

                Wynik.InfoMessage += "Frames = " + m_StringValue + "\n";

                // Upper-casing applies only when KG appears, and then removes the unit: "  1,250
                // kg" becomes "  1,250 ".
                if (m_StringValue.ToUpper().Contains("KG"))
                {
                    m_StringValue = m_StringValue.ToUpper().Replace("KG", String.Empty);
                }

                // Both dot and comma become Kropka and all spaces are removed, so "  1,250 "
                // becomes "1", Kropka, "250".
                m_StringValue = m_StringValue
                    .Replace(".", Kropka)
                    .Replace(",", Kropka)
                    .Replace(" ", String.Empty);

                Wynik.InfoMessage += "m_StringValue = " + m_StringValue + "\n";

                // decimal.Parse uses the current culture, so the result depends on Kropka matching
                // that culture's decimal separator.
                result = decimal.Parse(m_StringValue.Trim());
                Wynik.Result = result;
                Port.Close();
            }
            catch (Exception e)
            {
                // On a parse failure the raw reply text is logged with the exception message, and
                // Result stays 0.
                Wynik.ErrorMessage += String.Format("{1} Details: {0}", e.Message, Encoding.ASCII.GetString(ReceiveBytes)) + "\n";
                Port.Close();
            }

            // This line is reached on success and on a parse failure; after a failure it logs
            // 0.000.
            Wynik.InfoMessage += "Returned = " + result.ToString("0.000") + "\n";

            return Wynik;
        }

    }

    /// <summary>
    /// Passes a custom probe table to UsbSerialProber so that only the listed devices are matched
    /// to drivers.
    /// </summary>
    public class WagaSerialProber : UsbSerialProber
    {
        public WagaSerialProber(ProbeTable customTable) : base(customTable) { }

        public static WagaSerialProber GetCustomProber()
        {
            // Each AddProduct entry pairs a USB vendor id and product id with the driver class
            // used for a matching device.
            ProbeTable customTable = new ProbeTable();
            customTable.AddProduct(0x0403, 0x6001, typeof(FtdiSerialDriver));
            customTable.AddProduct(0x0403, 0x6010, typeof(FtdiSerialDriver));
            customTable.AddProduct(0x067B, 0x2303, typeof(ProlificSerialDriver));
            customTable.AddProduct(0x04D8, 0x000A, typeof(CdcAcmSerialDriver));
            customTable.AddProduct(0x1EAF, 0x0004, typeof(CdcAcmSerialDriver));
            customTable.AddProduct(0x1B4F, 0x0008, typeof(CdcAcmSerialDriver));
            customTable.AddProduct(0x10C4, 0xEA60, typeof(Cp21xxSerialDriver));
            customTable.AddProduct(0x10C4, 0xEA70, typeof(Cp21xxSerialDriver));
            customTable.AddProduct(0x0403, 0x6001, typeof(FtdiSerialDriver));
            customTable.AddProduct(0x0403, 0x6010, typeof(FtdiSerialDriver));
            customTable.AddProduct(0x0403, 0x6011, typeof(FtdiSerialDriver));
            customTable.AddProduct(0x0403, 0x6014, typeof(FtdiSerialDriver));
            customTable.AddProduct(0x0483, 0x5740, typeof(STM32SerialDriver));
            customTable.AddProduct(0x1A86, 0x7523, typeof(CdcAcmSerialDriver));
            customTable.AddProduct(0x2341, 0x0043, typeof(CdcAcmSerialDriver));
            customTable.AddProduct(0x2341, 0x0001, typeof(CdcAcmSerialDriver));
            return new WagaSerialProber(customTable);
        }
    }

}
