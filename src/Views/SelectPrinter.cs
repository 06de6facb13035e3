/*
 * Builds and shows a dialog where the user chooses between a Bluetooth and a Wifi printer, enters
 * its name or address and port, and sets a print footer. The footer is a comma-separated list of
 * integers, and each integer becomes one character of the test printout. CreateView inflates the
 * layout, styles it and fills it from Biezace. It keeps the widgets in static fields, so every
 * handler and CreateExampleMessage depend on CreateView having run first. The test buttons print a
 * sample through Pomocnicza.bluetoothPrinter or WifiPrinter. Saving writes configuration lines
 * through ObslugaLiteDB and mirrors them into Biezace.
 */
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using KDS_Android.Pomocnicze;
using KDS_Android.Printer;
using System;
using System.Collections.Generic;
using System.Linq;


namespace KDS_Android.Views
{
    public static class SelectPrinter
    {

        /// <summary>
        /// Must be set before the dialog is used: the font-size handler builds its dialog from it,
        /// and most toasts here are shown against it.
        /// </summary>
        public static Activity ActivityObject { get; set; }

        /// <summary>
        /// Holds the last dialog CreateView created, so each call replaces the previous reference.
        /// </summary>
        private static AlertDialog DialogPolaczenieZBaza;

        /// <summary>
        /// The label and edit fields below are static and shared by all handlers; a second
        /// CreateView call rebinds them to the new dialog's widgets.
        /// </summary>
        private static AppCompatTextView textView_NazwaBluetooth;
        private static AppCompatTextView textView_AdressWifi;
        private static AppCompatTextView textView_PortWifi;
        private static AppCompatTextView textView_FooterDruku;
        private static AppCompatTextView textView_FontSize;

        private static AppCompatEditText textView_NazwaBluetoothET;
        private static AppCompatEditText textView_AdressWifiET;
        private static AppCompatEditText textView_PortWifiET;
        private static AppCompatEditText textView_FooterDrukuET;
        private static SwitchCompat SwitchCompat_CzyBluetooth;
        private static SwitchCompat SwitchCompat_CzyWifi;
        /// <summary>
        /// Inflates layout_wybor_drukarki, styles and translates every control, and loads the saved
        /// state from Biezace. It then attaches the handlers, builds the dialog from mBuilder and
        /// shows it.
        /// </summary>
        public static void CreateView(AlertDialog.Builder mBuilder, LayoutInflater mInflater)
        {

            View view = mInflater.Inflate(Resource.Layout.layout_wybor_drukarki, null);

            LinearLayout linearLayout_GlowneTlo = view.FindViewById<LinearLayout>(Resource.Id.linearLayout_GlowneTlo);
            linearLayout_GlowneTlo.SetBackgroundColor(Pomocnicza.KolorTlaCalosci);
            // In the HighContrast theme the background is also given a tint list on top of the
            // plain colour set above.
            if (Biezace.AktualnyMotyw == EnumMotywyAplikacji.HighContrast)
            {
                linearLayout_GlowneTlo.BackgroundTintList = Pomocnicza.KolorIkonySpinnera;
            };
            SwitchCompat_CzyBluetooth = view.FindViewById<SwitchCompat>(Resource.Id.switchCompat_CzyBluetooth);
            SwitchCompat_CzyWifi = view.FindViewById<SwitchCompat>(Resource.Id.switchCompat_CzyWifi);

            SwitchCompat_CzyBluetooth.Text = "Bluetooth";
            SwitchCompat_CzyWifi.Text = "Wifi";
            SwitchCompat_CzyBluetooth.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            SwitchCompat_CzyBluetooth.BackgroundTintList = Pomocnicza.KolorMenu;
            SwitchCompat_CzyWifi.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            SwitchCompat_CzyWifi.BackgroundTintList = Pomocnicza.KolorMenu;



            textView_NazwaBluetooth = view.FindViewById<AppCompatTextView>(Resource.Id.textView_NazwaBluetooth);
            textView_AdressWifi = view.FindViewById<AppCompatTextView>(Resource.Id.textView_AdressWifi);
            textView_PortWifi = view.FindViewById<AppCompatTextView>(Resource.Id.textView_PortWifi);
            textView_FooterDruku = view.FindViewById<AppCompatTextView>(Resource.Id.textView_FooterDruku);
            textView_FontSize = view.FindViewById<AppCompatTextView>(Resource.Id.textView_FontSize);

            textView_NazwaBluetooth.BackgroundTintList = Pomocnicza.KolorTlaAplikacji;
            textView_NazwaBluetooth.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_AdressWifi.BackgroundTintList = Pomocnicza.KolorTlaAplikacji;
            textView_AdressWifi.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_PortWifi.BackgroundTintList = Pomocnicza.KolorTlaAplikacji;
            textView_PortWifi.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_FooterDruku.BackgroundTintList = Pomocnicza.KolorTlaAplikacji;
            textView_FooterDruku.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_FontSize.BackgroundTintList = Pomocnicza.KolorTlaAplikacji;
            textView_FontSize.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);


