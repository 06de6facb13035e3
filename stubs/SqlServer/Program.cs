// Replacement of the point-of-sale's SQL Server for KDS_Android: console program. Settings (argument, else environment):
//   --port N          KDS_SQL_PORT          TCP port on 127.0.0.1 (default 1433)
//   --plik PATH       KDS_SQL_PLIK          SQLite data file (default ./data/kds.db; made with its schema on first start)
//   --baza NAME       KDS_SQL_BAZA          database name the app logs in to (default KDS)
//   --uzytkownik U    KDS_SQL_UZYTKOWNIK    login (default kds)
//   --haslo P         KDS_SQL_HASLO         password (default kds)
using System;
using System.Threading;

namespace SqlServer
{
    public static class Program
    {
        static string Ustawienie(string[] args, string nazwa, string zmienna, string domyslna)
        {
            int i = Array.IndexOf(args, "--" + nazwa);
            if (i >= 0 && i + 1 < args.Length) return args[i + 1];
            return Environment.GetEnvironmentVariable(zmienna) ?? domyslna;
        }

        public static int Main(string[] args)
        {
            int port = int.Parse(Ustawienie(args, "port", "KDS_SQL_PORT", "1433"));
            string plik = Ustawienie(args, "plik", "KDS_SQL_PLIK", "data/kds.db");
            using Serwer serwer = Serwer.Start(port, plik, Ustawienie(args, "baza", "KDS_SQL_BAZA", "KDS"),
                Ustawienie(args, "uzytkownik", "KDS_SQL_UZYTKOWNIK", "kds"), Ustawienie(args, "haslo", "KDS_SQL_HASLO", "kds"));
            Console.WriteLine("SqlServer: 127.0.0.1:" + serwer.Port + ", data " + plik);
            var koniec = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; koniec.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (s, e) => koniec.Set();
            koniec.Wait();
            return 0;
        }
    }
}
