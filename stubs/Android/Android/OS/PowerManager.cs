// Stand-in of Android.OS.PowerManager, PowerManager.WakeLock and WakeLockFlags (Xamarin.Android): this machine
// does not sleep, so a wake lock does nothing.
namespace Android.OS
{
    public class PowerManager : Java.Lang.Object
    {
        public WakeLock NewWakeLock(WakeLockFlags levelAndFlags, string tag) => new WakeLock();

        public class WakeLock : Java.Lang.Object
        {
            public void Acquire()
            {
            }

            public void Release()
            {
            }
        }
    }

    public enum WakeLockFlags
    {
        Full = 26
    }
}
