/*
 * Shows a theme picker with four themes, each offered both as a preview image and as a switch, and
 * keeps the two in step through shared English Tag strings. OnCreateView inflates the layout and
 * then looks up the widgets, labels them, colors them and wires their clicks, in that order. A
 * switch click only forwards to the matching image's click handler. That handler does the real
 * work: it checks the chosen switch and clears the rest, then passes the new theme to
 * ObslugaLiteDB.Singleton.NadpiszMotyw and refreshes the shared colors. It then recolors this
 * screen and asks the fragment tagged "MENU" to recolor itself, given the previous theme.
 */
using Android.OS;
using Android.Views;
using System.Collections.Generic;
using AndroidX.Fragment.App;
using KDS_Android.Pomocnicze;
using AndroidX.AppCompat.Widget;
using System;
using Android.Widget;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Content.Res;

namespace KDS_Android.Fragmenty
{
    public class fKonfiguracjaWygladu : FragmentBazowy
    {
        /// <summary>
        /// Preview images; each pairs with the switch of the same number through an equal Tag set
        /// in WpiszNazwy.
        /// </summary>
        private ImageView ImageView_Motyw1;
        private ImageView ImageView_Motyw2;
        private ImageView ImageView_Motyw3;
        private ImageView ImageView_Motyw4;
        private SwitchCompat ImageView_Switch1;
        private SwitchCompat ImageView_Switch2;
        private SwitchCompat ImageView_Switch3;
        private SwitchCompat ImageView_Switch4;
        /// <summary>
        /// Holds the four switches in order 1 to 4, for the coloring loop in Pokoloruj and the
        /// uncheck loop in ImageViewClick.
        /// </summary>
        private List<SwitchCompat> ListaSwitchy = new List<SwitchCompat>();
        private View widok;
        /// <summary>
        /// Captured from the host activity so ImageViewClick can later find the "MENU" fragment;
        /// Activity must be attached when OnCreateView runs.
        /// </summary>
        private FragmentManager p_FragmentManager;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            widok = inflater.Inflate(KDS_Android.Resource.Layout.fKonfiguracjaWygladu, container, false);

            p_FragmentManager = Activity.SupportFragmentManager;

            // Order matters: Pokoloruj reads the Checked states set and the list filled in
            // ZnajdzObiekty, and the click handlers switch on Tags that WpiszNazwy assigns.
            ZnajdzObiekty();
            WpiszNazwy();
            Pokoloruj();
            PodepnijZdarzenia();

            return widok;
        }

        public override void ZnajdzObiekty()
        {
            ImageView_Motyw1 = widok.FindViewById<ImageView>(KDS_Android.Resource.Id.ImageView_Motyw1);
            ImageView_Motyw2 = widok.FindViewById<ImageView>(KDS_Android.Resource.Id.ImageView_Motyw2);
            ImageView_Motyw3 = widok.FindViewById<ImageView>(KDS_Android.Resource.Id.ImageView_Motyw3);
            ImageView_Motyw4 = widok.FindViewById<ImageView>(KDS_Android.Resource.Id.ImageView_Motyw4);

            ImageView_Switch1 = widok.FindViewById<SwitchCompat>(KDS_Android.Resource.Id.ImageView_Switch1);
            ImageView_Switch2 = widok.FindViewById<SwitchCompat>(KDS_Android.Resource.Id.ImageView_Switch2);
            ImageView_Switch3 = widok.FindViewById<SwitchCompat>(KDS_Android.Resource.Id.ImageView_Switch3);
            ImageView_Switch4 = widok.FindViewById<SwitchCompat>(KDS_Android.Resource.Id.ImageView_Switch4);

            // Checks only the switch for the current theme, leaving the others in their layout
            // state; an unrecognised theme value falls back to the dark switch.
            switch (Biezace.AktualnyMotyw)
            {
                case EnumMotywyAplikacji.CiemnyMotyw:
                    ImageView_Switch1.Checked = true;
                    break;

                case EnumMotywyAplikacji.JasnyMotyw:
                    ImageView_Switch2.Checked = true;
                    break;

                case EnumMotywyAplikacji.Pastel:
                    ImageView_Switch3.Checked = true;
                    break;

                case EnumMotywyAplikacji.HighContrast:
                    ImageView_Switch4.Checked = true;
                    break;

                default:
                    ImageView_Switch1.Checked = true;
                    break;
            }

            ListaSwitchy.Clear(); // widok może powstać znów dla tego samego fragmentu
            ListaSwitchy.Add(ImageView_Switch1);
            ListaSwitchy.Add(ImageView_Switch2);
            ListaSwitchy.Add(ImageView_Switch3);
            ListaSwitchy.Add(ImageView_Switch4);
        }

