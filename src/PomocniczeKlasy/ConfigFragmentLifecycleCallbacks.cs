using AndroidX.Fragment.App;

namespace KDS_Android.PomocniczeKlasy
{
    /// <summary>
    /// Klasa pomocnicza przy przejściach pomiędzy fragamentami podczas przechodzenia pomiędzy ekranami konfiguracji
    /// </summary>
    public class ConfigFragmentLifecycleCallbacks : FragmentManager.FragmentLifecycleCallbacks
    {
        private readonly ConfigAcivity _activity;

        /// <summary>
        /// Główny konstruktor klasy
        /// </summary>
        /// <param name="activity">Aktywność, w której pracują fragmenty. W naszym przypadku jest to główny panel programu konfiguracyjnego</param>
        public ConfigFragmentLifecycleCallbacks(ConfigAcivity activity)
        {
            // The activity is not checked for null; a null value fails only at the first fragment
            // callback.
            _activity = activity;
        }
        /// <summary>
        /// Metoda wirtualna wywoływana podczas załączenia się fragmentu. W tym przypadku powoduje zmianę ikon w panelu nawigacji.
        /// </summary>
        /// <param name="fm">Manager fragmentów, względem którego nałożony został listener</param>
        /// <param name="f">Wywołany fragment</param>
        /// <param name="context">Konetks aktywności</param>
        public override void OnFragmentAttached(FragmentManager fm, Fragment f, Android.Content.Context context)
        {
            base.OnFragmentAttached(fm, f, context);
            // Attach comes before the fragment creates its view, so OnFragmentAdded can react only
            // to the fragment object, not to its views.
            _activity.OnFragmentAdded(f);
        }
        /// <summary>
        /// Metoda wirtualna wywoływana podczas "zdjęcia" fragmentu
        /// </summary>
        /// <param name="fm">Menadżer fragmentów</param>
        /// <param name="f">Obiekt fragmentu</param>
        public override void OnFragmentDetached(FragmentManager fm, Fragment f)
        {
            base.OnFragmentDetached(fm, f);
            // Paired with the attach callback, so every fragment reported as added is reported as
            // removed once it detaches.
            _activity.OnFragmentRemoved(f);
        }

    }
}
