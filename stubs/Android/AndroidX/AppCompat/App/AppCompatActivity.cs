// Stand-in of AndroidX.AppCompat.App.AppCompatActivity (Xamarin.AndroidX.AppCompat): the app's activities' base;
// everything it needs comes from FragmentActivity.
namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
    {
    }
}