            textView_NazwaBluetooth.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Nazwa urządzenia bluetooth");
            textView_AdressWifi.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Adres IP:");
            textView_PortWifi.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Port");
            textView_FooterDruku.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Footer druku");
            textView_FontSize.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Wielkość fontu");


            AppCompatButton Button_Testuj = view.FindViewById<AppCompatButton>(Resource.Id.button_TestujPolaczenie);
            AppCompatButton Button_Zapisz = view.FindViewById<AppCompatButton>(Resource.Id.button_ZapiszPolaczenie);

            Button_Testuj.BackgroundTintList = Pomocnicza.KolorTlaAplikacji;
            Button_Testuj.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            Button_Testuj.CompoundDrawableTintList = Pomocnicza.KolorIkonySpinnera;
            Button_Testuj.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Przetestuj");

            Button_Zapisz.BackgroundTintList = Pomocnicza.KolorTlaAplikacji;
            Button_Zapisz.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            Button_Zapisz.CompoundDrawableTintList = Pomocnicza.KolorIkonySpinnera;
            Button_Zapisz.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Zapisz");


            textView_NazwaBluetoothET = view.FindViewById<AppCompatEditText>(Resource.Id.textView_NazwaBluetoothET);
            textView_AdressWifiET = view.FindViewById<AppCompatEditText>(Resource.Id.textView_AdressWifiET);
            textView_PortWifiET = view.FindViewById<AppCompatEditText>(Resource.Id.textView_PortWifiET);
            textView_FooterDrukuET = view.FindViewById<AppCompatEditText>(Resource.Id.textView_FooterDruku_Drukarki);



            textView_NazwaBluetoothET.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_NazwaBluetoothET.SetHintTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_NazwaBluetoothET.BackgroundTintList = Pomocnicza.KolorMenu;

            textView_AdressWifiET.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_AdressWifiET.SetHintTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_AdressWifiET.BackgroundTintList = Pomocnicza.KolorMenu;

            textView_PortWifiET.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_PortWifiET.SetHintTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_PortWifiET.BackgroundTintList = Pomocnicza.KolorMenu;

            textView_FooterDrukuET.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_FooterDrukuET.SetHintTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_FooterDrukuET.BackgroundTintList = Pomocnicza.KolorMenu;


            // The hint lists every preset name from preDeterminedValues, each followed by a
            // separator, so the line also ends with one. With the two presets A and B it would
            // read "eg.: A,   B,   ".
            string footerOptions = "eg.: ";
            preDeterminedValues.ForEach(v => footerOptions += v.Name + ",   ");
            view.FindViewById<TextView>(Resource.Id.textView_Sugestia).Text = footerOptions;
            view.FindViewById<TextView>(Resource.Id.textView_Sugestia).SetTextColor(Pomocnicza.KolorFontuMenuDolnego);

            // The switches are set before CheckedChange is attached, so loading the saved mode
            // does not run SwitchCompat_CheckedChange.
            SwitchCompat_CzyBluetooth.Checked = !Biezace.CzyDrukowacWifi;
            SwitchCompat_CzyWifi.Checked = Biezace.CzyDrukowacWifi;
            // The saved footer is loaded before TextChanged is attached, so the stored text is
            // shown as is and not matched against the preset names.
            textView_FooterDrukuET.Text = Biezace.FooterDruku;
            textView_FooterDrukuET.TextChanged += TextView_FooterDrukuET_TextChanged;

