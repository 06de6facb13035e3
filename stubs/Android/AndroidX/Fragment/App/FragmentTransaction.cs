// Stand-in of AndroidX.Fragment.App.FragmentTransaction (Xamarin.AndroidX.Fragment): a list of Add/Replace/Remove
// operations that its FragmentManager runs on Commit (later, on the UI loop) or CommitNow (at once).
using System.Collections.Generic;

namespace AndroidX.Fragment.App
{
    public class FragmentTransaction : Java.Lang.Object
    {
        internal const int Dodaj = 0, Zastap = 1, Usun = 2;

        readonly FragmentManager menedzer;
        internal readonly List<(int rodzaj, int kontener, Fragment fragment, string tag)> Operacje = new List<(int, int, Fragment, string)>();
        // Fragments a Replace took out, put back when the transaction is popped.
        internal readonly List<Fragment> Zastapione = new List<Fragment>();
        internal bool NaStos;
        internal int Numer = -1;

        internal FragmentTransaction(FragmentManager menedzer)
        {
            this.menedzer = menedzer;
        }

        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag)
        {
            Operacje.Add((Dodaj, containerViewId, fragment, tag));
            return this;
        }

        // A fragment without a view in the activity (a DialogFragment).
        public FragmentTransaction Add(Fragment fragment, string tag) => Add(0, fragment, tag);

        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag)
        {
            Operacje.Add((Zastap, containerViewId, fragment, tag));
            return this;
        }

        public FragmentTransaction Remove(Fragment fragment)
        {
            Operacje.Add((Usun, 0, fragment, null));
            return this;
        }

        public FragmentTransaction AddToBackStack(string name)
        {
            NaStos = true;
            return this;
        }

        // The back stack entry's number, or -1 when the transaction is not put on the back stack.
        public int Commit() => menedzer.Zatwierdz(this, false);

        public int CommitAllowingStateLoss() => menedzer.Zatwierdz(this, false);

        public void CommitNow() => menedzer.Zatwierdz(this, true);
    }
}
