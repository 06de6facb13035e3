// Stand-in of Android.OS.Build, Build.VERSION, BuildVersionCodes and IBinder (Xamarin.Android): the stand-in
// reports Android 13.
using Android.Runtime;

namespace Android.OS
{
    public class Build : Java.Lang.Object
    {
        public class VERSION : Java.Lang.Object
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Tiramisu;
        }
    }

    public enum BuildVersionCodes
    {
        O = 26,
        Q = 29,
        Tiramisu = 33
    }

    public interface IBinder : IJavaObject
    {
    }
}
