// Stand-in of Firebase.FirebaseApp and Firebase.Crashlytics.FirebaseCrashlytics (Xamarin.Firebase): no Firebase
// project is set up here, so InitializeApp gives null, and Crashlytics collects nothing.
using Android.Content;

namespace Firebase
{
    public class FirebaseApp : Java.Lang.Object
    {
        public static FirebaseApp InitializeApp(Context context) => null;
    }
}

namespace Firebase.Crashlytics
{
    public class FirebaseCrashlytics : Java.Lang.Object
    {
        public static FirebaseCrashlytics Instance { get; } = new FirebaseCrashlytics();

        public void SetCrashlyticsCollectionEnabled(bool enabled)
        {
        }
    }
}
