// The host program: `dotnet run --project stubs/Host`; the app's data folder is the setting KDS_DATA (default
// ./data). Prints the main screen, then reads commands, one a line (see HostLoop.Help); toasts print as shown.
using System;
using Android.Runtime;

namespace Host
{
    public static class Program
    {
        public static void Main()
        {
            AppHost.ToastShown += t => Console.WriteLine("[toast] " + t);
            // an exception the app leaves unhandled on the UI thread stops it, as on Android
            UiLoop.OnError = e =>
            {
                Console.WriteLine("the app has stopped: " + e);
                Environment.Exit(1);
            };
            var host = new HostLoop();
            host.Start();
            Console.Write(host.Screen());
            Console.WriteLine(HostLoop.Help);
            string linia;
            while ((linia = Console.ReadLine()) != null && linia.Trim() != "quit")
            {
                string wynik;
                try
                {
                    wynik = host.Execute(linia);
                }
                catch (Exception e)
                {
                    UiLoop.OnError(e);
                    return;
                }
                if (wynik != "")
                    Console.WriteLine(wynik.TrimEnd());
                if (AppHost.Activities.Count == 0)
                {
                    Console.WriteLine("the app has ended");
                    break;
                }
            }
        }
    }
}
