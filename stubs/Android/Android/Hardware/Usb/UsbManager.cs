// Stand-in of Android.Hardware.Usb.UsbManager (Xamarin.Android). The one USB device is the scale's serial port
// named by the setting KDS_WAGA_PORT (e.g. a pseudo-terminal made by socat), shown as an FTDI USB-serial cable;
// without the setting no USB device is attached.
using System;
using System.Collections.Generic;
using System.IO;
using Android.App;

namespace Android.Hardware.Usb
{
    public class UsbManager : Java.Lang.Object
    {
        public IDictionary<string, UsbDevice> DeviceList
        {
            get
            {
                var lista = new Dictionary<string, UsbDevice>();
                if (Environment.GetEnvironmentVariable("KDS_WAGA_PORT") is string port && port != string.Empty)
                    lista[port] = new UsbDevice(port, 1, 0x0403, 0x6001);
                return lista;
            }
        }

        // The user of this machine has granted the device already.
        public bool HasPermission(UsbDevice device) => true;

        public void RequestPermission(UsbDevice device, PendingIntent pi)
        {
        }

        public UsbDeviceConnection OpenDevice(UsbDevice device) => File.Exists(device.DeviceName) ? new UsbDeviceConnection(device) : null;
    }
}
