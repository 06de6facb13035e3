// Stand-in of Android.App.PendingIntent and PendingIntentFlags (Xamarin.Android): an intent to send later (the
// stand-in UsbManager grants permission at once, so it is never sent).
using System;
using Android.Content;

namespace Android.App
{
    public class PendingIntent : Java.Lang.Object
    {
        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent();
    }

    [Flags]
    public enum PendingIntentFlags
    {
        Immutable = 67108864
    }
}