        public override void WpiszNazwy()
        {
            ImageView_Switch1.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Dark Mode");
            // The Tag keeps the untranslated English key, so the handlers compare fixed strings
            // whatever language the Text is shown in.
            ImageView_Switch1.Tag = "Dark Mode";

            ImageView_Switch2.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Light Mode");
            ImageView_Switch2.Tag = "Light Mode";

            ImageView_Switch3.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Sweet Pastel");
            ImageView_Switch3.Tag = "Sweet Pastel";

            ImageView_Switch4.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("High Contrast");
            ImageView_Switch4.Tag = "High Contrast";

            // Images carry the same keys as their switches, which is what lets ImageViewClick keep
            // only the matching switch checked.
            ImageView_Motyw1.Tag = "Dark Mode";
            ImageView_Motyw2.Tag = "Light Mode";
            ImageView_Motyw3.Tag = "Sweet Pastel";
            ImageView_Motyw4.Tag = "High Contrast";
        }

        public override void Pokoloruj()
        {
            ImageView_Switch1.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            ImageView_Switch2.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            ImageView_Switch3.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            ImageView_Switch4.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);

            // Thumb tint marks the selection: the checked switch takes the toolbar background
            // color list, and every other switch is light gray. Track tint is light gray under the
            // light theme and white otherwise. Because it reads Biezace.AktualnyMotyw at call
            // time, rerunning it after a theme change uses whatever value that field then holds.
            ListaSwitchy.ForEach(X =>
            {
                if (X.Checked)
                {
                    X.ThumbDrawable.SetTintList(Pomocnicza.KolorTlaToolbara);
                }
                else
                {
                    X.ThumbDrawable.SetTintList(ColorStateList.ValueOf(Color.LightGray));
                }

                if (Biezace.AktualnyMotyw == EnumMotywyAplikacji.JasnyMotyw)
                {
                    X.TrackDrawable.SetTintList(ColorStateList.ValueOf(Color.LightGray));
                }
                else
                {
                    X.TrackDrawable.SetTintList(ColorStateList.ValueOf(Color.White));
                }
            });
        }

        public override void PodepnijZdarzenia()
        {
            ImageView_Switch1.Click += Switch_Click;
            ImageView_Switch2.Click += Switch_Click;
            ImageView_Switch3.Click += Switch_Click;
            ImageView_Switch4.Click += Switch_Click;

            ImageView_Motyw1.Click += ImageViewClick;
            ImageView_Motyw2.Click += ImageViewClick;
            ImageView_Motyw3.Click += ImageViewClick;
            ImageView_Motyw4.Click += ImageViewClick;
        }

        /// <summary>
        /// A CompoundButton flips its own Checked state before Click is raised, so tapping the
        /// switch of the active theme arrives here already unchecked.
        /// </summary>
        private void Switch_Click(object sender, EventArgs e)
        {
            if (!(sender is SwitchCompat))
            {
                return;
            }

            SwitchCompat senderComp = sender as SwitchCompat;
            switch (senderComp.Tag.ToString())
            {
                case "Dark Mode":
                    if (Biezace.AktualnyMotyw == EnumMotywyAplikacji.CiemnyMotyw)
                    {
                        // Re-checks the active theme's switch, so a theme can't be switched off
                        // without picking another; nothing is saved.
                        senderComp.Checked = true;
                        return;
                    }

                    // CallOnClick runs the image's click listener directly, so switch and image
                    // share one code path for changing the theme.
                    ImageView_Motyw1.CallOnClick();
                    break;

                case "Light Mode":
                    if (Biezace.AktualnyMotyw == EnumMotywyAplikacji.JasnyMotyw)
                    {
                        senderComp.Checked = true;
                        return;
                    }

                    ImageView_Motyw2.CallOnClick();
                    break;

                case "Sweet Pastel":
                    if (Biezace.AktualnyMotyw == EnumMotywyAplikacji.Pastel)
                    {
                        senderComp.Checked = true;
                        return;
                    }

                    ImageView_Motyw3.CallOnClick();
                    break;

                case "High Contrast":
                    if (Biezace.AktualnyMotyw == EnumMotywyAplikacji.HighContrast)
                    {
                        senderComp.Checked = true;
                        return;
                    }

                    ImageView_Motyw4.CallOnClick();
                    break;

                // An unknown tag is treated as the dark theme.
                default:
                    if (Biezace.AktualnyMotyw == EnumMotywyAplikacji.CiemnyMotyw)
                    {
                        senderComp.Checked = true;
                        return;
                    }

                    ImageView_Motyw1.CallOnClick();
                    break;
            }
        }

        /// <summary>
        /// Applies the theme named by the tapped image's Tag, or does nothing if that theme is
        /// already active. The steps run in order: select the switch, clear the others, save,
        /// refresh the colors, then repaint this screen and the menu.
        /// </summary>
        private void ImageViewClick(object sender, EventArgs e)
        {
            if (!(sender is ImageView))
            {
                return;
            }

            ImageView senderImg = sender as ImageView;
            EnumMotywyAplikacji NaKtoryMotyw;

            switch (senderImg.Tag.ToString())
            {
                case "Dark Mode":
                    // Early return: tapping the active theme's image saves nothing and recolors
                    // nothing.
                    if (Biezace.AktualnyMotyw == EnumMotywyAplikacji.CiemnyMotyw)
                    {
                        return;
                    }

                    ImageView_Switch1.Checked = true;
                    NaKtoryMotyw = EnumMotywyAplikacji.CiemnyMotyw;
                    break;

                case "Light Mode":
                    if (Biezace.AktualnyMotyw == EnumMotywyAplikacji.JasnyMotyw)
                    {
                        return;
                    }

                    ImageView_Switch2.Checked = true;
                    NaKtoryMotyw = EnumMotywyAplikacji.JasnyMotyw;
                    break;

                case "Sweet Pastel":
                    if (Biezace.AktualnyMotyw == EnumMotywyAplikacji.Pastel)
                    {
                        return;
                    }

                    ImageView_Switch3.Checked = true;
                    NaKtoryMotyw = EnumMotywyAplikacji.Pastel;
                    break;

                case "High Contrast":
                    if (Biezace.AktualnyMotyw == EnumMotywyAplikacji.HighContrast)
                    {
                        return;
                    }

                    ImageView_Switch4.Checked = true;
                    NaKtoryMotyw = EnumMotywyAplikacji.HighContrast;
                    break;

                // Unlike the named cases, this branch has no early return, so an unknown tag
                // always reapplies the dark theme.
                default:
                    ImageView_Switch1.Checked = true;
                    NaKtoryMotyw = EnumMotywyAplikacji.CiemnyMotyw;
                    break;
            }

            // Unchecks each switch whose key differs from the image's key. For example, tapping
            // the "Sweet Pastel" image leaves only Switch3 checked.
            foreach (SwitchCompat SC in ListaSwitchy)
            {
                if (SC.Tag.ToString() != senderImg.Tag.ToString())
                {
                    SC.Checked = false;
                }
            }

            // Captured before saving, so the menu fragment can be told which theme it is leaving.
            EnumMotywyAplikacji StaryMotyw = Biezace.AktualnyMotyw;

            // The enum is passed as its byte value, so theme values must fit in 0 to 255.
            ObslugaLiteDB.Singleton.NadpiszMotyw((byte)NaKtoryMotyw);
            // Must run before Pokoloruj, which reads Pomocnicza's colors; in the other order this
            // screen would be painted with the previous theme's colors.
            Pomocnicza.PrzypiszNoweKolory();

            Pokoloruj();

            // FindFragmentByTag returns null when no fragment with that tag is in the manager, so
            // the menu is then simply not recolored. The cast throws if the "MENU" fragment is not
            // an fKonfiguracja.
            fKonfiguracja fKon = (fKonfiguracja)p_FragmentManager.FindFragmentByTag("MENU");
            if (fKon != null)
            {
                fKon.Pokoloruj(StaryMotyw);
            }
        }
    }
}
