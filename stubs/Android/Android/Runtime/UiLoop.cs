// Not an Android type: the host's UI thread of the stand-in. One thread runs what is posted to it in order
// (Activity.RunOnUiThread from the app's background threads, the host's commands); the host and tests drive it.
using System;
using System.Collections.Concurrent;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace Android.Runtime
{
    public static class UiLoop
    {
        static readonly BlockingCollection<Action> kolejka = new BlockingCollection<Action>();
        static Thread watek;
        static readonly object blokada = new object();

        // What a failing posted action does; by default the host prints it and the loop goes on.
        public static Action<Exception> OnError = e => Console.Error.WriteLine("Wyjątek w wątku UI: " + e);

        public static bool IsUiThread => Thread.CurrentThread == watek;

        static void Uruchom()
        {
            lock (blokada)
            {
                if (watek != null)
                    return;
                watek = new Thread(() =>
                {
                    foreach (var akcja in kolejka.GetConsumingEnumerable())
                    {
                        try { akcja(); }
                        catch (Exception e) { OnError?.Invoke(e); }
                    }
                }) { IsBackground = true, Name = "UI" };
                watek.Start();
            }
        }

        public static void Post(Action akcja)
        {
            Uruchom();
            kolejka.Add(akcja);
        }

        // Runs at once on the UI thread, otherwise posts (as Activity.RunOnUiThread does).
        public static void Run(Action akcja)
        {
            if (IsUiThread)
                akcja();
            else
                Post(akcja);
        }

        // Runs on the UI thread after everything posted before it, waits, and passes its exception on.
        public static T Invoke<T>(Func<T> funkcja)
        {
            if (IsUiThread)
                return funkcja();
            T wynik = default;
            Exception blad = null;
            using (var gotowe = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try { wynik = funkcja(); }
                    catch (Exception e) { blad = e; }
                    finally { gotowe.Set(); }
                });
                gotowe.Wait();
            }
            if (blad != null)
                ExceptionDispatchInfo.Capture(blad).Throw();
            return wynik;
        }

        public static void Invoke(Action akcja) => Invoke(() => { akcja(); return 0; });
    }
}
