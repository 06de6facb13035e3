/*
 * Holds what FindDevice produced: a serial driver and an opened USB connection on success, or
 * nulls with ErrorMessage giving the reason.
 */
namespace KDS_Android.Waga
{
    using global::Android.Hardware.Usb;
    using Hoho.Android.UsbSerial.Driver;

    /// <summary>
    /// Represents device connection state.
    /// </summary>
    public struct DeviceConnectionStruct
    {
        public DeviceConnectionStruct(IUsbSerialDriver p_Driver, UsbDeviceConnection p_Connection, string p_ErrorMessage)
        {
            Driver = p_Driver;
            Connection = p_Connection;
            ErrorMessage = p_ErrorMessage;
        }

        public IUsbSerialDriver Driver { get; }
        public UsbDeviceConnection Connection { get; }
        /// <summary>
        /// Only this property is settable; Driver and Connection are fixed at construction.
        /// </summary>
        public string ErrorMessage { get; set; }

        public override string ToString()
        {
            return $"Driver: {Driver} Connection: {Connection} ErrorMessage: {ErrorMessage}";
        }
    }
}
