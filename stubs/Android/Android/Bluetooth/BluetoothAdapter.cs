// Stand-in of Android.Bluetooth.BluetoothAdapter (Xamarin.Android). The paired ("bonded") devices are the files in
// the folder named by the setting KDS_BT_DIR (default: bluetooth in the data folder KDS_DATA, ./data/bluetooth): each
// file is a paired printer named after the file, and what the app writes to its socket is appended to that file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Android.Bluetooth
{
    public class BluetoothAdapter : Java.Lang.Object
    {
        public static BluetoothAdapter DefaultAdapter { get; } = new BluetoothAdapter();

        internal static string Folder => Environment.GetEnvironmentVariable("KDS_BT_DIR") is string f && f != string.Empty
            ? f : Path.Combine(Android.Runtime.AppHost.DataDir, "bluetooth");

        public ICollection<BluetoothDevice> BondedDevices => Directory.Exists(Folder)
            ? Directory.GetFiles(Folder).Select(p => new BluetoothDevice(Path.GetFileName(p))).ToList()
            : new List<BluetoothDevice>();

        // Any address gives a device; one that is not paired has no name and its socket does not connect.
        public BluetoothDevice GetRemoteDevice(string address) =>
            BondedDevices.FirstOrDefault(d => d.Address == address) ?? new BluetoothDevice(null, address);
    }
}
