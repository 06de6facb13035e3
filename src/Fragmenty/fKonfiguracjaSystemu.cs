/*
 * Shows and edits the application's general configuration. It reads stored configuration lines
 * from ObslugaLiteDB.Singleton and flags from the static Biezace, shows them in labels, inline
 * edit fields and switches, and writes changes back to both. OnCreateView runs setup in a fixed
 * order (find views, set translated texts and tags, colour, fill values, attach handlers), so
 * filling the controls does not fire the save handlers. A tapped label goes to TextViewClick,
 * which acts on the label's untranslated Tag: it opens an option list answered in
 * OnAnswerSelected, opens an AlertDialog popup, starts printer selection or focuses an inline
 * field. Inline fields save when they lose focus, server fields on every keystroke and switches on
 * every toggle, while the line-status popup is turned into a digit string and saved only when
 * cancelled, in OnCancel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using AndroidX.Fragment.App;
using Android.Graphics;
using static Android.Widget.TextView;
using KDS_Android.Pomocnicze;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.AppCompat.Widget;
using Android.Provider;
using Android.Media;
using static AndroidX.Fragment.App.FragmentManager;
using System.IO.Ports;
using KDS_Android.Views;

using static Android.Views.ActionMode;
using System.Drawing;
using Color = Android.Graphics.Color;
using Android.Content.Res;


namespace KDS_Android.Fragmenty
{
    /// <summary>
    /// The fragment is its own listener for several callbacks. Edit-field focus changes arrive in
    /// OnFocusChange, cancelled popups in OnCancel, finished sound samples in OnCompletion,
    /// option-list answers in OnAnswerSelected and colour-dialog picks in OnColorSelected. Code
    /// that shows a dialog passes "this" to it, so every such dialog reports back to this one
    /// instance.
    /// </summary>
    public class fKonfiguracjaSystemu : FragmentBazowy, View.IOnFocusChangeListener, IDialogInterfaceOnCancelListener, MediaPlayer.IOnCompletionListener, QuestionDialogFragment.IQuestionDialogListener, ColorSettingsDialogFragment.IColorSettingsListener
    {
        /// <summary>
        /// Row captions. Each one gets a translated Text and an untranslated Tag in WpiszNazwy, and
        /// TextViewClick decides what to do by that Tag. The Tag also pairs a caption with its edit
        /// field in OnFocusChange.
        /// </summary>
        AppCompatTextView textView_KonfiguracjaJezyk;
        AppCompatTextView textView_KonfiguracjaRodzajSystemu;
        AppCompatTextView textView_KonfiguracjaSerwer;
        AppCompatTextView textView_KonfiguracjaIloscMiejscPoPrzecinku;
        AppCompatTextView textView_KonfiguracjaRodzajWagi;
        AppCompatTextView textView_CzyWagaPodlacznona;
        AppCompatTextView textView_Dzwiek;
        AppCompatTextView textView_Drukarka;
        AppCompatTextView textView_NazwaKonfiguracjaSystemu;
        AppCompatTextView textView_ZycieRachunku;
        AppCompatTextView textView_NazwaWielkoscRachunku;
        AppCompatTextView textView_SekundyDoOdswierzeniaRachunkow;
        AppCompatTextView textView_WielkoscMenuDolnego;
        AppCompatTextView textView_ZmianaPoCzasie1;
        /// <summary>
        /// Value views shown beside the captions. The AppCompatEditText ones save their content
        /// when they lose focus. Most are hidden in ZnajdzObiekty and made visible again only when
        /// WpiszDaneDoKontrolek finds a stored configuration line for them.
        /// </summary>
        AppCompatTextView textView_KonfiguracjaJezykEdit;
        AppCompatTextView textView_KonfiguracjaRodzajSystemuEdit;
        AppCompatTextView textView_KonfiguracjaIloscMiejscPoPrzecinkuEdit;
        AppCompatTextView textView_KonfiguracjaRodzajWagiEdit;
        AppCompatTextView textView_PoJakimCzasieLinijkaJakoDobonowana;
        AppCompatEditText textView_CzyWagaPodlacznonaEdit;
        AppCompatEditText textView_NazwaWielkoscRachunkuEdit;
        AppCompatEditText textView_SekundyDoOdswierzeniaRachunkowEdit;
        AppCompatEditText textView_WielkoscMenuDolnegoEdit;
        AppCompatEditText EditText_PoJakimCzasieLinijkaJakoDobonowana;

        /// <summary>
        /// Containers behind the parameter list. Pokoloruj gives them the menu background tint.
        /// </summary>
        ConstraintLayout ConstraintListaParametrowKonfiguracji;
        ConstraintLayout ConstraintListaParametrowKonfiguracji2;
        LinearLayoutCompat LinearTekstIkonaDoKonfSystemu;
        LinearLayoutCompat LinearZycieRachunkuIkony;
        /// <summary>
        /// Captions that take part in highlight resets in TextViewClick and in Tag matching in
        /// OnFocusChange. textView_Drukarka is not in this list, so highlighting another row never
        /// resets it; only OnCancel resets it.
        /// </summary>
        List<AppCompatTextView> ListaTextView = new List<AppCompatTextView>();
        /// <summary>
        /// Value views that are hidden at start and swept with ClearFocus by the switch handlers
        /// and menu entries. Clearing focus makes a focused field lose focus, and OnFocusChange
        /// then saves it. textView_CzyWagaPodlacznonaEdit is not in this list, so these sweeps skip
        /// it.
        /// </summary>
        List<View> ListatViewEdit = new List<View>();
        /// <summary>
        /// Rows of the line-status popup, in a fixed order that OnCancel reads by position. The
        /// list starts empty and is filled only when WywolajMenuZycieRachunku builds the popup,
        /// which is why OnCancel tests Count &gt; 4 before rebuilding the status configuration.
        /// </summary>
        List<AppCompatTextView> ListaTVZycieRachunku = new List<AppCompatTextView>();

        /// <summary>
        /// Icon next to the screen title. Pokoloruj gives it the hover colour filter.
        /// </summary>
        ImageView IkonaDoTextView_NazwaKonfiguracjaSystemu;
        /// <summary>
        /// Status icons in the line-status strip. Their visibility follows the digits in
        /// Biezace.KonfiguracjaTypowLinijek at load and is set again in OnCancel after the popup
        /// has been edited. delete_icons_s follows Biezace.CzyMozeUsuwac instead of a digit.
        /// </summary>
        ImageView icons_rachunek_18;
        ImageView produkcja_icon_s;
        ImageView wyprodukowany_icon_s;
        ImageView do_odbioru_icon_s;
        ImageView zatwierdzony_do_odbioru_icon_s;
        ImageView wydany_icon_s;
        ImageView delete_icons_s;
        ImageView IkonaWydrukowany;

        /// <summary>
        /// Each switch mirrors one Biezace flag and one configuration line. The state is loaded in
        /// WpiszDaneDoKontrolek, and each toggle is saved by its own CheckedChange handler.
        /// </summary>
        SwitchCompat SwitchCompat_CzyPokazywacTylkoZmienione;
        SwitchCompat SwitchCompat_CzyPokazywacZawartoscSkladnika;
        SwitchCompat SwitchCompat_CzyPokazywacPinezke;
        SwitchCompat SwitchCompat_CzyPokazywacZegar;
        SwitchCompat SwitchCompat_CzySumaLinijekBezDzieleniaNaKolejnosc;
        SwitchCompat SwitchCompat_CzyNoweRachunkiZLewej;
        SwitchCompat SwitchCompat_CzyZaznaczacCalaKolejnosc;
        SwitchCompat SwitchCompat_CzyPokazywacGarmazerke;
        SwitchCompat SwitchCompat_CzyLiczycRachunki;
        SwitchCompat SwitchCompat_CzyWysylacWiadomoscDoKelnera;
        SwitchCompat SwitchCompat_CzyWyjaczycDzwiek;
        SwitchCompat SwitchCompat_CzyPokazywacNaStolik;
        SwitchCompat SwitchCompat_CzyPokazywacNaWynos;
        SwitchCompat SwitchCompat_CzyPokazywacZDostawa;
        SwitchCompat SwitchCompat_CzyPokazywacInne;

        /// <summary>
        /// Exception record edited by the exceptions popup. WywolajMenuWyjatki replaces it each
        /// time the popup opens, EditTextWyjatki and SpinnerWyjatki change its fields as the user
        /// types or picks, and Button_Zapisz_Click stores it.
        /// </summary>
        Wyjatek p_Wyjatek = new Wyjatek();

        /// <summary>
        /// Root view inflated in OnCreateView. Every FindViewById in ZnajdzObiekty goes through it,
        /// so it must be set before any other setup step runs.
        /// </summary>
        View Widok;

        EnumDefinicjaLinijkiKonfiguracji ZmiennaPomocniczaDoKolorow;

        /// <summary>
        /// Rows of the sound popup. They are reassigned each time WywolajMenuWyborDzwieku inflates
        /// a new popup, so WywolajDzwiekIZaznaczPole always recolours the rows of the popup opened
        /// last.
        /// </summary>
        private AppCompatTextView Audio1;
        private AppCompatTextView Audio2;
        private AppCompatTextView Audio3;

        /// <summary>
        /// Holds whichever of the sound popup and the line-status popup was opened last. Both
        /// popups use this fragment as cancel listener, and OnCancel tells them apart only by
        /// exclusion.
        /// </summary>
        AlertDialog Dialog;
        /// <summary>
        /// Server popup. OnCancel recognises it by equality so it can reset only the server
        /// caption, and TextView_KonfiguracjaWyjatki_Click dismisses it before opening the
        /// exceptions popup.
        /// </summary>
        AlertDialog DialogPolaczenieZBaza;
        AlertDialog DialogWyjatki;
        AlertDialog MenuKoloryISortowanie;

        /// <summary>
        /// Static, so it is shared by every instance of the fragment. A non-empty list means a
        /// sample is still playing, and WywolajDzwiekIZaznaczPole refuses new clicks until
        /// OnCompletion has removed the player.
        /// </summary>
        private static List<MediaPlayer> activePlayers = new List<MediaPlayer>();

        /// <summary>
        /// Callback from ColorSettingsDialogFragment when a colour is picked. The body is empty, so
        /// a pick changes nothing in this fragment.
        /// </summary>
        public void OnColorSelected(int color)
        {
        }

        /// <summary>
        /// Creates a new colour dialog on each call and sets the listener before Show, so the pick
        /// reaches OnColorSelected. It is shown through ParentFragmentManager under a fixed tag.
        /// </summary>
        private void ShowColorSettingsDialog()
        {
            var colorSettingsDialog = new ColorSettingsDialogFragment();
            colorSettingsDialog.Listener = this;
            colorSettingsDialog.Show(ParentFragmentManager, "colorSettingsDialog");
        }

        /// <summary>
        /// Builds the screen in a required order. Fields must be found before texts, colours and
        /// values can be set. Values are filled before handlers are attached, because setting
        /// Checked on a switch after PodepnijZdarzenia would fire its handler and save the value
        /// again.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the returned view is attached to the container by the
            // fragment framework, not here.
            Widok = inflater.Inflate(Resource.Layout.widok_konfiguracja_systemu, container, false);
            // Inflate the layout for this fragment
            ZnajdzObiekty();
            WpiszNazwy();
            Pokoloruj();
            // WpiszDaneDoKontrolek can make textView_KonfiguracjaRodzajSystemuEdit visible, so
            // hiding the system-type row has to come after it.
            WpiszDaneDoKontrolek();
            PodepnijZdarzenia();
            // Gone removes the row from layout entirely, so its click handler, attached just
            // before, cannot be reached by a tap.
            textView_KonfiguracjaRodzajSystemu.Visibility = ViewStates.Gone;
            textView_KonfiguracjaRodzajSystemuEdit.Visibility = ViewStates.Gone;
            return Widok;
        }

        /// <summary>
        /// Looks up every control in Widok and builds the two working lists. It hides the value
        /// views until data arrives and attaches focus handlers to the editable ones, so edits are
        /// saved on focus loss.
        /// </summary>
        public override void ZnajdzObiekty()
        {
            ConstraintListaParametrowKonfiguracji = Widok.FindViewById<ConstraintLayout>(Resource.Id.ConstraintListaParametrowKonfiguracji);
            ConstraintListaParametrowKonfiguracji2 = Widok.FindViewById<ConstraintLayout>(Resource.Id.ConstraintListaParametrowKonfiguracji2);

            this.textView_NazwaKonfiguracjaSystemu = Widok.FindViewById<AppCompatTextView>(Resource.Id.textView_NazwaKonfiguracjaSystemu);

            this.textView_KonfiguracjaJezyk = Widok.FindViewById<AppCompatTextView>(Resource.Id.textView_KonfiguracjaJezyk);
            this.textView_KonfiguracjaRodzajSystemu = Widok.FindViewById<AppCompatTextView>(Resource.Id.textView_KonfiguracjaRodzajSystemu);
            this.textView_KonfiguracjaSerwer = Widok.FindViewById<AppCompatTextView>(Resource.Id.textView_KonfiguracjaSerwer);
            this.textView_KonfiguracjaIloscMiejscPoPrzecinku = Widok.FindViewById<AppCompatTextView>(Resource.Id.textView_KonfiguracjaIloscMiejscPoPrzecinku);
            this.textView_KonfiguracjaRodzajWagi = Widok.FindViewById<AppCompatTextView>(Resource.Id.textView_KonfiguracjaRodzajWagi);
            textView_Dzwiek = this.Widok.FindViewById<AppCompatTextView>(Resource.Id.textView_Dzwiek);
            textView_Drukarka = this.Widok.FindViewById<AppCompatTextView>(Resource.Id.textView_Drukarka);
            this.textView_CzyWagaPodlacznona = Widok.FindViewById<AppCompatTextView>(Resource.Id.textView_CzyWagaPodlacznona);
            this.textView_ZycieRachunku = Widok.FindViewById<AppCompatTextView>(Resource.Id.textView_ZycieRachunku);
            this.textView_NazwaWielkoscRachunku = Widok.FindViewById<AppCompatTextView>(Resource.Id.textView_NazwaWielkoscRachunku);
            this.textView_SekundyDoOdswierzeniaRachunkow = Widok.FindViewById<AppCompatTextView>(Resource.Id.textView_SekundyDoOdswierzeniaRachunkow);
            this.textView_WielkoscMenuDolnego = Widok.FindViewById<AppCompatTextView>(Resource.Id.textView_WielkoscMenuDolnego);
            textView_ZmianaPoCzasie1 = this.Widok.FindViewById<AppCompatTextView>(Resource.Id.textView_ZmianaPoCzasie1);
            textView_PoJakimCzasieLinijkaJakoDobonowana = this.Widok.FindViewById<AppCompatTextView>(Resource.Id.textView_PoJakimCzasieLinijkaJakoDobonowana);

            this.textView_KonfiguracjaJezykEdit = Widok.FindViewById<AppCompatTextView>(Resource.Id.textView_KonfiguracjaJezykEdit);
            this.textView_KonfiguracjaRodzajSystemuEdit = Widok.FindViewById<AppCompatTextView>(Resource.Id.textView_KonfiguracjaRodzajSystemuEdit);
            this.textView_KonfiguracjaIloscMiejscPoPrzecinkuEdit = Widok.FindViewById<AppCompatTextView>(Resource.Id.textView_KonfiguracjaIloscMiejscPoPrzecinkuEdit);
            this.textView_KonfiguracjaRodzajWagiEdit = Widok.FindViewById<AppCompatTextView>(Resource.Id.textView_KonfiguracjaRodzajWagiEdit);
            this.textView_CzyWagaPodlacznonaEdit = Widok.FindViewById<AppCompatEditText>(Resource.Id.textView_CzyWagaPodlacznonaEdit);
            this.textView_NazwaWielkoscRachunkuEdit = Widok.FindViewById<AppCompatEditText>(Resource.Id.textView_NazwaWielkoscRachunkuEdit);
            this.textView_SekundyDoOdswierzeniaRachunkowEdit = Widok.FindViewById<AppCompatEditText>(Resource.Id.textView_SekundyDoOdswierzeniaRachunkowEdit);
            this.textView_WielkoscMenuDolnegoEdit = Widok.FindViewById<AppCompatEditText>(Resource.Id.textView_WielkoscMenuDolnegoEdit);

            // These two views are hidden by id without keeping a reference. Nothing else in the
            // fragment touches them.
            Widok.FindViewById<AppCompatEditText>(Resource.Id.textView_PoJakimCzasieDrugiKolor1Edit).Visibility = ViewStates.Invisible;
            Widok.FindViewById<AppCompatTextView>(Resource.Id.textView_KonfiguracjaSerwerEdit).Visibility = ViewStates.Invisible;

            EditText_PoJakimCzasieLinijkaJakoDobonowana = Widok.FindViewById<AppCompatEditText>(Resource.Id.EditText_PoJakimCzasieLinijkaJakoDobonowana);

            SwitchCompat_CzyPokazywacTylkoZmienione = Widok.FindViewById<SwitchCompat>(Resource.Id.SwitchCompat_CzyPokazywacTylkoZmienione);
            SwitchCompat_CzyPokazywacZawartoscSkladnika = Widok.FindViewById<SwitchCompat>(Resource.Id.SwitchCompat_CzyPokazywacZawartoscSkladnika);
            SwitchCompat_CzyPokazywacPinezke = Widok.FindViewById<SwitchCompat>(Resource.Id.SwitchCompat_CzyPokazywacPinezke);
            SwitchCompat_CzyPokazywacZegar = Widok.FindViewById<SwitchCompat>(Resource.Id.SwitchCompat_CzyPokazywacZegar);
            SwitchCompat_CzySumaLinijekBezDzieleniaNaKolejnosc = Widok.FindViewById<SwitchCompat>(Resource.Id.SwitchCompat_CzySumaLinijekBezDzieleniaNaKolejnosc);
            SwitchCompat_CzyNoweRachunkiZLewej = Widok.FindViewById<SwitchCompat>(Resource.Id.SwitchCompat_CzyNoweRachunkiZLewej);
            SwitchCompat_CzyPokazywacGarmazerke = Widok.FindViewById<SwitchCompat>(Resource.Id.SwitchCompat_CzyPokazywacGarmazerke);
            SwitchCompat_CzyLiczycRachunki = Widok.FindViewById<SwitchCompat>(Resource.Id.SwitchCompat_CzyLiczycRachunki);
            SwitchCompat_CzyWyjaczycDzwiek = Widok.FindViewById<SwitchCompat>(Resource.Id.SwitchCompat_CzyWyjaczycDzwiek);
            SwitchCompat_CzyWysylacWiadomoscDoKelnera = Widok.FindViewById<SwitchCompat>(Resource.Id.SwitchCompat_CzyWysylacWiadomoscDoKelnera);
            SwitchCompat_CzyZaznaczacCalaKolejnosc = Widok.FindViewById<SwitchCompat>(Resource.Id.SwitchCompat_CzyZaznaczacCalaKolejnosc);
            SwitchCompat_CzyPokazywacNaStolik = Widok.FindViewById<SwitchCompat>(Resource.Id.SwitchCompat_CzyPokazywacNaStolik);
            SwitchCompat_CzyPokazywacNaWynos = Widok.FindViewById<SwitchCompat>(Resource.Id.SwitchCompat_CzyPokazywacNaWynos);
            SwitchCompat_CzyPokazywacZDostawa = Widok.FindViewById<SwitchCompat>(Resource.Id.SwitchCompat_CzyPokazywacZDostawa);
            SwitchCompat_CzyPokazywacInne = Widok.FindViewById<SwitchCompat>(Resource.Id.SwitchCompat_CzyPokazywacInne);

            // The switch is made visible only when Biezace.CzyWersjaPozwalaNaGarmazerke allows it.
            // Otherwise it keeps the visibility set in the layout.
            if(Biezace.CzyWersjaPozwalaNaGarmazerke)
                SwitchCompat_CzyPokazywacGarmazerke.Visibility = ViewStates.Visible;

            LinearTekstIkonaDoKonfSystemu = Widok.FindViewById<LinearLayoutCompat>(Resource.Id.LinearTekstIkonaDoKonfSystemu);
            LinearZycieRachunkuIkony = Widok.FindViewById<LinearLayoutCompat>(Resource.Id.LinearZycieRachunkuIkony);

            IkonaDoTextView_NazwaKonfiguracjaSystemu = Widok.FindViewById<ImageView>(Resource.Id.iconDoTextView_NazwaKonfiguracjaSystemu);

            icons_rachunek_18 = Widok.FindViewById<ImageView>(Resource.Id.icons_rachunek_18);
            produkcja_icon_s = Widok.FindViewById<ImageView>(Resource.Id.produkcja_icon_s);
            wyprodukowany_icon_s = Widok.FindViewById<ImageView>(Resource.Id.wyprodukowany_icon_s);
            do_odbioru_icon_s = Widok.FindViewById<ImageView>(Resource.Id.do_odbioru_icon_s);
            wydany_icon_s = Widok.FindViewById<ImageView>(Resource.Id.wydany_icon_s);
            zatwierdzony_do_odbioru_icon_s = Widok.FindViewById<ImageView>(Resource.Id.zatwierdzony_do_odbioru_icon_s);
            delete_icons_s = Widok.FindViewById<ImageView>(Resource.Id.delete_icons_s);
            IkonaWydrukowany = Widok.FindViewById<ImageView>(Resource.Id.IkonaWydrukowany);
            // The order here does not matter for behaviour. TextViewClick and OnFocusChange search
            // this list by Tag, so each Tag in it should be unique.
            ListaTextView.Add(textView_KonfiguracjaJezyk);
            ListaTextView.Add(textView_KonfiguracjaRodzajSystemu);
            ListaTextView.Add(textView_KonfiguracjaSerwer);
            ListaTextView.Add(textView_PoJakimCzasieLinijkaJakoDobonowana);
            ListaTextView.Add(textView_KonfiguracjaIloscMiejscPoPrzecinku);
            ListaTextView.Add(textView_Dzwiek);
            ListaTextView.Add(textView_KonfiguracjaRodzajWagi);
            ListaTextView.Add(textView_CzyWagaPodlacznona);
            ListaTextView.Add(textView_ZycieRachunku);
            ListaTextView.Add(textView_NazwaWielkoscRachunku);
            ListaTextView.Add(textView_SekundyDoOdswierzeniaRachunkow);
            ListaTextView.Add(textView_WielkoscMenuDolnego);
            ListaTextView.Add(textView_ZmianaPoCzasie1);

            // Only the views added here are hidden by the loop below and cleared by the ClearFocus
            // sweeps elsewhere.
            ListatViewEdit.Add(textView_KonfiguracjaJezykEdit);
            ListatViewEdit.Add(textView_KonfiguracjaRodzajSystemuEdit);
            ListatViewEdit.Add(textView_KonfiguracjaIloscMiejscPoPrzecinkuEdit);
            ListatViewEdit.Add(textView_KonfiguracjaRodzajWagiEdit);
            ListatViewEdit.Add(textView_NazwaWielkoscRachunkuEdit);
            ListatViewEdit.Add(textView_SekundyDoOdswierzeniaRachunkowEdit);
            ListatViewEdit.Add(textView_WielkoscMenuDolnegoEdit);
            ListatViewEdit.Add(EditText_PoJakimCzasieLinijkaJakoDobonowana);

            // Every listed view starts invisible. Only the AppCompatEditText members get the
            // FocusChange handler, so the AppCompatTextView ones, such as the language value, are
            // display-only and change only through menu answers.
            foreach (View item in ListatViewEdit)
            {
                item.Visibility = ViewStates.Invisible;
                if (item is AppCompatEditText)
                    item.FocusChange += FocusChange;
            }
            // This field is not in ListatViewEdit, so it needs its handler attached separately.
            // The loop above does not hide it either.
            textView_CzyWagaPodlacznonaEdit.FocusChange += FocusChange;
        }

        /// <summary>
        /// Sets translated Text and untranslated Tag for each caption. TextViewClick and
        /// ZapiszLinijkeEditText compare Tags to exact literal strings, and OnFocusChange pairs a
        /// caption with an edit field by equal Tags, so a Tag changed here must be changed in those
        /// switches too. OnAnswerSelected calls this again after a language change, which refreshes
        /// the texts while the Tags stay the same.
        /// </summary>
        public override void WpiszNazwy()
        {
            textView_NazwaKonfiguracjaSystemu.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Konfiguracja Systemu");
            textView_NazwaKonfiguracjaSystemu.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Konfiguracja Systemu");
            textView_KonfiguracjaJezyk.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Język");
            textView_KonfiguracjaJezyk.Tag = "Język";
            textView_KonfiguracjaRodzajSystemu.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Rodzaj systemu");
            textView_KonfiguracjaRodzajSystemu.Tag = "Rodzaj systemu";
            textView_KonfiguracjaSerwer.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Konfiguracja - serwer");
            textView_KonfiguracjaSerwer.Tag = "Konfiguracja - serwer";
            textView_KonfiguracjaIloscMiejscPoPrzecinku.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Ilość miejsc po przecinku");
            textView_KonfiguracjaIloscMiejscPoPrzecinku.Tag = "Ilość miejsc po przecinku";
            textView_Dzwiek.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Wybierz dźwięk - nowy rachunkek");
            textView_Dzwiek.Tag = "Wybierz dźwięk - nowy rachunkek";
            textView_Drukarka.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Wybrana drukarka");
            textView_Drukarka.Tag = "Wybrana drukarka";
            textView_KonfiguracjaRodzajWagi.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Rodzaj wagi");
            textView_KonfiguracjaRodzajWagi.Tag = "Rodzaj wagi";

            textView_CzyWagaPodlacznona.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Konfiguracja Wagi");
            textView_CzyWagaPodlacznona.Tag = "Konfiguracja Wagi";
            textView_ZycieRachunku.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Zmiana statusów linijek");
            textView_ZycieRachunku.Tag = "Zmiana statusów linijek";
            textView_NazwaWielkoscRachunku.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Wielkość rachunku");
            textView_NazwaWielkoscRachunku.Tag = "Wielkość rachunku";
            textView_SekundyDoOdswierzeniaRachunkow.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Sekundy po kliknięciu");
            textView_SekundyDoOdswierzeniaRachunkow.Tag = "Sekundy po kliknięciu";
            textView_WielkoscMenuDolnego.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Wielkość menu dolnego");
            textView_WielkoscMenuDolnego.Tag = "Wielkość menu dolnego";
            textView_PoJakimCzasieLinijkaJakoDobonowana.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Czas dobonowana linijki (min)");
            textView_PoJakimCzasieLinijkaJakoDobonowana.Tag = "Czas dobonowana linijki (min)";
            // The Tag carries a trailing " 1" that the displayed text lacks. TextViewClick matches
            // the Tag, so the case label there must keep the suffix.
            textView_ZmianaPoCzasie1.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Zmiana kolorów i sortowanie ");
            textView_ZmianaPoCzasie1.Tag = "Zmiana kolorów i sortowanie 1";

            // Edit fields get the same Tag as their captions. OnFocusChange uses that to find the
            // caption to un-highlight, and ZapiszLinijkeEditText uses it to choose the
            // configuration key.
            textView_CzyWagaPodlacznonaEdit.Tag = "Konfiguracja Wagi";
            textView_NazwaWielkoscRachunkuEdit.Tag = "Wielkość rachunku";
            textView_SekundyDoOdswierzeniaRachunkowEdit.Tag = "Sekundy po kliknięciu";
            textView_WielkoscMenuDolnegoEdit.Tag = "Wielkość menu dolnego";
            EditText_PoJakimCzasieLinijkaJakoDobonowana.Tag = "Czas dobonowana linijki (min)";

            // Switch texts are translated here, but no Tags are set, because each switch has its
            // own handler instead of a shared Tag dispatch.
            SwitchCompat_CzyPokazywacTylkoZmienione.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Czy pokazywać tylko zmienione składniki?");
            SwitchCompat_CzyPokazywacGarmazerke.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Czy pokazywać garmażerkę");
            SwitchCompat_CzyLiczycRachunki.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Pokaż liczniki rachunków");
            SwitchCompat_CzyWyjaczycDzwiek.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Wyłącz dźwięk");
            SwitchCompat_CzyWysylacWiadomoscDoKelnera.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Czy wiadomość do kelnera?");
            SwitchCompat_CzyPokazywacZawartoscSkladnika.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Czy pokazywać zawartość w składnikach?");
            SwitchCompat_CzyPokazywacPinezke.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Włącz przypinanie");
            SwitchCompat_CzyPokazywacZegar.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Czy pokazywać zegar");
            SwitchCompat_CzySumaLinijekBezDzieleniaNaKolejnosc.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Suma bez kolejności");
            SwitchCompat_CzyZaznaczacCalaKolejnosc.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Czy zaznaczac całą kolejność");
            SwitchCompat_CzyNoweRachunkiZLewej.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Nowe rachunki na początku listy");
            SwitchCompat_CzyPokazywacNaStolik.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Czy pokazywać na stolik ?");
            SwitchCompat_CzyPokazywacNaWynos.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Czy pokazywać na wynos ?");
            SwitchCompat_CzyPokazywacZDostawa.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Czy pokazywać z dostawą ?");
            SwitchCompat_CzyPokazywacInne.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Czy pokazywać pozostałe");

        }

        /// <summary>
        /// Applies the current theme colours from Pomocnicza to the title, containers, captions,
        /// value views and switches. Status icons get fixed colours that do not depend on the
        /// theme.
        /// </summary>
        public override void Pokoloruj()
        {
            textView_NazwaKonfiguracjaSystemu.SetTextColor(Pomocnicza.KolorNapisuHoveru);
            textView_NazwaKonfiguracjaSystemu.BackgroundTintList = Pomocnicza.KolorHoveru;
            LinearTekstIkonaDoKonfSystemu.BackgroundTintList = Pomocnicza.KolorHoveru;
            IkonaDoTextView_NazwaKonfiguracjaSystemu.SetColorFilter(Pomocnicza.KolorIkonySpinneraHoverC);
            // Each status icon has a fixed tint, the same in every theme, so the colours in the
            // strip stay the same whatever the theme.
            icons_rachunek_18.ImageTintList = Android.Content.Res.ColorStateList.ValueOf(Android.Graphics.Color.Black);
            produkcja_icon_s.ImageTintList = Android.Content.Res.ColorStateList.ValueOf(Android.Graphics.Color.Red);
            wyprodukowany_icon_s.ImageTintList = Android.Content.Res.ColorStateList.ValueOf(Android.Graphics.Color.OrangeRed);
            do_odbioru_icon_s.ImageTintList = Android.Content.Res.ColorStateList.ValueOf(Android.Graphics.Color.Blue);
            zatwierdzony_do_odbioru_icon_s.ImageTintList = Android.Content.Res.ColorStateList.ValueOf(Android.Graphics.Color.DarkGreen);
            wydany_icon_s.ImageTintList = Android.Content.Res.ColorStateList.ValueOf(Android.Graphics.Color.DeepPink);
            delete_icons_s.ImageTintList = Android.Content.Res.ColorStateList.ValueOf(Android.Graphics.Color.Yellow);
            IkonaWydrukowany.ImageTintList = Android.Content.Res.ColorStateList.ValueOf(Android.Graphics.Color.LightGreen);

            ConstraintListaParametrowKonfiguracji.BackgroundTintList = Pomocnicza.KolorMenu;
            ConstraintListaParametrowKonfiguracji2.BackgroundTintList = Pomocnicza.KolorMenu;
            LinearZycieRachunkuIkony.BackgroundTintList = Pomocnicza.KolorMenu;

            textView_KonfiguracjaJezyk.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_KonfiguracjaJezyk.BackgroundTintList = Pomocnicza.KolorMenu;


            textView_KonfiguracjaRodzajSystemu.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_KonfiguracjaRodzajSystemu.BackgroundTintList = Pomocnicza.KolorMenu;


            textView_KonfiguracjaSerwer.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_KonfiguracjaSerwer.BackgroundTintList = Pomocnicza.KolorMenu;

            textView_Dzwiek.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_Dzwiek.BackgroundTintList = Pomocnicza.KolorMenu;

            textView_Drukarka.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_Drukarka.BackgroundTintList = Pomocnicza.KolorMenu;

            textView_KonfiguracjaIloscMiejscPoPrzecinku.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_KonfiguracjaIloscMiejscPoPrzecinku.BackgroundTintList = Pomocnicza.KolorMenu;


            textView_KonfiguracjaRodzajWagi.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_KonfiguracjaRodzajWagi.BackgroundTintList = Pomocnicza.KolorMenu;

            textView_CzyWagaPodlacznona.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_CzyWagaPodlacznona.BackgroundTintList = Pomocnicza.KolorMenu;

            textView_ZmianaPoCzasie1.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_ZmianaPoCzasie1.BackgroundTintList = Pomocnicza.KolorMenu;

            textView_ZycieRachunku.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_ZycieRachunku.BackgroundTintList = Pomocnicza.KolorMenu;

            textView_NazwaWielkoscRachunku.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_NazwaWielkoscRachunku.BackgroundTintList = Pomocnicza.KolorMenu;

            textView_SekundyDoOdswierzeniaRachunkow.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_SekundyDoOdswierzeniaRachunkow.BackgroundTintList = Pomocnicza.KolorMenu;

            textView_WielkoscMenuDolnego.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_WielkoscMenuDolnego.BackgroundTintList = Pomocnicza.KolorMenu;


            textView_PoJakimCzasieLinijkaJakoDobonowana.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_PoJakimCzasieLinijkaJakoDobonowana.BackgroundTintList = Pomocnicza.KolorMenu;


            textView_KonfiguracjaJezykEdit.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_KonfiguracjaJezykEdit.BackgroundTintList = Pomocnicza.KolorMenu;


            textView_KonfiguracjaRodzajSystemuEdit.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_KonfiguracjaRodzajSystemuEdit.BackgroundTintList = Pomocnicza.KolorMenu;

            textView_KonfiguracjaIloscMiejscPoPrzecinkuEdit.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_KonfiguracjaIloscMiejscPoPrzecinkuEdit.BackgroundTintList = Pomocnicza.KolorMenu;


            textView_KonfiguracjaRodzajWagiEdit.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_KonfiguracjaRodzajWagiEdit.BackgroundTintList = Pomocnicza.KolorMenu;

            textView_CzyWagaPodlacznonaEdit.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_CzyWagaPodlacznonaEdit.BackgroundTintList = Pomocnicza.KolorMenu;

            textView_NazwaWielkoscRachunkuEdit.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_NazwaWielkoscRachunkuEdit.BackgroundTintList = Pomocnicza.KolorMenu;

            textView_SekundyDoOdswierzeniaRachunkowEdit.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_SekundyDoOdswierzeniaRachunkowEdit.BackgroundTintList = Pomocnicza.KolorMenu;

            textView_WielkoscMenuDolnegoEdit.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_WielkoscMenuDolnegoEdit.BackgroundTintList = Pomocnicza.KolorMenu;


            EditText_PoJakimCzasieLinijkaJakoDobonowana.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            EditText_PoJakimCzasieLinijkaJakoDobonowana.SetHintTextColor(Pomocnicza.KolorFontuMenuDolnego);
            EditText_PoJakimCzasieLinijkaJakoDobonowana.BackgroundTintList = Pomocnicza.KolorMenu;

            //switchcomponenty  
            SwitchCompat_CzyPokazywacTylkoZmienione.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);

            SwitchCompat_CzyPokazywacTylkoZmienione.BackgroundTintList = Pomocnicza.KolorMenu;

            SwitchCompat_CzyPokazywacZawartoscSkladnika.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);

            SwitchCompat_CzyPokazywacZawartoscSkladnika.BackgroundTintList = Pomocnicza.KolorMenu;

            SwitchCompat_CzyPokazywacGarmazerke.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            SwitchCompat_CzyPokazywacGarmazerke.BackgroundTintList = Pomocnicza.KolorMenu;

            SwitchCompat_CzyLiczycRachunki.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            SwitchCompat_CzyLiczycRachunki.BackgroundTintList = Pomocnicza.KolorMenu;

            SwitchCompat_CzyWyjaczycDzwiek.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            SwitchCompat_CzyWyjaczycDzwiek.BackgroundTintList = Pomocnicza.KolorMenu;

            SwitchCompat_CzyWysylacWiadomoscDoKelnera.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);

            SwitchCompat_CzyWysylacWiadomoscDoKelnera.BackgroundTintList = Pomocnicza.KolorMenu;


            SwitchCompat_CzyPokazywacPinezke.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            SwitchCompat_CzyPokazywacPinezke.BackgroundTintList = Pomocnicza.KolorMenu;

            SwitchCompat_CzyPokazywacZegar.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            SwitchCompat_CzyPokazywacZegar.BackgroundTintList = Pomocnicza.KolorMenu;

            SwitchCompat_CzySumaLinijekBezDzieleniaNaKolejnosc.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            SwitchCompat_CzySumaLinijekBezDzieleniaNaKolejnosc.BackgroundTintList = Pomocnicza.KolorMenu;

            SwitchCompat_CzyNoweRachunkiZLewej.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            SwitchCompat_CzyNoweRachunkiZLewej.BackgroundTintList = Pomocnicza.KolorMenu;

            SwitchCompat_CzyZaznaczacCalaKolejnosc.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            SwitchCompat_CzyZaznaczacCalaKolejnosc.BackgroundTintList = Pomocnicza.KolorMenu;


            // Only rows with a compound drawable get this tint. TextViewClick swaps it for the
            // hover variant while a row is highlighted and restores it afterwards.
            textView_KonfiguracjaJezyk.CompoundDrawableTintList = Pomocnicza.KolorIkonySpinnera;
            textView_KonfiguracjaSerwer.CompoundDrawableTintList = Pomocnicza.KolorIkonySpinnera;
            textView_KonfiguracjaRodzajSystemu.CompoundDrawableTintList = Pomocnicza.KolorIkonySpinnera;
            textView_KonfiguracjaIloscMiejscPoPrzecinku.CompoundDrawableTintList = Pomocnicza.KolorIkonySpinnera;
            textView_KonfiguracjaRodzajWagi.CompoundDrawableTintList = Pomocnicza.KolorIkonySpinnera;
            textView_Dzwiek.CompoundDrawableTintList = Pomocnicza.KolorIkonySpinnera;
            textView_Drukarka.CompoundDrawableTintList = Pomocnicza.KolorIkonySpinnera;
            textView_ZycieRachunku.CompoundDrawableTintList = Pomocnicza.KolorIkonySpinnera;


            // Switch tracks are light gray in JasnyMotyw and white in every other theme. Thumb
            // tints depend on the checked state, so they are set in WpiszDaneDoKontrolek and in
            // the CheckedChange handlers instead.
            if (Biezace.AktualnyMotyw == EnumMotywyAplikacji.JasnyMotyw)
            {
                SwitchCompat_CzyPokazywacTylkoZmienione.TrackDrawable.SetTintList(ColorStateList.ValueOf(Color.LightGray));
                SwitchCompat_CzyPokazywacZawartoscSkladnika.TrackDrawable.SetTintList(ColorStateList.ValueOf(Color.LightGray));
                SwitchCompat_CzyPokazywacPinezke.TrackDrawable.SetTintList(ColorStateList.ValueOf(Color.LightGray));
                SwitchCompat_CzyPokazywacZegar.TrackDrawable.SetTintList(ColorStateList.ValueOf(Color.LightGray));
                SwitchCompat_CzySumaLinijekBezDzieleniaNaKolejnosc.TrackDrawable.SetTintList(ColorStateList.ValueOf(Color.LightGray));
                SwitchCompat_CzyPokazywacGarmazerke.TrackDrawable.SetTintList(ColorStateList.ValueOf(Color.LightGray));
                SwitchCompat_CzyLiczycRachunki.TrackDrawable.SetTintList(ColorStateList.ValueOf(Color.LightGray));
                SwitchCompat_CzyWyjaczycDzwiek.TrackDrawable.SetTintList(ColorStateList.ValueOf(Color.LightGray));
                SwitchCompat_CzyWysylacWiadomoscDoKelnera.TrackDrawable.SetTintList(ColorStateList.ValueOf(Color.LightGray));
                SwitchCompat_CzyNoweRachunkiZLewej.TrackDrawable.SetTintList(ColorStateList.ValueOf(Color.LightGray));
                SwitchCompat_CzyZaznaczacCalaKolejnosc.TrackDrawable.SetTintList(ColorStateList.ValueOf(Color.LightGray));
                SwitchCompat_CzyPokazywacInne.TrackDrawable.SetTintList(ColorStateList.ValueOf(Color.LightGray));
                SwitchCompat_CzyPokazywacNaStolik.TrackDrawable.SetTintList(ColorStateList.ValueOf(Color.LightGray));
                SwitchCompat_CzyPokazywacNaWynos.TrackDrawable.SetTintList(ColorStateList.ValueOf(Color.LightGray));
                SwitchCompat_CzyPokazywacZDostawa.TrackDrawable.SetTintList(ColorStateList.ValueOf(Color.LightGray));
            }
            else
            {
                SwitchCompat_CzyPokazywacTylkoZmienione.TrackDrawable.SetTintList(ColorStateList.ValueOf(Color.White));
                SwitchCompat_CzyPokazywacZawartoscSkladnika.TrackDrawable.SetTintList(ColorStateList.ValueOf(Color.White));
                SwitchCompat_CzyPokazywacPinezke.TrackDrawable.SetTintList(ColorStateList.ValueOf(Color.White));
                SwitchCompat_CzyPokazywacZegar.TrackDrawable.SetTintList(ColorStateList.ValueOf(Color.White));
                SwitchCompat_CzySumaLinijekBezDzieleniaNaKolejnosc.TrackDrawable.SetTintList(ColorStateList.ValueOf(Color.White));
                SwitchCompat_CzyPokazywacGarmazerke.TrackDrawable.SetTintList(ColorStateList.ValueOf(Color.White));
                SwitchCompat_CzyLiczycRachunki.TrackDrawable.SetTintList(ColorStateList.ValueOf(Color.White));
                SwitchCompat_CzyWyjaczycDzwiek.TrackDrawable.SetTintList(ColorStateList.ValueOf(Color.White));
                SwitchCompat_CzyNoweRachunkiZLewej.TrackDrawable.SetTintList(ColorStateList.ValueOf(Color.White));            
                SwitchCompat_CzyZaznaczacCalaKolejnosc.TrackDrawable.SetTintList(ColorStateList.ValueOf(Color.White));
                SwitchCompat_CzyWysylacWiadomoscDoKelnera.TrackDrawable.SetTintList(ColorStateList.ValueOf(Color.White));
                SwitchCompat_CzyPokazywacInne.TrackDrawable.SetTintList(ColorStateList.ValueOf(Color.White));
                SwitchCompat_CzyPokazywacNaStolik.TrackDrawable.SetTintList(ColorStateList.ValueOf(Color.White));
                SwitchCompat_CzyPokazywacNaWynos.TrackDrawable.SetTintList(ColorStateList.ValueOf(Color.White));
                SwitchCompat_CzyPokazywacZDostawa.TrackDrawable.SetTintList(ColorStateList.ValueOf(Color.White));
            }
        }

        /// <summary>
        /// Copies stored values into the controls. It fills value views from
        /// ObslugaLiteDB.Singleton.ListaKonfiguracjaOgolnej, hides status icons whose state is not
        /// configured, and sets switch states and thumb tints from Biezace. It runs before
        /// PodepnijZdarzenia, so none of these assignments triggers a save.
        /// </summary>
        private void WpiszDaneDoKontrolek()
        {
            // Each line is matched by comparing its Id with the byte value of an
            // EnumDefinicjaLinijkiKonfiguracji member. Lines with other ids are ignored, and if an
            // id appears twice, the later line wins. A value view whose line is absent stays
            // invisible.
            foreach (KonfiguracjaLinijka item in ObslugaLiteDB.Singleton.ListaKonfiguracjaOgolnej)
            {
                switch (item.Id)
                {
                    case (byte)EnumDefinicjaLinijkiKonfiguracji.Jezyk:
                        textView_KonfiguracjaJezykEdit.Text = item.Dane;
                        textView_KonfiguracjaJezykEdit.Visibility = ViewStates.Visible;
                        break;
                    case (byte)EnumDefinicjaLinijkiKonfiguracji.RodzajSystemu:
                        textView_KonfiguracjaRodzajSystemuEdit.Text = item.Dane;
                        textView_KonfiguracjaRodzajSystemuEdit.Visibility = ViewStates.Visible;
                        break;
                    case (byte)EnumDefinicjaLinijkiKonfiguracji.IloscMiejscPoPrzecinku:
                        // Decimal places and scale kind are passed through translation before
                        // display. The other values are shown as stored.
                        textView_KonfiguracjaIloscMiejscPoPrzecinkuEdit.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu(item.Dane);
                        textView_KonfiguracjaIloscMiejscPoPrzecinkuEdit.Visibility = ViewStates.Visible;
                        break;
                    case (byte)EnumDefinicjaLinijkiKonfiguracji.RodzajWagi:
                        textView_KonfiguracjaRodzajWagiEdit.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu(item.Dane);
                        textView_KonfiguracjaRodzajWagiEdit.Visibility = ViewStates.Visible;
                        break;
                    case (byte)EnumDefinicjaLinijkiKonfiguracji.CzyWagaPodlacznona:
                        textView_CzyWagaPodlacznonaEdit.Text = item.Dane;
                        textView_CzyWagaPodlacznonaEdit.Visibility = ViewStates.Visible;
                        break;
                    case (byte)EnumDefinicjaLinijkiKonfiguracji.WielkoscKartyRachunku:
                        textView_NazwaWielkoscRachunkuEdit.Text = item.Dane;
                        textView_NazwaWielkoscRachunkuEdit.Visibility = ViewStates.Visible;
                        break;
                    case (byte)EnumDefinicjaLinijkiKonfiguracji.OdswierzykKliknieciaSekundy:
                        textView_SekundyDoOdswierzeniaRachunkowEdit.Text = item.Dane;
                        textView_SekundyDoOdswierzeniaRachunkowEdit.Visibility = ViewStates.Visible;
                        break;
                    case (byte)EnumDefinicjaLinijkiKonfiguracji.RozmiarMenuDolnego:
                        textView_WielkoscMenuDolnegoEdit.Text = item.Dane;
                        textView_WielkoscMenuDolnegoEdit.Visibility = ViewStates.Visible;
                        break;
                    case (byte)EnumDefinicjaLinijkiKonfiguracji.PoJakimCzasieLinijkaJakoDobonowana:
                        // A stored "0" is shown as an empty field with the translated hint, and
                        // any other value is shown as is. For example, "0" shows only the hint and
                        // "5" shows "5". Saving an empty field writes "0" back through
                        // ZapiszLinijkeEditText.
                        EditText_PoJakimCzasieLinijkaJakoDobonowana.Text = item.Dane != "0" ? item.Dane : string.Empty;
                        EditText_PoJakimCzasieLinijkaJakoDobonowana.Hint = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("(minuty)");
                        EditText_PoJakimCzasieLinijkaJakoDobonowana.Visibility = ViewStates.Visible;
                        break;
                    default:
                        break;
                }
            }

            // The check is for a single character anywhere in the string. For example, with "4,9"
            // only icons_rachunek_18 and wydany_icon_s stay visible among the digit-driven icons,
            // and IkonaWydrukowany is hidden because '3' is absent.
            if (!Biezace.KonfiguracjaTypowLinijek.Contains('4'))
                icons_rachunek_18.Visibility = ViewStates.Gone;

            if (!Biezace.KonfiguracjaTypowLinijek.Contains('5'))
                produkcja_icon_s.Visibility = ViewStates.Gone;

            if (!Biezace.KonfiguracjaTypowLinijek.Contains('6'))
                wyprodukowany_icon_s.Visibility = ViewStates.Gone;

            if (!Biezace.KonfiguracjaTypowLinijek.Contains('7'))
                do_odbioru_icon_s.Visibility = ViewStates.Gone;

            if (!Biezace.KonfiguracjaTypowLinijek.Contains('8'))
                zatwierdzony_do_odbioru_icon_s.Visibility = ViewStates.Gone;

            if (!Biezace.KonfiguracjaTypowLinijek.Contains('9'))
                wydany_icon_s.Visibility = ViewStates.Gone;

            if (!Biezace.KonfiguracjaTypowLinijek.Contains('3'))
                IkonaWydrukowany.Visibility = ViewStates.Gone;

            // The delete icon depends on Biezace.CzyMozeUsuwac, not on a digit in the status
            // string.
            if (!Biezace.CzyMozeUsuwac)
                delete_icons_s.Visibility = ViewStates.Gone;

            // Checked is set while no CheckedChange handler is attached yet, so loading a state
            // does not write it back to the database.
            SwitchCompat_CzyPokazywacTylkoZmienione.Checked = Biezace.CzyPokazywacTylkoZmienione;
            SwitchCompat_CzyPokazywacZawartoscSkladnika.Checked = Biezace.CzyPokazywacZawartoscSkladnika;
            SwitchCompat_CzyPokazywacPinezke.Checked = Biezace.CzyPokazywacPinezke;
            SwitchCompat_CzyPokazywacZegar.Checked = Biezace.CzyPokazywacZegar;
            SwitchCompat_CzySumaLinijekBezDzieleniaNaKolejnosc.Checked = Biezace.CzySumaLinijekBezDzieleniaNaKolejnosc;
            SwitchCompat_CzyNoweRachunkiZLewej.Checked = Biezace.CzyNoweRachunkiZLewej;
            SwitchCompat_CzyPokazywacGarmazerke.Checked = Biezace.CzyWyswietlacGarmazerke;
            SwitchCompat_CzyWysylacWiadomoscDoKelnera.Checked = Biezace.CzyWysylacWiadomoscDoKelnera;
            SwitchCompat_CzyLiczycRachunki.Checked = Biezace.CzyLiczycRachunki;
            SwitchCompat_CzyWyjaczycDzwiek.Checked = Biezace.CzyWylaczycDzwiek;
            SwitchCompat_CzyZaznaczacCalaKolejnosc.Checked = Biezace.CzyZaznaczacCalaKolejnosc;
            SwitchCompat_CzyPokazywacInne.Checked = Biezace.CzyPokazywacInne;
            SwitchCompat_CzyPokazywacNaStolik.Checked = Biezace.CzyPokazywacNaStolik;
            SwitchCompat_CzyPokazywacNaWynos.Checked = Biezace.CzyPokazywacNaWynos;
            SwitchCompat_CzyPokazywacZDostawa.Checked = Biezace.CzyPokazywacNaDostawe;

            // A checked switch gets a thumb tinted KolorTlaToolbara, and an unchecked one gets
            // light gray. The same rule is repeated in each CheckedChange handler so that later
            // toggles stay consistent with the loaded state.
            if (SwitchCompat_CzyPokazywacGarmazerke.Checked)
                SwitchCompat_CzyPokazywacGarmazerke.ThumbDrawable.SetTintList(Pomocnicza.KolorTlaToolbara);
            else
                SwitchCompat_CzyPokazywacGarmazerke.ThumbDrawable.SetTintList(ColorStateList.ValueOf(Color.LightGray));

            if (SwitchCompat_CzyLiczycRachunki.Checked)
                SwitchCompat_CzyLiczycRachunki.ThumbDrawable.SetTintList(Pomocnicza.KolorTlaToolbara);
            else
                SwitchCompat_CzyLiczycRachunki.ThumbDrawable.SetTintList(ColorStateList.ValueOf(Color.LightGray));

            if (SwitchCompat_CzyWyjaczycDzwiek.Checked)
                SwitchCompat_CzyWyjaczycDzwiek.ThumbDrawable.SetTintList(Pomocnicza.KolorTlaToolbara);
            else
                SwitchCompat_CzyWyjaczycDzwiek.ThumbDrawable.SetTintList(ColorStateList.ValueOf(Color.LightGray));

            if (SwitchCompat_CzyPokazywacTylkoZmienione.Checked)
                SwitchCompat_CzyPokazywacTylkoZmienione.ThumbDrawable.SetTintList(Pomocnicza.KolorTlaToolbara);
            else
                SwitchCompat_CzyPokazywacTylkoZmienione.ThumbDrawable.SetTintList(ColorStateList.ValueOf(Color.LightGray));

            if (SwitchCompat_CzyPokazywacZawartoscSkladnika.Checked)
                SwitchCompat_CzyPokazywacZawartoscSkladnika.ThumbDrawable.SetTintList(Pomocnicza.KolorTlaToolbara);
            else
                SwitchCompat_CzyPokazywacZawartoscSkladnika.ThumbDrawable.SetTintList(ColorStateList.ValueOf(Color.LightGray));

            if (SwitchCompat_CzyPokazywacPinezke.Checked)
                SwitchCompat_CzyPokazywacPinezke.ThumbDrawable.SetTintList(Pomocnicza.KolorTlaToolbara);
            else
                SwitchCompat_CzyPokazywacPinezke.ThumbDrawable.SetTintList(ColorStateList.ValueOf(Color.LightGray));

            if (SwitchCompat_CzyPokazywacZegar.Checked)
                SwitchCompat_CzyPokazywacZegar.ThumbDrawable.SetTintList(Pomocnicza.KolorTlaToolbara);
            else
                SwitchCompat_CzyPokazywacZegar.ThumbDrawable.SetTintList(ColorStateList.ValueOf(Color.LightGray));

            if (SwitchCompat_CzySumaLinijekBezDzieleniaNaKolejnosc.Checked)
                SwitchCompat_CzySumaLinijekBezDzieleniaNaKolejnosc.ThumbDrawable.SetTintList(Pomocnicza.KolorTlaToolbara);
            else
                SwitchCompat_CzySumaLinijekBezDzieleniaNaKolejnosc.ThumbDrawable.SetTintList(ColorStateList.ValueOf(Color.LightGray));

            if (SwitchCompat_CzyNoweRachunkiZLewej.Checked)
                SwitchCompat_CzyNoweRachunkiZLewej.ThumbDrawable.SetTintList(Pomocnicza.KolorTlaToolbara);
            else
                SwitchCompat_CzyNoweRachunkiZLewej.ThumbDrawable.SetTintList(ColorStateList.ValueOf(Color.LightGray));

            if (SwitchCompat_CzyZaznaczacCalaKolejnosc.Checked)
                SwitchCompat_CzyZaznaczacCalaKolejnosc.ThumbDrawable.SetTintList(Pomocnicza.KolorTlaToolbara);
            else
                SwitchCompat_CzyZaznaczacCalaKolejnosc.ThumbDrawable.SetTintList(ColorStateList.ValueOf(Color.LightGray));

        }

        /// <summary>
        /// Attaches click handlers to the captions and CheckedChange handlers to the switches. Each
        /// call adds handlers again, so it must run only once per inflated view, or a single tap
        /// would run the handler twice.
        /// </summary>
        public override void PodepnijZdarzenia()
        {
            // textView_Drukarka is wired here although it is not in ListaTextView, so its
            // highlight is cleared only in OnCancel.
            textView_KonfiguracjaJezyk.Click += TextViewClick;
            textView_KonfiguracjaRodzajSystemu.Click += TextViewClick;
            textView_Dzwiek.Click += TextViewClick;
            textView_Drukarka.Click += TextViewClick;
            textView_KonfiguracjaSerwer.Click += TextViewClick;
            textView_KonfiguracjaIloscMiejscPoPrzecinku.Click += TextViewClick;
            textView_KonfiguracjaRodzajWagi.Click += TextViewClick;
            textView_ZycieRachunku.Click += TextViewClick;
            textView_NazwaWielkoscRachunku.Click += TextViewClick;
            textView_SekundyDoOdswierzeniaRachunkow.Click += TextViewClick;
            textView_WielkoscMenuDolnego.Click += TextViewClick;
            textView_ZmianaPoCzasie1.Click += TextViewClick;
            textView_PoJakimCzasieLinijkaJakoDobonowana.Click += TextViewClick;

            // From this point on, any change of Checked, whether by the user or by code, saves the
            // value.
            SwitchCompat_CzyPokazywacTylkoZmienione.CheckedChange += SwitchCompat_CzyPokazywacTylkoZmienione_Click;
            SwitchCompat_CzyPokazywacGarmazerke.CheckedChange += SwitchCompat_CzyPokazywacGarmazerke_CheckedChange;
            SwitchCompat_CzyLiczycRachunki.CheckedChange += SwitchCompat_CzyLiczycRachunki_CheckedChange;
            SwitchCompat_CzyWyjaczycDzwiek.CheckedChange += SwitchCompat_CzyWyjaczycDzwiek_CheckedChange;
            SwitchCompat_CzyPokazywacZawartoscSkladnika.CheckedChange += SwitchCompat_CzyPokazywacZawartoscSkladnika_Click;
            SwitchCompat_CzyPokazywacPinezke.CheckedChange += SwitchCompat_CzyPokazywacPinezke_CheckedChange;
            SwitchCompat_CzyPokazywacZegar.CheckedChange += SwitchCompat_CzyPokazywacZegar_CheckedChange;
            SwitchCompat_CzySumaLinijekBezDzieleniaNaKolejnosc.CheckedChange += SwitchCompat_CzySumaLinijekBezDzieleniaNaKolejnosc_CheckedChange;
            SwitchCompat_CzyNoweRachunkiZLewej.CheckedChange += SwitchCompat_CzyNoweRachunkiZLewej_CheckedChange;
            SwitchCompat_CzyZaznaczacCalaKolejnosc.CheckedChange += SwitchCompat_CzyZaznaczacCalaKolejnosc_CheckedChange;
            SwitchCompat_CzyWysylacWiadomoscDoKelnera.CheckedChange += SwitchCompat_CzyWysylacWiadomoscDoKelnera_CheckedChange;
            SwitchCompat_CzyPokazywacInne.CheckedChange += SwitchCompat_CzyPokazywacInne_CheckedChange;
            SwitchCompat_CzyPokazywacNaStolik.CheckedChange += SwitchCompat_CzyPokazywacNaStolik_CheckedChange;
            SwitchCompat_CzyPokazywacNaWynos.CheckedChange += SwitchCompat_CzyPokazywacNaWynos_CheckedChange;
            SwitchCompat_CzyPokazywacZDostawa.CheckedChange += SwitchCompat_CzyPokazywacZDostawa_CheckedChange;

        }

        /// <summary>
        /// Every switch handler uses the same sequence. It saves the new state as lowercase
        /// "true"/"false" under the switch's configuration key, mirrors it into Biezace, then
        /// clears focus from the value views so a field being edited saves itself through
        /// OnFocusChange, and finally tints the thumb. Here the switch maps to the TOR_CzyZDostawa
        /// key and to Biezace.CzyPokazywacNaDostawe.
        /// </summary>
        private void SwitchCompat_CzyPokazywacZDostawa_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.TOR_CzyZDostawa, e.IsChecked.ToString().ToLower()));
            Biezace.CzyPokazywacNaDostawe = e.IsChecked;

            ListatViewEdit.ForEach(X => X.ClearFocus());

            if (e.IsChecked)
                SwitchCompat_CzyPokazywacZDostawa.ThumbDrawable.SetTintList(Pomocnicza.KolorTlaToolbara);
            else
                SwitchCompat_CzyPokazywacZDostawa.ThumbDrawable.SetTintList(ColorStateList.ValueOf(Color.LightGray));
        }

        /// <summary>
        /// Maps to the TOR_CzyNaWynos key and to Biezace.CzyPokazywacNaWynos.
        /// </summary>
        private void SwitchCompat_CzyPokazywacNaWynos_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.TOR_CzyNaWynos, e.IsChecked.ToString().ToLower()));
            Biezace.CzyPokazywacNaWynos = e.IsChecked;

            ListatViewEdit.ForEach(X => X.ClearFocus());

            if (e.IsChecked)
                SwitchCompat_CzyPokazywacNaWynos.ThumbDrawable.SetTintList(Pomocnicza.KolorTlaToolbara);
            else
                SwitchCompat_CzyPokazywacNaWynos.ThumbDrawable.SetTintList(ColorStateList.ValueOf(Color.LightGray));
        }

        /// <summary>
        /// Maps to the TOR_CzyNaStolik key and to Biezace.CzyPokazywacNaStolik.
        /// </summary>
        private void SwitchCompat_CzyPokazywacNaStolik_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.TOR_CzyNaStolik, e.IsChecked.ToString().ToLower()));
            Biezace.CzyPokazywacNaStolik = e.IsChecked;

            ListatViewEdit.ForEach(X => X.ClearFocus());

            if (e.IsChecked)
                SwitchCompat_CzyPokazywacNaStolik.ThumbDrawable.SetTintList(Pomocnicza.KolorTlaToolbara);
            else
                SwitchCompat_CzyPokazywacNaStolik.ThumbDrawable.SetTintList(ColorStateList.ValueOf(Color.LightGray));
        }

        /// <summary>
        /// Maps to the TOR_CzyInne key and to Biezace.CzyPokazywacInne.
        /// </summary>
        private void SwitchCompat_CzyPokazywacInne_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.TOR_CzyInne, e.IsChecked.ToString().ToLower()));
            Biezace.CzyPokazywacInne = e.IsChecked;

            ListatViewEdit.ForEach(X => X.ClearFocus());

            if (e.IsChecked)
                SwitchCompat_CzyPokazywacInne.ThumbDrawable.SetTintList(Pomocnicza.KolorTlaToolbara);
            else
                SwitchCompat_CzyPokazywacInne.ThumbDrawable.SetTintList(ColorStateList.ValueOf(Color.LightGray));
        }

        /// <summary>
        /// Maps to the CzyZaznaczacCalaKolejnosc key and to the flag of the same name in Biezace.
        /// </summary>
        private void SwitchCompat_CzyZaznaczacCalaKolejnosc_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.CzyZaznaczacCalaKolejnosc, e.IsChecked.ToString().ToLower()));
            Biezace.CzyZaznaczacCalaKolejnosc = e.IsChecked;

            ListatViewEdit.ForEach(X => X.ClearFocus());

            if (e.IsChecked)
                SwitchCompat_CzyZaznaczacCalaKolejnosc.ThumbDrawable.SetTintList(Pomocnicza.KolorTlaToolbara);
            else
                SwitchCompat_CzyZaznaczacCalaKolejnosc.ThumbDrawable.SetTintList(ColorStateList.ValueOf(Color.LightGray));
        }

        /// <summary>
        /// Maps to the CzyWysylacWiadomoscDoKelnera key and to the flag of the same name in
        /// Biezace.
        /// </summary>
        private void SwitchCompat_CzyWysylacWiadomoscDoKelnera_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.CzyWysylacWiadomoscDoKelnera, e.IsChecked.ToString().ToLower()));
            Biezace.CzyWysylacWiadomoscDoKelnera = e.IsChecked;

            ListatViewEdit.ForEach(X => X.ClearFocus());

            if (e.IsChecked)
                SwitchCompat_CzyWysylacWiadomoscDoKelnera.ThumbDrawable.SetTintList(Pomocnicza.KolorTlaToolbara);
            else
                SwitchCompat_CzyWysylacWiadomoscDoKelnera.ThumbDrawable.SetTintList(ColorStateList.ValueOf(Color.LightGray));
        }

        /// <summary>
        /// Maps to the CzyPokazywacPinezke key and to the flag of the same name in Biezace.
        /// </summary>
        private void SwitchCompat_CzyPokazywacPinezke_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.CzyPokazywacPinezke, e.IsChecked.ToString().ToLower()));
            Biezace.CzyPokazywacPinezke = e.IsChecked;

            ListatViewEdit.ForEach(X => X.ClearFocus());

            if (e.IsChecked)
                SwitchCompat_CzyPokazywacPinezke.ThumbDrawable.SetTintList(Pomocnicza.KolorTlaToolbara);
            else
                SwitchCompat_CzyPokazywacPinezke.ThumbDrawable.SetTintList(ColorStateList.ValueOf(Color.LightGray));
        }

        /// <summary>
        /// The switch is named for Garmazerke, but it writes the CzyWyswietlacGarmazerke key and
        /// the Biezace.CzyWyswietlacGarmazerke flag.
        /// </summary>
        private void SwitchCompat_CzyPokazywacGarmazerke_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.CzyWyswietlacGarmazerke, e.IsChecked.ToString().ToLower()));
            Biezace.CzyWyswietlacGarmazerke = e.IsChecked;

            ListatViewEdit.ForEach(X => X.ClearFocus());

            if (e.IsChecked)
                SwitchCompat_CzyPokazywacGarmazerke.ThumbDrawable.SetTintList(Pomocnicza.KolorTlaToolbara);
            else
                SwitchCompat_CzyPokazywacGarmazerke.ThumbDrawable.SetTintList(ColorStateList.ValueOf(Color.LightGray));
        }

        /// <summary>
        /// Maps to the CzyLiczycRachunki key and to the flag of the same name in Biezace.
        /// </summary>
        private void SwitchCompat_CzyLiczycRachunki_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.CzyLiczycRachunki, e.IsChecked.ToString().ToLower()));
            Biezace.CzyLiczycRachunki = e.IsChecked;

            ListatViewEdit.ForEach(X => X.ClearFocus());

            if (e.IsChecked)
                SwitchCompat_CzyLiczycRachunki.ThumbDrawable.SetTintList(Pomocnicza.KolorTlaToolbara);
            else
                SwitchCompat_CzyLiczycRachunki.ThumbDrawable.SetTintList(ColorStateList.ValueOf(Color.LightGray));
        }

        /// <summary>
        /// The switch field is spelled CzyWyjaczycDzwiek, while the key and the Biezace flag are
        /// CzyWylaczycDzwiek.
        /// </summary>
        private void SwitchCompat_CzyWyjaczycDzwiek_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.CzyWylaczycDzwiek, e.IsChecked.ToString().ToLower()));
            Biezace.CzyWylaczycDzwiek = e.IsChecked;

            ListatViewEdit.ForEach(X => X.ClearFocus());

            if (e.IsChecked)
                SwitchCompat_CzyWyjaczycDzwiek.ThumbDrawable.SetTintList(Pomocnicza.KolorTlaToolbara);
            else
                SwitchCompat_CzyWyjaczycDzwiek.ThumbDrawable.SetTintList(ColorStateList.ValueOf(Color.LightGray));
        }

        /// <summary>
        /// Maps to the CzyPokazywacZegar key and to the flag of the same name in Biezace.
        /// </summary>
        private void SwitchCompat_CzyPokazywacZegar_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.CzyPokazywacZegar, e.IsChecked.ToString().ToLower()));
            Biezace.CzyPokazywacZegar = e.IsChecked;

            ListatViewEdit.ForEach(X => X.ClearFocus());

            if (e.IsChecked)
                SwitchCompat_CzyPokazywacZegar.ThumbDrawable.SetTintList(Pomocnicza.KolorTlaToolbara);
            else
                SwitchCompat_CzyPokazywacZegar.ThumbDrawable.SetTintList(ColorStateList.ValueOf(Color.LightGray));
        }

        /// <summary>
        /// Maps to the CzySumaLinijekBezDzieleniaNaKolejnosc key and to the flag of the same name
        /// in Biezace.
        /// </summary>
        private void SwitchCompat_CzySumaLinijekBezDzieleniaNaKolejnosc_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.CzySumaLinijekBezDzieleniaNaKolejnosc, e.IsChecked.ToString().ToLower()));
            Biezace.CzySumaLinijekBezDzieleniaNaKolejnosc = e.IsChecked;

            ListatViewEdit.ForEach(X => X.ClearFocus());

            if (e.IsChecked)
                SwitchCompat_CzySumaLinijekBezDzieleniaNaKolejnosc.ThumbDrawable.SetTintList(Pomocnicza.KolorTlaToolbara);
            else
                SwitchCompat_CzySumaLinijekBezDzieleniaNaKolejnosc.ThumbDrawable.SetTintList(ColorStateList.ValueOf(Color.LightGray));
        }

        /// <summary>
        /// Maps to the CzyNoweRachunkiZLewej key and to the flag of the same name in Biezace.
        /// </summary>
        private void SwitchCompat_CzyNoweRachunkiZLewej_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.CzyNoweRachunkiZLewej, e.IsChecked.ToString().ToLower()));
            Biezace.CzyNoweRachunkiZLewej = e.IsChecked;

            ListatViewEdit.ForEach(X => X.ClearFocus());

            if (e.IsChecked)
                SwitchCompat_CzyNoweRachunkiZLewej.ThumbDrawable.SetTintList(Pomocnicza.KolorTlaToolbara);
            else
                SwitchCompat_CzyNoweRachunkiZLewej.ThumbDrawable.SetTintList(ColorStateList.ValueOf(Color.LightGray));
        }

        /// <summary>
        /// Attached to CheckedChange despite the _Click suffix. It maps to the
        /// CzyPokazywacZawartoscSkladnika key and flag.
        /// </summary>
        private void SwitchCompat_CzyPokazywacZawartoscSkladnika_Click(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.CzyPokazywacZawartoscSkladnika, e.IsChecked.ToString().ToLower()));
            Biezace.CzyPokazywacZawartoscSkladnika = e.IsChecked;

            ListatViewEdit.ForEach(X => X.ClearFocus());

            if (e.IsChecked)
                SwitchCompat_CzyPokazywacZawartoscSkladnika.ThumbDrawable.SetTintList(Pomocnicza.KolorTlaToolbara);
            else
                SwitchCompat_CzyPokazywacZawartoscSkladnika.ThumbDrawable.SetTintList(ColorStateList.ValueOf(Color.LightGray));
        }

        /// <summary>
        /// Also attached to CheckedChange despite the _Click suffix. It maps to the
        /// CzyPokazywacTylkoZmienione key and flag.
        /// </summary>
        private void SwitchCompat_CzyPokazywacTylkoZmienione_Click(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.CzyPokazywacTylkoZmienione, e.IsChecked.ToString().ToLower()));
            Biezace.CzyPokazywacTylkoZmienione = e.IsChecked;

            ListatViewEdit.ForEach(X => X.ClearFocus());

            if (e.IsChecked)
                SwitchCompat_CzyPokazywacTylkoZmienione.ThumbDrawable.SetTintList(Pomocnicza.KolorTlaToolbara);
            else
                SwitchCompat_CzyPokazywacTylkoZmienione.ThumbDrawable.SetTintList(ColorStateList.ValueOf(Color.LightGray));
        }

        /// <summary>
        /// Shared click handler for the captions. It toggles the tapped caption's highlight,
        /// un-highlights every other caption in ListaTextView, and then, unless the toggle turned
        /// the highlight off in the high-contrast theme, acts on the caption's Tag by opening a
        /// menu or popup or by focusing an inline field.
        /// </summary>
        private void TextViewClick(object sender, EventArgs e)
        {
            // Every caption is an AppCompatTextView, so this only filters out other senders.
            if (!(sender is AppCompatTextView))
                return;

            bool ShowToast = true;
            AppCompatTextView Klikniety = sender as AppCompatTextView;
            // The handler is detached while it runs and re-attached as its last step, which leaves
            // exactly one subscription per caption after a normal return.
            Klikniety.Click -= TextViewClick;

            // The two themes detect "already highlighted" differently. High contrast compares the
            // text colour, while the other themes compare the BackgroundTintList reference with
            // Pomocnicza.KolorHoveru.
            if (Biezace.AktualnyMotyw == EnumMotywyAplikacji.HighContrast)
            {
                // In high contrast, a second tap on a highlighted caption restores it, clears
                // focus from the value views, and sets ShowToast to false, so no menu opens.
                if (Klikniety.CurrentTextColor != Pomocnicza.KolorNapisuHoveru)
                {
                    Klikniety.BackgroundTintList = Pomocnicza.KolorHoveru;
                    Klikniety.SetTextColor(Pomocnicza.KolorNapisuHoveru);
                    Klikniety.CompoundDrawableTintList = Pomocnicza.KolorIkonySpinneraHover;
                }
                else
                {
                    Klikniety.BackgroundTintList = Pomocnicza.KolorMenu;
                    Klikniety.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
                    Klikniety.CompoundDrawableTintList = Pomocnicza.KolorIkonySpinnera;
                    ListatViewEdit.ForEach(X => X.ClearFocus());
                    ShowToast = false;
                }
                // Captions are compared by Tag, so every other caption returns to the theme's idle
                // colours, KolorMenu here. Only the tapped one can stay highlighted.
                foreach (AppCompatTextView item in ListaTextView.Where(Y => Y.Tag.ToString() != Klikniety.Tag.ToString()))
                {
                    item.BackgroundTintList = Pomocnicza.KolorMenu;
                    item.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
                    item.CompoundDrawableTintList = Pomocnicza.KolorIkonySpinnera;
                }
            }
            else
            {
                // Outside high contrast, a second tap also restores the idle colours,
                // KolorTlaAplikacji here, but ShowToast stays true, so the action below runs
                // again.
                if (Klikniety.BackgroundTintList != Pomocnicza.KolorHoveru)
                {
                    Klikniety.BackgroundTintList = Pomocnicza.KolorHoveru;
                    Klikniety.SetTextColor(Pomocnicza.KolorNapisuHoveru);
                    Klikniety.CompoundDrawableTintList = Pomocnicza.KolorIkonySpinneraHover;
                }
                else
                {
                    Klikniety.BackgroundTintList = Pomocnicza.KolorTlaAplikacji;
                    Klikniety.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
                    Klikniety.CompoundDrawableTintList = Pomocnicza.KolorIkonySpinnera;
                }

                foreach (AppCompatTextView item in ListaTextView.Where(Y => Y.Tag.ToString() != Klikniety.Tag.ToString()))
                {
                    item.BackgroundTintList = Pomocnicza.KolorTlaAplikacji;
                    item.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
                    item.CompoundDrawableTintList = Pomocnicza.KolorIkonySpinnera;
                }
            }

            // ShowToast only decides whether the Tag action runs. No toast is shown from it.
            if (ShowToast)
            {
                InputMethodManager inputManager = (InputMethodManager)Activity.GetSystemService(Context.InputMethodService);
                switch (Klikniety.Tag.ToString())
                {
                    // Menu-opening entries first clear focus from the value views, so a
                    // half-edited field is saved through OnFocusChange before the popup takes
                    // over.
                    case "Zmiana kolorów i sortowanie 1":
                        ListatViewEdit.ForEach(X => X.ClearFocus());
                        ShowColorSettingsDialog();
                        break;

                    case "Konfiguracja - serwer":
                        ListatViewEdit.ForEach(X => X.ClearFocus());
                        WywolajMenuPolaczenieZBaza();
                        break;

                    case "Język":
                        ListatViewEdit.ForEach(X => X.ClearFocus());
                        WywolajMenu("Język");
                        break;

                    case "Rodzaj systemu":
                        ListatViewEdit.ForEach(X => X.ClearFocus());
                        WywolajMenu("Rodzaj systemu");
                        break;

                    case "Ilość miejsc po przecinku":
                        ListatViewEdit.ForEach(X => X.ClearFocus());
                        WywolajMenu("Ilość miejsc po przecinku");
                        break;

                    case "Rodzaj wagi":
                        ListatViewEdit.ForEach(X => X.ClearFocus());
                        WywolajMenu("Rodzaj wagi");
                        break;

                    // Inline-field entries make the field visible, give it focus and put the caret
                    // at the end. Losing focus later saves the value through OnFocusChange.
                    case "Wielkość rachunku":
                        textView_NazwaWielkoscRachunkuEdit.Visibility = ViewStates.Visible;
                        textView_NazwaWielkoscRachunkuEdit.RequestFocus();
                        textView_NazwaWielkoscRachunkuEdit.SetSelection(textView_NazwaWielkoscRachunkuEdit.Text.Length);
                        break;

                    case "Sekundy po kliknięciu":
                        textView_SekundyDoOdswierzeniaRachunkowEdit.Visibility = ViewStates.Visible;
                        textView_SekundyDoOdswierzeniaRachunkowEdit.RequestFocus();
                        textView_SekundyDoOdswierzeniaRachunkowEdit.SetSelection(textView_SekundyDoOdswierzeniaRachunkowEdit.Text.Length);
                        break;

                    case "Wielkość menu dolnego":
                        textView_WielkoscMenuDolnegoEdit.Visibility = ViewStates.Visible;
                        textView_WielkoscMenuDolnegoEdit.RequestFocus();
                        textView_WielkoscMenuDolnegoEdit.SetSelection(textView_WielkoscMenuDolnegoEdit.Text.Length);
                        break;

                    // SelectPrinter is static, so its activity reference is assigned before
                    // CreateView uses it.
                    case "Wybrana drukarka":
                        SelectPrinter.ActivityObject = this.Activity;
                        SelectPrinter.CreateView(new AlertDialog.Builder(this.Activity), (LayoutInflater)Activity.GetSystemService(Context.LayoutInflaterService));
                        break;

                    case "Zmiana statusów linijek":
                        ListatViewEdit.ForEach(X => X.ClearFocus());
                        WywolajMenuZycieRachunku();
                        break;

                    case "Wybierz dźwięk - nowy rachunkek":
                        ListatViewEdit.ForEach(X => X.ClearFocus());
                        WywolajMenuWyborDzwieku();
                        break;

                    // Same pattern as the other inline fields. The value is parsed and saved by
                    // ZapiszLinijkeEditText once the field loses focus.
                    case "Czas dobonowana linijki (min)":
                        EditText_PoJakimCzasieLinijkaJakoDobonowana.Visibility = ViewStates.Visible;
                        EditText_PoJakimCzasieLinijkaJakoDobonowana.RequestFocus();
                        EditText_PoJakimCzasieLinijkaJakoDobonowana.SetSelection(EditText_PoJakimCzasieLinijkaJakoDobonowana.Text.Length);
                        break;

                    default:
                        break;
                }
            }
            // Re-attaches the handler removed at the start.
            Klikniety.Click += TextViewClick;
        }

        /// <summary>
        /// Opens the sound-choice popup. It reuses the generic menu layout, shows its first three
        /// rows as Audio1 to Audio3, and highlights the row that matches Biezace.WybranyDzwiek.
        /// Tapping a row goes to WywolajDzwiekIZaznaczPole.
        /// </summary>
        private void WywolajMenuWyborDzwieku()
        {
            AlertDialog.Builder builderStation = new AlertDialog.Builder(Activity);
            View v = ((LayoutInflater)Activity.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.widok_menu_sposobu_przelaczania, null);

            LinearLayoutCompat WidokCalosci = v.FindViewById<LinearLayoutCompat>(Resource.Id.CalosciWidoku_MenuPopUp);

            Audio1 = v.FindViewById<AppCompatTextView>(Resource.Id.textView_TextElementu1);
            Audio2 = v.FindViewById<AppCompatTextView>(Resource.Id.textView_TextElementu2);
            Audio3 = v.FindViewById<AppCompatTextView>(Resource.Id.textView_TextElementu3);

            // The high-contrast theme replaces the popup background set just before.
            WidokCalosci.BackgroundTintList = Pomocnicza.KolorTlaCalosciCST;
            if (Biezace.AktualnyMotyw == EnumMotywyAplikacji.HighContrast)
                WidokCalosci.BackgroundTintList = Pomocnicza.KolorIkonySpinnera;

            // The rows come from a freshly inflated view, so attaching handlers on each open never
            // stacks them on the same view.
            Audio1.Click += WywolajDzwiekIZaznaczPole;
            Audio2.Click += WywolajDzwiekIZaznaczPole;
            Audio3.Click += WywolajDzwiekIZaznaczPole;

            Audio1.Text = "Audio1";
            Audio2.Text = "Audio2";
            Audio3.Text = "Audio3";

            // WywolajDzwiekIZaznaczPole switches on these Tags to pick the sample and the stored
            // number.
            Audio1.Tag = "Audio1";
            Audio2.Tag = "Audio2";
            Audio3.Tag = "Audio3";

            Audio1.Visibility = ViewStates.Visible;
            Audio2.Visibility = ViewStates.Visible;
            Audio3.Visibility = ViewStates.Visible;


            // All rows start in idle colours, and the switch below highlights one of them.
            Audio1.BackgroundTintList = Pomocnicza.KolorTlaAplikacji;
            Audio1.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);


            Audio2.BackgroundTintList = Pomocnicza.KolorTlaAplikacji;
            Audio2.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);

            Audio3.BackgroundTintList = Pomocnicza.KolorTlaAplikacji;
            Audio3.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);

            // A value of 2 or 3 highlights that row, and any other value, including 0 or 1,
            // highlights Audio1.
            switch (Biezace.WybranyDzwiek)
            {
                case 2:
                    Audio2.BackgroundTintList = Pomocnicza.KolorHoveru;
                    Audio2.SetTextColor(Pomocnicza.KolorNapisuHoveru);
                    break;
                case 3:
                    Audio3.BackgroundTintList = Pomocnicza.KolorHoveru;
                    Audio3.SetTextColor(Pomocnicza.KolorNapisuHoveru);
                    break;
                default:
                    Audio1.BackgroundTintList = Pomocnicza.KolorHoveru;
                    Audio1.SetTextColor(Pomocnicza.KolorNapisuHoveru);
                    break;
            }

            // The popup can be cancelled by back or an outside tap, which calls OnCancel to reset
            // the caption highlights. It has no buttons, so cancelling is its only way to close.
            builderStation.SetView(v);
            Dialog = builderStation.Create();
            Dialog.SetCancelable(true);
            Dialog.SetOnCancelListener(this);
            Dialog.Show();
        }

        /// <summary>
        /// Opens the line-status popup. It shows eight toggle rows in a fixed order plus the
        /// CzyZmianaTypowOperacjiPoKolei switch. A row's selection is kept in its Tag ("1" or "0")
        /// and toggled by FragmentKonfiguracjaSystemuMenuZycieRachunku_Click, and nothing is saved
        /// until the popup is cancelled and OnCancel turns the Tags into a digit string.
        /// </summary>
        public void WywolajMenuZycieRachunku()
        {
            // A snapshot of the current status string, used to preselect rows.
            string StanAktualny = Biezace.KonfiguracjaTypowLinijek;

            AlertDialog.Builder builderStation = new AlertDialog.Builder(Activity);
            View v = ((LayoutInflater)Activity.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.widok_menu_sposobu_przelaczania, null);
            LinearLayoutCompat WidokCalosci = v.FindViewById<LinearLayoutCompat>(Resource.Id.CalosciWidoku_MenuPopUp);

            AppCompatTextView textView_Wydrukowano = v.FindViewById<AppCompatTextView>(Resource.Id.textView_TextElementu1);
            AppCompatTextView textView_Produkcja = v.FindViewById<AppCompatTextView>(Resource.Id.textView_TextElementu2);
            AppCompatTextView textView_Wyprodukowano = v.FindViewById<AppCompatTextView>(Resource.Id.textView_TextElementu3);
            AppCompatTextView textView_DoOdbioru = v.FindViewById<AppCompatTextView>(Resource.Id.textView_TextElementu4);
            AppCompatTextView textView_Zatwierdzone = v.FindViewById<AppCompatTextView>(Resource.Id.textView_TextElementu5);
            AppCompatTextView textView_Wydane = v.FindViewById<AppCompatTextView>(Resource.Id.textView_TextElementu6);
            AppCompatTextView textView_Usunietych = v.FindViewById<AppCompatTextView>(Resource.Id.textView_TextElementu7);
            AppCompatTextView textView_Zamowione = v.FindViewById<AppCompatTextView>(Resource.Id.textView_TextElementu8);

            // Replaces the previous list, so OnCancel always reads the rows of the popup opened
            // last. Index 0 to 5 map to digits 4 to 9, index 6 to the delete flag and index 7 to
            // digit 3.
            ListaTVZycieRachunku = new List<AppCompatTextView>() { textView_Wydrukowano, textView_Produkcja, textView_Wyprodukowano, textView_DoOdbioru, textView_Zatwierdzone, textView_Wydane, textView_Usunietych, textView_Zamowione };

            WidokCalosci.BackgroundTintList = Pomocnicza.KolorTlaCalosciCST;
            if (Biezace.AktualnyMotyw == EnumMotywyAplikacji.HighContrast)
                WidokCalosci.BackgroundTintList = Pomocnicza.KolorIkonySpinnera;

            //switchcomponenty       
            SwitchCompat SC = v.FindViewById<SwitchCompat>(Resource.Id.SC_TextElementu7);
            // The switch is the seventh extra control of the shared layout and is made visible
            // only in this popup.
            SC.BackgroundTintList = Pomocnicza.KolorMenu;
            SC.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            SC.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Czy przełączać po kolei");
            SC.Visibility = ViewStates.Visible;
            // Setting Checked before the CheckedChange handler is attached does not run that
            // handler.
            SC.Checked = Biezace.CzyZmianaTypowOperacjiPoKolei;

            if (SC.Checked)
            {
                SC.SetTextColor(Pomocnicza.KolorNapisuHoveru);
                SC.ThumbDrawable.SetTintList(Pomocnicza.KolorTlaToolbara);
                SC.BackgroundTintList = Pomocnicza.KolorHoveru;
            }
            else
            {
                SC.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
                SC.ThumbDrawable.SetTintList(ColorStateList.ValueOf(Color.LightGray));
                SC.BackgroundTintList = Pomocnicza.KolorMenu;
            }

            // Changes only the in-memory flag and the colours. The value reaches the database in
            // OnCancel, together with the status string, and only when that method rebuilds the
            // status configuration.
            SC.CheckedChange += (sender, e) =>
            {
                Biezace.CzyZmianaTypowOperacjiPoKolei = e.IsChecked;
                if (e.IsChecked)
                {

                    SC.SetTextColor(Pomocnicza.KolorNapisuHoveru);
                    SC.ThumbDrawable.SetTintList(Pomocnicza.KolorTlaToolbara);
                    SC.BackgroundTintList = Pomocnicza.KolorHoveru;
                }
                else
                {
                    SC.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
                    SC.ThumbDrawable.SetTintList(ColorStateList.ValueOf(Color.LightGray));
                    SC.BackgroundTintList = Pomocnicza.KolorMenu;
                }
            };

            // Track tint follows the same theme rule as the main screen's switches.
            if (Biezace.AktualnyMotyw == EnumMotywyAplikacji.JasnyMotyw)
                SC.TrackDrawable.SetTintList(ColorStateList.ValueOf(Color.LightGray));
            else
                SC.TrackDrawable.SetTintList(ColorStateList.ValueOf(Color.White));

            // Enum names in the same order as ListaTVZycieRachunku. The loop parses each name back
            // to its numeric value to test it against the status string.
            var ListaEnumCyclerachunkuLinijki = new List<string>()
            {
                Enum.GetName(typeof(EnumTypOperacji), EnumTypOperacji.Wydruk),
                Enum.GetName(typeof(EnumTypOperacji), EnumTypOperacji.WProdukcji),
                Enum.GetName(typeof(EnumTypOperacji), EnumTypOperacji.Wyprodukowany),
                Enum.GetName(typeof(EnumTypOperacji), EnumTypOperacji.DoOdbioru),
                Enum.GetName(typeof(EnumTypOperacji), EnumTypOperacji.Zatwierdzone),
                Enum.GetName(typeof(EnumTypOperacji), EnumTypOperacji.Wydany),
                Enum.GetName(typeof(EnumTypOperacji), EnumTypOperacji.Usuniety),
                Enum.GetName(typeof(EnumTypOperacji), EnumTypOperacji.Zamowiony)
            };

            // The bound is Count - 1, so i runs from 0 to 6 and the last row is handled after the
            // loop. Index 6 is selected from Biezace.CzyMozeUsuwac, and the others are selected
            // when the status string contains the decimal form of the enum value. Tag "1" marks a
            // selected row.
            for (byte i = 0; i < ListaEnumCyclerachunkuLinijki.Count - 1; i++)
            {
                byte StanZiterowany = (byte)Enum.Parse(typeof(EnumTypOperacji), ListaEnumCyclerachunkuLinijki.ElementAt(i));
                if (i == 6 ? Biezace.CzyMozeUsuwac : StanAktualny.Contains(StanZiterowany.ToString()))
                {
                    ListaTVZycieRachunku.ElementAt(i).BackgroundTintList = Pomocnicza.KolorHoveru;
                    ListaTVZycieRachunku.ElementAt(i).SetTextColor(Pomocnicza.KolorNapisuHoveru);
                    ListaTVZycieRachunku.ElementAt(i).Tag = "1";
                }
                else
                {
                    ListaTVZycieRachunku.ElementAt(i).BackgroundTintList = Pomocnicza.KolorMenu;
                    ListaTVZycieRachunku.ElementAt(i).SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
                    ListaTVZycieRachunku.ElementAt(i).Tag = "0";
                }
                ListaTVZycieRachunku.ElementAt(i).Visibility = ViewStates.Visible;
                ListaTVZycieRachunku.ElementAt(i).Click += FragmentKonfiguracjaSystemuMenuZycieRachunku_Click;
            }

            // The last row is selected when the status string contains "3". For example, "4,9"
            // leaves it off and "3,4,9" turns it on.
            if (StanAktualny.Contains("3"))
            {
                ListaTVZycieRachunku.LastOrDefault().BackgroundTintList = Pomocnicza.KolorHoveru;
                ListaTVZycieRachunku.LastOrDefault().SetTextColor(Pomocnicza.KolorNapisuHoveru);
                ListaTVZycieRachunku.LastOrDefault().Tag = "1";

            }
            else
            {
                ListaTVZycieRachunku.LastOrDefault().BackgroundTintList = Pomocnicza.KolorMenu;
                ListaTVZycieRachunku.LastOrDefault().SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
                ListaTVZycieRachunku.LastOrDefault().Tag = "0";
            }

            ListaTVZycieRachunku.LastOrDefault().Text = ListaEnumCyclerachunkuLinijki.ElementAt(5);
            ListaTVZycieRachunku.LastOrDefault().Visibility = ViewStates.Visible;
            ListaTVZycieRachunku.LastOrDefault().Click += FragmentKonfiguracjaSystemuMenuZycieRachunku_Click;

            // Display texts are set after the selection pass. Selection lives in the Tags, so
            // changing these texts does not affect what OnCancel saves.
            textView_Wydrukowano.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Wydruk");
            textView_Produkcja.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("W produkcji");
            textView_Wyprodukowano.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Wyprodukowane");
            textView_DoOdbioru.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Do odbioru");
            textView_Zatwierdzone.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Zatwierdzone do odbioru");
            textView_Wydane.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Wydane");
            textView_Usunietych.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Usunięte");
            textView_Zamowione.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Zamówione");

            // Cancelling by back or an outside tap is the only way to close this popup, and it is
            // what makes OnCancel save the status configuration.
            builderStation.SetView(v);
            Dialog = builderStation.Create();
            Dialog.SetCancelable(true);
            Dialog.SetOnCancelListener(this);
            Dialog.Show();
        }

        /// <summary>
        /// Opens the server popup. Each field is loaded from its configuration line and saved again
        /// on every keystroke through TextView_KonfiguracjaSerwerEdit_TextChanged. The Wyjatki row
        /// switches to the exceptions popup.
        /// </summary>
        public void WywolajMenuPolaczenieZBaza()
        {
            AlertDialog.Builder builderStation = new AlertDialog.Builder(Activity);
            View v = ((LayoutInflater)Activity.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.widok_menu_polaczenie_z_serwerem, null);
            LinearLayoutCompat WidokCalosci = v.FindViewById<LinearLayoutCompat>(Resource.Id.CalosciWidoku_MenuPopUp);
            WidokCalosci.BackgroundTintList = Pomocnicza.KolorTlaCalosciCST;
            if (Biezace.AktualnyMotyw == EnumMotywyAplikacji.HighContrast)
                WidokCalosci.BackgroundTintList = Pomocnicza.KolorIkonySpinnera;

            AppCompatTextView textView_Serwer = v.FindViewById<AppCompatTextView>(Resource.Id.textView_KonfiguracjaSerwer);
            AppCompatTextView textView_BazaDanych = v.FindViewById<AppCompatTextView>(Resource.Id.textView_BazaDanych);
            AppCompatTextView textView_User = v.FindViewById<AppCompatTextView>(Resource.Id.textView_User);
            AppCompatTextView textView_Haslo = v.FindViewById<AppCompatTextView>(Resource.Id.textView_Haslo);
            AppCompatTextView textView_SkrotOp = v.FindViewById<AppCompatTextView>(Resource.Id.textView_SkrotOp);
            AppCompatTextView textView_NumerStanowiska = v.FindViewById<AppCompatTextView>(Resource.Id.textView_NumerStanowiska);
            AppCompatTextView textView_PSZ = v.FindViewById<AppCompatTextView>(Resource.Id.textView_PSZ);
            AppCompatTextView textView_Wyjatki = v.FindViewById<AppCompatTextView>(Resource.Id.textView_Wyjatki);
            AppCompatEditText editText_Serwer = v.FindViewById<AppCompatEditText>(Resource.Id.textView_KonfiguracjaSerwerEdit);
            AppCompatEditText editText_BazaDanych = v.FindViewById<AppCompatEditText>(Resource.Id.editText_BazaDanych);
            AppCompatEditText editText_User = v.FindViewById<AppCompatEditText>(Resource.Id.editText_User);
            AppCompatEditText editText_Haslo = v.FindViewById<AppCompatEditText>(Resource.Id.editText_Haslo);
            AppCompatEditText editText_SkrotOp = v.FindViewById<AppCompatEditText>(Resource.Id.editText_SkrotOp);
            AppCompatEditText editText_NumerStanowiska = v.FindViewById<AppCompatEditText>(Resource.Id.editText_NumerStanowiska);
            AppCompatEditText editText_PSZ = v.FindViewById<AppCompatEditText>(Resource.Id.editText_PSZ);

            textView_Serwer.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Serwer");
            textView_Serwer.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_Serwer.BackgroundTintList = Pomocnicza.KolorMenu;

            textView_BazaDanych.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Baza danych");
            textView_BazaDanych.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_BazaDanych.BackgroundTintList = Pomocnicza.KolorMenu;

            textView_User.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Użytkownik");
            textView_User.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_User.BackgroundTintList = Pomocnicza.KolorMenu;

            textView_Haslo.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Hasło");
            textView_Haslo.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_Haslo.BackgroundTintList = Pomocnicza.KolorMenu;

            textView_SkrotOp.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Skrót operatora");
            textView_SkrotOp.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_SkrotOp.BackgroundTintList = Pomocnicza.KolorMenu;

            textView_NumerStanowiska.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Numer stanowiska");
            textView_NumerStanowiska.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_NumerStanowiska.BackgroundTintList = Pomocnicza.KolorMenu;

            textView_PSZ.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("PSZ");
            textView_PSZ.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_PSZ.BackgroundTintList = Pomocnicza.KolorMenu;

            textView_Wyjatki.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Wyjątki");
            textView_Wyjatki.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_Wyjatki.BackgroundTintList = Pomocnicza.KolorMenu;
            // Tapping the Wyjatki caption closes this popup and opens WywolajMenuWyjatki.
            textView_Wyjatki.Click += TextView_KonfiguracjaWyjatki_Click;

            // Tag, then Text, then the TextChanged handler. Loading the stored text before
            // attaching the handler avoids saving it straight back, and the Tag picks the
            // configuration key in ZapiszLinijkeEditText.
            editText_Serwer.Tag = "Serwer";
            editText_Serwer.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            editText_Serwer.BackgroundTintList = Pomocnicza.KolorMenu;
            // The Serwer value is stored with ':' replaced by ',', and it is shown here exactly as
            // stored.
            editText_Serwer.Text = ObslugaLiteDB.Singleton.PobierzLinijkeKonfiguracji<string>(EnumDefinicjaLinijkiKonfiguracji.Serwer);
            editText_Serwer.TextChanged += TextView_KonfiguracjaSerwerEdit_TextChanged;

            editText_BazaDanych.Tag = "Baza danych";
            editText_BazaDanych.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            editText_BazaDanych.BackgroundTintList = Pomocnicza.KolorMenu;
            editText_BazaDanych.Text = ObslugaLiteDB.Singleton.PobierzLinijkeKonfiguracji<string>(EnumDefinicjaLinijkiKonfiguracji.BazaDanych);
            editText_BazaDanych.TextChanged += TextView_KonfiguracjaSerwerEdit_TextChanged;

            editText_User.Tag = "Użytkownik";
            editText_User.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            editText_User.BackgroundTintList = Pomocnicza.KolorMenu;
            editText_User.Text = ObslugaLiteDB.Singleton.PobierzLinijkeKonfiguracji<string>(EnumDefinicjaLinijkiKonfiguracji.User);
            editText_User.TextChanged += TextView_KonfiguracjaSerwerEdit_TextChanged;

            editText_Haslo.Tag = "Hasło";
            editText_Haslo.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            editText_Haslo.BackgroundTintList = Pomocnicza.KolorMenu;
            editText_Haslo.Text = ObslugaLiteDB.Singleton.PobierzLinijkeKonfiguracji<string>(EnumDefinicjaLinijkiKonfiguracji.Haslo);
            editText_Haslo.TextChanged += TextView_KonfiguracjaSerwerEdit_TextChanged;

            editText_SkrotOp.Tag = "Skrót operatora";
            editText_SkrotOp.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            editText_SkrotOp.BackgroundTintList = Pomocnicza.KolorMenu;
            editText_SkrotOp.Text = ObslugaLiteDB.Singleton.PobierzLinijkeKonfiguracji<string>(EnumDefinicjaLinijkiKonfiguracji.SkrotOperatora);
            editText_SkrotOp.TextChanged += TextView_KonfiguracjaSerwerEdit_TextChanged;

            editText_NumerStanowiska.Tag = "Numer stanowiska";
            editText_NumerStanowiska.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            editText_NumerStanowiska.BackgroundTintList = Pomocnicza.KolorMenu;
            editText_NumerStanowiska.Text = ObslugaLiteDB.Singleton.PobierzLinijkeKonfiguracji<string>(EnumDefinicjaLinijkiKonfiguracji.NumerStanowiska);
            editText_NumerStanowiska.TextChanged += TextView_KonfiguracjaSerwerEdit_TextChanged;

            editText_PSZ.Tag = "PSZ";
            editText_PSZ.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            editText_PSZ.BackgroundTintList = Pomocnicza.KolorMenu;
            editText_PSZ.Text = ObslugaLiteDB.Singleton.PobierzLinijkeKonfiguracji<string>(EnumDefinicjaLinijkiKonfiguracji.NazwaPSZ);
            editText_PSZ.TextChanged += TextView_KonfiguracjaSerwerEdit_TextChanged;

            // This fragment is the cancel listener. OnCancel recognises this popup, resets only
            // the server caption and returns before any other reset.
            builderStation.SetView(v);
            DialogPolaczenieZBaza = builderStation.Create();
            DialogPolaczenieZBaza.SetCancelable(true);
            DialogPolaczenieZBaza.SetOnCancelListener(this);
            DialogPolaczenieZBaza.Show();
        }


        /// <summary>
        /// Dismissing, unlike cancelling, does not call the cancel listener, so the server
        /// caption's idle colours are restored here by hand before the exceptions popup opens.
        /// </summary>
        private void TextView_KonfiguracjaWyjatki_Click(object sender, EventArgs e)
        {
            DialogPolaczenieZBaza.Dismiss();
            textView_KonfiguracjaSerwer.BackgroundTintList = Pomocnicza.KolorTlaAplikacji;
            textView_KonfiguracjaSerwer.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_KonfiguracjaSerwer.CompoundDrawableTintList = Pomocnicza.KolorIkonySpinnera;
            WywolajMenuWyjatki();
        }

        /// <summary>
        /// Opens the exceptions popup for the first stored exception, or for a blank one when none
        /// exist. Text fields and spinners write into p_Wyjatek as they change, and the record is
        /// stored only by Button_Zapisz_Click.
        /// </summary>
        public void WywolajMenuWyjatki()
        {
            AlertDialog.Builder builderStation = new AlertDialog.Builder(Activity);
            View v = ((LayoutInflater)Activity.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.widok_konfiguracja_wyjatkow, null);
            // DefaultIfEmpty supplies a new Wyjatek when Biezace.Wyjatki is empty, so p_Wyjatek is
            // never null after this line.
            p_Wyjatek = Biezace.Wyjatki.DefaultIfEmpty(new Wyjatek()).FirstOrDefault();

            v.FindViewById<ConstraintLayout>(Resource.Id.ConstraintListaWyjatkow).SetBackgroundColor(Pomocnicza.KolorTlaCalosci);

            AppCompatButton BTN_Zapisz = v.FindViewById<AppCompatButton>(Resource.Id.button_Zapisz);

            AppCompatTextView textView_STA = v.FindViewById<AppCompatTextView>(Resource.Id.textViewWs_STA);
            AppCompatTextView textView_PSZ = v.FindViewById<AppCompatTextView>(Resource.Id.textView_PSZ);
            AppCompatTextView textView_OdGodziny = v.FindViewById<AppCompatTextView>(Resource.Id.textView_OdGodzina);
            AppCompatTextView textView_OdDnia = v.FindViewById<AppCompatTextView>(Resource.Id.textView_OdDnia);
            AppCompatTextView textView_DoGodziny = v.FindViewById<AppCompatTextView>(Resource.Id.textView_DoGodziny);
            AppCompatTextView textView_DoDnia = v.FindViewById<AppCompatTextView>(Resource.Id.textView_DoDnia);

            AppCompatEditText editText_STA = v.FindViewById<AppCompatEditText>(Resource.Id.editWs_STA);
            AppCompatEditText editText_PSZ = v.FindViewById<AppCompatEditText>(Resource.Id.editWs_PSZ);
            AppCompatEditText editText_OdGodziny = v.FindViewById<AppCompatEditText>(Resource.Id.editWs_OdGodzina);
            AppCompatEditText editText_DoGodziny = v.FindViewById<AppCompatEditText>(Resource.Id.editWs_DoGodziny);

            AppCompatSpinner spinner_OdDnia = v.FindViewById<AppCompatSpinner>(Resource.Id.spinner_OdDnia);
            AppCompatSpinner spinner_DoDnia = v.FindViewById<AppCompatSpinner>(Resource.Id.spinner_DoDnia);

            BTN_Zapisz.BackgroundTintList = Pomocnicza.KolorTlaAplikacji;
            BTN_Zapisz.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            BTN_Zapisz.CompoundDrawableTintList = Pomocnicza.KolorIkonySpinnera;
            BTN_Zapisz.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Zapisz");

            textView_STA.Text = "STA:";
            textView_STA.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_STA.BackgroundTintList = Pomocnicza.KolorMenu;

            textView_PSZ.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("PSZ") + ":";
            textView_PSZ.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_PSZ.BackgroundTintList = Pomocnicza.KolorMenu;

            textView_OdGodziny.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Od (godzina)");
            textView_OdGodziny.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_OdGodziny.BackgroundTintList = Pomocnicza.KolorMenu;

            textView_OdDnia.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Od (dzień)");
            textView_OdDnia.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_OdDnia.BackgroundTintList = Pomocnicza.KolorMenu;

            textView_DoGodziny.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Do (godzina)");
            textView_DoGodziny.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_DoGodziny.BackgroundTintList = Pomocnicza.KolorMenu;

            textView_DoDnia.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Do (dzień)");
            textView_DoDnia.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_DoDnia.BackgroundTintList = Pomocnicza.KolorMenu;

            textView_DoDnia.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Do (dzień)");
            textView_DoDnia.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_DoDnia.BackgroundTintList = Pomocnicza.KolorMenu;

            // These Tags match cases in ZapiszLinijkeEditText, but these fields are wired to
            // EditTextWyjatki, so they change only p_Wyjatek and not the station or PSZ
            // configuration lines.
            editText_STA.Tag = "Numer stanowiska";
            editText_STA.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            editText_STA.BackgroundTintList = Pomocnicza.KolorMenu;
            // Each field is filled before its TextChanged handler is attached, so loading the
            // record does not re-enter EditTextWyjatki.
            editText_STA.Text = p_Wyjatek.STA_ID.ToString();
            editText_STA.TextChanged += EditTextWyjatki;

            editText_PSZ.Tag = "PSZ";
            editText_PSZ.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            editText_PSZ.BackgroundTintList = Pomocnicza.KolorMenu;
            editText_PSZ.Text = p_Wyjatek.Nazwa_PSZ;
            editText_PSZ.TextChanged += EditTextWyjatki;

            editText_OdGodziny.Tag = "Od (godzina)";
            editText_OdGodziny.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            editText_OdGodziny.BackgroundTintList = Pomocnicza.KolorMenu;
            editText_OdGodziny.Text = p_Wyjatek.Godzina_Od;
            editText_OdGodziny.TextChanged += EditTextWyjatki;

            editText_DoGodziny.Tag = "Do (godzina)";
            editText_DoGodziny.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            editText_DoGodziny.BackgroundTintList = Pomocnicza.KolorMenu;
            editText_DoGodziny.Text = p_Wyjatek.Godzina_Do;
            editText_DoGodziny.TextChanged += EditTextWyjatki;

            spinner_OdDnia.BackgroundTintList = Pomocnicza.KolorMenu;
            spinner_DoDnia.BackgroundTintList = Pomocnicza.KolorMenu;
            spinner_OdDnia.Tag = "Od (dzień)";
            spinner_DoDnia.Tag = "Do (dzień)";

            // The stored day values are used as spinner positions. SpinnerWyjatki writes back
            // SelectedItemId, so positions and item ids must agree in the spinner's adapter for a
            // day to round-trip.
            spinner_OdDnia.SetSelection(p_Wyjatek.Dzien_Od);
            spinner_DoDnia.SetSelection(p_Wyjatek.Dzien_Do);

            spinner_OdDnia.ItemSelected += SpinnerWyjatki;
            spinner_DoDnia.ItemSelected += SpinnerWyjatki;

            BTN_Zapisz.Click += Button_Zapisz_Click;

            builderStation.SetView(v);

            // No cancel listener is set on this popup, so cancelling it never reaches OnCancel.
            // Unsaved edits stay in p_Wyjatek until the next open replaces it.
            DialogWyjatki = builderStation.Create();
            DialogWyjatki.SetCancelable(true);
            DialogWyjatki.Show();
        }

        /// <summary>
        /// Stores the edited exception. If p_Wyjatek.CreateSpans() returns false, it shows the
        /// format toast and keeps the popup open for correction; on success it saves the record,
        /// reloads the list into Biezace and closes the popup.
        /// </summary>
        private void Button_Zapisz_Click(object sender, EventArgs e)
        {
            if (!p_Wyjatek.CreateSpans())
            {
                Pomocnicza.DisplayToast(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Nie udało sie utworzyć przedziału czasowego\nUzupełnij poprawnie dane (godziny (format \"HH:mm\"), wybrane dni tygodnia) "), Activity);
                return;
            }

            ObslugaLiteDB.Singleton.ZapiszWyjatek(p_Wyjatek);
            // The reload is assigned under Biezace.LockWyjatkow, so code that reads the list under
            // the same lock sees either the old list or the new one.
            lock (Biezace.LockWyjatkow)
            { Biezace.Wyjatki = ObslugaLiteDB.Singleton.PobierzWyjatki(); }
            if (DialogWyjatki != null)
            {
                DialogWyjatki.Dismiss();
                DialogWyjatki.Cancel();
            }
        }

        /// <summary>
        /// Copies the chosen day into p_Wyjatek according to the spinner's Tag. SelectedItemId is a
        /// long narrowed to short.
        /// </summary>
        private void SpinnerWyjatki(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (sender is AppCompatSpinner AC)
                switch (AC.Tag.ToString())
                {
                    case "Od (dzień)":
                        p_Wyjatek.Dzien_Od = (short)AC.SelectedItemId;
                        break;

                    case "Do (dzień)":
                        p_Wyjatek.Dzien_Do = (short)AC.SelectedItemId;
                        break;
                }
        }

        /// <summary>
        /// Copies a changed field into p_Wyjatek according to its Tag. Values that fail the checks
        /// below are ignored, and the previous value is kept.
        /// </summary>
        private void EditTextWyjatki(object sender, Android.Text.TextChangedEventArgs e)
        {
            if (sender is AppCompatEditText AC)
                switch (AC.Tag.ToString())
                {
                    case "Numer stanowiska":
                        // Only whole numbers are stored. For example, "12" sets STA_ID to 12,
                        // while "12a" or an empty field leave it unchanged.
                        int NrStanowiska;
                        if (int.TryParse(AC.Text, out NrStanowiska))
                            p_Wyjatek.STA_ID = NrStanowiska;
                        break;

                    case "PSZ":
                        p_Wyjatek.Nazwa_PSZ = AC.Text;
                        break;

                    // Only the colon positions are checked. "08:30" is stored, "8:30" (four
                    // characters) and "0830" are not, and any five characters with a single colon
                    // in the middle pass.
                    case "Od (godzina)":
                        if (AC.Text.Length == 5)
                        {
                            var characters = AC.Text.ToCharArray();
                            if (characters[0] != ':' && characters[1] != ':' && characters[2] == ':' && characters[3] != ':' && characters[4] != ':')
                            {
                                p_Wyjatek.Godzina_Od = AC.Text;
                            }
                        }
                        break;

                    case "Do (godzina)":
                        if (AC.Text.Length == 5)
                        {
                            var characters = AC.Text.ToCharArray();
                            if (characters[0] != ':' && characters[1] != ':' && characters[2] == ':' && characters[3] != ':' && characters[4] != ':')
                            {
                                p_Wyjatek.Godzina_Do = AC.Text;
                            }
                        }
                        break;
                }
        }

        /// <summary>
        /// Forwards a text change to ZapiszLinijkeEditText, which picks the key from the field's
        /// Tag.
        /// </summary>
        private void EditText_PoIluMinutachKolor_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            if (sender is AppCompatEditText AC)
                ZapiszLinijkeEditText(AC);
        }

        /// <summary>
        /// Runs on every keystroke in the server popup. The value is saved at once, and then
        /// Biezace.WyczyscListyKonfiguracji is called.
        /// </summary>
        private void TextView_KonfiguracjaSerwerEdit_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            if (sender is AppCompatEditText AC)
                ZapiszLinijkeEditText(AC);

            Biezace.WyczyscListyKonfiguracji();
        }

        /// <summary>
        /// Builds option lists for WywolajMenu. Null gives an empty list. True gives the scale
        /// choices: the translated "Brak", the four EnumRodzajWagi names, and the translated
        /// "Ręcznie". False gives the decimal-place choices "0", "2" and "3".
        /// </summary>
        public List<string> ListaPrzetlumaczona(bool? X = null)
        {
            if (!X.HasValue)
                return new List<string>();
            else if (X.Value)
                return new List<string>() { NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Brak"),
                    Enum.GetName(typeof(EnumRodzajWagi), EnumRodzajWagi.CAS),
                    Enum.GetName(typeof(EnumRodzajWagi), EnumRodzajWagi.RADWAG),
                    Enum.GetName(typeof(EnumRodzajWagi), EnumRodzajWagi.FAWAGWS1),
                    Enum.GetName(typeof(EnumRodzajWagi), EnumRodzajWagi.DIGI),
                    NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Ręcznie")};
            else
            {
                return new List<string>(new string[] { "0", "2", "3" });
            }
        }

        /// <summary>
        /// Opens an option list for the given caption Tag. It chooses a question number, reads the
        /// currently stored value and builds the allowed answers, then hands them to ZadajPytanie.
        /// OnAnswerSelected handles the answer by the same question number.
        /// </summary>
        public void WywolajMenu(string TAG)
        {
            int WywolaneMenu = 0;
            string WybranaOpcja = string.Empty;
            List<string> DozwoloneOpcje = new List<string>();

            switch (TAG)
            {
                case "Język":
                    WywolaneMenu = 1;
                    // FirstOrDefault returns null when no line has this id, and reading Dane then
                    // throws. The catch turns that into an empty preselection. The same holds for
                    // the other three cases.
                    try
                    {
                        WybranaOpcja = ObslugaLiteDB.Singleton.Lista_LinijkiKonfiguracji().Where(X => X.Id == (byte)EnumDefinicjaLinijkiKonfiguracji.Jezyk).FirstOrDefault().Dane;
                    }
                    catch (Exception)
                    {
                        WybranaOpcja = string.Empty;
                    }
                    // The language options are the EnumJezyk names, which lets OnAnswerSelected
                    // parse the answer straight back with Enum.Parse.
                    DozwoloneOpcje = Enum.GetNames(typeof(EnumJezyk)).ToList();
                    break;
                case "Rodzaj systemu":
                    WywolaneMenu = 2;
                    try
                    {
                        WybranaOpcja = ObslugaLiteDB.Singleton.Lista_LinijkiKonfiguracji().Where(X => X.Id == (byte)EnumDefinicjaLinijkiKonfiguracji.RodzajSystemu).FirstOrDefault().Dane;
                    }
                    catch (Exception)
                    {
                        WybranaOpcja = string.Empty;
                    }
                    DozwoloneOpcje = Enum.GetNames(typeof(EnumRodzajSystemu)).ToList();
                    break;
                case "Ilość miejsc po przecinku":
                    WywolaneMenu = 3;
                    try
                    {
                        WybranaOpcja = ObslugaLiteDB.Singleton.Lista_LinijkiKonfiguracji().Where(X => X.Id == (byte)EnumDefinicjaLinijkiKonfiguracji.IloscMiejscPoPrzecinku).FirstOrDefault().Dane;
                    }
                    catch (Exception)
                    {
                        WybranaOpcja = string.Empty;
                    }
                    DozwoloneOpcje = ListaPrzetlumaczona(false);
                    break;
                case "Rodzaj wagi":
                    WywolaneMenu = 4;
                    try
                    {
                        WybranaOpcja = ObslugaLiteDB.Singleton.Lista_LinijkiKonfiguracji().Where(X => X.Id == (byte)EnumDefinicjaLinijkiKonfiguracji.RodzajWagi).FirstOrDefault().Dane;
                    }
                    catch (Exception)
                    {
                        WybranaOpcja = string.Empty;
                    }
                    DozwoloneOpcje = ListaPrzetlumaczona(true);
                    break;
                default:
                    break;
            }
            // An unknown Tag reaches here with question 0 and an empty list, and OnAnswerSelected
            // only shows a diagnostic toast for it.
            ZadajPytanie(WywolaneMenu, DozwoloneOpcje, WybranaOpcja);
        }

        /// <summary>
        /// Maps a stored EnumPoCzymZmieniamyRachunki value to its translated display name. The
        /// untranslated "Brak" is returned for anything it cannot map.
        /// </summary>
        private string NazwyDlaPoCzymZmieniamyKolorRachunkom(string v)
        {
            try
            {
                // Enum.Parse accepts a member name or a numeric string and throws for anything
                // else, such as an empty string. The catch below turns that into "Brak".
                if (Enum.Parse(typeof(EnumPoCzymZmieniamyRachunki), v) is EnumPoCzymZmieniamyRachunki PoCzymZmieniamy)
                    switch (PoCzymZmieniamy)
                    {
                        case EnumPoCzymZmieniamyRachunki.StalyKolorRachunkow:
                            return NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Stały kolor rachunków");
                        case EnumPoCzymZmieniamyRachunki.PoCzasieOdDodaniaRachunku:
                            return NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Od dodania rachunku");
                        case EnumPoCzymZmieniamyRachunki.DoWydaniaRachunku:
                            return NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Do wydania rachunku");
                        case EnumPoCzymZmieniamyRachunki.PoCzasieOdZabonowaniaNajstarszejNiewydanejLinijki:
                            return NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Od zabonowania najstarszej niewydanej pozycji");
                        case EnumPoCzymZmieniamyRachunki.PoCzasieOdZabonowaniaNajnowszejNiewydanejLinijki:
                            return NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Od zabonowania najnowszej niewydanej pozycji");
                        default:
                            return "Brak";
                    }
                else return "Brak";
            }
            catch (Exception)
            {
                return "Brak";
            }
        }

        /// <summary>
        /// Handles a tap on a sound row. It refuses while another sample plays, stores the chosen
        /// sound number in Biezace and the database, highlights the tapped row, and plays the
        /// matching asset once.
        /// </summary>
        private void WywolajDzwiekIZaznaczPole(object sender, EventArgs e)
        {
            if (sender is AppCompatTextView AC)
            {
                // While any player is in the static list, the tap changes nothing, not even the
                // stored choice.
                if (activePlayers.Count != 0)
                {
                    Pomocnicza.DisplayToast(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Poczekaj, aż dźwięk się skończy"), Activity);
                    return;
                }

                MediaPlayer player = new MediaPlayer();
                Android.Content.Res.AssetFileDescriptor afd = null;

                // Each branch stores the number, highlights the tapped row, opens its asset and
                // returns the other two rows to idle colours. A Tag outside these three leaves afd
                // null, and the catch below handles it.
                switch (AC.Tag.ToString())
                {
                    case "Audio1":
                        Biezace.WybranyDzwiek = 1;
                        ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.KtoryDzwiek, "1"));

                        AC.BackgroundTintList = Pomocnicza.KolorHoveru;
                        AC.SetTextColor(Pomocnicza.KolorNapisuHoveru);

                        afd = Activity.Assets.OpenFd("Audio.mp3");

                        Audio2.BackgroundTintList = Pomocnicza.KolorTlaAplikacji;
                        Audio2.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);

                        Audio3.BackgroundTintList = Pomocnicza.KolorTlaAplikacji;
                        Audio3.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
                        break;

                    case "Audio2":
                        Biezace.WybranyDzwiek = 2;
                        ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.KtoryDzwiek, "2"));

                        AC.BackgroundTintList = Pomocnicza.KolorHoveru;
                        AC.SetTextColor(Pomocnicza.KolorNapisuHoveru);

                        afd = Activity.Assets.OpenFd("Audio2.mp3");

                        Audio1.BackgroundTintList = Pomocnicza.KolorTlaAplikacji;
                        Audio1.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);

                        Audio3.BackgroundTintList = Pomocnicza.KolorTlaAplikacji;
                        Audio3.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
                        break;

                    case "Audio3":
                        Biezace.WybranyDzwiek = 3;
                        ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.KtoryDzwiek, "3"));

                        AC.BackgroundTintList = Pomocnicza.KolorHoveru;
                        AC.SetTextColor(Pomocnicza.KolorNapisuHoveru);

                        afd = Activity.Assets.OpenFd("Audio3.mp3");

                        Audio2.BackgroundTintList = Pomocnicza.KolorTlaAplikacji;
                        Audio2.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);

                        Audio1.BackgroundTintList = Pomocnicza.KolorTlaAplikacji;
                        Audio1.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);

                        break;
                }

                // The asset descriptor can be closed right after SetDataSource. Prepare is
                // synchronous, so Start can follow at once. The player joins activePlayers before
                // Start so OnCompletion can remove it.
                try
                {
                    player.SetDataSource(afd.FileDescriptor, afd.StartOffset, afd.Length);
                    afd.Close();

                    if (player.IsPlaying)
                        player.Stop();

                    player.Prepare();

                    player.SetVolume(15, 15);
                    player.Looping = false;
                    player.SetOnCompletionListener(this);

                    activePlayers.Add(player);
                    player.Start();
                }
                catch (Exception)
                {
                    // On any failure, the asset is closed if it was opened and the player goes
                    // through OnCompletion. Remove simply returns false if the player was never
                    // added.
                    afd?.Close();
                    OnCompletion(player); // zwalnia odtwarzacz i zdejmuje go z listy
                }
            }
        }

        /// <summary>
        /// Called when playback ends, and also from the failure path above. After Release the
        /// player cannot be used again, and removing it empties the list, which allows the next
        /// tap.
        /// </summary>
        public void OnCompletion(MediaPlayer mp)
        {
            mp.Release();
            activePlayers.Remove(mp);
        }

        /// <summary>
        /// Toggles a row in the line-status popup. Highlighted means Tag "1" and idle means Tag
        /// "0". Only the Tag matters to OnCancel, so changing the colour rules here does not change
        /// what is saved.
        /// </summary>
        private void FragmentKonfiguracjaSystemuMenuZycieRachunku_Click(object sender, EventArgs e)
        {
            if (sender is AppCompatTextView Klikniety)
            {
                // In high contrast the test is the text colour, and elsewhere it is the tint
                // reference. A row preselected as idle has KolorMenu, which differs from
                // KolorHoveru, so the first tap selects it.
                if (Biezace.AktualnyMotyw == EnumMotywyAplikacji.HighContrast)
                {
                    if (Klikniety.CurrentTextColor != Pomocnicza.KolorNapisuHoveru)
                    {
                        Klikniety.BackgroundTintList = Pomocnicza.KolorHoveru;
                        Klikniety.SetTextColor(Pomocnicza.KolorNapisuHoveru);
                        Klikniety.Tag = "1";
                    }
                    else
                    {
                        Klikniety.BackgroundTintList = Pomocnicza.KolorTlaAplikacji;
                        Klikniety.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
                        Klikniety.Tag = "0";
                    }
                }
                else
                {
                    if (Klikniety.BackgroundTintList != Pomocnicza.KolorHoveru)
                    {
                        Klikniety.BackgroundTintList = Pomocnicza.KolorHoveru;
                        Klikniety.SetTextColor(Pomocnicza.KolorNapisuHoveru);
                        Klikniety.Tag = "1";
                    }
                    else
                    {
                        Klikniety.BackgroundTintList = Pomocnicza.KolorTlaAplikacji;
                        Klikniety.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
                        Klikniety.Tag = "0";
                    }
                }
            }
        }

        /// <summary>
        /// Clears focus first so a field being edited saves itself through OnFocusChange while its
        /// views still exist, then calls Biezace.WyczyscListyKonfiguracji and only then lets the
        /// base class tear the view down.
        /// </summary>
        public override void OnDestroyView()
        {
            SprawdzCzyMaFocusIWyczysc();
            Biezace.WyczyscListyKonfiguracji();
            base.OnDestroyView();
        }

        /// <summary>
        /// Adapts the Click-style FocusChange event to the listener signature of OnFocusChange.
        /// </summary>
        private void FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (sender is AppCompatEditText AC)
                OnFocusChange(AC, e.HasFocus);
        }

        /// <summary>
        /// Handles focus changes of the inline edit fields. On focus loss it restores colours,
        /// hides the field if it is empty and saves it, and on focus gain it moves the caret to the
        /// end. Biezace.WyczyscListyKonfiguracji is called on both.
        /// </summary>
        public void OnFocusChange(View View, bool HasFocus)
        {
            Biezace.WyczyscListyKonfiguracji();
            if (View is AppCompatEditText AC)
                if (!HasFocus)
                {
                    AC.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
                    // The caption whose Tag equals the field's Tag is reset, and the field is
                    // saved inside this match. A field with no caption of the same Tag would
                    // therefore never be saved from here.
                    foreach (AppCompatTextView item in ListaTextView)
                    {
                        if (View.Tag.ToString() == item.Tag.ToString())
                        {
                            item.BackgroundTintList = Pomocnicza.KolorMenu;
                            item.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);

                            // An empty field is hidden again, as it was before its caption was
                            // tapped.
                            if (string.IsNullOrEmpty(AC.Text))
                                View.Visibility = ViewStates.Invisible;

                            ZapiszLinijkeEditText(AC);
                        }
                    }
                }
                else
                {
                    AC.SetSelection(AC.Text.Length);
                }
        }

        /// <summary>
        /// Clears focus from the five inline edit fields that can hold unsaved input. Each
        /// ClearFocus on a focused field triggers OnFocusChange, which saves it.
        /// </summary>
        public void SprawdzCzyMaFocusIWyczysc()
        {
            if (textView_CzyWagaPodlacznonaEdit.HasFocus)
                textView_CzyWagaPodlacznonaEdit.ClearFocus();

            if (textView_NazwaWielkoscRachunkuEdit.HasFocus)
                textView_NazwaWielkoscRachunkuEdit.ClearFocus();

            if (textView_SekundyDoOdswierzeniaRachunkowEdit.HasFocus)
                textView_SekundyDoOdswierzeniaRachunkowEdit.ClearFocus();

            if (EditText_PoJakimCzasieLinijkaJakoDobonowana.HasFocus)
                EditText_PoJakimCzasieLinijkaJakoDobonowana.ClearFocus();

            if (textView_WielkoscMenuDolnegoEdit.HasFocus)
                textView_WielkoscMenuDolnegoEdit.ClearFocus();
        }

        /// <summary>
        /// Saves one edit field according to its Tag. Text values are stored as typed, apart from
        /// the ':' to ',' swap for Serwer. Numeric values are parsed as byte, limited to their
        /// range, mirrored into Biezace and written back to the field. An unknown Tag does nothing.
        /// </summary>
        public void ZapiszLinijkeEditText(AppCompatEditText ET)
        {
            switch (ET.Tag.ToString())
            {
                case "Serwer":
                    // For example, "host:5000" is stored as "host,5000".
                    ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.Serwer, ET.Text.Replace(':', ',')));
                    break;

                case "Baza danych":
                    ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.BazaDanych, ET.Text));
                    break;

                case "Konfiguracja Wagi":
                    ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.CzyWagaPodlacznona, ET.Text));
                    break;

                case "Numer stanowiska":
                    ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.NumerStanowiska, ET.Text));
                    break;

                case "Użytkownik":
                    ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.User, ET.Text));
                    break;

                case "Hasło":
                    ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.Haslo, ET.Text));
                    break;

                case "PSZ":
                    ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.NazwaPSZ, ET.Text));
                    break;

                case "Skrót operatora":
                    ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.SkrotOperatora, ET.Text));
                    break;

                //Wybrana drukarka
                case "Wybrana drukarka":
                    ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.WybranaDrukarka, ET.Text));
                    break;

                //Po jakim czasie drugi kolor(min)
                case "Po jakim czasie drugi kolor (min)":
                    // Text that does not parse as a byte (empty, negative, or above 255) is stored
                    // as 0 and mirrored as 0.
                    byte PoIluMinutachKolor_2;
                    if (byte.TryParse(ET.Text, out PoIluMinutachKolor_2))
                    {
                        Biezace.CzasDrugiKolorRachunku = PoIluMinutachKolor_2;
                        ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.CzasDrugiKolorRachunku, PoIluMinutachKolor_2.ToString()));
                    }
                    else
                    {
                        string DomyslnyCzas = "0";
                        Biezace.CzasDrugiKolorRachunku = 0;
                        ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.CzasDrugiKolorRachunku, DomyslnyCzas));
                    }
                    break;

                //Po jakim czasie trzęci kolor(min)
                case "Po jakim czasie trzeci kolor (min)":
                    byte PoIluMinutachKolor_3;
                    if (byte.TryParse(ET.Text, out PoIluMinutachKolor_3))
                    {
                        Biezace.CzasTrzeciKolorRachunku = PoIluMinutachKolor_3;
                        ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.CzasTrzeciKolorRachunku, PoIluMinutachKolor_3.ToString()));
                    }
                    else
                    {
                        string DomyslnyCzas = "0";
                        Biezace.CzasTrzeciKolorRachunku = 0;
                        ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.CzasTrzeciKolorRachunku, DomyslnyCzas));
                    }
                    break;

                // For example, "15" stores 15, while "" or "300" store 0. WpiszDaneDoKontrolek
                // later shows a stored 0 as an empty field.
                case "Czas dobonowana linijki (min)":
                    byte PoJakimCzasieLinijkaJakoDobonowana;
                    if (byte.TryParse(ET.Text, out PoJakimCzasieLinijkaJakoDobonowana))
                    {
                        Biezace.PoJakimCzasieLinijkaJakoDobonowana = PoJakimCzasieLinijkaJakoDobonowana;
                        ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.PoJakimCzasieLinijkaJakoDobonowana, PoJakimCzasieLinijkaJakoDobonowana.ToString()));
                    }
                    else
                    {
                        string Czas = "0";
                        Biezace.PoJakimCzasieLinijkaJakoDobonowana = 0;
                        ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.PoJakimCzasieLinijkaJakoDobonowana, Czas));
                    }
                    break;

                // The valid range is 1 to 15. For example, "20" becomes 15 and "0" becomes 3, both
                // with an error toast, and "7" stays 7. Unparsable input such as "300" or "" shows
                // the toast and puts the current value back. The write-back does not recurse,
                // because these fields only listen for focus changes.
                case "Wielkość rachunku":
                    byte WielkoscRachunku;
                    if (byte.TryParse(ET.Text, out WielkoscRachunku))
                    {
                        if (WielkoscRachunku > 15)
                        {
                            Biezace.WielkoscRachunku = 15;
                            Pomocnicza.DisplayToast(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Błąd - wielkość rachunku powinna wynosić od 1 do 15"), this.Activity);
                        }
                        else if (WielkoscRachunku <= 0)
                        {
                            Biezace.WielkoscRachunku = 3;
                            Pomocnicza.DisplayToast(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Błąd - wielkość rachunku powinna wynosić od 1 do 15"), this.Activity);
                        }
                        else
                            Biezace.WielkoscRachunku = WielkoscRachunku;

                        ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.WielkoscKartyRachunku, Biezace.WielkoscRachunku.ToString()));
                        textView_NazwaWielkoscRachunkuEdit.Text = Biezace.WielkoscRachunku.ToString();
                    }
                    else
                    {
                        Pomocnicza.DisplayToast(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Błąd - wielkość rachunku powinna wynosić od 1 do 15"), this.Activity);
                        textView_NazwaWielkoscRachunkuEdit.Text = Biezace.WielkoscRachunku.ToString();
                    }
                    break;

                case "Sekundy po kliknięciu":
                    byte SekundyDoOdswierzeniaRachunkow;
                    if (byte.TryParse(ET.Text, out SekundyDoOdswierzeniaRachunkow))
                    {
                        // Values from 0 to 30 are kept, and a larger byte becomes 10 rather than
                        // 30. For example, "45" stores 10 with a toast, and "300" fails to parse,
                        // so the current value is restored.
                        if (SekundyDoOdswierzeniaRachunkow > 30 || SekundyDoOdswierzeniaRachunkow < 0)
                        {
                            Biezace.SekundyDoOdswierzeniaRachunkow = 10;
                            Pomocnicza.DisplayToast(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Błąd - ilość sekund musi znajdowac się w przedziale 0 - 30"), this.Activity);
                        }
                        else
                            Biezace.SekundyDoOdswierzeniaRachunkow = SekundyDoOdswierzeniaRachunkow;

                        ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.OdswierzykKliknieciaSekundy, Biezace.SekundyDoOdswierzeniaRachunkow.ToString()));
                        textView_SekundyDoOdswierzeniaRachunkowEdit.Text = Biezace.SekundyDoOdswierzeniaRachunkow.ToString();
                    }
                    else
                    {
                        Pomocnicza.DisplayToast(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Błąd - ilość sekund musi znajdowac się w przedziale 0 - 30"), this.Activity);
                        textView_SekundyDoOdswierzeniaRachunkowEdit.Text = Biezace.SekundyDoOdswierzeniaRachunkow.ToString();
                    }
                    break;

                case "Wielkość menu dolnego":
                    byte WielkoscMenuDolnego;
                    if (byte.TryParse(ET.Text, out WielkoscMenuDolnego))
                    {
                        // The valid range is 1 to 10. For example, "12" becomes 10, "0" becomes 1,
                        // and "5" stays 5, with a toast for the first two.
                        if (WielkoscMenuDolnego > 10)
                        {
                            Biezace.WielkoscMenuDolnego = 10;
                            Pomocnicza.DisplayToast(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Błąd - wielkość menu dolengo powinna wynosić od 1 do 10"), this.Activity);
                        }
                        else if (WielkoscMenuDolnego <= 0)
                        {
                            Biezace.WielkoscMenuDolnego = 1;
                            Pomocnicza.DisplayToast(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Błąd - wielkość menu dolengo powinna wynosić od 1 do 10"), this.Activity);
                        }
                        else
                            Biezace.WielkoscMenuDolnego = WielkoscMenuDolnego;

                        ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.RozmiarMenuDolnego, Biezace.WielkoscMenuDolnego.ToString()));
                        textView_WielkoscMenuDolnegoEdit.Text = Biezace.WielkoscMenuDolnego.ToString();
                    }
                    else
                    {
                        Pomocnicza.DisplayToast(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Błąd - wielkość menu dolengo powinna wynosić od 1 do 10"), this.Activity);
                        textView_WielkoscMenuDolnegoEdit.Text = Biezace.WielkoscMenuDolnego.ToString();
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Runs when a popup that has this fragment as its cancel listener is cancelled. The server
        /// popup and MenuKoloryISortowanie reset only their own caption. Any other cancel resets
        /// the remaining captions and, once the line-status popup has been built, rebuilds and
        /// saves the status configuration from its row Tags.
        /// </summary>
        public void OnCancel(IDialogInterface dialog)
        {
            Biezace.WyczyscListyKonfiguracji();
            if (DialogPolaczenieZBaza != null && dialog.Equals(DialogPolaczenieZBaza))
            {
                textView_KonfiguracjaSerwer.BackgroundTintList = Pomocnicza.KolorTlaAplikacji;
                textView_KonfiguracjaSerwer.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
                textView_KonfiguracjaSerwer.CompoundDrawableTintList = Pomocnicza.KolorIkonySpinnera;
                return;
            }
            // MenuKoloryISortowanie is compared only when it is not null.
            if (MenuKoloryISortowanie != null && dialog.Equals(MenuKoloryISortowanie))
            {
                textView_ZmianaPoCzasie1.BackgroundTintList = Pomocnicza.KolorTlaAplikacji;
                textView_ZmianaPoCzasie1.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
                textView_ZmianaPoCzasie1.CompoundDrawableTintList = Pomocnicza.KolorIkonySpinnera;
                return;
            }

            // Here the popup is the sound popup or the line-status popup. Both share this reset,
            // because Dialog does not say which of them it held.
            textView_Dzwiek.BackgroundTintList = Pomocnicza.KolorTlaAplikacji;
            textView_Dzwiek.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_Dzwiek.CompoundDrawableTintList = Pomocnicza.KolorIkonySpinnera;

            textView_Drukarka.BackgroundTintList = Pomocnicza.KolorTlaAplikacji;
            textView_Drukarka.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_Drukarka.CompoundDrawableTintList = Pomocnicza.KolorIkonySpinnera;


            textView_ZycieRachunku.BackgroundTintList = Pomocnicza.KolorTlaAplikacji;
            textView_ZycieRachunku.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_ZycieRachunku.CompoundDrawableTintList = Pomocnicza.KolorIkonySpinnera;

            textView_KonfiguracjaRodzajWagi.BackgroundTintList = Pomocnicza.KolorTlaAplikacji;
            textView_KonfiguracjaRodzajWagi.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_KonfiguracjaRodzajWagi.CompoundDrawableTintList = Pomocnicza.KolorIkonySpinnera;

            textView_KonfiguracjaIloscMiejscPoPrzecinku.BackgroundTintList = Pomocnicza.KolorTlaAplikacji;
            textView_KonfiguracjaIloscMiejscPoPrzecinku.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_KonfiguracjaIloscMiejscPoPrzecinku.CompoundDrawableTintList = Pomocnicza.KolorIkonySpinnera;

            textView_KonfiguracjaJezyk.BackgroundTintList = Pomocnicza.KolorTlaAplikacji;
            textView_KonfiguracjaJezyk.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_KonfiguracjaJezyk.CompoundDrawableTintList = Pomocnicza.KolorIkonySpinnera;

            textView_KonfiguracjaSerwer.BackgroundTintList = Pomocnicza.KolorTlaAplikacji;
            textView_KonfiguracjaSerwer.SetTextColor(Pomocnicza.KolorFontuMenuDolnego);
            textView_KonfiguracjaSerwer.CompoundDrawableTintList = Pomocnicza.KolorIkonySpinnera;

            // The list is filled only by WywolajMenuZycieRachunku. Once filled, any later cancel
            // that gets here, such as closing the sound popup, rebuilds and saves the status
            // configuration from the Tags of the line-status popup opened last.
            if (ListaTVZycieRachunku.Count > 4)
            {
                // Temp collects a comma-prefixed digit per selected row: index 0 to 5 give 4 to 9
                // and index 7 gives 3. Index 6 sets only the deletion flag.
                string Temp = string.Empty;
                bool ZmianaNaUsuwkanie = false;

                if (ListaTVZycieRachunku.ElementAtOrDefault(0).Tag.ToString() == "1")
                {
                    icons_rachunek_18.Visibility = ViewStates.Visible;
                    Temp += ",4";
                }
                else
                    icons_rachunek_18.Visibility = ViewStates.Gone;

                if (ListaTVZycieRachunku.ElementAtOrDefault(1).Tag.ToString() == "1")
                {
                    produkcja_icon_s.Visibility = ViewStates.Visible;
                    Temp += ",5";
                }
                else
                    produkcja_icon_s.Visibility = ViewStates.Gone;


                if (ListaTVZycieRachunku.ElementAtOrDefault(2).Tag.ToString() == "1")
                {
                    wyprodukowany_icon_s.Visibility = ViewStates.Visible;
                    Temp += ",6";
                }
                else
                    wyprodukowany_icon_s.Visibility = ViewStates.Gone;


                if (ListaTVZycieRachunku.ElementAtOrDefault(3).Tag.ToString() == "1")
                {
                    do_odbioru_icon_s.Visibility = ViewStates.Visible;
                    Temp += ",7";
                }
                else
                    do_odbioru_icon_s.Visibility = ViewStates.Gone;


                if (ListaTVZycieRachunku.ElementAtOrDefault(4).Tag.ToString() == "1")
                {
                    zatwierdzony_do_odbioru_icon_s.Visibility = ViewStates.Visible;
                    Temp += ",8";
                }
                else
                    zatwierdzony_do_odbioru_icon_s.Visibility = ViewStates.Gone;


                if (ListaTVZycieRachunku.ElementAtOrDefault(5).Tag.ToString() == "1")
                {
                    wydany_icon_s.Visibility = ViewStates.Visible;
                    Temp += ",9";
                }
                else
                    wydany_icon_s.Visibility = ViewStates.Gone;


                if (ListaTVZycieRachunku.ElementAtOrDefault(6).Tag.ToString() == "1")
                {
                    delete_icons_s.Visibility = ViewStates.Visible;
                    ZmianaNaUsuwkanie = true;
                }
                else
                    delete_icons_s.Visibility = ViewStates.Gone;

                if (ListaTVZycieRachunku.ElementAtOrDefault(7).Tag.ToString() == "1")
                {
                    IkonaWydrukowany.Visibility = ViewStates.Visible;
                    Temp += ",3";
                }
                else
                    IkonaWydrukowany.Visibility = ViewStates.Gone;


                // Strips the leading comma. For example, rows 0, 2 and 7 selected give ",4,6,3"
                // and then "4,6,3".
                if (!String.IsNullOrEmpty(Temp))
                    Temp = Temp.Substring(1);

                // Under three characters means at most one state was chosen, so the configuration
                // falls back to "4,9" with both icons shown. For example, selecting only row 1
                // gives "5", which becomes "4,9". Selecting nothing gives "", which also becomes
                // "4,9".
                if (Temp.Length < 3)
                {
                    icons_rachunek_18.Visibility = ViewStates.Visible;
                    wydany_icon_s.Visibility = ViewStates.Visible;
                    Temp = "4,9";
                }

                // The deletion flag is stored under the CzyGodzinyWypadniaPoSobie key, and the
                // switch state from the popup is saved here together with the status string.
                ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.KonfiguracjaTypowLinijek, Temp));
                ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.CzyGodzinyWypadniaPoSobie, ZmianaNaUsuwkanie.ToString().ToLower()));
                ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.CzyZmianaTypowOperacjiPoKolei, Biezace.CzyZmianaTypowOperacjiPoKolei.ToString().ToLower()));
                // Biezace is updated only after the database writes, and
                // Watek.Singleton.ResetSemafora is called last, once the new state is in place.
                Biezace.KonfiguracjaTypowLinijek = Temp;
                Biezace.CzyMozeUsuwac = ZmianaNaUsuwkanie;
                Watek.Singleton.ResetSemafora();
            }
        }

        /// <summary>
        /// Receives the answer from an option list opened by ZadajPytanie, keyed by question
        /// number. For each known number it saves the answer as a configuration line and updates
        /// the value view and, where relevant, Biezace. An answer containing "EXITFROMQUESTION"
        /// means the user backed out.
        /// </summary>
        public void OnAnswerSelected(int questionID, string selectedAnswer, int selectedItem)
        {
            // Returns when the fragment has no activity, for example after it has been detached,
            // since the language branch needs the activity to refresh its labels.
            var p_ConfigActivity = (ConfigAcivity)this.Activity;
            if (p_ConfigActivity == null)
            {
                return;
            }

            switch (questionID)
            {
                case 1:             // "Język";
                    if (selectedAnswer.Contains("EXITFROMQUESTION"))
                    {
                        Toast.MakeText(Context, NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Zrezygnowano z wyboru"), ToastLength.Short).Show();
                        return; // jak wyszliśmy z wyboru to bez sensu wykonywać poniższy kod jeżeli odpowiedź ma na siebie slowo EXIT
                    }

                    ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.Jezyk, selectedAnswer));

                    textView_KonfiguracjaJezykEdit.Text = selectedAnswer;
                    // The options for question 1 are EnumJezyk names, so the parse succeeds for
                    // any answer that is not an exit.
                    Biezace.WybranyJezyk = (EnumJezyk)Enum.Parse(typeof(EnumJezyk), selectedAnswer);
                    // After a language change, the texts are re-set in the activity, in the
                    // fragment tagged "MENU" if it exists, and in this fragment, while the Tags
                    // stay untranslated.
                    p_ConfigActivity.WpiszNazwy();

                    var menu = (fKonfiguracja)(this.Activity.SupportFragmentManager.FindFragmentByTag("MENU"));
                    if (menu != null)
                        menu.WpiszNazwy();

                    WpiszNazwy();
                    break;

                case 2:             // "Rodzaj systemu";
                    if (selectedAnswer.Contains("EXITFROMQUESTION"))
                    {
                        Toast.MakeText(Context, NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Zrezygnowano z wyboru"), ToastLength.Short).Show();
                        return; // jak wyszliśmy z wyboru to bez sensu wykonywać poniższy kod jeżeli odpowiedź ma na siebie slowo EXIT
                    }

                    ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.RodzajSystemu, selectedAnswer));
                    textView_KonfiguracjaRodzajSystemuEdit.Text = selectedAnswer;
                    break;

                case 3:             // "Ilość miejsc po przecinku";
                    if (selectedAnswer.Contains("EXITFROMQUESTION"))
                    {
                        Toast.MakeText(Context, NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Zrezygnowano z wyboru"), ToastLength.Short).Show();
                        return; // jak wyszliśmy z wyboru to bez sensu wykonywać poniższy kod jeżeli odpowiedź ma na siebie slowo EXIT
                    }

                    ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.IloscMiejscPoPrzecinku, selectedAnswer));
                    textView_KonfiguracjaIloscMiejscPoPrzecinkuEdit.Text = selectedAnswer;
                    break;

                case 4:             //"Rodzaj wagi";
                    // Backing out of the scale list ends quietly, without the toast the other
                    // questions show.
                    if (selectedAnswer.Contains("EXITFROMQUESTION"))
                    {
                        break;
                    }

                    ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.RodzajWagi, selectedAnswer));

                    // Known scale names map directly. Any other answer is the translated "Brak" or
                    // "Ręcznie" from ListaPrzetlumaczona, so it is compared with the current
                    // translation of "Ręcznie", and anything else becomes Brak.
                    switch (selectedAnswer)
                    {
                        case "CAS":
                            Biezace.RodzajWagi = EnumRodzajWagi.CAS;
                            break;
                        case "RADWAG":
                            Biezace.RodzajWagi = EnumRodzajWagi.RADWAG;
                            break;
                        case "FAWAGWS1":
                            Biezace.RodzajWagi = EnumRodzajWagi.FAWAGWS1;
                            break;
                        case "DIGI":
                            Biezace.RodzajWagi = EnumRodzajWagi.DIGI;
                            break;
                        default: // przetłumaczone "Ręcznie" albo "Brak"
                            Biezace.RodzajWagi = selectedAnswer == NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Ręcznie") ? EnumRodzajWagi.Recznie : EnumRodzajWagi.Brak;
                            break;
                    }
                    textView_KonfiguracjaRodzajWagiEdit.Visibility = ViewStates.Visible;
                    textView_KonfiguracjaRodzajWagiEdit.Text = selectedAnswer;
                    break;

                // Stores the answer text, but picks the enum value from the answer's position. For
                // example, position 3 gives PoCzasieOdZabonowaniaNajstarszejNiewydanejLinijki, and
                // 0 or any unknown position gives StalyKolorRachunkow.
                case 5:
                    if (selectedAnswer.Contains("EXITFROMQUESTION"))
                    {
                        Toast.MakeText(Context, NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Zrezygnowano z wyboru"), ToastLength.Short).Show();
                        return; // jak wyszliśmy z wyboru to bez sensu wykonywać poniższy kod jeżeli odpowiedź ma na siebie slowo EXIT
                    }

                    ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.PoCzymZmieniamyRachunki, selectedAnswer));
                    switch (selectedItem)
                    {
                        case 1:
                            Biezace.JakZmieniamyRachunki = EnumPoCzymZmieniamyRachunki.PoCzasieOdDodaniaRachunku;
                            break;
                        case 2:
                            Biezace.JakZmieniamyRachunki = EnumPoCzymZmieniamyRachunki.DoWydaniaRachunku;
                            break;
                        case 3:
                            Biezace.JakZmieniamyRachunki = EnumPoCzymZmieniamyRachunki.PoCzasieOdZabonowaniaNajstarszejNiewydanejLinijki;
                            break;
                        case 4:
                            Biezace.JakZmieniamyRachunki = EnumPoCzymZmieniamyRachunki.PoCzasieOdZabonowaniaNajnowszejNiewydanejLinijki;
                            break;
                        case 0:
                        default:
                            Biezace.JakZmieniamyRachunki = EnumPoCzymZmieniamyRachunki.StalyKolorRachunkow;
                            break;
                    }
                    break;

                // An unknown question number only shows its number and answer in a toast, and
                // nothing is saved.
                default:
                    Toast.MakeText(Context, $"Question ID: {questionID}, Selected Answer: {selectedAnswer}", ToastLength.Short).Show();
                    break;
            }
        }

        /// <summary>
        /// Shows the option list in ChildFragmentManager. The tag includes the question number, so
        /// lists for different questions get distinct tags.
        /// </summary>
        private void ZadajPytanie(int QuestionID, List<string> ListaOdpowiedzi, string wybrany)
        {
            QuestionDialogFragment.NewInstance(QuestionID, ListaOdpowiedzi, wybrany).Show(ChildFragmentManager, "QuestionDialogFragment" + QuestionID);
        }
    }
}
