// Stand-in of AndroidX.Fragment.App.FragmentManager and FragmentManager.FragmentLifecycleCallbacks
// (Xamarin.AndroidX.Fragment): the fragments added to an activity (or, as ChildFragmentManager, to a fragment),
// transactions run after the committing code returns (on the UI loop, or when the activity starts), each fragment
// taken through its lifecycle up to the state of its host, the back stack of transactions, lifecycle callbacks.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Views;

namespace AndroidX.Fragment.App
{
    /// <summary>
    /// Fragments here climb only as far as started, never to resumed, and report only attach and
    /// detach to lifecycle callbacks, whereas the library also reports pre-attach, creation, view
    /// creation, start, resume, pause, stop, view destruction and destroy.
    /// </summary>
    public class FragmentManager : Java.Lang.Object
    {
        internal const int StanUtworzony = 1, StanWidok = 2, StanUruchomiony = 3;

        readonly FragmentActivity aktywnosc;
        internal readonly Fragment Rodzic;
        // Added fragments in order; fragments removed by a transaction on the back stack wait in zatrzymane.
        internal readonly List<Fragment> Dodane = new List<Fragment>();
        readonly List<Fragment> zatrzymane = new List<Fragment>();
        readonly List<FragmentTransaction> oczekujace = new List<FragmentTransaction>();
        readonly List<FragmentTransaction> stos = new List<FragmentTransaction>();
        readonly List<(FragmentLifecycleCallbacks wywolania, bool rekurencyjnie)> sluchacze = new List<(FragmentLifecycleCallbacks, bool)>();
        int stan;
        bool wykonuje;
        int nastepnyNumer;

        internal FragmentManager(FragmentActivity aktywnosc, Fragment rodzic)
        {
            this.aktywnosc = aktywnosc;
            Rodzic = rodzic;
            if (rodzic != null)
                stan = rodzic.Stan;
        }

        FragmentActivity Aktywnosc => aktywnosc ?? Rodzic.Activity;

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        // Added fragments first (the last added wins), then those kept on the back stack.
        public Fragment FindFragmentByTag(string tag)
        {
            if (tag == null)
                return null;
            return Dodane.LastOrDefault(f => f.Tag == tag) ?? zatrzymane.LastOrDefault(f => f.Tag == tag);
        }

        public void RegisterFragmentLifecycleCallbacks(FragmentLifecycleCallbacks cb, bool recursive)
        {
            sluchacze.Add((cb, recursive));
        }

        // Runs the committed transactions now.
        internal void WykonajOczekujace()
        {
            if (wykonuje)
                return;
            wykonuje = true;
            try
            {
                while (true)
                {
                    FragmentTransaction t;
                    lock (oczekujace)
                    {
                        if (oczekujace.Count == 0)
                            break;
                        t = oczekujace[0];
                        oczekujace.RemoveAt(0);
                    }
                    Wykonaj(t);
                }
            }
            finally
            {
                wykonuje = false;
            }
        }

        // Back: undoes the last transaction put on the back stack, if there is one.
        internal bool ZdejmijOstatni()
        {
            WykonajOczekujace();
            if (stos.Count == 0)
                return false;
            Cofnij(stos[stos.Count - 1]);
            return true;
        }

        // Pops the entry with this number and all above it.
        internal void ZdejmijDo(int numer)
        {
            WykonajOczekujace();
            int i = stos.FindIndex(t => t.Numer == numer);
            if (i < 0)
                return;
            while (stos.Count > i)
                Cofnij(stos[stos.Count - 1]);
        }

        internal int Zatwierdz(FragmentTransaction t)
        {
            if (t.NaStos)
                t.Numer = nastepnyNumer++;
            lock (oczekujace)
                oczekujace.Add(t);
            UiLoop.Post(() => WykonajOczekujace());
            return t.NaStos ? t.Numer : -1;
        }

