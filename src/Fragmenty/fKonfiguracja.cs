/*
 * Builds the configuration screen: three buttons, each inside its own frame, that open and close
 * one of three settings fragments in the activity. OnCreateView inflates the layout and then calls
 * ZnajdzObiekty, WpiszNazwy, Pokoloruj and PodepnijZdarzenia in that order. Each later step reads
 * fields or Tags set by an earlier one. Buttons and frames are paired only through equal Tag
 * strings, which drive both the colouring and the click switch. Pokoloruj can be called again with
 * the previous theme to restyle whichever button was highlighted under it, and Button_Click keeps
 * the highlighted button in step with the fragment it has added.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.Fragment.App;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace KDS_Android.Fragmenty
{
    /// <summary>
    /// Fragment holding the three configuration buttons; the base class supplies the ZnajdzObiekty,
    /// WpiszNazwy, Pokoloruj and PodepnijZdarzenia hooks overridden here.
    /// </summary>
    public class fKonfiguracja : FragmentBazowy
    {
        #region "OBIEKTY WIDOKU"
        AppCompatButton button_KonfiguracjaSystemu;
        AppCompatButton button_KonfiguracjaWygladu;
        AppCompatButton button_KonfiguracjaRachunku;
        FrameLayout button_KonfiguracjaSystemuFrame;
        FrameLayout button_KonfiguracjaWygladuFrame;
        FrameLayout button_KonfiguracjaRachunkuFrame;
        /// <summary>
        /// Root view inflated in OnCreateView; every FindViewById in ZnajdzObiekty searches under
        /// it, so it must be set first.
        /// </summary>
        private View widok;
        /// <summary>
        /// The activity's SupportFragmentManager, so the fragments added on click are managed by
        /// the activity and not as child fragments of this one; the fragment tags "SYSTEM",
        /// "WYGLAD" and "RACHUNEK" are looked up in it.
        /// </summary>
        private FragmentManager p_FragmentManager;
        private ConstraintLayout p_ConstraintLayout;
        public AppCompatTextView p_TekstUstawien;
        public AppCompatTextView version_text;
        private ImageView p_IkonkaToolbara;
        /// <summary>
        /// Holds the button found by the theme search in Pokoloruj until the restyle after it has
        /// run; the lambdas there read it, and it is reset to null at the end of that step.
        /// </summary>
        private AppCompatButton ButtonPomocniczy;
        #endregion

        /// <summary>
        /// Buttons in the order System, Wygląd, Rachunek; Pokoloruj and Button_Click loop over them
        /// to restyle every button at once.
        /// </summary>
        private List<AppCompatButton> ListaPrzyciskow = new List<AppCompatButton>();
        /// <summary>
        /// Frames around the buttons in the same order; a frame is matched to its button only by
        /// equal Tag strings, not by position.
        /// </summary>
        private List<FrameLayout> ListaFramow = new List<FrameLayout>();

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false, so the container places the returned view itself.
            widok = inflater.Inflate(Resource.Layout.konfiguracja, container, false);
            // Taken from the activity here because the click handler needs it and Activity is
            // available once the view is being created.
            p_FragmentManager = Activity.SupportFragmentManager;
            // Must run before the other three calls, since they dereference the fields and lists
            // it fills.
            ZnajdzObiekty();
            WpiszNazwy();
            // Passing null skips the theme-change search, so this first pass only applies the base
            // colours.
            Pokoloruj(null);
            PodepnijZdarzenia();
            return widok;
        }

        /// <summary>
        /// Looks up every view under widok and appends the buttons and frames to the lists.
        /// </summary>
        public override void ZnajdzObiekty()
        {
            button_KonfiguracjaSystemu = widok.FindViewById<AppCompatButton>(Resource.Id.button_KonfiguracjaSystemu);
            button_KonfiguracjaWygladu = widok.FindViewById<AppCompatButton>(Resource.Id.button_KonfiguracjaWygladu);
            button_KonfiguracjaRachunku = widok.FindViewById<AppCompatButton>(Resource.Id.button_KonfiguracjaRachunku);
            button_KonfiguracjaSystemuFrame = widok.FindViewById<FrameLayout>(Resource.Id.button_KonfiguracjaSystemuFrame);
            button_KonfiguracjaWygladuFrame = widok.FindViewById<FrameLayout>(Resource.Id.button_KonfiguracjaWygladuFrame);
            button_KonfiguracjaRachunkuFrame = widok.FindViewById<FrameLayout>(Resource.Id.button_KonfiguracjaRachunkuFrame);
            // Add appends, so each call on the same instance adds the three frames again; the
            // lists hold entries from every call made so far.
            ListaFramow.Add(button_KonfiguracjaSystemuFrame);
            ListaFramow.Add(button_KonfiguracjaWygladuFrame);
            ListaFramow.Add(button_KonfiguracjaRachunkuFrame);
            p_ConstraintLayout = widok.FindViewById<ConstraintLayout>(Resource.Id.ConstraintLayoutTytuł);
            p_TekstUstawien = widok.FindViewById<AppCompatTextView>(Resource.Id.textViewKonfiguracja);
            version_text = widok.FindViewById<AppCompatTextView>(Resource.Id.textViewVersjaAplikacji);
            p_IkonkaToolbara = widok.FindViewById<ImageView>(Resource.Id.ikonaKonfiguracji);
            ListaPrzyciskow.Add(button_KonfiguracjaSystemu);
            ListaPrzyciskow.Add(button_KonfiguracjaWygladu);
            ListaPrzyciskow.Add(button_KonfiguracjaRachunku);
        }

        /// <summary>
        /// Sets the visible texts and the Tags that the rest of the fragment keys on, then fills
        /// the version label.
        /// </summary>
        public override void WpiszNazwy()
        {
            button_KonfiguracjaSystemu.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Konfiguracja Systemu");
            // Text goes through NazwaPoTlumaczeniu, but the Tag keeps the untranslated string, so
            // the switch in Button_Click and the frame matching work whatever the displayed
            // language.
            button_KonfiguracjaSystemu.Tag = "Konfiguracja Systemu";
            button_KonfiguracjaSystemuFrame.Tag = "Konfiguracja Systemu";
            button_KonfiguracjaWygladu.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Konfiguracja Wyglądu");
            button_KonfiguracjaWygladu.Tag = "Konfiguracja Wyglądu";
            button_KonfiguracjaWygladuFrame.Tag = "Konfiguracja Wyglądu";
            button_KonfiguracjaRachunku.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Konfiguracja Rachunku");
            button_KonfiguracjaRachunku.Tag = "Konfiguracja Rachunku";
            button_KonfiguracjaRachunkuFrame.Tag = "Konfiguracja Rachunku";
            // Everything above the try runs unguarded; only the version and address lookup is
            // inside it.
            p_TekstUstawien.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Konfiguracja");
            try
            {
                // Flags 0 requests the basic package info, which is enough for VersionCode and
                // VersionName.
                var Wersja = Context.PackageManager.GetPackageInfo(Context.PackageName, 0);
                // For a VersionCode of 12 and VersionName "1.4" this gives "v. Code: 12, v. Name:
                // 1.4", and the address part is appended after it.
                var version = "v. Code: " + Wersja.VersionCode + ", v. Name: " + Wersja.VersionName;

                // Resolves the addresses for the device's own host name.
                IPAddress[] localIps = Dns.GetHostAddresses(Dns.GetHostName());
                // The break after the first pass means only the address at index 0 is appended; an
                // empty array appends nothing.
                for (int i = 0; i <= localIps.Length - 1; i++)
                {
                    IPAddress machinIp = localIps[i];
                    version += ",  IP Adress: " + machinIp.ToString();
                    break;
                }
                // Any exception above is swallowed by the empty catch, so the label keeps its text
                // from the layout.
                version_text.Text = version;
            }
            catch { }
        }

        /// <summary>
        /// With a previous theme, finds the button highlighted under that theme and highlights it
        /// again in the current colours. It then gives every other button and frame the base style
        /// and finally colours the title bar. Without a previous theme, everything gets the base
        /// style.
        /// </summary>
        public override void Pokoloruj(EnumMotywyAplikacji? StaryMotyw = null)
        {
            // Read only inside the block below, where the branch to take is chosen.
            bool CzyStaryMotywHc = false;
            // The search for a previously highlighted button runs only when the caller passes the
            // theme that was in effect before.
            if (StaryMotyw != null)
            {
                // Three cases: the new theme is HighContrast, the old one was and the new one is
                // not, or neither is.
                bool CzyNowyMotywHc = Biezace.AktualnyMotyw == EnumMotywyAplikacji.HighContrast;
                CzyStaryMotywHc = StaryMotyw == EnumMotywyAplikacji.HighContrast;
                // Entering HighContrast, the condition compares each button's background tint with
                // a ColorStateList built from the old theme's KolorHoveru colour.
                if (CzyNowyMotywHc)
                {
                    foreach (AppCompatButton Przycisk in ListaPrzyciskow)
                    {
                        // A matching button gets the current hover background, text and icon
                        // colours and is remembered in ButtonPomocniczy.
                        if (Przycisk.BackgroundTintList == Android.Content.Res.ColorStateList.ValueOf(Android.Graphics.Color.ParseColor(KoloryAplikacji.DajKolor(StaryMotyw.Value, EnumKoloryAplikacji.KolorHoveru))))
                        {
                            Przycisk.BackgroundTintList = KDS_Android.Pomocnicze.Pomocnicza.KolorHoveru;
                            Przycisk.SetTextColor(KDS_Android.Pomocnicze.Pomocnicza.KolorNapisuHoveru);
                            Przycisk.CompoundDrawableTintList = KDS_Android.Pomocnicze.Pomocnicza.KolorIkonySpinneraHover;
                            ButtonPomocniczy = Przycisk;
                            // In HighContrast the frame with the same Tag is tinted with
                            // KolorIkonySpinneraHover as well.
                            ListaFramow.ForEach((s) =>
                            {
                                if (s.Tag.ToString() == ButtonPomocniczy.Tag.ToString())
                                {
                                    s.BackgroundTintList = KDS_Android.Pomocnicze.Pomocnicza.KolorIkonySpinneraHover;
                                }
                            });
                        }
                    }
                }
                else if (CzyStaryMotywHc)
                {
                    // Leaving HighContrast, the condition uses the icon tint and the old theme's
                    // KolorIkonySpinneraHover colour instead of the background tint.
                    foreach(AppCompatButton Przycisk in ListaPrzyciskow)
                    {
                        // A match gets the same current hover styling, and its frame is tinted as
                        // in the HighContrast branch.
                        if (Przycisk.CompoundDrawableTintList == Android.Content.Res.ColorStateList.ValueOf(Android.Graphics.Color.ParseColor(KoloryAplikacji.DajKolor(StaryMotyw.Value, EnumKoloryAplikacji.KolorIkonySpinneraHover))))
                        {
                            Przycisk.BackgroundTintList = KDS_Android.Pomocnicze.Pomocnicza.KolorHoveru;
                            Przycisk.SetTextColor(KDS_Android.Pomocnicze.Pomocnicza.KolorNapisuHoveru);
                            Przycisk.CompoundDrawableTintList = KDS_Android.Pomocnicze.Pomocnicza.KolorIkonySpinneraHover;
                            ButtonPomocniczy = Przycisk;
                            ListaFramow.ForEach((v) =>
                            {
                                if (v.Tag.ToString() == ButtonPomocniczy.Tag.ToString())
                                {
                                    v.BackgroundTintList = KDS_Android.Pomocnicze.Pomocnicza.KolorIkonySpinneraHover;
                                }
                            });
                        }
                    }
                }
                else
                {
                    // Neither theme is HighContrast: the background tint is compared as in the
                    // first branch, but no frame is touched here.
                    foreach (AppCompatButton Przycisk in ListaPrzyciskow)
                    {
                        if (Przycisk.BackgroundTintList == Android.Content.Res.ColorStateList.ValueOf(Android.Graphics.Color.ParseColor(KoloryAplikacji.DajKolor(StaryMotyw.Value, EnumKoloryAplikacji.KolorHoveru))))
                        {
                            Przycisk.BackgroundTintList = KDS_Android.Pomocnicze.Pomocnicza.KolorHoveru;
                            Przycisk.SetTextColor(KDS_Android.Pomocnicze.Pomocnicza.KolorNapisuHoveru);
                            Przycisk.CompoundDrawableTintList = KDS_Android.Pomocnicze.Pomocnicza.KolorIkonySpinneraHover;
                            ButtonPomocniczy = Przycisk;
                        }
                    }
                }
            }
            // A button was found by the search: every other button and frame is reset to the base
            // style.
            if (ButtonPomocniczy != null)
            {
                ListaPrzyciskow.ForEach((x) =>
                {
                    // The remembered button is skipped, so its hover colours set above stay in
                    // place.
                    if(x.Tag != ButtonPomocniczy.Tag)
                    {
                        x.BackgroundTintList = KDS_Android.Pomocnicze.Pomocnicza.KolorMenu;
                        x.SetTextColor(KDS_Android.Pomocnicze.Pomocnicza.KolorFontuMenuDolnego);
                        x.CompoundDrawableTintList = KDS_Android.Pomocnicze.Pomocnicza.KolorIkonySpinnera;
                    }
                });
                // In HighContrast, frames other than the remembered button's get
                // KolorIkonySpinnera; otherwise every frame, the remembered one included, is made
                // transparent.
                if(Biezace.AktualnyMotyw == EnumMotywyAplikacji.HighContrast)
                {
                    ListaFramow.ForEach((y) =>
                    {
                        if(y.Tag.ToString() != ButtonPomocniczy.Tag.ToString())
                        {
                            y.BackgroundTintList = KDS_Android.Pomocnicze.Pomocnicza.KolorIkonySpinnera;
                        }
                    });
                }
                else
                {
                    ListaFramow.ForEach((s) =>
                    {
                        s.BackgroundTintList = Android.Content.Res.ColorStateList.ValueOf(Android.Graphics.Color.Transparent);
                    });
                }
                // Cleared so the next call starts with no remembered button.
                ButtonPomocniczy = null;
            }
            else
            {
                // No previous theme or no match: all three buttons get KolorMenu,
                // KolorFontuMenuDolnego and KolorIkonySpinnera.
                ListaPrzyciskow.ForEach((Przycisk) =>
                {
                    Przycisk.BackgroundTintList = KDS_Android.Pomocnicze.Pomocnicza.KolorMenu;
                    Przycisk.SetTextColor(KDS_Android.Pomocnicze.Pomocnicza.KolorFontuMenuDolnego);
                    Przycisk.CompoundDrawableTintList = KDS_Android.Pomocnicze.Pomocnicza.KolorIkonySpinnera;
                });
                // Frames are tinted only in HighContrast; in other themes they are transparent.
                if (Biezace.AktualnyMotyw == EnumMotywyAplikacji.HighContrast)
                {
                    ListaFramow.ForEach((s) =>
                    {
                        s.BackgroundTintList = KDS_Android.Pomocnicze.Pomocnicza.KolorIkonySpinnera;
                    });
                }
                else
                {
                    ListaFramow.ForEach((s) =>
                    {
                        s.BackgroundTintList = Android.Content.Res.ColorStateList.ValueOf(Android.Graphics.Color.Transparent);
                    });
                }
            }
            // The title bar, its icon and both labels are recoloured on every call, whichever
            // branch ran above.
            p_ConstraintLayout.BackgroundTintList = KDS_Android.Pomocnicze.Pomocnicza.KolorTlaToolbara;
            p_IkonkaToolbara.SetColorFilter(KDS_Android.Pomocnicze.Pomocnicza.KolorTlaIkonekC);
            p_TekstUstawien.SetTextColor(KDS_Android.Pomocnicze.Pomocnicza.KolorFontuMenuDolnego);
            version_text.SetTextColor(KDS_Android.Pomocnicze.Pomocnicza.KolorFontuMenuDolnego);
        }

        /// <summary>
        /// All three buttons share one handler, which tells them apart by Tag.
        /// </summary>
        public override void PodepnijZdarzenia()
        {
            button_KonfiguracjaSystemu.Click += Button_Click;
            button_KonfiguracjaWygladu.Click += Button_Click;
            button_KonfiguracjaRachunku.Click += Button_Click;
        }

        /// <summary>
        /// Toggles the settings fragment for the clicked button and restyles the buttons. It first
        /// removes the other two fragments, then removes its own if present or adds a new one if
        /// not. For example, with System open, a click on Wygląd removes "SYSTEM", finds no
        /// "WYGLAD" and adds fKonfiguracjaWygladu; a second click on Wygląd finds "WYGLAD" and
        /// removes it.
        /// </summary>
        private void Button_Click(object sender, EventArgs e)
        {
            // Anything other than an AppCompatButton is ignored before the handler is touched.
            if (!(sender is AppCompatButton))
                return;
            AppCompatButton Klikniety = sender as AppCompatButton;
            // Detached here and reattached as the last step, so the button is without this handler
            // while the method runs.
            Klikniety.Click -= Button_Click;


            // Works on the untranslated Tag set in WpiszNazwy; a Tag matching no case skips the
            // switch, and only the reset of the other buttons below runs.
            switch (Klikniety.Tag.ToString())
            {
                case "Konfiguracja Systemu":
                    {
                        // The other two fragments are removed first, so this handler never leaves
                        // more than one of the three in place.
                        var fConfigWygladu = p_FragmentManager.FindFragmentByTag("WYGLAD");
                        if (fConfigWygladu != null)
                            p_FragmentManager.BeginTransaction().Remove(fConfigWygladu).Commit();

                        var fConfigRachunek = p_FragmentManager.FindFragmentByTag("RACHUNEK");
                        if (fConfigRachunek != null)
                            p_FragmentManager.BeginTransaction().Remove(fConfigRachunek).Commit();
                        // If the System fragment is already present, the click closes it.
                        var fConfigSystem = p_FragmentManager.FindFragmentByTag("SYSTEM");
                        if (fConfigSystem != null)
                        {
                            p_FragmentManager.BeginTransaction().Remove(fConfigSystem).Commit();
                            // The closed button returns to the base colours and its PaintFlags
                            // lose UnderlineText.
                            Klikniety.BackgroundTintList = KDS_Android.Pomocnicze.Pomocnicza.KolorMenu;
                            Klikniety.SetTextColor(KDS_Android.Pomocnicze.Pomocnicza.KolorFontuMenuDolnego);
                            Klikniety.CompoundDrawableTintList = KDS_Android.Pomocnicze.Pomocnicza.KolorIkonySpinnera;
                            // PaintFlagsToChangingText is the base flag set; the open state adds
                            // UnderlineText to it.
                            Klikniety.PaintFlags = KDS_Android.Pomocnicze.Pomocnicza.PaintFlagsToChangingText;
                            if(Biezace.AktualnyMotyw == EnumMotywyAplikacji.HighContrast)
                            {
                                ListaFramow.Where((X) => Klikniety.Tag.ToString() == X.Tag.ToString()).ToList().ForEach((Y) =>
                                {
                                    Y.BackgroundTintList = KDS_Android.Pomocnicze.Pomocnicza.KolorIkonySpinnera;
                                });
                            }
                        }
                        else
                        {
                            // Otherwise a new fKonfiguracjaSystemu is added to
                            // framelayoutLewaStrona under the tag "SYSTEM", which the lookups
                            // above depend on.
                            p_FragmentManager.BeginTransaction().Add(Resource.Id.framelayoutLewaStrona, new fKonfiguracjaSystemu(), "SYSTEM").Commit();
                            Klikniety.BackgroundTintList = KDS_Android.Pomocnicze.Pomocnicza.KolorHoveru;
                            Klikniety.SetTextColor(KDS_Android.Pomocnicze.Pomocnicza.KolorNapisuHoveru);
                            Klikniety.CompoundDrawableTintList = KDS_Android.Pomocnicze.Pomocnicza.KolorIkonySpinneraHover;
                            // The open state is marked by the hover colours plus underlined text.
                            Klikniety.PaintFlags = KDS_Android.Pomocnicze.Pomocnicza.PaintFlagsToChangingText | Android.Graphics.PaintFlags.UnderlineText;
                            if (Biezace.AktualnyMotyw == EnumMotywyAplikacji.HighContrast)
                            {
                                // In HighContrast the frame with the clicked button's Tag gets the
                                // hover icon colour too.
                                ListaFramow.Where((X) => Klikniety.Tag.ToString() == X.Tag.ToString()).ToList().ForEach((Y) =>
                                {
                                    Y.BackgroundTintList = KDS_Android.Pomocnicze.Pomocnicza.KolorIkonySpinneraHover;
                                });
                            }
                        }
                        break;
                    }
                case "Konfiguracja Wyglądu":
                    {
                        // Same toggle as the System case, for the "WYGLAD" tag and
                        // fKonfiguracjaWygladu.
                        var fConfigSystem = p_FragmentManager.FindFragmentByTag("SYSTEM");
                        if (fConfigSystem != null)
                            p_FragmentManager.BeginTransaction().Remove(fConfigSystem).Commit();
                        var fConfigRachunek = p_FragmentManager.FindFragmentByTag("RACHUNEK");
                        if (fConfigRachunek != null)
                            p_FragmentManager.BeginTransaction().Remove(fConfigRachunek).Commit();
                        var fConfigWygladu = p_FragmentManager.FindFragmentByTag("WYGLAD");
                        if (fConfigWygladu != null)
                        {
                            p_FragmentManager.BeginTransaction().Remove(fConfigWygladu).Commit();
                            Klikniety.BackgroundTintList = KDS_Android.Pomocnicze.Pomocnicza.KolorMenu;
                            Klikniety.SetTextColor(KDS_Android.Pomocnicze.Pomocnicza.KolorFontuMenuDolnego);
                            Klikniety.CompoundDrawableTintList = KDS_Android.Pomocnicze.Pomocnicza.KolorIkonySpinnera;
                            Klikniety.PaintFlags = KDS_Android.Pomocnicze.Pomocnicza.PaintFlagsToChangingText;
                            if (Biezace.AktualnyMotyw == EnumMotywyAplikacji.HighContrast)
                            {
                                ListaFramow.Where((X) => Klikniety.Tag.ToString() == X.Tag.ToString()).ToList().ForEach((Y) =>
                                {
                                    Y.BackgroundTintList = KDS_Android.Pomocnicze.Pomocnicza.KolorIkonySpinnera;
                                });
                            }
                        }
                        else
                        {
                            p_FragmentManager.BeginTransaction().Add(Resource.Id.framelayoutLewaStrona, new fKonfiguracjaWygladu(), "WYGLAD").Commit();
                            Klikniety.BackgroundTintList = KDS_Android.Pomocnicze.Pomocnicza.KolorHoveru;
                            Klikniety.SetTextColor(KDS_Android.Pomocnicze.Pomocnicza.KolorNapisuHoveru);
                            Klikniety.CompoundDrawableTintList = KDS_Android.Pomocnicze.Pomocnicza.KolorIkonySpinneraHover;
                            Klikniety.PaintFlags = KDS_Android.Pomocnicze.Pomocnicza.PaintFlagsToChangingText | Android.Graphics.PaintFlags.UnderlineText;
                            if (Biezace.AktualnyMotyw == EnumMotywyAplikacji.HighContrast)
                            {
                                ListaFramow.Where((X) => Klikniety.Tag.ToString() == X.Tag.ToString()).ToList().ForEach((Y) =>
                                {
                                    Y.BackgroundTintList = KDS_Android.Pomocnicze.Pomocnicza.KolorIkonySpinneraHover;
                                });
                            }
                        }
                        break;
                    }
                case "Konfiguracja Rachunku":
                    {
                        // Same toggle again, for the "RACHUNEK" tag and fKonfiguracjaRachunku.
                        var fConfigSystem = p_FragmentManager.FindFragmentByTag("SYSTEM");
                        if (fConfigSystem != null)
                            p_FragmentManager.BeginTransaction().Remove(fConfigSystem).Commit();
                        var fConfigWygladu = p_FragmentManager.FindFragmentByTag("WYGLAD");
                        if (fConfigWygladu != null)
                            p_FragmentManager.BeginTransaction().Remove(fConfigWygladu).Commit();
                        var fConfigRachunek = p_FragmentManager.FindFragmentByTag("RACHUNEK");
                        if (fConfigRachunek != null)
                        {
                            p_FragmentManager.BeginTransaction().Remove(fConfigRachunek).Commit();
                            Klikniety.BackgroundTintList = KDS_Android.Pomocnicze.Pomocnicza.KolorMenu;
                            Klikniety.SetTextColor(KDS_Android.Pomocnicze.Pomocnicza.KolorFontuMenuDolnego);
                            Klikniety.CompoundDrawableTintList = KDS_Android.Pomocnicze.Pomocnicza.KolorIkonySpinnera;
                            Klikniety.PaintFlags = KDS_Android.Pomocnicze.Pomocnicza.PaintFlagsToChangingText;
                            if (Biezace.AktualnyMotyw == EnumMotywyAplikacji.HighContrast)
                            {
                                ListaFramow.Where((X) => Klikniety.Tag.ToString() == X.Tag.ToString()).ToList().ForEach((Y) =>
                                {
                                    Y.BackgroundTintList = KDS_Android.Pomocnicze.Pomocnicza.KolorIkonySpinnera;
                                });
                            }
                        }
                        else
                        {
                            p_FragmentManager.BeginTransaction().Add(Resource.Id.framelayoutLewaStrona, new fKonfiguracjaRachunku(), "RACHUNEK").Commit();
                            Klikniety.BackgroundTintList = KDS_Android.Pomocnicze.Pomocnicza.KolorHoveru;
                            Klikniety.SetTextColor(KDS_Android.Pomocnicze.Pomocnicza.KolorNapisuHoveru);
                            Klikniety.CompoundDrawableTintList = KDS_Android.Pomocnicze.Pomocnicza.KolorIkonySpinneraHover;
                            Klikniety.PaintFlags = KDS_Android.Pomocnicze.Pomocnicza.PaintFlagsToChangingText | Android.Graphics.PaintFlags.UnderlineText;
                            if (Biezace.AktualnyMotyw == EnumMotywyAplikacji.HighContrast)
                            {
                                ListaFramow.Where((X) => Klikniety.Tag.ToString() == X.Tag.ToString()).ToList().ForEach((Y) =>
                                {
                                    Y.BackgroundTintList = KDS_Android.Pomocnicze.Pomocnicza.KolorIkonySpinneraHover;
                                });
                            }
                        }
                        break;
                    }
            }

            // Buttons whose Tag differs from the clicked one's get the base style and no
            // underline, so only the clicked button can show the open state.
            foreach (AppCompatButton Przycisk in ListaPrzyciskow)
            {
                if (Przycisk.Tag != Klikniety.Tag)
                {
                    Przycisk.BackgroundTintList = KDS_Android.Pomocnicze.Pomocnicza.KolorMenu;
                    Przycisk.SetTextColor(KDS_Android.Pomocnicze.Pomocnicza.KolorFontuMenuDolnego);
                    Przycisk.CompoundDrawableTintList = KDS_Android.Pomocnicze.Pomocnicza.KolorIkonySpinnera;
                    Przycisk.PaintFlags = KDS_Android.Pomocnicze.Pomocnicza.PaintFlagsToChangingText;
                }
            }
            // In HighContrast, frames of the other buttons get the base icon colour; in other
            // themes they are left as they are.
            if (Biezace.AktualnyMotyw == EnumMotywyAplikacji.HighContrast)
            {
                ListaFramow.Where((X) => Klikniety.Tag.ToString() != X.Tag.ToString()).ToList().ForEach((Y) =>
                {
                    Y.BackgroundTintList = KDS_Android.Pomocnicze.Pomocnicza.KolorIkonySpinnera;
                });
            }
            // Reattaches the handler detached at the start, so the button responds to the next
            // click.
            Klikniety.Click += Button_Click;
        }
    }
}
