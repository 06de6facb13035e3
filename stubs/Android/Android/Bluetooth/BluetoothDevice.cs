// Stand-in of Android.Bluetooth.BluetoothDevice and Bond (Xamarin.Android): a paired printer of the stand-in
// BluetoothAdapter (a file in KDS_BT_DIR); its address is made from its name.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Java.Util;

namespace Android.Bluetooth
{
    public class BluetoothDevice : Java.Lang.Object
    {
        internal BluetoothDevice(string name)
            : this(name, string.Join(":", MD5.HashData(Encoding.UTF8.GetBytes(name)).Take(6).Select(b => b.ToString("X2"))))
        {
        }

        internal BluetoothDevice(string name, string address)
        {
            Name = name;
            Address = address;
        }

        public string Name { get; }

        public string Address { get; }

        /// <summary>
        /// Never reports Bonding (11), which Android's bond states include.
        /// </summary>
        public Bond BondState => Name == null ? Bond.None : Bond.Bonded;

        public BluetoothSocket CreateRfcommSocketToServiceRecord(UUID uuid) => new BluetoothSocket(this);
    }

    public enum Bond
    {
        None = 10,
        Bonded = 12
    }
}
