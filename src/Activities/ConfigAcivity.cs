/*
 * Runs the configuration screen: a bottom menu of five buttons around a fragment area that starts
 * with the configuration menu fragment. Each button is routed by its string Tag, set in
 * WpiszNazwy, through Pokliknieciu. Exit and reset ask a yes/no question first, and
 * JakiePytanieZadalem carries which question was asked into OnDialogYesClick. The confirm and
 * preview buttons are shown only while a bill-editing fragment is present, and OnFragmentRemoved
 * saves pending edits from that fragment. Sending logs checks connectivity, mails them, and
 * deletes them only on success.
 */
using Android.Content;
using Android.OS;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.Fragment.App;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using KDS_Android.Fragmenty;
using KDS_Android.PomocniczeKlasy;
using KDS_Android.Pomocnicze;
using Android.Views;
using DialogFragment = AndroidX.Fragment.App.DialogFragment;
using Exception = System.Exception;
using Android.Widget;
using Android.Graphics;
using Android.Content.Res;

namespace KDS_Android
{
    [Android.App.Activity(Label = "ConfigAcivity")]
    public class ConfigAcivity : AppCompatActivity, YesNoDialogFragment.IYesNoDialogListener, ColorSettingsDialogFragment.IColorSettingsListener
    {
        private ConstraintLayout ConstraintDolneMenu;
        private AppCompatButton BtnWyjdz, BtnZatwierdz, BtnPodglad, BtnUstawDomyslne, BtnWyslijLogi;
        private FrameLayout FrameWyjdz, FrameZatwierdz, FramePodglad, FrameUstawDomyslne, FrameWyslijLogi;

        public List<AppCompatButton> ListaButtonow = new List<AppCompatButton>();
        public List<AppCompatButton> ListaButtonow2 = new List<AppCompatButton>();
        public List<FrameLayout> ListaFramow = new List<FrameLayout>();

