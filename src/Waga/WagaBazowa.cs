/*
 * Base class for the USB serial scales: it locates an attached device that has a supported driver,
 * asks Android for USB permission and opens a connection, leaving the protocol to subclasses.
 * ReadScale overrides call FindDevice, check the returned struct for a null Driver or Connection,
 * and then open port 0 of the driver on that connection. FindDevice logs its failures through
 * ObslugaLiteDB and reports them as text in the struct. GetDetails is a separate static helper
 * that lists the attached devices.
 */
namespace KDS_Android.Waga
{
    using Android.App;
    using Android.Content;
    using Android.Hardware.Usb;
    using Hoho.Android.UsbSerial.Driver;
    using KDS_Android.Pomocnicze;
    using System.Collections.Generic;
    using System.Linq;

    public class WagaBazowa
    {
        /// <summary>
        /// Connection timeout. ( in msecs )
        /// </summary>
        public static int Timeout5000 = 5000;
        /// <summary>
        /// Data exchange timeout. ( in msecs )
        /// </summary>
        public static int Timeout400 = 400;
        /// <summary>
        /// Short pause in milliseconds that the subclasses use before writes and between read
        /// retries.
        /// </summary>
        public static int Timeout25 = 25;
        /// <summary>
        /// Decimal separator/dot character - used to format values.
        /// </summary>
        public static string Kropka = ".";
        /// <summary>
        /// Searches for a USB serial driver of a supported scale and opens a connection to it.
        /// </summary>
        /// <returns></returns>
        public DeviceConnectionStruct FindDevice()
        {
            string m_strInfoToReturn = string.Empty;
            // Needs Pomocnicza.MainActivity to be set; both this service lookup and the permission
            // intent below go through it.
            UsbManager m_UsbManager = (UsbManager)Pomocnicza.MainActivity.GetSystemService(global::Android.Content.Context.UsbService);

            WagaSerialProber m_Prober = new WagaSerialProber(UsbSerialProber.DefaultProbeTable);

            string ACTION_USB_PERMISSION = Pomocnicza.MainActivity.ApplicationInfo.PackageName + ".USB_PERMISSION";
            // A permission request answers by broadcasting an intent with this package-specific
            // action; nothing here waits for that answer.
            PendingIntent permissionIntent = PendingIntent.GetBroadcast(Pomocnicza.MainActivity, 0, new Intent(ACTION_USB_PERMISSION), PendingIntentFlags.Immutable);

            // Each attached device that lacks permission gets a request, but the grant arrives
            // later, so OpenDevice below can still fail on this call and succeed on a later one.
            foreach (KeyValuePair<string, UsbDevice> device in m_UsbManager.DeviceList)
            {
                if (!m_UsbManager.HasPermission(device.Value))
                {
                    m_UsbManager.RequestPermission(device.Value, permissionIntent);
                }
            }

            List<IUsbSerialDriver> availableDrivers = m_Prober.FindAllDrivers(m_UsbManager).ToList();

            // When no driver matches, every attached device's name and vendor id are logged as
            // Information before the summary error, so the log shows what is plugged in.
            if (availableDrivers.Count == 0)
            {
                foreach (KeyValuePair<string, UsbDevice> device in m_UsbManager.DeviceList)
                {
                    ObslugaLiteDB.Singleton.Zapisz_LOG(new LOG()
                    {
                        Czas = System.DateTime.Now,
                        Kontent = device.Value.DeviceName + " " + device.Value.VendorId.ToString(),
                        Typ = EnumTypLog.Information
                    }, null, "DeviceConnectionStruct FindDevice");
                }

                m_strInfoToReturn = "Driver's list is empty.";

                ObslugaLiteDB.Singleton.Zapisz_LOG(new LOG()
                {
                    Czas = System.DateTime.Now,
                    Kontent = m_strInfoToReturn,
                    Typ = EnumTypLog.Exception
                }, null, "DeviceConnectionStruct FindDevice");

                return new DeviceConnectionStruct(null, null, m_strInfoToReturn);
            }

            // Only the first driver whose device has one of these three vendor ids is used;
            // drivers for any other device are ignored and lead to the not-found branch.
            IUsbSerialDriver usbSerialDriver = availableDrivers.Where(X => X.Device.VendorId == 1027 || X.Device.VendorId == 1659 || X.Device.VendorId == 1155).FirstOrDefault();

            if (usbSerialDriver == null)
            {
                foreach (KeyValuePair<string, UsbDevice> device in m_UsbManager.DeviceList)
                {
                    ObslugaLiteDB.Singleton.Zapisz_LOG(new LOG()
                    {
                        Czas = System.DateTime.Now,
                        Kontent = device.Value.DeviceName + " " + device.Value.VendorId.ToString(),
                        Typ = EnumTypLog.Information
                    }, null, "DeviceConnectionStruct FindDevice");
                }

                m_strInfoToReturn = "Driver not found.";

                ObslugaLiteDB.Singleton.Zapisz_LOG(new LOG()
                {
                    Czas = System.DateTime.Now,
                    Kontent = m_strInfoToReturn,
                    Typ = EnumTypLog.Exception
                }, null, "DeviceConnectionStruct FindDevice");

                return new DeviceConnectionStruct(null, null, m_strInfoToReturn);
            }

            // A null connection is split into two cases: permission still missing, or opening
            // failed for another reason.
            UsbDeviceConnection connection = m_UsbManager.OpenDevice(usbSerialDriver.Device);

            if (connection == null)
            {
                if (!m_UsbManager.HasPermission(usbSerialDriver.Device))
                {
                    m_UsbManager.RequestPermission(usbSerialDriver.Device, permissionIntent);
                    m_strInfoToReturn = "No permission to connect with device.";
                    ObslugaLiteDB.Singleton.Zapisz_LOG(new LOG()
                    {
                        Czas = System.DateTime.Now,
                        Kontent = m_strInfoToReturn,
                        Typ = EnumTypLog.Exception
                    }, null, "DeviceConnectionStruct FindDevice");
                    // In this branch the message goes only to the log; the returned ErrorMessage
                    // is empty, so a caller appends just a newline.
                    return new DeviceConnectionStruct(null, null, string.Empty);
                }

                m_strInfoToReturn = "Could not create connection with device.";

                ObslugaLiteDB.Singleton.Zapisz_LOG(new LOG()
                {
                    Czas = System.DateTime.Now,
                    Kontent = m_strInfoToReturn,
                    Typ = EnumTypLog.Exception
                }, null, "DeviceConnectionStruct FindDevice");

                return new DeviceConnectionStruct(null, null, m_strInfoToReturn);
            }

            // Subclasses open port 0 of this driver on the connection and close that port when
            // they finish.
            return new DeviceConnectionStruct(usbSerialDriver, connection, string.Empty);
        }
        /// <summary>
        /// Reads the weight from the scale.
        /// </summary>
        /// <returns></returns>
        public virtual DataFromScaleStruct ReadScale()
        {
            // Fallback for a plain instance: zero weight and empty messages; the CAS and RADWAG
            // subclasses supply the real exchange.
            return new DataFromScaleStruct(string.Empty, string.Empty, 0);
        }
        /// <summary>
        /// Converts byte array to string with spaces after each byte.
        /// </summary>
        /// <param name="DaneDoOdczytu"></param>
        /// <returns></returns>
        public string ByteToString( byte[] DaneDoOdczytu )
        {
            // Example: {5, 17} gives "5 17 ", with a space after the last value too; an empty
            // array gives an empty string.
            string m_stringBud = string.Empty;

            for (int i = 0; i < DaneDoOdczytu.Length; i++)
            {
                m_stringBud += DaneDoOdczytu[ i ].ToString() + " ";
            }

            return m_stringBud;
        }
        /// <summary>
        /// Lists connected USB devices (name, id, vendor id).
        /// </summary>
        /// <returns></returns>
        public static string GetDetails()
        {
            UsbManager m_UsbManager = (UsbManager)Pomocnicza.MainActivity.GetSystemService(global::Android.Content.Context.UsbService);
            System.Collections.Generic.ICollection<UsbDevice> m_DevList = m_UsbManager.DeviceList.Values;

            string ACTION_USB_PERMISSION = Pomocnicza.MainActivity.ApplicationInfo.PackageName + ".USB_PERMISSION";
            // Uses the same permission broadcast action as FindDevice.
            PendingIntent permissionIntent = PendingIntent.GetBroadcast(Pomocnicza.MainActivity, 0, new Intent(ACTION_USB_PERMISSION), 0);

            if (m_DevList.Count > 0)
            {
                string m_infoToReturn = string.Empty;

                foreach (UsbDevice dev in m_DevList)
                {
                    // Devices without permission get a request and are left out of the list, so
                    // they appear only on a call made after the grant.
                    if (!m_UsbManager.HasPermission(dev))
                    {
                        m_UsbManager.RequestPermission(dev, permissionIntent);
                        continue;
                    }

                    string m_nazwa = dev.DeviceName;
                    int m_Id = dev.DeviceId;
                    int m_VId = dev.VendorId;
                    // One line per device: name, device id and vendor id, separated by tabs.
                    m_infoToReturn += m_nazwa + "\t" + m_Id + "\t" + m_VId + "\n";
                }

                return m_infoToReturn;
            }
            // Returned only when nothing is attached; if every attached device lacked permission,
            // the result is an empty string instead.
            return "Empty device list";
        }
    }
}
