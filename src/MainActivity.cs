/*
 * Serves as the launcher screen of a landscape kitchen display app. It hosts the main fragment
 * under a bottom bar of eight buttons and routes each press, by the button's Tag, to order
 * actions: undo, recipe view, reading a scale, confirming or changing line status, switching
 * between pending and done orders, and entering configuration. OnCreate must run its steps in
 * order: local database, static references in Pomocnicza and Biezace, layout lookup, tags,
 * colours, the worker thread, the main fragment and USB permissions. Much state is shared through
 * the static Biezace, Pomocnicza and Watek.Singleton objects. Weight and PIN dialogs report back
 * through the listener interfaces this activity implements.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Threading;
using Android.Content.Res;
using Firebase.Crashlytics;
using KDS_Android.Fragmenty;
using KDS_Android.Pomocnicze;
using Plugin.Connectivity;
using AndroidX.Fragment.App;
using Android.Hardware.Usb;
using Hoho.Android.UsbSerial.Driver;
using KDS_Android.Waga;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;

namespace KDS_Android
{
    [Activity(Label = "@string/app_name", Theme = "@style/AppTheme", MainLauncher = true, ScreenOrientation = ScreenOrientation.SensorLandscape)]
    public class MainActivity : AppCompatActivity, KDS_Android.Fragmenty.WeightFragment.IWeightDialogListener, KDS_Android.Fragmenty.PinEntryFragment.IPinEntryListener
    {
        private bool CzyPodlaczylemZdarzenia = false;
        private ConstraintLayout ConstraintDolneMenu;

        /// <summary>
        /// All eight bottom buttons, filled by ZnajdzObiekty in a fixed order. The bulk styling and
        /// show/hide loops walk this list.
        /// </summary>
        public List<AppCompatButton> ListaButtonow = new List<AppCompatButton>();
        private AppCompatButton Button_Menu;
        private AppCompatButton Button_Prawo;
        private AppCompatButton Button_CofnijOperacje;
        private AppCompatButton Button_PokazRecepture;
        private AppCompatButton Button_OdczytajWage;
        private AppCompatButton Button_Zatwierdz;
        private AppCompatButton Button_PrzelaczNaZamowieniaWykonane;
        private AppCompatButton Button_Lewo;

        /// <summary>
        /// Frames for the bottom buttons, added in the same order as ListaButtonow. Each frame gets
        /// the same Tag as its button in WpiszNazwy.
        /// </summary>
        public List<FrameLayout> ListaFramow = new List<FrameLayout>();
        private FrameLayout Button_MenuFrame;
        private FrameLayout Button_PrawoFrame;
        private FrameLayout Button_CofnijOperacjeFrame;
        private FrameLayout Button_PokazReceptureFrame;
        private FrameLayout Button_OdczytajWageFrame;
        private FrameLayout Button_ZatwierdzFrame;
        private FrameLayout Button_PrzelaczNaZamowieniaWykonaneFrame;
        private FrameLayout Button_LewoFrame;

        /// <summary>
        /// When set, this button is compared by Tag on the next press and has its opacity restored
        /// if a different button is pressed.
        /// </summary>
        public AppCompatButton ZaznaczonyPrzycisk;
        /// <summary>
        /// Raised after the pending/done toggle, once Biezace.CzyWykonane already holds the new
        /// value. Both arrow events are raised with a null sender.
        /// </summary>
        public event EventHandler ZmienNaWykonane;
        public event EventHandler KliknietoButtonPrawo;
        public event EventHandler KliknietoButtonLewo;
        private AlertDialog DialogMenu;
        /// <summary>
        /// Last scale reading; the WAGA branch resets it to an empty result before each read.
        /// </summary>
        private DataFromScaleStruct Wynik;
        private AlertDialog DialogWaga;
        private AppCompatEditText Wiadomosc;
        private AlertDialog Dialog;

        /// <summary>
        /// Requests a refresh of the order list by resetting the worker's semaphore. The undo
        /// thread and the recipe branch call it after they change shared state.
        /// </summary>
        public void ZaktualizujListeRachunkow()
        {
            Watek.Singleton.ResetSemafora();
        }

        /// <summary>
        /// Compares the installed version code, as a string, with what the local database holds. On
        /// a new version it sends logs by mail and ignores the output text. Any failure is written
        /// to the local log instead of being thrown.
        /// </summary>
        public void SprawdzWersje()
        {
            try
            {
                string p_WersjaApp = this.PackageManager.GetPackageInfo(this.PackageName, 0).VersionCode.ToString();
                if (ObslugaLiteDB.Singleton.CzyNowaWersja(p_WersjaApp))
                {
                    string p_wynik = string.Empty;
                    OperacjeKDS.WyslijLogiMailem(p_WersjaApp, out p_wynik);
                }
            }
            catch (Exception e)
            {
                ObslugaLiteDB.Singleton.Zapisz_LOG(new LOG() { Kontent = e.Message }, null, "MainActivity.SprawdzWersje()");
            }
        }

        /// <summary>
        /// Reads the platform's Settings.Secure ANDROID_ID value; OnCreate stores it in
        /// Biezace.IDUrzadzenia.
        /// </summary>
        public string GetAndroidId()
        {
            return Android.Provider.Settings.Secure.GetString(ContentResolver, Android.Provider.Settings.Secure.AndroidId);
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Asks for the Bluetooth connect permission (request code 1) only when it is not yet
            // granted. Any exception here is swallowed so startup continues.
            base.OnCreate(savedInstanceState);
           

            try
            {
                if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.BluetoothConnect) != Android.Content.PM.Permission.Granted)
                {
                    ActivityCompat.RequestPermissions(this, new string[] { Android.Manifest.Permission.BluetoothConnect }, 1);
                }
            }
            catch (Exception e)
            { }

            // The database must start before KonfiguracjaNaStart reads configuration.
            // Pomocnicza.MainActivity is set before the USB block below, which reads it.
            ObslugaLiteDB.Singleton.StartLiteDB();

            Pomocnicza.MainActivity = this;

            ObslugaLiteDB.Singleton.KonfiguracjaNaStart();

            Pomocnicza.bluetoothPrinter = new Printer.BluetoothPrinter();

            // SetContentView must come before ZnajdzObiekty, since FindViewById returns views only
            // from the inflated layout.
            SetContentView(Resource.Layout.activity_main);

            ZnajdzObiekty();

            // Height is in pixels: 25 per unit of the configured menu size, so a value of 4 gives
            // a 100 px bar. ConstraintDolneMenu is only assigned in ZnajdzObiekty, hence the
            // order.
            ConstraintDolneMenu.LayoutParameters.Height = 25 * Biezace.WielkoscMenuDolnego;

            // Tags are assigned here. Pokoloruj and PodepnijZdarzeniaNaWyjscieZMenu call
            // Tag.ToString(), so both must run after this.
            WpiszNazwy();

            UstawCzcionke();

            Pokoloruj();

            Biezace.IDUrzadzenia = GetAndroidId();

            PodepnijZdarzeniaNaWyjscieZMenu();

            // The main fragment is added under tag "MAIN" into the navigation container once the
            // worker thread has started.
            Watek.Singleton.Start();

            Biezace.EkranGlowny = new FragmentEkranGlowny();
            SupportFragmentManager.BeginTransaction().Add(Resource.Id.cos_main_navigation, Biezace.EkranGlowny, "MAIN").Commit();

            // These subscriptions are removed in OnDestroy, so a recreated activity does not leave
            // handlers on the singleton.
            Watek.Singleton.NazwiazanoPolaczenieZBaza += Watek_NazwiazanoPolaczenieZBaza;
            Watek.Singleton.BrakWolnejSesji += Watek_BrakWolnejSesji;

            Biezace.GlownaAktywnosc = this;

            // Only the four serial scale types need USB access. For each attached device without
            // permission, a request is made whose answer is broadcast with the action
            // "<package>.USB_PERMISSION" through an immutable PendingIntent. Manual entry and
            // other types skip this.
            switch (Biezace.RodzajWagi)
            {
                case EnumRodzajWagi.CAS:
                case EnumRodzajWagi.DIGI:
                case EnumRodzajWagi.RADWAG:
                case EnumRodzajWagi.FAWAGWS1:
                    UsbManager usbManager = Pomocnicza.MainActivity.GetSystemService(Context.UsbService) as UsbManager;
                    WagaSerialProber prober = new WagaSerialProber(UsbSerialProber.DefaultProbeTable);

                    var ACTION_USB_PERMISSION = $"{Pomocnicza.MainActivity.ApplicationInfo.PackageName}.USB_PERMISSION";
                    var permissionIntent = PendingIntent.GetBroadcast(Pomocnicza.MainActivity, 0, new Intent(ACTION_USB_PERMISSION), PendingIntentFlags.Immutable);
                    foreach (var usbDevice in usbManager.DeviceList)
                    {
                        if (!usbManager.HasPermission(usbDevice.Value))
                            usbManager.RequestPermission(usbDevice.Value, permissionIntent);
                    }

                    break;
            }

            try
            {
                // Crashlytics collection is enabled only when Firebase initialisation returns an
                // app object; failures are ignored so startup goes on.
                Biezace.ObiektFirebase = Firebase.FirebaseApp.InitializeApp(this);
                if (Biezace.ObiektFirebase != null)
                {
                    FirebaseCrashlytics.Instance.SetCrashlyticsCollectionEnabled(true);
                }
            }
            catch (Exception e)
            {
            }
            ObslugaLiteDB.Singleton.Zapisz_LOG(new LOG() { Kontent = "Start aplikacji" }, null, "configActivity.OnyesClick()");
        }

        protected override void OnDestroy()
        {
            // Detaches from the worker's events and releases the Bluetooth printer's wake lock, if
            // the printer or lock exists, before the base teardown.
            Watek.Singleton.NazwiazanoPolaczenieZBaza -= Watek_NazwiazanoPolaczenieZBaza;
            Watek.Singleton.BrakWolnejSesji -= Watek_BrakWolnejSesji;
            Pomocnicza.bluetoothPrinter?._wakeLock?.Release();

            base.OnDestroy();
        }

        public void UstawCzcionke()
        {
            // Loads one typeface from the app assets and applies it with the normal style to every
            // bottom button.
            Typeface p_Typeface = Pomocnicza.ZwrocTypeface(Assets);

            ListaButtonow.ForEach(X => { X.SetTypeface(p_Typeface, TypefaceStyle.Normal); });
        }

        public void PodepnijZdarzeniaNaWyjscieZMenu()
        {

            // Enables and shows every button and frame except those tagged MENU, whose state is
            // left unchanged. Any element without a Tag would throw here, so WpiszNazwy must run
            // first.
            ListaButtonow.ForEach(X =>
            {
                if (X.Tag.ToString() != "MENU")
                {
                    X.Enabled = true;
                    X.Visibility = ViewStates.Visible;
                }
            });

            ListaFramow.ForEach(X =>
            {
                if (X.Tag.ToString() != "MENU")
                {
                    X.Visibility = ViewStates.Visible;
                }
            });

        }

        public void Wydrukuj()
        {
            // The whole body runs on the UI thread. It returns early when printing is off or the
            // printout text is empty.
            RunOnUiThread(() =>
            {
                if (!Biezace.CzyDrukowac)
                {
                    return;
                }

                string p_Dodruku = OperacjeKDS.StworzInfoDlaDrukarki();

                if (string.IsNullOrEmpty(p_Dodruku))
                {
                    return;
                }

                string p_WynikDruku = string.Empty;

                // With Wi-Fi printing on, an empty result means success and shows the translated
                // "WYKONANE" toast. Any other text, including an exception message, is shown as
                // is. It then returns, so Bluetooth is never tried as well.
                if (Biezace.CzyDrukowacWifi)
                {
                    try
                    {
                        p_WynikDruku = Printer.WifiPrinter.Print(p_Dodruku);
                    }
                    catch (Exception E)
                    {
                        p_WynikDruku = E.Message;
                    }

                    if (string.IsNullOrEmpty(p_WynikDruku))
                    {
                        Pomocnicza.DisplayToast(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("WYKONANE"), null);
                    }
                    else
                    {
                        Pomocnicza.DisplayToast(p_WynikDruku, null);
                    }

                    return;
                }

                try
                {
                    // Any exception from the Bluetooth printer is reported as the not-paired
                    // message, whatever its real cause.
                    Pomocnicza.bluetoothPrinter.PrintOnBluetoothPrinter(p_Dodruku);
                }
                catch (Exception e)
                {
                    Pomocnicza.DisplayToast(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Nie jesteś sparowany z drukarka o takiej nazwie"), null);
                }
            });
        }


        private void Watek_NazwiazanoPolaczenieZBaza(object sender, EventArgs e)
        {
            RunOnUiThread(() =>
            {
                // A string sender is shown as the toast text; any other sender falls back to the
                // translated default message.
                string p_DaneWysylane = (sender as string);

                if (p_DaneWysylane == null)
                {
                    p_DaneWysylane = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Nawiązano połączenie z bazą");
                }

                Pomocnicza.DisplayToast(p_DaneWysylane, null);
            });

        }

        private void Watek_BrakWolnejSesji(object sender, EventArgs e)
        {
            RunOnUiThread(() =>
            {
                Pomocnicza.DisplayToast(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Przekroczono ilość dostępnych KDS w licencji"), null);
            });
        }

        /// <summary>
        /// Pobranie referencji do obiektów z layoutu i dodanie do list potrzebnych do sterowania ich wyglądem
        /// </summary>
        private void ZnajdzObiekty()
        {
            ConstraintDolneMenu = FindViewById<ConstraintLayout>(Resource.Id.constraintLayoutDolneMenu);

            Button_Menu = FindViewById<AppCompatButton>(Resource.Id.constraint_btn_menu);
            Button_Prawo = FindViewById<AppCompatButton>(Resource.Id.constraint_btn_prawo);
            Button_CofnijOperacje = FindViewById<AppCompatButton>(Resource.Id.constraint_btn_cofnij);
            Button_PokazRecepture = FindViewById<AppCompatButton>(Resource.Id.constraint_btn_receptura);
            Button_OdczytajWage = FindViewById<AppCompatButton>(Resource.Id.constraint_btn_waga);
            Button_Zatwierdz = FindViewById<AppCompatButton>(Resource.Id.constraint_btn_zatwierdz);
            Button_PrzelaczNaZamowieniaWykonane = FindViewById<AppCompatButton>(Resource.Id.constraint_btn_gotowe);
            Button_Lewo = FindViewById<AppCompatButton>(Resource.Id.constraint_btn_lewo);

            // Stores the menu button's paint flags in Pomocnicza so other code can restore the
            // default text paint.
            Pomocnicza.PaintFlagsToChangingText = Button_Menu.PaintFlags;

            ListaButtonow.Add(Button_Menu);
            ListaButtonow.Add(Button_Prawo);
            ListaButtonow.Add(Button_CofnijOperacje);
            ListaButtonow.Add(Button_PokazRecepture);
            ListaButtonow.Add(Button_OdczytajWage);
            ListaButtonow.Add(Button_Zatwierdz);
            ListaButtonow.Add(Button_PrzelaczNaZamowieniaWykonane);
            ListaButtonow.Add(Button_Lewo);

            Button_MenuFrame = FindViewById<FrameLayout>(Resource.Id.frameLayoutMenu);
            Button_PrawoFrame = FindViewById<FrameLayout>(Resource.Id.frameLayoutPrawo);
            Button_CofnijOperacjeFrame = FindViewById<FrameLayout>(Resource.Id.frameLayoutCofnijOperacje);
            Button_PokazReceptureFrame = FindViewById<FrameLayout>(Resource.Id.frameLayoutPokazRecepture);
            Button_OdczytajWageFrame = FindViewById<FrameLayout>(Resource.Id.frameLayoutOdczytajWage);
            Button_ZatwierdzFrame = FindViewById<FrameLayout>(Resource.Id.frameLayoutZatwierdz);
            Button_PrzelaczNaZamowieniaWykonaneFrame = FindViewById<FrameLayout>(Resource.Id.frameLayoutPrzelaczNaZamowieniaWykonane);
            Button_LewoFrame = FindViewById<FrameLayout>(Resource.Id.frameLayoutLewo);

            ListaFramow.Add(Button_MenuFrame);
            ListaFramow.Add(Button_PrawoFrame);
            ListaFramow.Add(Button_CofnijOperacjeFrame);
            ListaFramow.Add(Button_PokazReceptureFrame);
            ListaFramow.Add(Button_OdczytajWageFrame);
            ListaFramow.Add(Button_ZatwierdzFrame);
            ListaFramow.Add(Button_PrzelaczNaZamowieniaWykonaneFrame);
            ListaFramow.Add(Button_LewoFrame);


            // Called once from OnCreate, so each button gets exactly one Click handler. All of
            // them go to Button_Click and are told apart by Tag.
            foreach (AppCompatButton button in ListaButtonow)
            {
                button.Click += Button_Click;
            }
        }

        /// <summary>
        /// Each Tag is the untranslated key, while Text is the translated one. Pokliknieciu
        /// switches on these exact Tag strings, so changing one here breaks its branch.
        /// </summary>
        public void WpiszNazwy()
        {
            Button_Menu.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("MENU");
            Button_Menu.Tag = "MENU";
            Button_MenuFrame.Tag = "MENU";
            Button_Prawo.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("PRAWO");
            Button_Prawo.Tag = "PRAWO";
            Button_PrawoFrame.Tag = "PRAWO";
            Button_CofnijOperacje.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("COFNIJ");
            Button_CofnijOperacje.Tag = "COFNIJ";
            Button_CofnijOperacjeFrame.Tag = "COFNIJ";
            Button_PokazRecepture.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("RECEPTURA");
            Button_PokazRecepture.Tag = "RECEPTURA";
            Button_PokazReceptureFrame.Tag = "RECEPTURA";
            Button_OdczytajWage.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("WAGA");
            Button_OdczytajWage.Tag = "WAGA";
            Button_OdczytajWageFrame.Tag = "WAGA";
            Button_Zatwierdz.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("ZATWIERDŹ");
            Button_Zatwierdz.Tag = "ZATWIERDŹ";
            Button_ZatwierdzFrame.Tag = "ZATWIERDŹ";
            Button_PrzelaczNaZamowieniaWykonane.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("WYKONANE");
            Button_PrzelaczNaZamowieniaWykonane.Tag = "WYKONANE";
            Button_PrzelaczNaZamowieniaWykonaneFrame.Tag = "WYKONANE";
            Button_Lewo.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("LEWO");
            Button_Lewo.Tag = "LEWO";
            Button_LewoFrame.Tag = "LEWO";
        }

        public void Pokoloruj()
        {
            Button_Menu.BackgroundTintList = Pomocnicza.KolorMenu;
            Button_Prawo.BackgroundTintList = Pomocnicza.KolorPrawo;
            Button_CofnijOperacje.BackgroundTintList = Pomocnicza.KolorCofnijOperacje;
            Button_PokazRecepture.BackgroundTintList = Pomocnicza.KolorPokazRecepture;
            Button_OdczytajWage.BackgroundTintList = Pomocnicza.KolorOdczytajWage;
            Button_Zatwierdz.BackgroundTintList = Pomocnicza.KolorZatwierdz;

            // The done-orders button gets a fixed red tint only while its Tag reads "RESETUJ
            // USTAWIENIA"; otherwise it uses the configured colour.
            if (Button_PrzelaczNaZamowieniaWykonane.Tag.ToString() == "RESETUJ USTAWIENIA")
            {
                Button_PrzelaczNaZamowieniaWykonane.BackgroundTintList = Android.Content.Res.ColorStateList.ValueOf(Color.ParseColor("#c80404"));
            }
            else
            {
                Button_PrzelaczNaZamowieniaWykonane.BackgroundTintList = Pomocnicza.KolorPrzelaczNaZamowieniaWykonane;
            }

            Button_Lewo.BackgroundTintList = Pomocnicza.KolorLewo;

            // Frames are tinted only in the high-contrast theme; other themes make them
            // transparent so just the button tint shows.
            if (Biezace.AktualnyMotyw == EnumMotywyAplikacji.HighContrast)
            {
                ListaFramow.ForEach(X => { X.BackgroundTintList = Pomocnicza.KolorIkonekMenuDolnego; });
            }
            else
            {
                ListaFramow.ForEach(X => { X.BackgroundTintList = Android.Content.Res.ColorStateList.ValueOf(Color.Transparent); });
            }


            ListaButtonow.ForEach(X => { X.CompoundDrawableTintList = Pomocnicza.KolorIkonekMenuDolnego; });
            ListaButtonow.ForEach(X => { X.SetTextColor(Pomocnicza.KolorNapisuTylkoDolnychButtonow); });

            Window.DecorView.RootView.SetBackgroundColor(Pomocnicza.KolorTlaCalosci);
        }

        /// <summary>
        /// Ignores senders that are not AppCompatButton and passes the button on to Pokliknieciu.
        /// </summary>
        private async void Button_Click(object sender, EventArgs e)
        {
            if (!(sender is AppCompatButton Klikniety))
            {
                return;
            }

            Pokliknieciu(Klikniety);
        }


        private void Pokliknieciu(AppCompatButton Klikniety)
        {
            #region  Jeżeli zmieniam pozycję to odznaczam poprzednio wybrany
            // Pressing the same button again keeps it selected; pressing a different one restores
            // the old one to full opacity and clears the selection.
            if (ZaznaczonyPrzycisk != null)
            {
                if (ZaznaczonyPrzycisk.Tag.ToString() != Klikniety.Tag.ToString())
                {
                    ZaznaczonyPrzycisk.Alpha = Pomocnicza.Nietransparentny;
                    ZaznaczonyPrzycisk = null;
                }
            }
            #endregion

            switch (Klikniety.Tag.ToString())
            {
                case "MENU":
                    // A non-zero station ID requires a PIN first. Any earlier PIN dialog is
                    // removed in the same transaction, so only one is shown. Show commits the
                    // transaction, and the result arrives in OnPinEntered or OnPinCancel. With ID
                    // 0 configuration opens directly.
                    if (Biezace.STA_ID != 0)
                    {
                        var p_Transakcja = SupportFragmentManager.BeginTransaction();

                        var p_PoprzedniDialog = SupportFragmentManager.FindFragmentByTag("pinEntryDialog");
                        if (p_PoprzedniDialog != null)
                        {
                            p_Transakcja.Remove(p_PoprzedniDialog);
                        }
                        p_Transakcja.AddToBackStack(null);

                        new PinEntryFragment().Show(p_Transakcja, "pinEntryDialog");
                        return;
                    }

                    WejdzDoKonfiguracji();
                    return;

                case "PRAWO":
                    {
                        KliknietoButtonPrawo?.Invoke(null, EventArgs.Empty);
                        return;
                    }

                case "COFNIJ":
                    // Undo runs on a new background thread, so the database work stays off the UI
                    // thread. The thread then resets the worker semaphore to refresh the list.
                    if (Biezace.ListaWykonanychOperacji.Count == 0)
                    {
                        Pomocnicza.DisplayToast(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Brak operacji do cofnięcia"), null);
                        return;
                    }

                    Biezace.ResetujCzasOstatnieKlikniecie();
                    new Thread(CofnijOperacjeIZaktualizujListe).Start();
                    return;

                case "RECEPTURA":
                    // With nothing selected it returns at once and keeps the selection. With more
                    // than one selected it only shows a toast, but still falls through to the
                    // clearing and refresh at the end of this case.
                    if (Biezace.CzyListaZaznaczonychDSLJestPusta())
                    {
                        Pomocnicza.DisplayToast(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Żaden element nie jest zaznaczony"), null);
                        return;
                    }
                    else if (Biezace.CzyListaZaznaczonychDSLZawieraWiecejNizJedenElement())
                    {
                        Pomocnicza.DisplayToast(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Tylko jeden obiekt może być zaznaczony"), null);
                    }
                    else
                    {
                        long p_DSLID = 0;
                        // The selection list is shared with other threads, so the first ID is read
                        // under its lock. It stays 0 if the list emptied meanwhile.
                        lock (Biezace.ListaZaznaczonychIDLinijek)
                        {
                            if (Biezace.ListaZaznaczonychIDLinijek.Count > 0)
                            {
                                p_DSLID = Biezace.ListaZaznaczonychIDLinijek.First();
                            }
                        }
                        // Loads the recipe for the line into Biezace.RecepturaLista, which is then
                        // checked under lock and later bound by WyswietlRecepture.
                        SQLObiekty.PobierzRecepture(p_DSLID);

                        bool p_CzyJestReceptura = false;
                        lock (Biezace.RecepturaLista)
                        {
                            p_CzyJestReceptura = Biezace.RecepturaLista.Count() > 0;
                        }

                        if (p_CzyJestReceptura)
                        {
                            WyswietlRecepture(p_DSLID);
                        }
                        else
                        {
                            Pomocnicza.DisplayToast(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Receptura nie istnieje"), null);
                        }
                    }
                    // Runs after both the single- and multi-selection paths: the selection is
                    // cleared and the list refreshed whether or not a recipe was shown.
                    Biezace.WyzerujListeZaznaczonychDSL();
                    ZaktualizujListeRachunkow();


                    return;

                case "WAGA":
                    {
                        // In the done view this button only clears the selection.
                        if (Biezace.CzyWykonane)
                        {
                            Biezace.WyzerujListeZaznaczonychDSL();
                            return;
                        }

                        // Refreshing is blocked while weighing. Every early return below sets the
                        // flag back to false. On success it stays true until OnSaveClicked or
                        // OnCancelClicked clears it.
                        Biezace.CzyBlokadaOdswiezania = true;
                        Wynik = new DataFromScaleStruct(string.Empty, string.Empty, decimal.Zero);

                        if (Biezace.CzyListaZaznaczonychDSLJestPusta())
                        {
                            Pomocnicza.DisplayToast(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Żaden element nie jest zaznaczony"), null);
                            Biezace.CzyBlokadaOdswiezania = false;
                            return;
                        }
                        else if (Biezace.CzyListaZaznaczonychDSLZawieraWiecejNizJedenElement())
                        {
                            Pomocnicza.DisplayToast(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Tylko jeden obiekt może być zaznaczony"), null);
                            Biezace.CzyBlokadaOdswiezania = false;
                            return;
                        }

                        int p_ART_ID = 0;
                        Linijka p_ZaznaczonaLinijka = new Linijka();
                        try
                        {
                            lock (Biezace.ListaZaznaczonychIDLinijek)
                            {
                                // Searches the lines of every bill for the selected ID. If none
                                // matches, the line becomes null and the article ID stays 0. Any
                                // exception is treated as no selection.
                                long? DSLID = Biezace.ListaZaznaczonychIDLinijek.FirstOrDefault();
                                if (DSLID != null)
                                {
                                    p_ZaznaczonaLinijka = Biezace.Rachunki.SelectMany(X => X.Linijki).FirstOrDefault(Y => Y.DSL_ID == DSLID);
                                    if (p_ZaznaczonaLinijka != null)
                                    {
                                        p_ART_ID = p_ZaznaczonaLinijka.DSL_ARTID;
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            Pomocnicza.DisplayToast(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Żaden element nie jest zaznaczony"), null);
                            Biezace.WyzerujListeZaznaczonychDSL();
                            Biezace.CzyBlokadaOdswiezania = false;
                            return;
                        }

                        // Only articles listed in Biezace.ListaARTID_Wazone can be weighed.
                        if (!Biezace.ListaARTID_Wazone.Contains(p_ART_ID))
                        {
                            Pomocnicza.DisplayToast(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Ten artykuł nie jest ważony"), null);
                            Biezace.WyzerujListeZaznaczonychDSL();
                            Biezace.CzyBlokadaOdswiezania = false;
                            return;
                        }


                        Rachunek p_Rachunek = Biezace.Rachunki.FirstOrDefault(X => X.DSR_ID == p_ZaznaczonaLinijka.DSL_DSRID);
                        if (p_Rachunek == null)
                        {
                            Pomocnicza.DisplayToast(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Żaden element nie jest zaznaczony"), null);
                            Biezace.WyzerujListeZaznaczonychDSL();
                            Biezace.CzyBlokadaOdswiezania = false;
                            return;
                        }

                        // A bill whose closing date has a year above the threshold in this
                        // condition counts as closed and cannot be weighed. A default DateTime,
                        // year 1, passes.
                        if (p_Rachunek.DSR_DataZamkniecia.Year > 2023)
                        {
                            Pomocnicza.DisplayToast(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Rachunek zamknięty"), null);
                            Biezace.WyzerujListeZaznaczonychDSL();
                            Biezace.CzyBlokadaOdswiezania = false;
                            return;
                        }

                        // Manual mode opens the dialog with an empty reading, for typing the
                        // weight. CAS and DIGI share one reader. RADWAG and any unconfigured type
                        // end with a toast and release the refresh block.
                        switch (Biezace.RodzajWagi)
                        {
                            case EnumRodzajWagi.Recznie:
                                Wynik = new DataFromScaleStruct(string.Empty, string.Empty, decimal.Zero);
                                break;

                            case EnumRodzajWagi.CAS:
                            case EnumRodzajWagi.DIGI:
                                WagaCOM_CAS p_WagaCAS = new WagaCOM_CAS();
                                Wynik = p_WagaCAS.ReadScale();
                                break;

                            case EnumRodzajWagi.RADWAG:
                                Pomocnicza.DisplayToast(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Niedostępne na ten moment"), null);
                                Biezace.WyzerujListeZaznaczonychDSL();
                                Biezace.CzyBlokadaOdswiezania = false;
                                return;

                            case EnumRodzajWagi.FAWAGWS1:
                                Wynik = new WagaFAWAG_WS1().ReadScale();
                                break;


                            default:
                                Pomocnicza.DisplayToast(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Brak wybranej wagi w konfiguracji"), null);
                                Biezace.WyzerujListeZaznaczonychDSL();
                                Biezace.CzyBlokadaOdswiezania = false;
                                return;
                        }

                        PokazOknoZWynikiemWagi(Wynik);
                        return;
                    }

                case "ZATWIERDŹ":
                    // Nothing selected makes confirmation a silent no-op.
                    if (Biezace.CzyListaZaznaczonychDSLJestPusta())
                    {
                        return;
                    }

                    Biezace.ResetujCzasOstatnieKlikniecie();

                    // In the done view this moves lines back. Each selected line found on screen
                    // has its state changed in SQL, and its bill ID is collected once. A bill left
                    // with no lines is removed from RachunkiWykonane and not recalculated.
                    if (Biezace.CzyWykonane)
                    {
                        byte p_MinimalnyTypLinijki = Biezace.MinimalnyTypLinijki;
                        // The IDs are copied first, so the loop walks a stable snapshot even if
                        // the shared list changes during the SQL calls.
                        List<long> p_ListaZaznaczonychIDLinijek = Biezace.ListaZaznaczonychIDLinijek.Select(X => X).ToList();

                        List<long> p_ListaRachunkowDoSprawdzenia = new List<long>();
                        bool p_CzyTrzebaPrzeliczycRachunek = false;

                        foreach (long ZazID in p_ListaZaznaczonychIDLinijek)
                        {
                            if (Biezace.PodajViewHolderLinijkiRachunku(ZazID, out Linijka LI) != null)
                            {
                                if (!p_ListaRachunkowDoSprawdzenia.Contains(LI.DSL_DSRID))
                                {
                                    p_ListaRachunkowDoSprawdzenia.Add(LI.DSL_DSRID);
                                }

                                // A positive return means at least one row changed. Only then are
                                // the bills written back and the main screen refreshed.
                                if (SQLObiekty.DSL_ZmienStanZamowienia(ZazID, Biezace.STA_ID, Biezace.OPR_ID, p_MinimalnyTypLinijki) > 0)
                                {
                                    p_CzyTrzebaPrzeliczycRachunek = true;

                                    Rachunek r = Biezace.RachunkiWykonane.Where(X => X.DSR_ID == LI.DSL_DSRID).FirstOrDefault();
                                    if (r != null)
                                    {
                                        if (r.Linijki.Count == 0)
                                        {
                                            Biezace.RachunkiWykonane.Remove(r);
                                            p_ListaRachunkowDoSprawdzenia.Remove(LI.DSL_DSRID);
                                        }
                                    }
                                }
                            }
                        }

                        if (p_ListaRachunkowDoSprawdzenia.Count > 0)
                        {
                            foreach (long DSRID in p_ListaRachunkowDoSprawdzenia)
                            {
                                Rachunek p_Rachunek = Biezace.RachunkiWykonane.Where(X => X.DSR_ID == DSRID).FirstOrDefault();
                                if (p_Rachunek != null)
                                {
                                    // The total is recomputed from the remaining lines: quantity
                                    // times gross price. Lines of 2 × 10.00 and 1 × 5.50 give
                                    // 25.50.
                                    p_Rachunek.DSR_KwotaRachunku = p_Rachunek.Linijki.Sum(X => X.DSL_Ilosc * X.DSL_CenaSprzedazyBrutto);
                                }
                            }
                        }

                        if (!p_CzyTrzebaPrzeliczycRachunek)
                        {
                            return;
                        }
                        SQLObiekty.ZaktualizujRachunki(Biezace.Rachunki.Select(X => X).ToList());

                        if (Biezace.EkranGlowny == null)
                        {
                            return;
                        }

                        Biezace.EkranGlowny.ReakcjaNaAktualizacjeDanych(false);
                    }
                    else
                    {
                        // If statuses need not advance one step at a time, the user picks the
                        // target status from a menu. Otherwise the printout is sent first and the
                        // status then moves to the next step.
                        if (!Biezace.CzyZmianaTypowOperacjiPoKolei)
                        {
                            WywolajMenuZycieRachunku();
                            return;
                        }

                        Wydrukuj();
                        OperacjeKDS.WykonajOperacjeNaLinijkach(Enumeratory.EnumOperacjeNaLinijce.ZmienStatus, decimal.Zero);
                    }
                    return;

                case "WYKONANE":
                    // Leaving the done view restores the labels, clears the selection, and makes
                    // the other buttons opaque and enabled again.
                    if (Biezace.CzyWykonane)
                    {
                        Button_PrzelaczNaZamowieniaWykonane.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("WYKONANE");
                        Button_Zatwierdz.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("ZATWIERDŹ");
                        Biezace.WyzerujListeZaznaczonychDSL();

                        Button_Menu.Alpha = Pomocnicza.Nietransparentny;
                        Button_CofnijOperacje.Alpha = Pomocnicza.Nietransparentny;
                        Button_PokazRecepture.Alpha = Pomocnicza.Nietransparentny;
                        Button_OdczytajWage.Alpha = Pomocnicza.Nietransparentny;
                        Button_Zatwierdz.Alpha = Pomocnicza.Nietransparentny;

                        Button_Menu.Enabled = true;
                        Button_CofnijOperacje.Enabled = true;
                        Button_PokazRecepture.Enabled = true;
                        Button_OdczytajWage.Enabled = true;
                        Button_Zatwierdz.Enabled = true;
                    }
                    else
                    {
                        // Entering the done view relabels the toggle and confirm buttons and
                        // disables menu, undo and recipe. The scale button stays enabled but is
                        // dimmed like the disabled ones, and confirm stays fully opaque.
                        Button_PrzelaczNaZamowieniaWykonane.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("DO WYKONANIA");
                        Button_Zatwierdz.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("ODWOŁAJ ZATW.");
                        Button_Menu.Enabled = false;
                        Button_CofnijOperacje.Enabled = false;
                        Button_PokazRecepture.Enabled = false;
                        Button_OdczytajWage.Enabled = true;
                        Button_Zatwierdz.Enabled = true;


                        int p_STA_ID = 0;
                        // Loads done bills and their lines for the current PSZ name, with a
                        // station ID of 0.
                        SQLObiekty.PobierzRachunkiWykonane(Biezace.NazwaPSZ, p_STA_ID);
                        SQLObiekty.PobierzLinijkiRachunkowWykonane(Biezace.NazwaPSZ, p_STA_ID);






                        Button_Menu.Alpha = Pomocnicza.Transparentny;
                        Button_CofnijOperacje.Alpha = Pomocnicza.Transparentny;
                        Button_PokazRecepture.Alpha = Pomocnicza.Transparentny;
                        Button_OdczytajWage.Alpha = Pomocnicza.Transparentny;
                        Button_Zatwierdz.Alpha = Pomocnicza.Nietransparentny;
                    }

                    // The flag flips only after the UI is updated, and the event is raised after
                    // that, so listeners read the new mode.
                    Biezace.CzyWykonane = !Biezace.CzyWykonane;
                    ZmienNaWykonane?.Invoke(null, EventArgs.Empty);
                    return;

                case "LEWO":
                    KliknietoButtonLewo?.Invoke(null, EventArgs.Empty);
                    return;
            }
        }

        /// <summary>
        /// Called by the weight dialog with the entered or read weight. If writing it fails, a
        /// toast is posted to the UI thread. The refresh block and the selection are cleared either
        /// way.
        /// </summary>
        public void OnSaveClicked(Decimal weight)
        {
            if (!OperacjeKDS.WykonajOperacjeNaLinijkach(Enumeratory.EnumOperacjeNaLinijce.WpiszWage, weight))
            {
                string ToastText = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Nie można zapisać wagi. Upewnij się, czy rachunek nie jest już zamknięty");
                RunOnUiThread(() => { Pomocnicza.DisplayToast(ToastText, null); });
            }
            Biezace.CzyBlokadaOdswiezania = false;
            Biezace.WyzerujListeZaznaczonychDSL();
        }

        /// <summary>
        /// Cancelling the weight dialog undoes what the WAGA branch set: it releases the refresh
        /// block and clears the selection.
        /// </summary>
        public void OnCancelClicked()
        {
            Biezace.CzyBlokadaOdswiezania = false;
            Biezace.WyzerujListeZaznaczonychDSL();
        }

        private async void PokazOknoZWynikiemWagi(DataFromScaleStruct Wynik)
        {
            // Any earlier weight dialog is removed in the same transaction, so only one is shown.
            // The new dialog starts from the scale's Result value, which is empty in manual mode.
            var transaction = SupportFragmentManager.BeginTransaction();

            var f = SupportFragmentManager.FindFragmentByTag("weightDialog");
            if (f != null)
            {
                transaction.Remove(f);
            }
            transaction.AddToBackStack(null);

            var dialog = WeightFragment.NewInstance(Wynik.Result);

            RunOnUiThread(() => { dialog.Show(transaction, "weightDialog"); });
        }

        private async void WejdzDoKonfiguracji()
        {
            // The static references are cleared before this activity finishes, so code that reads
            // them finds null rather than a finishing activity.
            Pomocnicza.MainActivity = null;
            Biezace.EkranGlowny = null;
            var intent = new Intent(this, typeof(ConfigAcivity));
            StartActivity(intent);
            Finish();
        }

        /// <summary>
        /// Builds a dialog of status choices from the layout's six text views. Its Dialog field is
        /// shared with WyswietlRecepture.
        /// </summary>
        public void WywolajMenuZycieRachunku()
        {
            AlertDialog.Builder dialogBuilder = new AlertDialog.Builder(this);
            View view = LayoutInflater.From(this).Inflate(Resource.Layout.Dialog_MenuZycieRachunku, null);

            LinearLayoutCompat LayoutTlo = view.FindViewById<LinearLayoutCompat>(Resource.Id.MenuZycieRachunku_LayoutTlo);


            AppCompatTextView AKWydanie = view.FindViewById<AppCompatTextView>(Resource.Id.MenuZycieRachunku_AKWydanie);
            AppCompatTextView AKZatwierdzone = view.FindViewById<AppCompatTextView>(Resource.Id.MenuZycieRachunku_AKZatwierdzone);
            AppCompatTextView AKDoOdbioru = view.FindViewById<AppCompatTextView>(Resource.Id.MenuZycieRachunku_AKDoOdbioru);
            AppCompatTextView AKWyprodukowane = view.FindViewById<AppCompatTextView>(Resource.Id.MenuZycieRachunku_AKWyprodukowane);
            AppCompatTextView AKWProdukcji = view.FindViewById<AppCompatTextView>(Resource.Id.MenuZycieRachunku_AKWProdukcji);
            AppCompatTextView AKWydruk = view.FindViewById<AppCompatTextView>(Resource.Id.MenuZycieRachunku_AKWydruk);


            List<AppCompatTextView> ListaPrzyciskow = new List<AppCompatTextView>();
            ListaPrzyciskow.Add(AKWydruk);
            ListaPrzyciskow.Add(AKWProdukcji);
            ListaPrzyciskow.Add(AKWyprodukowane);
            ListaPrzyciskow.Add(AKDoOdbioru);
            ListaPrzyciskow.Add(AKZatwierdzone);
            ListaPrzyciskow.Add(AKWydanie);

            LayoutTlo.BackgroundTintList = Pomocnicza.KolorTlaCalosciCST;

            // Offers every possible line type except the current minimal one, plus the deleted
            // status if deletion is allowed. If reading the statuses throws, the error is logged
            // and the list may be partial or empty.
            List<byte> ListaDanych = new List<byte>();
            try
            {
                Biezace.MozliweTypyLinijek().ToList().ForEach(X =>
                {
                    if (X != Biezace.MinimalnyTypLinijki)
                    {
                        ListaDanych.Add(X);
                    }
                });

                if (Biezace.CzyMozeUsuwac)
                {
                    ListaDanych.Add((byte)EnumTypOperacji.Usuniety);
                }

            }
            catch (Exception e)
            {
                ObslugaLiteDB.Singleton.Zapisz_LOG(new LOG("Błąd odczytu statusów linijek", DateTime.Now, EnumTypLog.Exception), e);
            }

            // The i-th status goes to the i-th text view in ListaPrzyciskow order: colour, status
            // code in Tag, visible, click handler. Views past the status count keep their layout
            // state.
            for (byte i = 0; i < ListaDanych.Count; i++)
            {
                ListaPrzyciskow.ElementAt(i).BackgroundTintList = Pomocnicza.KolorMenu;
                ListaPrzyciskow.ElementAt(i).SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
                ListaPrzyciskow.ElementAt(i).Tag = ListaDanych.ElementAt(i).ToString();
                ListaPrzyciskow.ElementAt(i).Visibility = ViewStates.Visible;
                ListaPrzyciskow.ElementAt(i).Click += FragmentKonfiguracjaSystemuMEnuZycieRachunku_Click;
            }


            // Labels visible views by the status code in their Tag. A code not listed here leaves
            // the layout text.
            ListaPrzyciskow.Where(X => X.Visibility == ViewStates.Visible).ToList().ForEach(Y =>
            {
                switch (Y.Tag.ToString())
                {

                    case "4":
                        Y.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Wydruk");
                        break;

                    case "5":
                        Y.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("W produkcji");
                        break;

                    case "6":
                        Y.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Wyprodukowane");
                        break;

                    case "7":
                        Y.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Do odbioru");
                        break;

                    case "8":
                        Y.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Zatwierdzone do odbioru");
                        break;

                    case "9":
                        Y.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Wydane");
                        break;

                    case "12":
                        Y.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Usunięte");
                        break;
                }
            });


            // With exactly one choice, it is applied at once through the click handler and no
            // dialog is shown.
            if (ListaDanych.Count == 1)
            {
                FragmentKonfiguracjaSystemuMEnuZycieRachunku_Click(ListaPrzyciskow.ElementAt(0), EventArgs.Empty);
                return;
            }

            dialogBuilder.SetView(view);

            Dialog = dialogBuilder.Create();

            Dialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
            Dialog.SetCancelable(true);

            Dialog.Show();
        }

        /// <summary>
        /// Parses the status code back from the Tag into Biezace.WybranyTypOperacji. It then prints
        /// and applies the status change, and closes the last created dialog. Click handlers run on
        /// the UI thread, so RunOnUiThread in Wydrukuj runs at once, before the status change.
        /// </summary>
        private void FragmentKonfiguracjaSystemuMEnuZycieRachunku_Click(object sender, EventArgs e)
        {
            if (sender is AppCompatTextView)
            {
                Biezace.WybranyTypOperacji = byte.Parse((sender as AppCompatTextView).Tag.ToString());

                Wydrukuj();

                OperacjeKDS.WykonajOperacjeNaLinijkach(Enumeratory.EnumOperacjeNaLinijce.ZmienStatus, decimal.Zero);

                if (Dialog != null)
                {
                    Dialog.Dismiss();
                }
            }
        }

        /// <summary>
        /// Shows the recipe loaded into Biezace.RecepturaLista for one order line, in a themed,
        /// cancelable dialog.
        /// </summary>
        public void WyswietlRecepture(long DSLID)
        {
            AlertDialog.Builder dialogBuilder = new AlertDialog.Builder(this);
            View view = LayoutInflater.From(this).Inflate(Resource.Layout.Dialog_Receptura, null);

            AppCompatTextView TitleReceptury = view.FindViewById<AppCompatTextView>(Resource.Id.TytulReceptury);
            AppCompatTextView TextViewNazwaSkladnika = view.FindViewById<AppCompatTextView>(Resource.Id.TextViewNazwaSkladnika);
            AppCompatTextView TextViewJMZ = view.FindViewById<AppCompatTextView>(Resource.Id.TextViewJMZ);
            AppCompatTextView TextViewIlosc = view.FindViewById<AppCompatTextView>(Resource.Id.TextViewIlosc);
            LinearLayoutCompat LinearLayoutReceptury = view.FindViewById<LinearLayoutCompat>(Resource.Id.LinearLayoutReceptury);
            AndroidX.RecyclerView.Widget.RecyclerView RycyclerViewReceptura = view.FindViewById<AndroidX.RecyclerView.Widget.RecyclerView>(Resource.Id.ReceptureRecyclerView);


            FrameLayout Ramka = view.FindViewById<FrameLayout>(Resource.Id.LinijkiReceptury_RamkaWLayout);

            // In the high-contrast theme the recipe layout gets a 1 px top padding; other themes
            // use none.
            if (Biezace.AktualnyMotyw == EnumMotywyAplikacji.HighContrast)
            {
                LinearLayoutReceptury.SetPadding(0, 1, 0, 0);
            }
            else
            {
                LinearLayoutReceptury.SetPadding(0, 0, 0, 0);
            }






            Ramka.BackgroundTintList = Pomocnicza.KolorTlaListyPrzeplatanejCST;
            LinearLayoutReceptury.SetBackgroundColor(Pomocnicza.KolorTlaListyPrzeplatanej);
            TitleReceptury.SetBackgroundColor(Pomocnicza.KolorTlaNaglowkaListyPrzeplatanej);
            TextViewNazwaSkladnika.SetBackgroundColor(Pomocnicza.PierwszyKolorItemuListyPrzeplatanej);
            TextViewJMZ.SetBackgroundColor(Pomocnicza.PierwszyKolorItemuListyPrzeplatanej);
            TextViewIlosc.SetBackgroundColor(Pomocnicza.PierwszyKolorItemuListyPrzeplatanej);
            TitleReceptury.SetTextColor(Pomocnicza.KolorTekstuNaglowkaListyPrzeplatanej);
            TextViewNazwaSkladnika.SetTextColor(Pomocnicza.KolorTekstuNaglowkaListyPrzeplatanej);
            TextViewJMZ.SetTextColor(Pomocnicza.KolorTekstuNaglowkaListyPrzeplatanej);
            TextViewIlosc.SetTextColor(Pomocnicza.KolorTekstuNaglowkaListyPrzeplatanej);


            bool p_CzyZnalezionoLinijke = false;
            try
            {
                // Finds the line by ID across all bills to title the dialog with its article name.
                // If the recipe has entries, the portion count from the first entry is added after
                // tab characters. The flag stops the outer loop after the first match. Any
                // exception leaves an empty title.
                foreach (Rachunek rachunek in Biezace.Rachunki)
                {
                    if (p_CzyZnalezionoLinijke)
                    {
                        break;
                    }

                    foreach (Linijka jednaLinijka in rachunek.Linijki)
                    {
                        if (jednaLinijka.DSL_ID == DSLID)
                        {
                            TitleReceptury.Text = $"{jednaLinijka.ART_Nazwa}";

                            lock (Biezace.RecepturaLista)
                            {
                                if (Biezace.RecepturaLista.Count > 0)
                                {
                                    Receptura receptura = Biezace.RecepturaLista[0];
                                    TitleReceptury.Text += $"\t\t\t{NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Porcje")} : {receptura.PobierzNazwe(EnumPozycjeReceptura.ART_IloscPorcji)}";
                                }
                            }

                            p_CzyZnalezionoLinijke = true;
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                TitleReceptury.Text = string.Empty;
            }

            TextViewNazwaSkladnika.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Artykuł");
            TextViewJMZ.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("JMZ");
            TextViewIlosc.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Ilość JMZ");

            // The title is two units larger than the configured font size; the column headers use
            // the base size.
            TitleReceptury.SetTextSize(ComplexUnitType.Dip, Biezace.WielkoscCzcionki + 2);
            TitleReceptury.SetTypeface(Pomocnicza.ZwrocTypeface(Assets), TypefaceStyle.Bold);
            TextViewNazwaSkladnika.SetTextSize(ComplexUnitType.Dip, Biezace.WielkoscCzcionki);
            TextViewJMZ.SetTextSize(ComplexUnitType.Dip, Biezace.WielkoscCzcionki);
            TextViewIlosc.SetTextSize(ComplexUnitType.Dip, Biezace.WielkoscCzcionki);

            RycyclerViewReceptura.SetLayoutManager(new AndroidX.RecyclerView.Widget.GridLayoutManager(this, 1));
            RycyclerViewReceptura.OverScrollMode = OverScrollMode.Never;

            List<Receptura> ListaWsadowa = new List<Receptura>();
            // The adapter gets the same list instance, not a copy, so the lock covers only reading
            // the reference.
            lock (Biezace.RecepturaLista)
            {
                ListaWsadowa = Biezace.RecepturaLista;
            }

            AdapterReceptura adapter = new AdapterReceptura(ListaWsadowa);
            RycyclerViewReceptura.SetAdapter(adapter);

            dialogBuilder.SetView(view);

            Dialog = dialogBuilder.Create();

            Dialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
            Dialog.SetCancelable(true);

            Dialog.Show();
        }
        
        /// <summary>
        /// Binds recipe entries to rows of a single-column grid. Each row shows the ingredient
        /// name, unit and quantity, read through PobierzNazwe.
        /// </summary>
        public class AdapterReceptura : AndroidX.RecyclerView.Widget.RecyclerView.Adapter
        {
            public List<Receptura> LinijkiReceptury = new List<Receptura>();

            public AdapterReceptura(List<Receptura> ListaPrzyszla)
            {
                LinijkiReceptury = ListaPrzyszla;
            }

            public override int ItemCount
            {
                get
                {
                    // A null list gives zero rows instead of throwing.
                    if(LinijkiReceptury == null)
                    {
                        return 0;
                    }

                    return LinijkiReceptury.Count();                    
                }
            }

            public override AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
            {
                return new ViewHolderLinijkiReceptury(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.DialogReceptura_LinijkiReceptury, parent, false));
            }

            public override void OnBindViewHolder(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder, int position)
            {
                Receptura p_JednaLinijkaReceptury = LinijkiReceptury[position];
                var p_LinijkaRecepturyHolder = holder as ViewHolderLinijkiReceptury;

                p_LinijkaRecepturyHolder.TextViewNazwaSkladnika.Text = p_JednaLinijkaReceptury.PobierzNazwe(EnumPozycjeReceptura.ART_NazwaSkladnika);
                p_LinijkaRecepturyHolder.TextViewJMZ.Text = p_JednaLinijkaReceptury.PobierzNazwe(EnumPozycjeReceptura.ART_JMZ);
                p_LinijkaRecepturyHolder.TextViewIlosc.Text = p_JednaLinijkaReceptury.PobierzNazwe(EnumPozycjeReceptura.ART_Ilosc);

                p_LinijkaRecepturyHolder.LinearLayoutLinijkiReceptury.SetBackgroundColor(Pomocnicza.KolorTlaListyPrzeplatanej);

                //SzarePasy
                if ((position + 1) % 2 != 0)
                {
                    // Rows alternate in colour: position 0 gives (0+1) % 2 = 1, so the first,
                    // third and later odd-numbered rows get the second colour. The other rows get
                    // the first colour, which is also the column headers' background.
                    p_LinijkaRecepturyHolder.TextViewNazwaSkladnika.SetBackgroundColor(Pomocnicza.DrugiKolorItemuListyPrzeplatanej);
                    p_LinijkaRecepturyHolder.TextViewJMZ.SetBackgroundColor(Pomocnicza.DrugiKolorItemuListyPrzeplatanej);
                    p_LinijkaRecepturyHolder.TextViewIlosc.SetBackgroundColor(Pomocnicza.DrugiKolorItemuListyPrzeplatanej);
                }
                else
                {
                    p_LinijkaRecepturyHolder.TextViewNazwaSkladnika.SetBackgroundColor(Pomocnicza.PierwszyKolorItemuListyPrzeplatanej);
                    p_LinijkaRecepturyHolder.TextViewJMZ.SetBackgroundColor(Pomocnicza.PierwszyKolorItemuListyPrzeplatanej);
                    p_LinijkaRecepturyHolder.TextViewIlosc.SetBackgroundColor(Pomocnicza.PierwszyKolorItemuListyPrzeplatanej);
                }


                p_LinijkaRecepturyHolder.TextViewNazwaSkladnika.SetTextColor(Pomocnicza.KolorTekstuListyPrzeplatanej);
                p_LinijkaRecepturyHolder.TextViewJMZ.SetTextColor(Pomocnicza.KolorTekstuListyPrzeplatanej);
                p_LinijkaRecepturyHolder.TextViewIlosc.SetTextColor(Pomocnicza.KolorTekstuListyPrzeplatanej);
            }

            /// <summary>
            /// Finds a row's views once when the holder is created, so binding only sets text and
            /// colours.
            /// </summary>
            public class ViewHolderLinijkiReceptury : AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder
            {
                public AppCompatTextView TextViewNazwaSkladnika { get; private set; }
                public AppCompatTextView TextViewJMZ { get; private set; }
                public AppCompatTextView TextViewIlosc { get; private set; }
                public LinearLayoutCompat LinearLayoutLinijkiReceptury { get; private set; }

                public ViewHolderLinijkiReceptury(View itemView) : base(itemView)
                {
                    LinearLayoutLinijkiReceptury = itemView.FindViewById<LinearLayoutCompat>(Resource.Id.LinijkaReceptury_LinearLayout);
                    TextViewNazwaSkladnika = itemView.FindViewById<AppCompatTextView>(Resource.Id.TextViewNazwaSkladnika);
                    TextViewJMZ = itemView.FindViewById<AppCompatTextView>(Resource.Id.TextViewJMZ);
                    TextViewIlosc = itemView.FindViewById<AppCompatTextView>(Resource.Id.TextViewIlosc);
                }
            }
        }

        /// <summary>
        /// Runs on the background thread started by the COFNIJ branch: it undoes the last
        /// operations, then resets the worker semaphore to refresh the list.
        /// </summary>
        private void CofnijOperacjeIZaktualizujListe()
        {
            OperacjeKDS.CofnijOperacje();
            ZaktualizujListeRachunkow();
        }




        /// <summary>
        /// Called by the PIN dialog. Only a correct PIN opens configuration; a wrong one does
        /// nothing here.
        /// </summary>
        public void OnPinEntered(bool IsPinOk)
        {
            if (IsPinOk)
            {
                WejdzDoKonfiguracji();
            }
        }



        /// <summary>
        /// Cancelling the PIN dialog shows the translated wrong-password toast.
        /// </summary>
        public void OnPinCancel()
        {
            Android.Widget.Toast.MakeText(this, NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Błędne hasło"), ToastLength.Short).Show();
        }
    }
}
