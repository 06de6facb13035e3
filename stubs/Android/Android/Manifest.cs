// Stand-in of Android.Manifest and Android.Resource (Xamarin.Android): permission names and framework layouts.
namespace Android
{
    public sealed class Manifest
    {
        public sealed class Permission
        {
            public const string BluetoothConnect = "android.permission.BLUETOOTH_CONNECT";
        }
    }

    public sealed class Resource
    {
        public sealed class Layout
        {
            public const int SimpleSpinnerItem = 17367048;
            public const int SimpleSpinnerDropDownItem = 17367049;
        }
    }
}
