// Stand-in of Hoho.Android.UsbSerial.Driver.UsbSerialPort, StopBits and Parity (usb-serial-for-android, Xamarin
// binding): the port is the serial device path of the UsbDevice (KDS_WAGA_PORT) opened with System.IO.Ports.
using System;
using Android.Hardware.Usb;
using Ports = System.IO.Ports;

namespace Hoho.Android.UsbSerial.Driver
{
    public class UsbSerialPort
    {
        readonly UsbDevice device;
        Ports.SerialPort port;

        internal UsbSerialPort(UsbDevice device)
        {
            this.device = device;
        }

        /// <summary>
        /// The connection argument is ignored in this stub, which opens the device name as a
        /// System.IO.Ports serial port; the library's drivers talk to the device through that
        /// UsbDeviceConnection.
        /// </summary>
        public void Open(UsbDeviceConnection connection)
        {
            port = new Ports.SerialPort(device.DeviceName);
            port.Open();
        }

        public void SetParameters(int baudRate, int dataBits, StopBits stopBits, Parity parity)
        {
            port.BaudRate = baudRate;
            port.DataBits = dataBits;
            port.StopBits = (Ports.StopBits)stopBits;
            port.Parity = (Ports.Parity)parity;
        }

        public int Write(byte[] src, int timeoutMillis)
        {
            port.WriteTimeout = timeoutMillis;
            port.Write(src, 0, src.Length);
            return src.Length;
        }

        // The bytes waiting (at least one), or 0 when none come within the timeout.
        public int Read(byte[] dest, int timeoutMillis)
        {
            port.ReadTimeout = timeoutMillis;
            try
            {
                return port.Read(dest, 0, dest.Length);
            }
            catch (TimeoutException)
            {
                return 0;
            }
        }

        public bool PurgeHwBuffers(bool purgeReadBuffers, bool purgeWriteBuffers)
        {
            if (purgeReadBuffers)
                port.DiscardInBuffer();
            if (purgeWriteBuffers)
                port.DiscardOutBuffer();
            return true;
        }

        public void Close()
        {
            port?.Close();
        }
    }

    public enum StopBits
    {
        One = 1
    }

    public enum Parity
    {
        None = 0
    }
}
