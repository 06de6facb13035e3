/*
 * Base class for the app's fragments. It keeps the default view creation and declares empty
 * virtual hooks that subclasses override to wire events, set translated names, find their views
 * and apply colours. The handle constructor lets the Android runtime create the managed wrapper
 * for an existing Java object.
 */
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;

using KDS_Android;
using KDS_Android.Fragmenty;
using KDS_Android.Pomocnicze;

using System;


using DialogFragment = AndroidX.Fragment.App.DialogFragment;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace KDS_Android.Fragmenty
{
    public class FragmentBazowy : Fragment
    {
        public FragmentBazowy() { }
        public FragmentBazowy(nint javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return base.OnCreateView(inflater, container, savedInstanceState);
        }
        public virtual void PodepnijZdarzenia() { }
        public virtual void WpiszNazwy() { }
        public virtual void ZnajdzObiekty() { }
        public virtual void Pokoloruj() { }
        /// <summary>
        /// In C#, a call to Pokoloruj() with no arguments binds to the parameterless overload
        /// above, not to this one; this overload only runs when an argument is passed.
        /// </summary>
        public virtual void Pokoloruj(EnumMotywyAplikacji? StaryMotyw = null) { }
    }
}