        /// <summary>
        /// Button currently highlighted with reduced alpha, or null; Pokliknieciu sets and clears
        /// it.
        /// </summary>
        public AppCompatButton ZaznaczonyPrzycisk;
        /// <summary>
        /// Number of the pending yes/no question: 1 exit, 2 reset to defaults; 0 or any other value
        /// makes a Yes click do nothing.
        /// </summary>
        private int JakiePytanieZadalem = 0;
        /// <summary>
        /// Stores the question number before showing the dialog, so the later Yes callback knows
        /// which action to run; the dialog reports back to this activity as its listener.
        /// </summary>
        private void ZadajPytanie(int NumerPytania, string TrescPytania)
        {
            JakiePytanieZadalem = NumerPytania;
            var p_Dialog = YesNoDialogFragment.NewInstance(TrescPytania);
            p_Dialog.Listener = this;
            p_Dialog.Show(SupportFragmentManager, "dialog");
        }
        /// <summary>
        /// Both branches end with Environment.Exit, so every step they need is done before it,
        /// since nothing after it runs.
        /// </summary>
        public void OnDialogYesClick()
        {
            switch (JakiePytanieZadalem)
            {
                default:
                    break;
                case 1:
                    ObslugaLiteDB.Singleton.Zapisz_LOG(new LOG() { Kontent = "Zakonczenie aplikacji" }, null, "configActivity.OnyesClick()");
                    (SupportFragmentManager.FindFragmentByTag("SYSTEM") as fKonfiguracjaSystemu)?.SprawdzCzyMaFocusIWyczysc();
                    // FinishAffinity closes this activity and those below it in the task before
                    // the process is ended.
                    this.FinishAffinity();
                    System.Environment.Exit(0);
                    break;
                case 2:
                    ObslugaLiteDB.Singleton.Zapisz_LOG(new LOG() { Kontent = "Ustawienie domyślnych wartości" }, null, "configActivity.OnyesClick()");
                    // The reset deletes the local data, rebuilds the start configuration, zeroes
                    // the current ids and resets the worker semaphore, all before the process
                    // exits.
                    ObslugaLiteDB.Singleton.UsunLite(false);
                    ObslugaLiteDB.Singleton.KonfiguracjaNaStart();
                    Biezace.OPR_ID = 0;
                    Biezace.STA_ID = 0;
                    Watek.Singleton.ResetSemafora();
                    this.FinishAffinity();
                    System.Environment.Exit(0);
                    break;
            }
        }
        public void OnDialogNoClick()
        {
        }
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_konfig);
            // Registered recursively, so child fragments nested in other fragments are reported
            // too; the callbacks object is given this activity.
            SupportFragmentManager.RegisterFragmentLifecycleCallbacks(new ConfigFragmentLifecycleCallbacks(this), true);
            ConstraintDolneMenu = FindViewById<ConstraintLayout>(Resource.Id.ConstraintDolneMenu);
            BtnWyjdz = FindViewById<AppCompatButton>(Resource.Id.BtnWyjdz);
            BtnZatwierdz = FindViewById<AppCompatButton>(Resource.Id.BtnZatwierdz);
            BtnPodglad = FindViewById<AppCompatButton>(Resource.Id.BtnPodglad);
            BtnUstawDomyslne = FindViewById<AppCompatButton>(Resource.Id.BtnUstawDomyslne);
            BtnWyslijLogi = FindViewById<AppCompatButton>(Resource.Id.BtnWyslijLogi);
            // Keeps a bottom button's paint flags in a shared static before anything changes them.
            Pomocnicza.PaintFlagsToChangingText = BtnWyjdz.PaintFlags;
            // ListaButtonow holds all five buttons for shared styling and click wiring;
            // ListaButtonow2 holds only the two shown while editing a bill.
            ListaButtonow.Add(BtnWyjdz); ListaButtonow.Add(BtnZatwierdz); ListaButtonow.Add(BtnPodglad); ListaButtonow.Add(BtnUstawDomyslne); ListaButtonow.Add(BtnWyslijLogi);
            ListaButtonow2.Add(BtnZatwierdz); ListaButtonow2.Add(BtnPodglad);
            FrameWyjdz = FindViewById<FrameLayout>(Resource.Id.FrameLayoutWyjdz);
            FrameZatwierdz = FindViewById<FrameLayout>(Resource.Id.FrameLayoutZatwierdz);
            FramePodglad = FindViewById<FrameLayout>(Resource.Id.FrameLayoutnPodglad);
            FrameUstawDomyslne = FindViewById<FrameLayout>(Resource.Id.FrameLayoutnUstawDomyslne);
            FrameWyslijLogi = FindViewById<FrameLayout>(Resource.Id.FrameLayoutWyslijLogi);
            ListaFramow.Add(FrameWyjdz); ListaFramow.Add(FrameZatwierdz); ListaFramow.Add(FramePodglad); ListaFramow.Add(FrameUstawDomyslne); ListaFramow.Add(FrameWyslijLogi);

            // Every button shares one handler; the Tag, not the button instance, decides the
            // action.
            ListaButtonow.ForEach(X => X.Click += Button_Click);

            // Height in pixels is 25 times the menu size setting, e.g. a setting of 4 gives 100.
            ConstraintDolneMenu.LayoutParameters.Height = 25 * Biezace.WielkoscMenuDolnego;

            // Tags must be set before any click arrives, because Pokliknieciu calls Tag.ToString()
            // on the clicked and highlighted buttons.
            WpiszNazwy();
            UstawCzcionke();