        void Wykonaj(FragmentTransaction t)
        {
            foreach (var (rodzaj, kontener, fragment, tag) in t.Operacje)
            {
                if (rodzaj == FragmentTransaction.Usun)
                    Usun(fragment, t.NaStos);
                else
                    Dodaj(fragment, kontener, tag);
            }
            if (t.NaStos)
                stos.Add(t);
        }

        void Cofnij(FragmentTransaction t)
        {
            stos.Remove(t);
            foreach (var (rodzaj, kontener, fragment, tag) in Enumerable.Reverse(t.Operacje))
            {
                if (rodzaj == FragmentTransaction.Usun)
                    Dodaj(fragment, fragment.Id, fragment.Tag);
                else
                    Usun(fragment, false);
            }
        }

        void Dodaj(Fragment f, int kontener, string tag)
        {
            if (Dodane.Contains(f))
                return;
            zatrzymane.Remove(f);
            f.Menedzer = this;
            f.Id = kontener;
            if (tag != null)
                f.Tag = tag;
            Dodane.Add(f);
            Przesun(f, stan);
        }

        void Usun(Fragment f, bool naStos)
        {
            if (!Dodane.Remove(f))
                return;
            if (naStos)
            {
                Przesun(f, Math.Min(stan, StanUtworzony));
                zatrzymane.Add(f);
            }
            else
                Przesun(f, 0);
        }

        // Moves the host's state (the activity's or the parent fragment's) and every fragment with it.
        internal void UstawStan(int nowy)
        {
            stan = nowy;
            foreach (var f in Dodane.ToList())
                if (Dodane.Contains(f))
                    Przesun(f, nowy);
            if (nowy == 0)
                foreach (var f in zatrzymane.ToList())
                    Przesun(f, 0);
        }

        // Takes a fragment step by step up or down to the state cel.
        void Przesun(Fragment f, int cel)
        {
            while (f.Stan < cel)
            {
                switch (f.Stan)
                {
                    case 0:
                        f.Activity = Aktywnosc;
                        f.OnAttach(f.Activity);
                        Powiadom(s => s.OnFragmentAttached(this, f, f.Activity));
                        f.OnCreate(null);
                        break;
                    case StanUtworzony:
                        ViewGroup kontener = null;
                        if (f.Id != 0)
                        {
                            var gdzie = Rodzic != null ? Rodzic.View?.FindViewById(f.Id) : Aktywnosc.FindViewById(f.Id);
                            kontener = gdzie as ViewGroup ?? throw new ArgumentException("No view found for id 0x" + f.Id.ToString("x") + " for fragment " + f);
                        }
                        f.UtworzWidok(kontener);
                        break;
                    case StanWidok:
                        f.PoStarcie();
                        break;
                }
                f.Stan++;
                f.DzieciJesliSa?.UstawStan(f.Stan);
            }
            while (f.Stan > cel)
            {
                f.DzieciJesliSa?.UstawStan(f.Stan - 1);
                switch (f.Stan)
                {
                    case StanUruchomiony:
                        f.PrzedZatrzymaniem();
                        break;
                    case StanWidok:
                        f.ZniszczWidok();
                        break;
                    case StanUtworzony:
                        f.OnDestroy();
                        Powiadom(s => s.OnFragmentDetached(this, f));
                        f.Activity = null;
                        f.Menedzer = null;
                        break;
                }
                f.Stan--;
            }
        }

        // This manager's callbacks, and the recursive ones of the managers above it.
        void Powiadom(Action<FragmentLifecycleCallbacks> akcja)
        {
            for (var m = this; m != null; m = m.Rodzic?.Menedzer)
                foreach (var (wywolania, rekurencyjnie) in m.sluchacze.ToList())
                    if (m == this || rekurencyjnie)
                        akcja(wywolania);
        }

        public abstract class FragmentLifecycleCallbacks : Java.Lang.Object
        {
            public virtual void OnFragmentAttached(FragmentManager fm, Fragment f, Context context)
            {
            }

            public virtual void OnFragmentDetached(FragmentManager fm, Fragment f)
            {
            }
        }
    }
}
