// Stand-in of AndroidX.Core.App.ActivityCompat (Xamarin.AndroidX.Core): every permission is granted already, so
// asking for one does nothing.
using Android.App;

namespace AndroidX.Core.App
{
    public class ActivityCompat : AndroidX.Core.Content.ContextCompat
    {
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
        }
    }
}