            // Only the controls of the active mode stay visible. In Wifi mode the Bluetooth name
            // fields are Gone; in Bluetooth mode the address and port fields are Gone.
            if (Biezace.CzyDrukowacWifi)
            {
                textView_NazwaBluetooth.Visibility = ViewStates.Gone;
                textView_NazwaBluetoothET.Visibility = ViewStates.Gone;
                textView_AdressWifi.Visibility = ViewStates.Visible;
                textView_AdressWifiET.Visibility = ViewStates.Visible;
                textView_PortWifi.Visibility = ViewStates.Visible;
                textView_PortWifiET.Visibility = ViewStates.Visible;

                // In Wifi mode PrinterName is stored as "address:port". For example,
                // "printer:9100" splits into "printer" and "9100". A value with no colon gives one
                // element, and then both fields are left empty.
                string[] adresIPort = Biezace.PrinterName.Split(':');
                if (adresIPort.Count() > 1)
                {
                    textView_AdressWifiET.Text = adresIPort[0];
                    textView_PortWifiET.Text = adresIPort[1];
                }
            }
            else
            {
                textView_NazwaBluetooth.Visibility = ViewStates.Visible;
                textView_NazwaBluetoothET.Visibility = ViewStates.Visible;
                textView_AdressWifi.Visibility = ViewStates.Gone;
                textView_AdressWifiET.Visibility = ViewStates.Gone;
                textView_PortWifi.Visibility = ViewStates.Gone;
                textView_PortWifiET.Visibility = ViewStates.Gone;
                textView_NazwaBluetoothET.Text = Biezace.PrinterName;
            }


            // The tags let the shared CheckedChange handler tell which switch raised the event.
            SwitchCompat_CzyBluetooth.Tag = "Bluetooth";
            SwitchCompat_CzyWifi.Tag = "Wifi";

            SwitchCompat_CzyBluetooth.CheckedChange += SwitchCompat_CheckedChange;
            SwitchCompat_CzyWifi.CheckedChange += SwitchCompat_CheckedChange;

            textView_FontSize.Click += TextView_FontSize_Click;

            Button_Zapisz.Click += Button_Zapisz_Click;
            Button_Testuj.Click += Button_Testuj_Click;
            mBuilder.SetView(view);
            DialogPolaczenieZBaza = mBuilder.Create();
            // The dialog can be dismissed with back or an outside tap; nothing here saves on
            // dismissal.
            DialogPolaczenieZBaza.SetCancelable(true);


            DialogPolaczenieZBaza.Show();

            // The reminder toast appears only on SDK versions above Q, and after the dialog is
            // shown.
            if (Build.VERSION.SdkInt > BuildVersionCodes.Q) Pomocnicza.DisplayToast(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Upewnij się, czy posiadasz nadane uprawnienie dla bluetooth."));

        }

        /// <summary>
        /// Opens the separate PrinterFontSize dialog from ActivityObject. The font sizes it sets
        /// are read later from Biezace by CreateExampleMessage.
        /// </summary>
        private static void TextView_FontSize_Click(object sender, EventArgs e)
        {
            PrinterFontSize.CreateView(new AlertDialog.Builder(ActivityObject), (LayoutInflater)ActivityObject.GetSystemService(Context.LayoutInflaterService));
        }

        /// <summary>
        /// When the typed footer equals a preset name, the name is replaced by that preset's
        /// integer list. Setting ET.Text raises this handler again, but the integer list matches no
        /// name, so the chain stops after one extra call.
        /// </summary>
        private static void TextView_FooterDrukuET_TextChanged(object sender, TextChangedEventArgs e)
        {
            AppCompatEditText ET = sender as AppCompatEditText;
            if (ET != null)
            {

                // The Any check compares names exactly, while the lookup below ignores case.
                // Because a name must match exactly to enter the block, the lookup finds that same
                // preset.
                if (preDeterminedValues.Any(X => X.Name == ET.Text))
                {
                    ET.Text = preDeterminedValues.FirstOrDefault(X => X.Name.ToLower() == ET.Text.ToLower()).Integers;
                }
            }
        }

