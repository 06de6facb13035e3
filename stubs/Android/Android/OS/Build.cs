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
        Lollipop = 21,
        M = 23,
        N = 24,
        O = 26,
        P = 28,
        Q = 29,
        R = 30,
        S = 31,
        Tiramisu = 33
    }

    public interface IBinder : IJavaObject
    {
    }
}
