// Stand-in of Android.Provider.Settings.Secure (Xamarin.Android): the device id (ANDROID_ID) is this machine's id.
using System;
using System.IO;
using Android.Content;

namespace Android.Provider
{
    public class Settings : Java.Lang.Object
    {
        public class Secure : Java.Lang.Object
        {
            public const string AndroidId = "android_id";

            public static string GetString(ContentResolver resolver, string name) => name == AndroidId && File.Exists("/etc/machine-id")
                ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
        }
    }
}
