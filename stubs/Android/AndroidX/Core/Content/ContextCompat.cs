// Stand-in of AndroidX.Core.Content.ContextCompat (Xamarin.AndroidX.Core): the stand-in host grants every
// permission, so CheckSelfPermission says Granted.
using Android.Content;
using Android.Content.PM;

namespace AndroidX.Core.Content
{
    public class ContextCompat : Java.Lang.Object
    {
        public static Permission CheckSelfPermission(Context context, string permission) => Permission.Granted;
    }
}
