// Stand-in of AndroidX.Fragment.App.FragmentActivity (Xamarin.AndroidX.Fragment): an activity with a
// SupportFragmentManager whose fragments follow the activity's lifecycle; Back pops the fragment back stack first.
using Android.OS;

namespace AndroidX.Fragment.App
{
    public class FragmentActivity : Android.App.Activity
    {
        FragmentManager menedzer;

        public FragmentManager SupportFragmentManager => menedzer ??= new FragmentManager(this, null);

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SupportFragmentManager.UstawStan(FragmentManager.StanUtworzony);
        }

        // Transactions committed in OnCreate run here, once the content view is there.
        protected override void OnStart()
        {
            base.OnStart();
            SupportFragmentManager.WykonajOczekujace();
            SupportFragmentManager.UstawStan(FragmentManager.StanUruchomiony);
        }

        protected override void OnStop()
        {
            SupportFragmentManager.UstawStan(FragmentManager.StanWidok);
            base.OnStop();
        }

        protected override void OnDestroy()
        {
            SupportFragmentManager.UstawStan(0);
            base.OnDestroy();
        }

        public override void OnBackPressed()
        {
            if (!SupportFragmentManager.ZdejmijOstatni())
                base.OnBackPressed();
        }
    }
}
