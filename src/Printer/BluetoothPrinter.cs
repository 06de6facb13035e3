/*
 * Prints text on a Bluetooth printer whose bonded device name equals Biezace.PrinterName.
 * Construction ends in EstablishConnection, which takes a full wake lock, creates an RFCOMM socket
 * to the matching device and stores it in the shared static BluetoothService._bluetoothSocket. It
 * then starts BluetoothService in the foreground with that device's address.
 * PrintOnBluetoothPrinter writes to the same shared socket, so it relies on that setup having run.
 * Failures are swallowed, logged, or returned as strings or empty lists, not thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.OS;
using Java.Util;
using KDS_Android.Pomocnicze;
using KDS_Android.Services;
using BluetoothSocket = Android.Bluetooth.BluetoothSocket;

namespace KDS_Android.Printer;

public class BluetoothPrinter
{
    /// <summary>
    /// The two device queries only run for their side effects, and their results are discarded; any
    /// exception is ignored, so construction succeeds even with no printer.
    /// </summary>
    public BluetoothPrinter()
    {
        try
        {
            this.GetPairedDevices();
            this.GetConnectedDevices();
            this.EstablishConnection();
        }
        catch (Exception e)
        {
            _ = e.Message;
        }
    }

    /// <summary>
    /// Returns an empty string on success or the exception message on failure, so callers test the
    /// result instead of catching. Encoding.ASCII turns non-ASCII characters, such as Polish
    /// letters, into '?'.
    /// </summary>
    public string PrintOnBluetoothPrinter(string message)
    {
        try
        {
            List<BluetoothDevice>? pairedDevices = BluetoothAdapter.DefaultAdapter.BondedDevices.ToList();

            BluetoothDevice? bluetoothDevice = pairedDevices.FirstOrDefault(d => d.Name == Biezace.PrinterName);

            byte[] printerBytes = System.Text.Encoding.ASCII.GetBytes((message + "\n\n\n\n\n\n\n\n"));

            // Write the data to the Bluetooth printer
            BluetoothService._bluetoothSocket.OutputStream.Write(printerBytes, 0, printerBytes.Length);
            BluetoothService._bluetoothSocket.OutputStream.Flush();

            return string.Empty;
        }
        catch (Exception em)
        {
            return em.Message;
        }
    }


    public List<BluetoothDevice> GetConnectedDevices()
    {
        try
        {
            List<BluetoothDevice>? pairedDevices = this.GetPairedDevices();

            if (pairedDevices is null)
            {
                return new List<BluetoothDevice>();
            }

            List<BluetoothDevice>? connectedDevices = pairedDevices.Where(d => this.IsDeviceConnected(d))
                .ToList();

            return connectedDevices is null ? new List<BluetoothDevice>() : connectedDevices;
        }
        catch (Exception)
        {
            return new List<BluetoothDevice>();
        }
    }

    /// <summary>
    /// Returns null when there is no adapter but an empty list when reading bonded devices throws;
    /// GetConnectedDevices handles both.
    /// </summary>
    List<BluetoothDevice> GetPairedDevices()
    {
        try
        {
            BluetoothAdapter? bluetoothAdapter = BluetoothAdapter.DefaultAdapter;

            if (bluetoothAdapter is null)
            {
                return null;
            }

            return bluetoothAdapter.BondedDevices.ToList();
        }
        catch (Exception)
        {
            return new List<BluetoothDevice>();
        }
    }

    /// <summary>
    /// True when the device's address matches a bonded device whose BondState is Bonded, so this
    /// reads the bond list, not an active link; false on any exception.
    /// </summary>
    bool IsDeviceConnected(BluetoothDevice device)
    {
        try
        {
            return BluetoothAdapter.DefaultAdapter.BondedDevices.Where(d => d.BondState == Bond.Bonded)
                .ToList()
                .Any(d => d.Address == device.Address);
        }
        catch (Exception)
        {
            return false;
        }
    }

    internal PowerManager.WakeLock _wakeLock; // zwalniana w MainActivity.OnDestroy

    BluetoothAdapter? _bluetoothAdapter;
    BluetoothDevice? _bluetoothDevice;

    void EstablishConnection()
    {
        if (Pomocnicza.MainActivity is null)
        {
            return;
        }

        try
        {
            Activity? activity = Pomocnicza.MainActivity;
            PowerManager powerManager = (PowerManager)activity.GetSystemService(Context.PowerService);
            _wakeLock = powerManager.NewWakeLock(WakeLockFlags.Full,
                "BluetoothActivity");

            if (_wakeLock is { })
            {
                _wakeLock.Acquire();
                _bluetoothAdapter = BluetoothAdapter.DefaultAdapter;

                if (_bluetoothAdapter is { })
                {
                    _bluetoothDevice = _bluetoothAdapter.BondedDevices
                        .Where(bd => bd.Name == Biezace.PrinterName)
                        .FirstOrDefault();

                    if (_bluetoothDevice is { })
                    {
                        // Creating the socket does not connect it; it is stored in the static
                        // field that PrintOnBluetoothPrinter writes to.
                        BluetoothService._bluetoothSocket =
                            _bluetoothDevice.CreateRfcommSocketToServiceRecord(
                                UUID.FromString("00001101-0000-1000-8000-00805F9B34FB"));

                        Intent intent = new Intent(activity, typeof(BluetoothService));
                        intent.PutExtra("address", _bluetoothDevice.Address);

                        activity.StartForegroundService(intent);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // If any earlier step throws, the shared socket may be left unset, and printing then
            // returns an error message.
            ObslugaLiteDB.Singleton.Zapisz_LOG(new LOG("Błąd połączenia z drukarką Bluetooth", DateTime.Now, EnumTypLog.Exception), ex);
        }
    }
}