        //TESTOWANIE
        private static void Button_Testuj_Click(object sender, EventArgs e)
        {
            // Only the Wifi switch is checked. If both switches are off, the Bluetooth test runs.
            if (SwitchCompat_CzyWifi.Checked)
            {
                TestujWifi();
            }
            else
            {
                TestujBluetooth();
            }
        }

        /// <summary>
        /// Looks up the typed name among the devices that Pomocnicza.bluetoothPrinter reports as
        /// connected, ignoring case. If none matches, it shows a toast and prints nothing.
        /// </summary>
        private static void TestujBluetooth()
        {
            BluetoothDevice drukarka = Pomocnicza.bluetoothPrinter.GetConnectedDevices().FirstOrDefault(X => X.Name.ToLower() == textView_NazwaBluetoothET.Text.ToLower());
            string nazwaDrukarki = drukarka == null ? string.Empty : drukarka.Name;
            if (string.IsNullOrEmpty(nazwaDrukarki))
            {
                Pomocnicza.DisplayToast(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Nie jesteś sparowany z drukarka o takiej nazwie"), ActivityObject);
                return;
            }

            // Biezace.PrinterName takes the device's own spelling; typing "abc" for a device named
            // "ABC" stores "ABC". This sets only the in-memory value; nothing is persisted until
            // Zapisz.
            Biezace.PrinterName = nazwaDrukarki;



            string mess = CreateExampleMessage();
            try
            {
                // A non-empty result is treated as an error text and shown instead of the success
                // toast. An exception shows the same text as an unmatched name.
                string result = Pomocnicza.bluetoothPrinter.PrintOnBluetoothPrinter(mess);
                if (!string.IsNullOrEmpty(result))
                {
                    Pomocnicza.DisplayToast(result, ActivityObject);
                    return;
                }
            }
            catch (Exception)
            {
                Pomocnicza.DisplayToast(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Nie jesteś sparowany z drukarka o takiej nazwie"), ActivityObject);
                return;
            }

            Pomocnicza.DisplayToast(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("WYKONANE"), ActivityObject);
        }

        /// <summary>
        /// Joins the address and port fields into Biezace.PrinterName and sends the sample through
        /// WifiPrinter.Print. An empty result means success; any other text is shown as the
        /// message.
        /// </summary>
        private static void TestujWifi()
        {
            // The joined value is assigned before printing and is not persisted here; with both
            // fields empty it becomes ":".
            Biezace.PrinterName = textView_AdressWifiET.Text + ":" + textView_PortWifiET.Text;

            string mess = CreateExampleMessage();
            try
            {
                string result = WifiPrinter.Print(mess);

                if (string.IsNullOrEmpty(result))
                {
                    Pomocnicza.DisplayToast(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("WYKONANE"), ActivityObject);
                }
                else
                {
                    Pomocnicza.DisplayToast(result, ActivityObject);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds the test printout. Each of seven labels is preceded by the font command
        /// PrinterHelpers.CreateFont makes from the matching Biezace size. The Polish letters are
        /// then converted, eleven line feeds are added, and the footer characters come last. It
        /// reads textView_FooterDrukuET, so it needs CreateView to have run first.
        /// </summary>
        public static string CreateExampleMessage()
        {
            string mess = string.Empty;
            mess += PrinterHelpers.CreateFont(Biezace.PrinterFontSize_Czas);
            mess += NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Czas druku") + "\n";

            mess += PrinterHelpers.CreateFont(Biezace.PrinterFontSize_TypOtwarciaRachunku);
            mess += NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Typ otwarcia rachunku") + "\n";

            mess += PrinterHelpers.CreateFont(Biezace.PrinterFontSize_NumerZamowienia);
            mess += NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Numer zamówienia") + "\n";

            mess += PrinterHelpers.CreateFont(Biezace.PrinterFontSize_Opis);
            mess += NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Opis rachunku") + "\n";


            mess += PrinterHelpers.CreateFont(Biezace.PrinterFontSize_NazwaNumerStolika);
            mess += NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Numer stolika") + "\n";


            mess += PrinterHelpers.CreateFont(Biezace.PrinterFontSize_KtoPrzyjalZamowienie);
            mess += NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Kto  przyjął zamówienie") + "\n";


            mess += PrinterHelpers.CreateFont(Biezace.PrinterFontSize_Linijki);
            mess += NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Pozycje rachunku") + "\n";

            // Each Polish diacritic letter is replaced by its plain ASCII letter, for example "ł"
            // becomes "l". This runs before the footer is appended, so the footer characters are
            // never altered by it.
            mess = mess.Replace("ą", "a").Replace("ć", "c").Replace("ę", "e").Replace("ł", "l").Replace("ń", "n").Replace("ó", "o").Replace("ś", "s").Replace("ź", "z").Replace("ż", "z")
                .Replace("Ą", "A").Replace("Ć", "C").Replace("Ę", "E").Replace("Ł", "L").Replace("Ń", "N").Replace("Ó", "O").Replace("Ś", "S").Replace("Ź", "Z").Replace("Ż", "Z");


            mess += "\n\n\n\n\n\n\n\n\n\n\n";

            // The footer is read from the edit field, not from Biezace.FooterDruku, so an unsaved
            // footer still reaches the test print.
            var footerbytes = (textView_FooterDrukuET.Text ?? string.Empty).Split(',');

            foreach (var b in footerbytes)
            {

                // Each item that parses as an int is cast to a char and appended, and items that
                // do not parse are skipped. For "1, x,2", " x" fails and is dropped, while "1" and
                // " 2" parse, so the characters with codes 1 and 2 are appended.
                if (int.TryParse(b, out int i)) { mess += ((char)i).ToString(); }
            }

            return mess;
        }


        ///ZAPISYWANIE 
        private static void Button_Zapisz_Click(object sender, EventArgs e)
        {
            // As with testing, the Wifi switch alone decides the mode, so Bluetooth is saved when
            // both are off.
            if (SwitchCompat_CzyWifi.Checked)
            {
                ZapiszWifi();
            }
            else
            {
                ZapiszBluetooth();
            }
        }

        /// <summary>
        /// Saves only a name that matches a connected device, ignoring case, and stores the
        /// device's own spelling. With no match it stores an empty name and footer, turns Wifi mode
        /// off and sets CzyDrukowac to false. Biezace.PrinterName is left unchanged in that case.
        /// </summary>
        private static void ZapiszBluetooth()
        {
            BluetoothDevice drukarka = Pomocnicza.bluetoothPrinter.GetConnectedDevices().FirstOrDefault(X => X.Name.ToLower() == textView_NazwaBluetoothET.Text.ToLower());
            string nazwaDrukarki = drukarka == null ? string.Empty : drukarka.Name;
            string footerDruku = textView_FooterDrukuET.Text;

            if (string.IsNullOrEmpty(nazwaDrukarki))
            {
                Pomocnicza.DisplayToast(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Nie jesteś sparowany z drukarka o takiej nazwie"), ActivityObject);
                ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.PrinterName, string.Empty));
                ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.FooterDruku, string.Empty));
                ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.CzyDrukowacWifi, "false"));
                Biezace.CzyDrukowac = false;
                return;
            }
            // Three configuration lines are written: the name, the footer and Wifi mode off.
            ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.PrinterName, nazwaDrukarki));
            ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.FooterDruku, footerDruku));
            ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.CzyDrukowacWifi, "false"));
            // WyczyscListyKonfiguracji runs before the in-memory values below are assigned.
            Biezace.WyczyscListyKonfiguracji();
            Biezace.PrinterName = nazwaDrukarki;
            Biezace.FooterDruku = footerDruku;
            Biezace.CzyDrukowac = true;
            Biezace.CzyDrukowacWifi = false;
            // A new BluetoothPrinter replaces the shared instance after Biezace holds the saved
            // name.
            Pomocnicza.bluetoothPrinter = new BluetoothPrinter();
            Pomocnicza.DisplayToast(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Zapisano"), ActivityObject);

        }

        /// <summary>
        /// Saves "address:port" without validating it. Only the case where both fields are empty,
        /// giving ":", is treated as no printer. A partial value such as "printer:" is saved as is.
        /// </summary>
        private static void ZapiszWifi()
        {
            string adress = textView_AdressWifiET.Text + ":" + textView_PortWifiET.Text;
            string footerDruku = textView_FooterDrukuET.Text;

            if (adress == ":")
            {
                // Disabling Wifi printing here uses bool.FalseString and also clears
                // Biezace.PrinterName, unlike the Bluetooth failure path.
                ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.CzyDrukowacWifi, bool.FalseString));
                ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.FooterDruku, string.Empty));
                ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.PrinterName, string.Empty));
                Biezace.PrinterName = string.Empty;
                Biezace.CzyDrukowac = false;
                return;
            }

            ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.PrinterName, adress));
            ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.FooterDruku, footerDruku));
            ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.CzyDrukowacWifi, bool.TrueString));
            Biezace.WyczyscListyKonfiguracji();
            Biezace.PrinterName = adress;
            Biezace.FooterDruku = footerDruku;
            Biezace.CzyDrukowac = true;
            Biezace.CzyDrukowacWifi = true;
            Pomocnicza.DisplayToast(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Zapisano"), ActivityObject);
        }

        /// <summary>
        /// Keeps the two switches mutually exclusive. Turning one on shows its fields, hides the
        /// other mode's fields and unchecks the other switch. That uncheck raises this handler
        /// again; the other switch is now off, so neither branch runs. Turning a switch off
        /// directly changes nothing, so both can end up off.
        /// </summary>
        private static void SwitchCompat_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            SwitchCompat LastToggled = (SwitchCompat)sender;
            if (SwitchCompat_CzyBluetooth.Checked && LastToggled.Tag.ToString() == "Bluetooth")
            {
                textView_NazwaBluetooth.Visibility = ViewStates.Visible;
                textView_NazwaBluetoothET.Visibility = ViewStates.Visible;
                textView_AdressWifi.Visibility = ViewStates.Gone;
                textView_AdressWifiET.Visibility = ViewStates.Gone;
                textView_PortWifi.Visibility = ViewStates.Gone;
                textView_PortWifiET.Visibility = ViewStates.Gone;
                SwitchCompat_CzyWifi.Checked = false;
                return;
            }

            if (SwitchCompat_CzyWifi.Checked && LastToggled.Tag.ToString() == "Wifi")
            {
                textView_NazwaBluetooth.Visibility = ViewStates.Gone;
                textView_NazwaBluetoothET.Visibility = ViewStates.Gone;
                textView_AdressWifi.Visibility = ViewStates.Visible;
                textView_AdressWifiET.Visibility = ViewStates.Visible;
                textView_PortWifi.Visibility = ViewStates.Visible;
                textView_PortWifiET.Visibility = ViewStates.Visible;
                SwitchCompat_CzyBluetooth.Checked = false;
                return;
            }
        }

        /// <summary>
        /// Pairs a preset name with its comma-separated integer list. It feeds both the hint line
        /// and the name-to-integers replacement in the footer field.
        /// </summary>
        private class printerNameDictionary
        {
            public string Name;
            public string Integers;
        }

        /// <summary>
        /// The preset list read by the hint line and TextView_FooterDrukuET_TextChanged; the order
        /// here is the order shown in the hint.
        /// </summary>
        private static readonly List<printerNameDictionary> preDeterminedValues = new List<printerNameDictionary>()
        {
        new printerNameDictionary {Name = "VLine80B", Integers = "27,112,0,50,10"},
            new printerNameDictionary {Name = "c_VLine80B", Integers = "29,86,49,27,112,0,50,10"},
        new printerNameDictionary {Name = "WTP", Integers = "27,112,49,49,50"},
        new printerNameDictionary {Name = "NPOS", Integers = "27,66,3,5"},
        new printerNameDictionary {Name = "ELZ-RP332A", Integers = "27,66,2,3"},
            new printerNameDictionary {Name = "c_ELZ-RP332A", Integers = "27,66,2,3,29"}

        };
    }
}
