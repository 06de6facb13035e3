// Stand-in of Android.Hardware.Usb.UsbDevice and UsbDeviceConnection (Xamarin.Android): the device is a serial
// device path of this machine; the connection is the opened device.
namespace Android.Hardware.Usb
{
    public class UsbDevice : Java.Lang.Object
    {
        internal UsbDevice(string deviceName, int deviceId, int vendorId, int productId)
        {
            DeviceName = deviceName;
            DeviceId = deviceId;
            VendorId = vendorId;
            ProductId = productId;
        }

        public string DeviceName { get; }

        public int DeviceId { get; }

        public int VendorId { get; }

        /// <summary>
        /// Internal here, whereas Android's UsbDevice exposes ProductId publicly.
        /// </summary>
        internal int ProductId { get; }
    }

    public class UsbDeviceConnection : Java.Lang.Object
    {
        internal UsbDeviceConnection(UsbDevice device)
        {
            Device = device;
        }

        internal UsbDevice Device { get; }
    }
}
