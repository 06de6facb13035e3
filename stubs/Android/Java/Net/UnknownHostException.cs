// Stand-in of Java.Net.UnknownHostException (Xamarin.Android): a host name that does not resolve.
namespace Java.Net
{
    public class UnknownHostException : Java.IO.IOException
    {
        public UnknownHostException(string message) : base(message)
        {
        }
    }
}
