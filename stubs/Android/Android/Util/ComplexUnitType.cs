// Stand-in of Android.Util.ComplexUnitType (Xamarin.Android).
namespace Android.Util
{
    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2
    }
}
