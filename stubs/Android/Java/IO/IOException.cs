// Stand-in of Java.IO.IOException (Xamarin.Android): an I/O error of a device (Bluetooth socket, serial port).
namespace Java.IO
{
    public class IOException : System.Exception
    {
        public IOException(string message) : base(message)
        {
        }
    }
}
