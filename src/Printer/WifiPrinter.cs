/*
 * Sends text to a network printer over raw TCP, with host and port taken from Biezace.PrinterName;
 * returns an empty string on success or an error message.
 */
using System.Net.Sockets;
using System.Text;
using Java.Net;
using Java.Lang;

namespace KDS_Android.Printer;

public static class WifiPrinter
{
    public static string Print(string message)
    {
        try
        {
            // Expects "host:port", so "printer:9100" gives host "printer" and port 9100.
            string[] printerNameWithPort = Biezace.PrinterName.Split(':');

            using TcpClient client = new TcpClient();

            // Waits at most 1500 ms for the connection, and the using declaration disposes the
            // client on every path.
            if (!client.ConnectAsync(printerNameWithPort[0], int.Parse(printerNameWithPort[1])).Wait(1500))
            {
                return "Could not connect to the printer";
            }

            NetworkStream stream = client.GetStream();

            byte[] data = Encoding.UTF8.GetBytes(message);
            stream.Write(data, 0, data.Length);

            stream.Close();
            client.Close();

            return string.Empty;
        }
        catch (UnknownHostException e)
        {
            return e.Message;
        }
        catch (Java.IO.IOException e)
        {
            return e.Message;
        }
        catch (System.Exception e) // .NET: odmowa połączenia, brak portu w ustawieniu
        {
            return e.Message;
        }
    }
}
