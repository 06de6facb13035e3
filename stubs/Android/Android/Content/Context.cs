// Stand-in of Android.Content.Context (Xamarin.Android).
namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
    }
}
