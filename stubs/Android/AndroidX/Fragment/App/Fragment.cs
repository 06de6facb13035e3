// Stand-in of AndroidX.Fragment.App.Fragment (Xamarin.AndroidX.Fragment): a part of an activity's screen with its
// own lifecycle, driven by the FragmentManager it is added to: OnAttach, OnCreate, OnCreateView whose view goes into
// the container; back down OnDestroyView, OnDestroy (the steps between are the stand-in's: the app overrides none).
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace AndroidX.Fragment.App
{
    public class Fragment : Java.Lang.Object
    {
        // 0 not attached, 1 created, 2 view created, 3 started (FragmentManager.Stan*).
        internal int Stan;
        internal FragmentManager Menedzer;
        FragmentManager dzieci;

        public Fragment()
        {
        }

        public Fragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public Bundle Arguments { get; set; }

        public FragmentActivity Activity { get; internal set; }

        public Context Context => Activity;

        internal View View { get; set; }

        internal string Tag { get; set; }

        // The id of the container the fragment was added to.
        internal int Id { get; set; }

        // The manager this fragment is added to.
        public FragmentManager FragmentManager => Menedzer;

        public FragmentManager ParentFragmentManager => Menedzer ?? throw new InvalidOperationException("Fragment " + this + " not associated with a fragment manager.");

        // The manager of the fragments placed inside this one.
        public FragmentManager ChildFragmentManager => dzieci ??= new FragmentManager(null, this);

        internal FragmentManager DzieciJesliSa => dzieci;

        // The fragment this one is a child of, or null when it belongs to the activity.
        public Fragment ParentFragment => Menedzer?.Rodzic;

        public virtual void OnAttach(Context context)
        {
        }

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return null;
        }

        public virtual void OnDestroyView()
        {
        }

        public virtual void OnDestroy()
        {
        }

        // The view step as the manager runs it; a DialogFragment puts the view in its dialog instead.
        internal virtual void UtworzWidok(ViewGroup kontener)
        {
            View = OnCreateView(LayoutInflater.From(Activity), kontener, null);
            if (View != null && kontener != null && View.Parent == null)
                kontener.AddView(View);
        }

        internal virtual void PoStarcie()
        {
        }

        internal virtual void PrzedZatrzymaniem()
        {
        }

        internal virtual void ZniszczWidok()
        {
            OnDestroyView();
            (View?.Parent as ViewGroup)?.RemoveView(View);
            View = null;
        }
    }
}
