// Stand-in of Hoho.Android.UsbSerial.Driver.UsbSerialProber and ProbeTable (usb-serial-for-android, Xamarin
// binding): the driver of each attached USB device whose vendor and product ids are in the table.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Hardware.Usb;

namespace Hoho.Android.UsbSerial.Driver
{
    public class ProbeTable
    {
        readonly Dictionary<(int, int), Type> sterowniki = new Dictionary<(int, int), Type>();

        public ProbeTable AddProduct(int vendorId, int productId, Type driverClass)
        {
            sterowniki[(vendorId, productId)] = driverClass;
            return this;
        }

        internal Type FindDriver(UsbDevice device) => sterowniki.GetValueOrDefault((device.VendorId, device.ProductId));
    }

    public class UsbSerialProber
    {
        readonly ProbeTable table;

        public UsbSerialProber(ProbeTable probeTable)
        {
            table = probeTable;
        }

        /// <summary>
        /// This stub holds eight fixed vendor/product pairs; the library's default table is filled
        /// from each driver's list of supported devices and covers more chips and drivers than
        /// these.
        /// </summary>
        public static ProbeTable DefaultProbeTable => new ProbeTable()
            .AddProduct(0x0403, 0x6001, typeof(FtdiSerialDriver))
            .AddProduct(0x0403, 0x6010, typeof(FtdiSerialDriver))
            .AddProduct(0x0403, 0x6011, typeof(FtdiSerialDriver))
            .AddProduct(0x0403, 0x6014, typeof(FtdiSerialDriver))
            .AddProduct(0x0403, 0x6015, typeof(FtdiSerialDriver))
            .AddProduct(0x067B, 0x2303, typeof(ProlificSerialDriver))
            .AddProduct(0x10C4, 0xEA60, typeof(Cp21xxSerialDriver))
            .AddProduct(0x0483, 0x5740, typeof(STM32SerialDriver));

        public IList<IUsbSerialDriver> FindAllDrivers(UsbManager usbManager) => usbManager.DeviceList.Values
            .Select(d => (d, typ: table.FindDriver(d)))
            .Where(x => x.typ != null)
            .Select(x => (IUsbSerialDriver)Activator.CreateInstance(x.typ, x.d))
            .ToList();
    }
}
