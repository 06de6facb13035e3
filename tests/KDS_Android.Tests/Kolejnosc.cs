using System;
using System.Runtime.CompilerServices;
using Xunit;

// Aplikacja trzyma stan w statycznych obiektach (Biezace, Pomocnicza, Watek): testy idą po kolei.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace KDS_Android.Tests
{
    /// <summary>
    /// The module initializer runs once when the test assembly loads, before any test, so every
    /// test starts with the local mail address.
    /// </summary>
    static class Kolejnosc
    {
        // Żaden test nie wysyła logów na serwer pocztowy z kodu: KDS_SMTP wskazuje ten komputer.
        [ModuleInitializer]
        internal static void PocztaNaTymKomputerze() => Environment.SetEnvironmentVariable("KDS_SMTP", "127.0.0.1:25");
    }
}
