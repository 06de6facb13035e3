// Stand-in of Android.App.Application (Xamarin.Android): Application.Context, the app-wide context, whose FilesDir
// is files/ under the app's data folder (AppHost.DataDir).
using Android.Content;

namespace Android.App
{
    public class Application : ContextWrapper
    {
        internal static readonly Application Instance = new Application();

        public static Context Context => Instance;
    }
}
