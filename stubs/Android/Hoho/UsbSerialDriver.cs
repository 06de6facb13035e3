// Stand-in of Hoho.Android.UsbSerial.Driver.IUsbSerialDriver and its drivers (usb-serial-for-android, Xamarin
// binding): every driver has one port, the serial device behind the UsbDevice.
using System.Collections.Generic;
using Android.Hardware.Usb;

namespace Hoho.Android.UsbSerial.Driver
{
    public interface IUsbSerialDriver
    {
        UsbDevice Device { get; }

        IList<UsbSerialPort> Ports { get; }
    }

    public abstract class SerialDriverStandIn : IUsbSerialDriver
    {
        protected SerialDriverStandIn(UsbDevice device)
        {
            Device = device;
            // The library's drivers can list several ports when a device has several serial
            // interfaces; each driver here lists just this one.
            Ports = new List<UsbSerialPort> { new UsbSerialPort(device) };
        }

        public UsbDevice Device { get; }

        public IList<UsbSerialPort> Ports { get; }
    }

    public class FtdiSerialDriver : SerialDriverStandIn
    {
        public FtdiSerialDriver(UsbDevice device) : base(device) { }
    }

    public class ProlificSerialDriver : SerialDriverStandIn
    {
        public ProlificSerialDriver(UsbDevice device) : base(device) { }
    }

    public class Cp21xxSerialDriver : SerialDriverStandIn
    {
        public Cp21xxSerialDriver(UsbDevice device) : base(device) { }
    }

    public class CdcAcmSerialDriver : SerialDriverStandIn
    {
        public CdcAcmSerialDriver(UsbDevice device) : base(device) { }
    }

    public class STM32SerialDriver : SerialDriverStandIn
    {
        public STM32SerialDriver(UsbDevice device) : base(device) { }
    }
}