            Pokoloruj();
            // The first fragment shown is the configuration menu, tagged "MENU".
            this.SupportFragmentManager.BeginTransaction().Add(Resource.Id.content_fragment, new fKonfiguracja(), "MENU").Commit();
            // WpiszNazwy makes confirm and preview visible, so this call must come after it to
            // start them hidden.
            UstawKlawiszeDodatkowe(false);
            ObslugaLiteDB.Singleton.Zapisz_LOG(new LOG() { Kontent = "Start konfiguracji" }, null, "configActivity.OnyesClick()");
        }
        /// <summary>
        /// Only the buttons in ListaButtonow2 change; Gone also frees their layout space, and their
        /// frames keep their visibility.
        /// </summary>
        private void UstawKlawiszeDodatkowe(bool CzyWlaczyc)
        {
            if (CzyWlaczyc)
            {
                ListaButtonow2.ForEach(X => X.Visibility = ViewStates.Visible);
            }
            else
            {
                ListaButtonow2.ForEach(X => X.Visibility = ViewStates.Gone);
            }
        }
        public void UstawCzcionke()
        {
            Typeface p_Typeface = Pomocnicza.ZwrocTypeface(Assets);
            ListaButtonow.ForEach(X => X.SetTypeface(p_Typeface, TypefaceStyle.Normal));
        }
        public void WpiszNazwy()
        {
            BtnWyjdz.Tag = "MENU";
            FrameWyjdz.Tag = "MENU";
            BtnZatwierdz.Tag = "ZATWIERDŹ";
            FrameZatwierdz.Tag = "ZATWIERDŹ";
            BtnPodglad.Tag = "LEWO";
            FramePodglad.Tag = "LEWO";
            BtnUstawDomyslne.Tag = "Ustaw domyślne";
            FrameUstawDomyslne.Tag = "Ustaw domyślne";
            BtnUstawDomyslne.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Ustaw domyślne");
            BtnWyjdz.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Wyjdź");
            BtnPodglad.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("PODGLĄD");
            BtnPodglad.SetCompoundDrawablesWithIntrinsicBounds(null, GetDrawable(Resource.Drawable.ic_wzrok), null, null);
            BtnWyslijLogi.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Wyślij logi");
            BtnWyslijLogi.Tag = "Wyślij logi";
            BtnZatwierdz.Visibility = Android.Views.ViewStates.Visible;
            FrameZatwierdz.Visibility = Android.Views.ViewStates.Visible;
            BtnZatwierdz.SetMaxLines(1);
            BtnPodglad.Visibility = Android.Views.ViewStates.Visible;
            FramePodglad.Visibility = Android.Views.ViewStates.Visible;
            BtnPodglad.SetMaxLines(1);
        }
        /// <summary>
        /// Shows the extra buttons when a bill or bill-lines editing fragment is added; other
        /// fragments change nothing.
        /// </summary>
        public void OnFragmentAdded(Fragment fr)
        {
            if (fr is fRachunek || fr is fLinijkiRachunku)
            {
                UstawKlawiszeDodatkowe(true);
            }
        }
        /// <summary>
        /// Hides the extra buttons and saves the leaving bill fragment only if it reports changes;
        /// the using block then disposes that fragment.
        /// </summary>
        public void OnFragmentRemoved(Fragment fr)
        {
            if (fr is fRachunek || fr is fLinijkiRachunku)
            {
                UstawKlawiszeDodatkowe(false);
                if (fr is fRachunek) { using (var p_Frag = fr as fRachunek) { if (p_Frag.CzySaZmiany) { p_Frag.Zapisz(); } } }
                else if (fr is fLinijkiRachunku) { using (var p_Frag = fr as fLinijkiRachunku) { if (p_Frag.CzySaZmiany) { p_Frag.Zapisz(); } } }
            }
        }

        /// <summary>
        /// High contrast tints the button frames with the icon colour; other themes make the frames
        /// transparent. Buttons and the window background are coloured the same way in every theme.
        /// </summary>
        public void Pokoloruj()
        {
            BtnWyjdz.BackgroundTintList = Pomocnicza.KolorMenu;
            BtnZatwierdz.BackgroundTintList = Pomocnicza.KolorZatwierdz;
            BtnPodglad.BackgroundTintList = Pomocnicza.KolorLewo;
            if(Biezace.AktualnyMotyw == EnumMotywyAplikacji.HighContrast)
            {
                ListaFramow.ForEach(X => X.BackgroundTintList = Pomocnicza.KolorIkonekMenuDolnego);
            }
            else
            {
                ListaFramow.ForEach(X => X.BackgroundTintList = ColorStateList.ValueOf(Android.Graphics.Color.Transparent));
            }
            ListaButtonow.ForEach(X => X.CompoundDrawableTintList = Pomocnicza.KolorIkonekMenuDolnego);
            ListaButtonow.ForEach(X => X.SetTextColor(Pomocnicza.KolorNapisuTylkoDolnychButtonow));
            Window.DecorView.RootView.SetBackgroundColor(Pomocnicza.KolorTlaCalosci);
        }
        /// <summary>
        /// Ignores senders that are not AppCompatButton before passing the button on.
        /// </summary>
        private async void Button_Click(object sender, EventArgs e)
        {
            var Klikniety = sender as AppCompatButton;
            if (Klikniety == null)
            {
                return;
            }
            Pokliknieciu(Klikniety);
        }

        /// <summary>
        /// Not cancellable, so the user must press the button to close it; the "ERROR: " prefix
        /// goes through translation together with the message.
        /// </summary>
        private void ErrorWysylaniaLogow(string errorMessage)
        {
            var builder = new AlertDialog.Builder(this);
            builder.SetCancelable(false);
            builder.SetMessage(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("ERROR: " + errorMessage))
                .SetPositiveButton(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Ok"), (senderAlert, args) => { })
                .Show();
        }
        /// <summary>
        /// The package version code as text, passed with the mailed logs.
        /// </summary>
        private string WersjaAplikacji()
        {
            return this.PackageManager.GetPackageInfo(this.PackageName, 0).VersionCode.ToString();
        }
        /// <summary>
        /// The question dialog cannot be cancelled, so the user must choose Yes or No.
        /// </summary>
        private void ZapytajOwyslanieLogu()
        {
            var builder = new AlertDialog.Builder(this);
            builder.SetCancelable(false);
            builder.SetMessage(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Czy chcesz wysłać logi? Spowoduje to wysłanie logów do deweloperów ZALTAREN\nUpewnij się, że posiadasz połączenie internetowe.\nWysyłanie logów może spowodować chwilowe zacięcie się aplikacji, przez proces wysyłania logów,\nw tym wypadku, odczekaj chwilę, aż ten komunikat zniknie (Po kliknięciu \"Tak\")."))
                .SetPositiveButton(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Tak"), (senderAlert, args) =>
                {
                    // Without a connection the send is not tried and logs stay stored.
                    if (!CrossConnectivity.Current.IsConnected)
                    {
                        ErrorWysylaniaLogow("No internet connection.");
                        return;
                    }
                    // Runs on the dialog's click callback and reports failure through the out
                    // string; any non-empty Error keeps the logs.
                    OperacjeKDS.WyslijLogiMailem(WersjaAplikacji(), out string Error);
                    if (!string.IsNullOrEmpty(Error))
                    {
                        ErrorWysylaniaLogow(Error);
                        return;
                    }
                    // Logs are deleted only after a send that returned no error.
                    ObslugaLiteDB.Singleton.Usun_LOGI();
                })
                .SetNegativeButton(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Nie"), (senderAlert, args) => { })
                .Show();
        }
        private void Pokliknieciu(AppCompatButton Klikniety)
        {
            // Clears a highlight left on a different button; clicking the highlighted button again
            // skips this so the toggle below can clear it.
            if (ZaznaczonyPrzycisk != null && ZaznaczonyPrzycisk.Tag.ToString() != Klikniety.Tag.ToString())
            {
                ZaznaczonyPrzycisk.Alpha = Pomocnicza.Nietransparentny;
                ZaznaczonyPrzycisk = null;
            }
            switch (Klikniety.Tag.ToString())
            {
                case "Wyślij logi":
                    ZapytajOwyslanieLogu();
                    break;
                case "Ustaw domyślne":
                    ZadajPytanie(2, NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Czy na pewno chcesz zresetować ustawienia?"));
                    break;
                case "MENU":
                    ZadajPytanie(1, NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Nastąpi zamknięcie aplikacji") + "\n\r" + NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Czy na pewno chcesz wyjść z konfiguracji?"));
                    break;
                case "LEWO":
                    // Preview goes to the bill fragment if present, otherwise to the bill-lines
                    // fragment; with neither, nothing happens.
                    if (SupportFragmentManager.FindFragmentByTag("RACHUNEKEDYCJA") is fRachunek)
                    {
                        var p_Fragment = SupportFragmentManager.FindFragmentByTag("RACHUNEKEDYCJA") as fRachunek;
                        {
                            if (p_Fragment != null) { p_Fragment.Podejrzyj(); }
                        }
                    }
                    else if (SupportFragmentManager.FindFragmentByTag("RACHUNEKLISTAEDYCJA") is fLinijkiRachunku)
                    {
                        var p_Fragment = SupportFragmentManager.FindFragmentByTag("RACHUNEKLISTAEDYCJA") as fLinijkiRachunku;
                        {
                            if (p_Fragment != null) { p_Fragment.Podejrzyj(); }
                        }
                    }
                    break;
                // Toggles the highlight only while a bill-editing fragment exists. For example,
                // the first click sets ZaznaczonyPrzycisk and makes it transparent; a second click
                // on the same button finds it set and restores it. The same toggle is repeated for
                // the next three tags.
                case "PRAWO":
                    if ((SupportFragmentManager.FindFragmentByTag("RACHUNEKEDYCJA") is fRachunek || SupportFragmentManager.FindFragmentByTag("RACHUNEKLISTAEDYCJA") is fLinijkiRachunku))
                    {
                        if (ZaznaczonyPrzycisk != null)
                        {
                            ZaznaczonyPrzycisk.Alpha = Pomocnicza.Nietransparentny;
                            ZaznaczonyPrzycisk = null;
                        }
                        else
                        {
                            ZaznaczonyPrzycisk = Klikniety;
                            ZaznaczonyPrzycisk.Alpha = Pomocnicza.Transparentny;
                        }
                    }
                    break;
                case "COFNIJ":
                    if ((SupportFragmentManager.FindFragmentByTag("RACHUNEKEDYCJA") is fRachunek || SupportFragmentManager.FindFragmentByTag("RACHUNEKLISTAEDYCJA") is fLinijkiRachunku))
                    {
                        if (ZaznaczonyPrzycisk != null)
                        {
                            ZaznaczonyPrzycisk.Alpha = Pomocnicza.Nietransparentny;
                            ZaznaczonyPrzycisk = null;
                        }
                        else
                        {
                            ZaznaczonyPrzycisk = Klikniety;
                            ZaznaczonyPrzycisk.Alpha = Pomocnicza.Transparentny;
                        }
                    }
                    break;
                case "RECEPTURA":
                    if ((SupportFragmentManager.FindFragmentByTag("RACHUNEKEDYCJA") is fRachunek || SupportFragmentManager.FindFragmentByTag("RACHUNEKLISTAEDYCJA") is fLinijkiRachunku))
                    {
                        if (ZaznaczonyPrzycisk != null)
                        {
                            ZaznaczonyPrzycisk.Alpha = Pomocnicza.Nietransparentny;
                            ZaznaczonyPrzycisk = null;
                        }
                        else
                        {
                            ZaznaczonyPrzycisk = Klikniety;
                            ZaznaczonyPrzycisk.Alpha = Pomocnicza.Transparentny;
                        }
                    }
                    break;
                case "WAGA":
                    if ((SupportFragmentManager.FindFragmentByTag("RACHUNEKEDYCJA") is fRachunek || SupportFragmentManager.FindFragmentByTag("RACHUNEKLISTAEDYCJA") is fLinijkiRachunku))
                    {
                        if (ZaznaczonyPrzycisk != null)
                        {
                            ZaznaczonyPrzycisk.Alpha = Pomocnicza.Nietransparentny;
                            ZaznaczonyPrzycisk = null;
                        }
                        else
                        {
                            ZaznaczonyPrzycisk = Klikniety;
                            ZaznaczonyPrzycisk.Alpha = Pomocnicza.Transparentny;
                        }
                    }
                    break;
                // Saves without checking CzySaZmiany, unlike OnFragmentRemoved; the bill fragment
                // is checked first.
                case "ZATWIERDŹ":
                    if (SupportFragmentManager.FindFragmentByTag("RACHUNEKEDYCJA") is fRachunek)
                    {
                        var p_Fragment = SupportFragmentManager.FindFragmentByTag("RACHUNEKEDYCJA") as fRachunek;
                        {
                            p_Fragment.Zapisz();
                        }
                    }
                    else if (SupportFragmentManager.FindFragmentByTag("RACHUNEKLISTAEDYCJA") is fLinijkiRachunku p_Fragment)
                    {
                        if (p_Fragment != null) { p_Fragment.Zapisz(); }
                    }
                    break;
            }
        }

        public void OnColorSelected(int selectedColor)
        {
        }
    }
}
