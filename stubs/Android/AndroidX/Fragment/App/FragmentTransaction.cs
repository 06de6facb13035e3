// Stand-in of AndroidX.Fragment.App.FragmentTransaction (Xamarin.AndroidX.Fragment): a list of Add/Remove operations
// that its FragmentManager runs after Commit (on the UI loop, as Android runs them after the committing code).
using System.Collections.Generic;

namespace AndroidX.Fragment.App
{
    public class FragmentTransaction : Java.Lang.Object
    {
        internal const int Dodaj = 0, Usun = 1;

        readonly FragmentManager menedzer;
        internal readonly List<(int rodzaj, int kontener, Fragment fragment, string tag)> Operacje = new List<(int, int, Fragment, string)>();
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

        public FragmentTransaction Remove(Fragment fragment)
        {
            Operacje.Add((Usun, 0, fragment, null));
            return this;
        }

        /// <summary>
        /// The name is ignored here; AndroidX keeps it on the back stack entry.
        /// </summary>
        public FragmentTransaction AddToBackStack(string name)
        {
            NaStos = true;
            return this;
        }

        // The back stack entry's number, or -1 when the transaction is not put on the back stack.
        public int Commit() => menedzer.Zatwierdz(this);
    }
}
