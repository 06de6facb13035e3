// Stand-in of Java.Util.UUID (Xamarin.Android): a 128-bit id, as the Bluetooth service record (SPP) of a printer.
namespace Java.Util
{
    public class UUID : Java.Lang.Object
    {
        readonly System.Guid wartosc;

        UUID(System.Guid wartosc)
        {
            this.wartosc = wartosc;
        }

        public static UUID FromString(string name) => new UUID(System.Guid.Parse(name));

        public override string ToString() => wartosc.ToString();
    }
}
