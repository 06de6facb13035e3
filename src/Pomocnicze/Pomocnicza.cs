/*
 * Holds process-wide UI state and helpers as static members: account colours from the
 * configuration store, theme colours from KoloryAplikacji for Biezace.AktualnyMotyw, the chosen
 * font and a custom toast. Theme colours are cached in two forms. In the ColorStateList fields,
 * null means unresolved. In the plain Color fields, Color.Transparent means unresolved. Each
 * public getter parses and stores its value on first read. PrzypiszNoweKolory overwrites the
 * caches and must run after a theme change, or getters keep the earlier theme's values.
 * KoloryRachunkowDoZmiennych loads the account colours separately, and DisplayToast reads the
 * lazily resolved hover colours.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using Firebase.Crashlytics;
using KDS_Android.Printer;
using Newtonsoft.Json;
using static Android.App.ActionBar;
using Android.Provider;

namespace KDS_Android.Pomocnicze
{
    /// <summary>
    /// Every member is static, so each value is shared across the whole process, and any caller can
    /// reassign the public fields for every other reader.
    /// </summary>
    public static class Pomocnicza
    {
        /// <summary>
        /// Fallback activity for DisplayToast when no activity is passed. While this stays null,
        /// calls without an activity show nothing.
        /// </summary>
        public static Activity MainActivity = null;
        /// <summary>
        /// These three fields hold the views of the most recently inflated toast layout.
        /// DisplayToast replaces all three on every call, so they refer only to the latest toast.
        /// </summary>
        public static FrameLayout FrameToast = null;
        public static AppCompatTextView TekstToastu = null;
        public static LinearLayoutCompat LayoutToastu = null;



        /// <summary>
        /// Shared float values read elsewhere. They are public static fields rather than constants,
        /// so any code can change them for every reader.
        /// </summary>
        public static float DwaF = 2f;
        public static float Nietransparentny = 1f;
        public static float Transparentny = 0.5f;
        public static PaintFlags PaintFlagsToChangingText = 0;
        public static Typeface typeFace;
        /// <summary>
        /// Account colours in plain form. They are White until KoloryRachunkowDoZmiennych runs, and
        /// the ColorStateList counterparts below are null until then.
        /// </summary>
        public static Android.Graphics.Color DomyslnyKolorRachunkuC = Android.Graphics.Color.White;
        public static Android.Graphics.Color DrugiKolorRachunkuC = Android.Graphics.Color.White;
        public static Android.Graphics.Color TrzeciKolorRachunkuC = Android.Graphics.Color.White;
        public static Android.Graphics.Color KolorPodswietleniaLinijkiC = Android.Graphics.Color.White;
        /// <summary>
        /// Each is rebuilt from its plain colour at the end of that colour's block in
        /// KoloryRachunkowDoZmiennych, so each pair stays in step after that method runs.
        /// </summary>
        public static ColorStateList DomyslnyKolorRachunku;
        public static ColorStateList DrugiKolorRachunku;
        public static ColorStateList TrzeciKolorRachunku;
        public static ColorStateList KolorPodswietleniaLinijki;


        public static BluetoothPrinter bluetoothPrinter;
        /// <summary>
        /// Last toast shown by DisplayToast, kept so the next call can cancel it before showing a
        /// new one.
        /// </summary>
        public static Toast m_Toast;


        /// <summary>
        /// Set by PrzypiszNoweKolory to a fixed literal that does not depend on the theme. It is
        /// null before that call and has no lazy getter to fill it.
        /// </summary>
        public static ColorStateList KolorZaznaczonejLinijki = null;
        /// <summary>
        /// Caches for the ColorStateList getters below. Null means the value is not yet resolved,
        /// and the matching getter fills it from the current theme on first read.
        /// </summary>
        private static ColorStateList c_KolorMenu = null;
        private static ColorStateList c_KolorHoveru = null;
        private static ColorStateList c_KolorPomiedzyPolamiWEdycjiRachunku = null;
        private static ColorStateList c_KolorZatwierdz = null;
        private static ColorStateList c_KolorCofnijOperacje = null;
        private static ColorStateList c_KolorTlaIkonek = null;

        private static ColorStateList c_KolorPrawo = null;
        private static ColorStateList c_KolorLewo = null;
        private static ColorStateList c_KolorPokazRecepture = null;
        private static ColorStateList c_KolorOdczytajWage = null;
        private static ColorStateList c_KolorPrzelaczNaZamowieniaWykonane = null;
        private static ColorStateList c_KolorTlaRachunkuCST = null;
        private static ColorStateList c_KolorTlaListyRachunku = null;
        private static ColorStateList c_KolorTlaCalosciCST = null;


        private static ColorStateList c_KolorTlaAplikacji = null;
        private static ColorStateList c_KolorTlaSumy = null;

        private static ColorStateList c_KolorHeaderaSumy = null;
        private static ColorStateList c_KolorIkonySpinneraHover = null;
        private static ColorStateList c_KolorIkonySpinnera = null;

        private static ColorStateList c_KolorHKNiebieski = null;
        private static ColorStateList c_KolorHKCzerwony = null;

        private static ColorStateList c_KolorTlaToolbara = null;
        private static ColorStateList c_KolorIkonekMenuDolnego = null;

        private static ColorStateList c_KolorNapisuHoveruCST = null;
        private static ColorStateList c_KolorTlaListyPrzeplatanejCST = null;
        private static ColorStateList c_PierwszyKolorItemuListyPrzeplatanejCST = null;
        private static ColorStateList c_DrugiKolorItemuListyPrzeplatanejCST = null;


        private static ColorStateList c_KolorTlaCalosciGarmazerkaCST = null;
        private static ColorStateList c_KolorTlaIkonGarmazerkaCST = null;


        /// <summary>
        /// Caches for the plain Color getters below. Color.Transparent marks a value as not yet
        /// resolved, so a getter reparses whenever its field still equals Color.Transparent.
        /// </summary>
        private static Android.Graphics.Color c_KolorFontuMenuDolnego = Android.Graphics.Color.Transparent;
        private static Android.Graphics.Color c_KolorNapisuHoveru = Android.Graphics.Color.Transparent;
        private static Android.Graphics.Color c_KolorTlaRachunku = Android.Graphics.Color.Transparent;
        private static Android.Graphics.Color c_KolorTlaListyRachunkuC = Android.Graphics.Color.Transparent;
        private static Android.Graphics.Color c_KolorTlaCalosci = Android.Graphics.Color.Transparent;
        private static Android.Graphics.Color c_KolorFontuRachunku = Android.Graphics.Color.Transparent;
        private static Android.Graphics.Color c_KolorFontuListyRachunku = Android.Graphics.Color.Transparent;
        private static Android.Graphics.Color c_KolorTlaIkonekC = Android.Graphics.Color.Transparent;
        private static Android.Graphics.Color c_KolorIkonySpinneraHoverC = Android.Graphics.Color.Transparent;
        private static Android.Graphics.Color c_KolorNapisuTylkoDolnychButtonow = Android.Graphics.Color.Transparent;
        private static Android.Graphics.Color c_KolorTlaListyPrzeplatanej = Android.Graphics.Color.Transparent;
        private static Android.Graphics.Color c_PierwszyKolorItemuListyPrzeplatanej = Android.Graphics.Color.Transparent;
        private static Android.Graphics.Color c_DrugiKolorItemuListyPrzeplatanej = Android.Graphics.Color.Transparent;
        private static Android.Graphics.Color c_KolorTekstuNaglowkaListyPrzeplatanej = Android.Graphics.Color.Transparent;
        private static Android.Graphics.Color c_KolorTekstuListyPrzeplatanej = Android.Graphics.Color.Transparent;
        private static Android.Graphics.Color c_KolorTlaNaglowkaListyPrzeplatanej = Android.Graphics.Color.Transparent;



        /// <summary>
        /// Loads the four account colours from the configuration store, with one try block per
        /// colour so a failure in one leaves the others unaffected. A null or empty setting uses
        /// the built-in literal. Otherwise Color.ParseColor parses the stored text, and if reading
        /// or parsing throws, the same literal is used. Example: a stored "#102030" is used as is,
        /// while a stored "abc" makes ParseColor throw and the literal applies.
        /// </summary>
        public static void KoloryRachunkowDoZmiennych()
        {
            string cSetting;
            try
            {
                // The setting is read as a string. Empty text is treated like a missing entry
                // instead of being passed to ParseColor, which would throw on it.
                cSetting = ObslugaLiteDB.Singleton.PobierzLinijkeKonfiguracji<string>(EnumDefinicjaLinijkiKonfiguracji.DomyslnyKolorRachunku);
                if (string.IsNullOrEmpty(cSetting))
                {
                    // This literal is also used by the catch below, so a missing setting and an
                    // unreadable one give the same colour.
                    DomyslnyKolorRachunkuC = Color.ParseColor("#08c404");
                }
                else
                {
                    DomyslnyKolorRachunkuC = Color.ParseColor(cSetting);
                }
            }
            catch (Exception)
            {
                // Reached when the configuration read or ParseColor throws. The exception is
                // discarded and the literal is used, so a bad stored value does not make this
                // method throw.
                DomyslnyKolorRachunkuC = Color.ParseColor("#08c404");
            }
            // The tint-list form is a new object on each run of this method, so views tinted
            // earlier keep the previous object until re-tinted.
            DomyslnyKolorRachunku = ColorStateList.ValueOf(DomyslnyKolorRachunkuC);

            try
            {
                cSetting = ObslugaLiteDB.Singleton.PobierzLinijkeKonfiguracji<string>(EnumDefinicjaLinijkiKonfiguracji.DrugiKolorRachunku);
                if (string.IsNullOrEmpty(cSetting))
                {
                    DrugiKolorRachunkuC = Color.ParseColor("#fffc04");
                }
                else
                {
                    DrugiKolorRachunkuC = Color.ParseColor(cSetting);
                }
            }
            catch (Exception)
            {
                DrugiKolorRachunkuC = Color.ParseColor("#fffc04");
            }
            DrugiKolorRachunku = ColorStateList.ValueOf(DrugiKolorRachunkuC);

            try
            {
                cSetting = ObslugaLiteDB.Singleton.PobierzLinijkeKonfiguracji<string>(EnumDefinicjaLinijkiKonfiguracji.TrzeciKolorRachunku);
                if (string.IsNullOrEmpty(cSetting))
                {
                    TrzeciKolorRachunkuC = Color.ParseColor("#ff0404");
                }
                else
                {
                    TrzeciKolorRachunkuC = Color.ParseColor(cSetting);
                }
            }
            catch (Exception)
            {
                TrzeciKolorRachunkuC = Color.ParseColor("#ff0404");
            }
            TrzeciKolorRachunku = ColorStateList.ValueOf(TrzeciKolorRachunkuC);

            try
            {
                // This colour is read from the KolorPodkresleniaLinijki configuration key but
                // stored in the KolorPodswietleniaLinijki fields.
                cSetting = ObslugaLiteDB.Singleton.PobierzLinijkeKonfiguracji<string>(EnumDefinicjaLinijkiKonfiguracji.KolorPodkresleniaLinijki);
                if (string.IsNullOrEmpty(cSetting))
                {
                    KolorPodswietleniaLinijkiC = Color.ParseColor("#04fcfc");
                }
                else
                {
                    KolorPodswietleniaLinijkiC = Color.ParseColor(cSetting);
                }
            }
            catch (Exception)
            {
                KolorPodswietleniaLinijkiC = Color.ParseColor("#04fcfc");
            }
            KolorPodswietleniaLinijki = ColorStateList.ValueOf(KolorPodswietleniaLinijkiC);
        }


        /// <summary>
        /// Shows text in a custom long-duration toast, using the given activity or, when none is
        /// given, MainActivity. Any toast shown earlier through this method is cancelled first, so
        /// at most one from here is visible. The layout is inflated fresh each time, and its three
        /// views are stored in the static toast fields before being styled.
        /// </summary>
        public static void DisplayToast(string Przyszlo, Activity Aktywnosc = null)
        {
            // With no activity to inflate from, the call returns without showing anything.
            if (MainActivity == null && Aktywnosc == null)
                return;

            if (Aktywnosc == null)
                Aktywnosc = MainActivity;

            // Cancelling the previous toast keeps repeated calls from queueing a backlog of
            // messages behind one another.
            if (m_Toast != null)
                m_Toast.Cancel();

            // Duration is fixed at Long, and callers cannot choose a shorter display.
            m_Toast = new Toast(Aktywnosc)
            {
                Duration = ToastLength.Long
            };

            // Inflated with a null parent because the view is handed straight to the toast rather
            // than attached to an existing layout.
            View view = (Aktywnosc.GetSystemService(Context.LayoutInflaterService) as LayoutInflater).Inflate(Resource.Layout.View_Toast, null);

            FrameToast = view.FindViewById<FrameLayout>(Resource.Id.FLT);
            TekstToastu = view.FindViewById<AppCompatTextView>(Resource.Id.ATVB);
            LayoutToastu = view.FindViewById<LinearLayoutCompat>(Resource.Id.LLCTB);


            // Only the HighContrast theme gives the outer frame a visible tint, taken from
            // KolorIkonySpinneraHover. Other themes make it transparent, so only the inner
            // layout's tint shows.
            if (Biezace.AktualnyMotyw == EnumMotywyAplikacji.HighContrast)
            {
                FrameToast.BackgroundTintList = KolorIkonySpinneraHover;
            }
            else
            {
                FrameToast.BackgroundTintList = ColorStateList.ValueOf(Color.Transparent);
            }

            // The text and inner background use the hover colours, which are resolved from the
            // current theme on first use if PrzypiszNoweKolory has not already set them.
            TekstToastu.SetTextColor(KolorNapisuHoveru);

            LayoutToastu.BackgroundTintList = KolorHoveru;
            TekstToastu.Text = Przyszlo;

            m_Toast.View = view;
            m_Toast.Show();
        }

        /// <summary>
        /// Returns a typeface for Biezace.BiezacaCzcionka, loaded from the app's asset files. Any
        /// enum value without its own case uses Arial.ttf, and if loading the chosen asset throws,
        /// Arial.ttf is loaded instead. A failure while loading Arial.ttf inside the catch is not
        /// caught here and reaches the caller. Each call creates a new Typeface, and the typeFace
        /// field is not set here.
        /// </summary>
        public static Typeface ZwrocTypeface(AssetManager assets)
        {
            Typeface typeface;
            try
            {
                switch (Biezace.BiezacaCzcionka)
                {
                    case EnumCzcionki.Arial:
                        typeface = Typeface.CreateFromAsset(assets, "Arial.ttf");
                        break;

                    case EnumCzcionki.Archivo_Black:
                        typeface = Typeface.CreateFromAsset(assets, "ArchivoBlack.ttf");
                        break;

                    case EnumCzcionki.Alex:
                        typeface = Typeface.CreateFromAsset(assets, "Alex.ttf");
                        break;

                    case EnumCzcionki.Open_Sans:
                        typeface = Typeface.CreateFromAsset(assets, "OpenSans.ttf");
                        break;

                    default:
                        typeface = Typeface.CreateFromAsset(assets, "Arial.ttf");
                        break;
                }
                // Returning inside the try means the trailing return is reached only through the
                // catch path.
                return typeface;
            }
            catch (Exception)
            {
                typeface = Typeface.CreateFromAsset(assets, "Arial.ttf");
            }
            return typeface;
        }

        /// <summary>
        /// Eagerly re-resolves every cached theme colour for Biezace.AktualnyMotyw, overwriting
        /// values cached under a previous theme, so call it after the theme changes. Each entry is
        /// text from KoloryAplikacji.DajKolor parsed by Color.ParseColor, which throws on
        /// unparseable text. Nothing here catches that, so a bad entry stops the method part-way,
        /// with earlier fields already updated. The account colours from KoloryRachunkowDoZmiennych
        /// are left untouched.
        /// </summary>
        public static void PrzypiszNoweKolory()
        {
            KolorZaznaczonejLinijki = ColorStateList.ValueOf(Color.ParseColor("#bcbcbc"));


            // The ColorStateList caches are filled first. Several share a theme key with a plain
            // Color cache filled further down, so both forms of one colour come from the same
            // string.
            c_KolorMenu = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorMenu)));
            c_KolorHoveru = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorHoveru)));
            c_KolorPomiedzyPolamiWEdycjiRachunku = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorPomiedzyPolamiWEdycjiRachunku)));
            c_KolorZatwierdz = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorZatwierdz)));
            c_KolorCofnijOperacje = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorCofnijOperacje)));
            c_KolorTlaIkonek = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorTlaIkonek)));

            c_KolorPrawo = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorPrawo)));
            c_KolorLewo = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorLewo)));
            c_KolorPokazRecepture = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorPokazRecepture)));
            c_KolorOdczytajWage = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorOdczytajWage)));
            c_KolorPrzelaczNaZamowieniaWykonane = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorPrzelaczNaZamowieniaWykonane)));
            // Built from the same KolorTlaRachunku entry as c_KolorTlaRachunku below, but the two
            // are stored as separate caches.
            c_KolorTlaRachunkuCST = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorTlaRachunku)));
            c_KolorTlaListyRachunku = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorTlaListyRachunku)));
            c_KolorTlaCalosciCST = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorTlaCalosci)));
            c_KolorTlaAplikacji = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorTlaAplikacji)));




            c_KolorTlaSumy = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorTlaSumy)));
            c_KolorHeaderaSumy = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorHeaderaSumy)));

            c_KolorIkonySpinneraHover = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorIkonySpinneraHover)));
            c_KolorIkonySpinnera = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorIkonySpinnera)));
            c_KolorIkonySpinnera = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorIkonySpinnera)));

            // These two are cleared instead of parsed, so KolorHKNiebieski and KolorHKCzerwony
            // resolve them lazily from the theme that is current at their next read.
            c_KolorHKNiebieski = null;
            c_KolorHKCzerwony = null;

            c_KolorTlaToolbara = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorTlaToolbara)));
            c_KolorIkonekMenuDolnego = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorIkonekMenuDolnego)));


            c_KolorNapisuHoveruCST = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorNapisuHoveru)));
            c_KolorTlaListyPrzeplatanejCST = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorTlaListyPrzeplatanej)));
            c_PierwszyKolorItemuListyPrzeplatanejCST = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.PierwszyKolorItemuListyPrzeplatanej)));
            c_DrugiKolorItemuListyPrzeplatanejCST = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.DrugiKolorItemuListyPrzeplatanej)));



            c_KolorTlaCalosciGarmazerkaCST = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorTlaCalosciGarmazerka)));
            c_KolorTlaIkonGarmazerkaCST = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorTlaIkonGarmazerka)));


            // Plain Color caches. If a theme entry parses to exactly Color.Transparent, the stored
            // value still reads as unresolved, and its getter reparses it on every read.
            c_KolorFontuMenuDolnego = Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorFontuMenuDolnego));
            c_KolorNapisuHoveru = Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorNapisuHoveru));
            c_KolorTlaRachunku = Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorTlaRachunku));
            c_KolorTlaCalosci = Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorTlaCalosci));
            c_KolorFontuRachunku = Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorFontuRachunku));
            c_KolorTlaListyRachunkuC = Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorTlaListyRachunku));
            c_KolorTlaIkonekC = Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorTlaIkonek));
            c_KolorFontuListyRachunku = Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorFontuListyRachunku));
            c_KolorIkonySpinneraHoverC = Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorIkonySpinneraHover));
            c_KolorNapisuTylkoDolnychButtonow = Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorNapisuTylkoDolnychButtonow));
            c_KolorTlaListyPrzeplatanej = Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorTlaListyPrzeplatanej));
            c_PierwszyKolorItemuListyPrzeplatanej = Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.PierwszyKolorItemuListyPrzeplatanej));
            c_DrugiKolorItemuListyPrzeplatanej = Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.DrugiKolorItemuListyPrzeplatanej));
            c_KolorTekstuNaglowkaListyPrzeplatanej = Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorTekstuNaglowkaListyPrzeplatanej));
            c_KolorTekstuListyPrzeplatanej = Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorTekstuListyPrzeplatanej));
            c_KolorTlaNaglowkaListyPrzeplatanej = Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorTlaNaglowkaListyPrzeplatanej));
        }





        /// <summary>
        /// Each getter returns its cached tint list, or, on a read that finds the cache null,
        /// resolves it from the current theme, stores it and returns it. Later reads return the
        /// same object until PrzypiszNoweKolory replaces it, so a theme change alone does not
        /// update these. Parse errors propagate to whoever reads the property.
        /// </summary>
        public static ColorStateList KolorMenu => c_KolorMenu ?? (c_KolorMenu = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorMenu))));
        public static ColorStateList KolorHoveru => c_KolorHoveru ?? (c_KolorHoveru = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorHoveru))));
        public static ColorStateList KolorPomiedzyPolamiWEdycjiRachunku => c_KolorPomiedzyPolamiWEdycjiRachunku ?? (c_KolorPomiedzyPolamiWEdycjiRachunku = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorPomiedzyPolamiWEdycjiRachunku))));
        public static ColorStateList KolorZatwierdz => c_KolorZatwierdz ?? (c_KolorZatwierdz = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorZatwierdz))));
        public static ColorStateList KolorCofnijOperacje => c_KolorCofnijOperacje ?? (c_KolorCofnijOperacje = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorCofnijOperacje))));
        public static ColorStateList KolorTlaIkonek => c_KolorTlaIkonek ?? (c_KolorTlaIkonek = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorTlaIkonek))));

        public static ColorStateList KolorPrawo => c_KolorPrawo ?? (c_KolorPrawo = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorPrawo))));
        public static ColorStateList KolorLewo => c_KolorLewo ?? (c_KolorLewo = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorLewo))));

        public static ColorStateList KolorPokazRecepture => c_KolorPokazRecepture ?? (c_KolorPokazRecepture = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorPokazRecepture))));
        public static ColorStateList KolorOdczytajWage => c_KolorOdczytajWage ?? (c_KolorOdczytajWage = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorOdczytajWage))));
        public static ColorStateList KolorPrzelaczNaZamowieniaWykonane => c_KolorPrzelaczNaZamowieniaWykonane ?? (c_KolorPrzelaczNaZamowieniaWykonane = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorPrzelaczNaZamowieniaWykonane))));
        /// <summary>
        /// Tint-list counterpart of the plain KolorTlaRachunku getter. Both read the same theme
        /// entry but are cached separately.
        /// </summary>
        public static ColorStateList KolorTlaRachunkuCST => c_KolorTlaRachunkuCST ?? (c_KolorTlaRachunkuCST = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorTlaRachunku))));
        public static ColorStateList KolorTlaListyRachunku => c_KolorTlaListyRachunku ?? (c_KolorTlaListyRachunku = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorTlaListyRachunku))));
        public static ColorStateList KolorTlaCalosciCST => c_KolorTlaCalosciCST ?? (c_KolorTlaCalosciCST = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorTlaCalosci))));


        public static ColorStateList KolorTlaAplikacji => c_KolorTlaAplikacji ?? (c_KolorTlaAplikacji = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorTlaAplikacji))));
        public static ColorStateList KolorTlaSumy => c_KolorTlaSumy ?? (c_KolorTlaSumy = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorTlaSumy))));
        public static ColorStateList KolorHeaderaSumy => c_KolorHeaderaSumy ?? (c_KolorHeaderaSumy = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorHeaderaSumy))));
        public static ColorStateList KolorIkonySpinneraHover => c_KolorIkonySpinneraHover ?? (c_KolorIkonySpinneraHover = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorIkonySpinneraHover))));
        public static ColorStateList KolorIkonySpinnera => c_KolorIkonySpinnera ?? (c_KolorIkonySpinnera = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorIkonySpinnera))));
        public static ColorStateList KolorTlaToolbara => c_KolorTlaToolbara ?? (c_KolorTlaToolbara = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorTlaToolbara))));
        public static ColorStateList KolorIkonekMenuDolnego => c_KolorIkonekMenuDolnego ?? (c_KolorIkonekMenuDolnego = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorIkonekMenuDolnego))));

        /// <summary>
        /// These two are the only caches PrzypiszNoweKolory clears rather than fills, so their
        /// first read after each refresh does the parsing.
        /// </summary>
        public static ColorStateList KolorHKCzerwony => c_KolorHKCzerwony ?? (c_KolorHKCzerwony = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorHKCzerwony))));
        public static ColorStateList KolorHKNiebieski => c_KolorHKNiebieski ?? (c_KolorHKNiebieski = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorHKNiebieski))));


        /// <summary>
        /// Tint-list forms of colours that also have plain Color getters below. Each pair reads one
        /// theme entry into two independent caches.
        /// </summary>
        public static ColorStateList KolorNapisuHoveruCST => c_KolorNapisuHoveruCST ?? (c_KolorNapisuHoveruCST = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorNapisuHoveru))));
        public static ColorStateList KolorTlaListyPrzeplatanejCST => c_KolorTlaListyPrzeplatanejCST ?? (c_KolorTlaListyPrzeplatanejCST = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorTlaListyPrzeplatanej))));
        public static ColorStateList PierwszyKolorItemuListyPrzeplatanejCST => c_PierwszyKolorItemuListyPrzeplatanejCST ?? (c_PierwszyKolorItemuListyPrzeplatanejCST = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.PierwszyKolorItemuListyPrzeplatanej))));
        public static ColorStateList DrugiKolorItemuListyPrzeplatanejCST => c_DrugiKolorItemuListyPrzeplatanejCST ?? (c_DrugiKolorItemuListyPrzeplatanejCST = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.DrugiKolorItemuListyPrzeplatanej))));



        /// <summary>
        /// Resolved and cached the same way as the other tint-list getters, from their own theme
        /// entries.
        /// </summary>
        public static ColorStateList KolorTlaCalosciGarmazerkaCST => c_KolorTlaCalosciGarmazerkaCST ?? (c_KolorTlaCalosciGarmazerkaCST = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorTlaCalosciGarmazerka))));
        public static ColorStateList KolorTlaIkonGarmazerkaCST => c_KolorTlaIkonGarmazerkaCST ?? (c_KolorTlaIkonGarmazerkaCST = ColorStateList.ValueOf(Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorTlaIkonGarmazerka))));


        /// <summary>
        /// Worked case: on first read c_KolorFontuMenuDolnego is Color.Transparent, so the theme
        /// string is parsed, stored and returned as the value of the assignment. On the next read,
        /// the stored non-transparent value is returned directly. The comparison uses the whole
        /// ARGB value, so only an exact match with Color.Transparent counts as unresolved.
        /// </summary>
        public static Android.Graphics.Color KolorFontuMenuDolnego => c_KolorFontuMenuDolnego ==
            Android.Graphics.Color.Transparent ?
            c_KolorFontuMenuDolnego = Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorFontuMenuDolnego))
            :
            c_KolorFontuMenuDolnego;

        /// <summary>
        /// DisplayToast reads this for its text colour, so the first toast shown can be what
        /// triggers its parsing.
        /// </summary>
        public static Android.Graphics.Color KolorNapisuHoveru => c_KolorNapisuHoveru ==
            Android.Graphics.Color.Transparent ?
            c_KolorNapisuHoveru = Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorNapisuHoveru))
            :
            c_KolorNapisuHoveru;
        public static Android.Graphics.Color KolorTlaRachunku => c_KolorTlaRachunku ==
            Android.Graphics.Color.Transparent ?
            c_KolorTlaRachunku = Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorTlaRachunku))
            :
            c_KolorTlaRachunku;
        public static Android.Graphics.Color KolorTlaCalosci => c_KolorTlaCalosci ==
            Android.Graphics.Color.Transparent ?
            c_KolorTlaCalosci = Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorTlaCalosci))
            :
            c_KolorTlaCalosci;
        public static Android.Graphics.Color KolorFontuRachunku => c_KolorFontuRachunku ==
            Android.Graphics.Color.Transparent ?
            c_KolorFontuRachunku = Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorFontuRachunku))
            :
            c_KolorFontuRachunku;
        public static Android.Graphics.Color KolorFontuListyRachunku => c_KolorFontuListyRachunku ==
            Android.Graphics.Color.Transparent ?
            c_KolorFontuListyRachunku = Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorFontuListyRachunku))
            :
            c_KolorFontuListyRachunku;
        public static Android.Graphics.Color KolorTlaIkonekC => c_KolorTlaIkonekC ==
            Android.Graphics.Color.Transparent ?
            c_KolorTlaIkonekC = Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorTlaIkonek))
            :
            c_KolorTlaIkonekC;
        public static Android.Graphics.Color KolorIkonySpinneraHoverC => c_KolorIkonySpinneraHoverC ==
            Android.Graphics.Color.Transparent ?
            c_KolorIkonySpinneraHoverC = Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorIkonySpinneraHover))
            :
            c_KolorIkonySpinneraHoverC;
        public static Android.Graphics.Color KolorNapisuTylkoDolnychButtonow => c_KolorNapisuTylkoDolnychButtonow ==
            Android.Graphics.Color.Transparent ?
            c_KolorNapisuTylkoDolnychButtonow = Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorNapisuTylkoDolnychButtonow))
            :
            c_KolorNapisuTylkoDolnychButtonow;

        /// <summary>
        /// Plain form of the list background. KolorTlaListyRachunku above holds the tint-list form
        /// of the same entry in a separate cache.
        /// </summary>
        public static Android.Graphics.Color KolorTlaListyRachunkuC => c_KolorTlaListyRachunkuC ==
            Android.Graphics.Color.Transparent ?
            c_KolorTlaListyRachunkuC = Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorTlaListyRachunku))
            :
            c_KolorTlaListyRachunkuC;

        /// <summary>
        /// Where a CST tint list exists for the same entry, the two forms can differ if one was
        /// resolved lazily before a theme change and the other after it, without PrzypiszNoweKolory
        /// in between.
        /// </summary>
        public static Android.Graphics.Color KolorTlaListyPrzeplatanej => c_KolorTlaListyPrzeplatanej ==
            Android.Graphics.Color.Transparent ?
            c_KolorTlaListyPrzeplatanej = Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorTlaListyPrzeplatanej))
            :
            c_KolorTlaListyPrzeplatanej;
        public static Android.Graphics.Color PierwszyKolorItemuListyPrzeplatanej => c_PierwszyKolorItemuListyPrzeplatanej ==
            Android.Graphics.Color.Transparent ?
            c_PierwszyKolorItemuListyPrzeplatanej = Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.PierwszyKolorItemuListyPrzeplatanej))
            :
            c_PierwszyKolorItemuListyPrzeplatanej;
        public static Android.Graphics.Color DrugiKolorItemuListyPrzeplatanej => c_DrugiKolorItemuListyPrzeplatanej ==
            Android.Graphics.Color.Transparent ?
            c_DrugiKolorItemuListyPrzeplatanej = Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.DrugiKolorItemuListyPrzeplatanej))
            :
            c_DrugiKolorItemuListyPrzeplatanej;
        public static Android.Graphics.Color KolorTekstuNaglowkaListyPrzeplatanej => c_KolorTekstuNaglowkaListyPrzeplatanej ==
            Android.Graphics.Color.Transparent ?
            c_KolorTekstuNaglowkaListyPrzeplatanej = Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorTekstuNaglowkaListyPrzeplatanej))
            :
            c_KolorTekstuNaglowkaListyPrzeplatanej;
        public static Android.Graphics.Color KolorTekstuListyPrzeplatanej => c_KolorTekstuListyPrzeplatanej ==
            Android.Graphics.Color.Transparent ?
            c_KolorTekstuListyPrzeplatanej = Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorTekstuListyPrzeplatanej))
            :
            c_KolorTekstuListyPrzeplatanej;
        /// <summary>
        /// Like every plain getter here, it reparses only while its cache equals Color.Transparent.
        /// Otherwise it returns the stored value unchanged.
        /// </summary>
        public static Android.Graphics.Color KolorTlaNaglowkaListyPrzeplatanej => c_KolorTlaNaglowkaListyPrzeplatanej ==
            Android.Graphics.Color.Transparent ?
            c_KolorTlaNaglowkaListyPrzeplatanej = Color.ParseColor(KoloryAplikacji.DajKolor(Biezace.AktualnyMotyw, EnumKoloryAplikacji.KolorTlaNaglowkaListyPrzeplatanej))
            :
            c_KolorTlaNaglowkaListyPrzeplatanej;
    }
}
