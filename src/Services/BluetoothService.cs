/*
 * Runs a started, foreground Android service that opens an RFCOMM Bluetooth socket to the device
 * whose address arrives in the start intent's "address" extra. OnStartCommand creates the
 * notification channel, builds the socket, posts an ongoing notification and puts the service in
 * the foreground. It then connects on a worker thread and stops the service if connecting fails.
 * The socket is kept in a static field so other code in the assembly can reach the same
 * connection.
 */
using System;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.OS;
using Java.IO;
using Java.Util;
using KDS_Android.Printer;



namespace KDS_Android.Services
{
    [Service]
    public class BluetoothService : Service
    {
        public const int SERVICE_ID = 1000;

        public const string NOTIFICATION_ID = "BluetoothAppID";
        public const string NOTIFICATION_NAME = "BluetoothAppName";
        const string TAG = "BluetoothService";
        /// <summary>
        /// Static so it outlives any single start call; each OnStartCommand replaces it with a new,
        /// unconnected socket.
        /// </summary>
        internal static BluetoothSocket _bluetoothSocket;
        BluetoothDevice mDevice;
        bool mIsConnected;

        public override IBinder OnBind(Intent intent)
        {
            // Returning null means clients can only start this service, never bind to it.
            return null;
        }

        void CreateNotificationChannel()
        {
            // Notification channels exist only from API 26 (Oreo), so older versions skip creating
            // one.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                NotificationChannel channel = new NotificationChannel(NOTIFICATION_ID, NOTIFICATION_NAME, NotificationImportance.High) { Description = "BluetoothDescription" };
                var notificationManager = (NotificationManager)GetSystemService(NotificationService);
                notificationManager.CreateNotificationChannel(channel);
            }
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            try
            {
                CreateNotificationChannel();

                string address = intent.GetStringExtra("address");

                mDevice = BluetoothAdapter.DefaultAdapter.GetRemoteDevice(address);
                _bluetoothSocket = mDevice.CreateRfcommSocketToServiceRecord(UUID.FromString("00001101-0000-1000-8000-00805F9B34FB"));

                var notification = new AndroidX.Core.App.NotificationCompat.Builder(this, NOTIFICATION_ID)
                    .SetSmallIcon(Resource.Drawable.baseline_add_24)
                    .SetContentTitle("Bluetooth Service")
                    .SetContentText("Bluetooth Service Running")
                    .SetPriority((int)NotificationPriority.Default)
                    .SetAutoCancel(false)
                    .SetOngoing(true)
                    .Build();
                // The notification uses the channel created above, and StartForeground runs before
                // the connect so the service is already in the foreground while it waits.
                StartForeground(SERVICE_ID, notification);

                // A local copy is captured so the background task connects this call's socket even
                // if a later start replaces the static field.
                BluetoothSocket gniazdo = _bluetoothSocket;
                System.Threading.Tasks.Task.Run(() => // Connect czeka na drukarkę: nie w wątku głównym
                {
                    try { gniazdo.Connect(); }
                    catch (Exception) { StopSelf(); } // bez połączenia usługa się kończy
                });

            }
            catch (Exception ex)
            {
                // Any failure during setup, such as an invalid address, is discarded here and the
                // method still returns normally.
                _ = ex.Message;
            }
            
            return StartCommandResult.RedeliverIntent; // wznowiona po zamknięciu procesu usługa dostaje znów intencję z adresem drukarki
        }
    }
}
