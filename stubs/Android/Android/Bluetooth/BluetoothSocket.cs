// Stand-in of Android.Bluetooth.BluetoothSocket (Xamarin.Android): the RFCOMM link to a paired printer; Connect
// opens the printer's file in KDS_BT_DIR for appending and OutputStream writes to it.
using System.IO;

namespace Android.Bluetooth
{
    /// <summary>
    /// Has no Close or InputStream, unlike Android's socket.
    /// </summary>
    public class BluetoothSocket : Java.Lang.Object
    {
        readonly BluetoothDevice device;
        Stream strumien;

        internal BluetoothSocket(BluetoothDevice device)
        {
            this.device = device;
        }

        public void Connect()
        {
            var plik = device.Name == null ? null : Path.Combine(BluetoothAdapter.Folder, device.Name);
            if (plik == null || !File.Exists(plik))
                throw new Java.IO.IOException("read failed, socket might closed or timeout");
            strumien = new FileStream(plik, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
        }

        public Stream OutputStream => strumien ?? throw new Java.IO.IOException("socket not connected");
    }
}
