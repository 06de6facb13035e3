// Stand-in of Android.Views.ContextThemeWrapper (Xamarin.Android): base of Activity.
using Android.Content;

namespace Android.Views
{
    public class ContextThemeWrapper : ContextWrapper
    {
    }
}
