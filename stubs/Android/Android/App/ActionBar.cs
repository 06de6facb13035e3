// Stand-in of Android.App.ActionBar (Xamarin.Android): named only in a `using static`.
namespace Android.App
{
    /// <summary>
    /// Has none of the real ActionBar's members.
    /// </summary>
    public abstract class ActionBar : Java.Lang.Object
    {
    }
}
