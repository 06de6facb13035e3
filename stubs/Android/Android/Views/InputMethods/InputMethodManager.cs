// Stand-in of Android.Views.InputMethods.InputMethodManager (Xamarin.Android): there is no soft keyboard.
namespace Android.Views.InputMethods
{
    public class InputMethodManager : Java.Lang.Object
    {
        InputMethodManager()
        {
        }
    }
}
