/*
 * Builds and shows a dialog of seven labelled text fields, each filled from the matching
 * Biezace.PrinterFontSize_* value, and saves them when Zapisz is pressed. CreateView inflates the
 * layout, themes and captions every widget, stores the edit fields in static fields and shows the
 * dialog. Button_Zapisz_Click later reads those same static fields. For each field it writes the
 * text through ObslugaLiteDB.Singleton and copies it back into Biezace. CreateView must therefore
 * run before any click, and every new call replaces the widgets the handler reads.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using System;

namespace KDS_Android.Views
{
    /// <summary>
    /// All state lives in static fields, so only the widgets of the most recently created dialog
    /// can be reached. A button from an earlier dialog would save the texts of the newer one.
    /// </summary>
    public static class PrinterFontSize
    {
        /// <summary>
        /// Assigned by CreateView to the dialog it shows; the save handler leaves that dialog open.
        /// </summary>
        private static Android.App.AlertDialog DialogPolaczenieZBaza = null;

        /// <summary>
        /// Caption labels only; after CreateView sets their colours and translated texts, nothing
        /// reads them again.
        /// </summary>
        private static AppCompatTextView textView_Czas = null;
        private static AppCompatTextView textView_TypOtwarciaRachunku = null;
        private static AppCompatTextView textView_NumerZamowienia = null;
        private static AppCompatTextView textView_Opis = null;
        private static AppCompatTextView textView_NazwaNumerStolika = null;
        private static AppCompatTextView textView_KtoPrzyjalZamowienie= null;
        private static AppCompatTextView textView_Linijki = null;

        /// <summary>
        /// Despite the textView_ prefix these are edit fields, and they are the sole source of the
        /// values Button_Zapisz_Click stores.
        /// </summary>
        private static AppCompatEditText textView_CzasET = null;
        private static AppCompatEditText textView_TypOtwarciaRachunkuET = null;
        private static AppCompatEditText textView_NumerZamowieniaET = null;
        private static AppCompatEditText textView_OpisET = null;
        private static AppCompatEditText textView_NazwaNumerStolikaET = null;
        private static AppCompatEditText textView_KtoPrzyjalZamowienieET = null;
        private static AppCompatEditText textView_LinijkiET = null;

        /// <summary>
        /// The caller supplies the builder and inflater, and the dialog's content view is set to
        /// this layout. The widget lookups below assume every id exists in
        /// Resource.Layout.PrinterFontSizeView, since FindViewById returns null for a missing id
        /// and the next property access would throw.
        /// </summary>
        public static void CreateView(AlertDialog.Builder mBuilder, LayoutInflater mInflater)
        {
            // No parent is passed because the dialog, not an existing view group, will host the
            // inflated view.
            var view = mInflater.Inflate(Resource.Layout.PrinterFontSizeView, null);

            // The container always gets the overall background colour.
            Android.Widget.LinearLayout PrinterFontSizeSzczegoly_LinearLayout = view.FindViewById<LinearLayout>(Resource.Id.PrinterFontSizeSzczegoly_LinearLayout);
            PrinterFontSizeSzczegoly_LinearLayout.SetBackgroundColor(Pomocnicze.Pomocnicza.KolorTlaCalosci);
            // Only the HighContrast theme also tints that background, using the spinner icon
            // colour list.
            if (Biezace.AktualnyMotyw == EnumMotywyAplikacji.HighContrast)
                PrinterFontSizeSzczegoly_LinearLayout.BackgroundTintList = Pomocnicze.Pomocnicza.KolorIkonySpinnera;

            textView_Czas = view.FindViewById<AppCompatTextView>(Resource.Id.Czas);
            textView_TypOtwarciaRachunku = view.FindViewById<AppCompatTextView>(Resource.Id.TypOtwarciaRachunku);
            textView_NumerZamowienia = view.FindViewById<AppCompatTextView>(Resource.Id.NumerZamowienia);
            textView_Opis = view.FindViewById<AppCompatTextView>(Resource.Id.Opis);
            textView_NazwaNumerStolika = view.FindViewById<AppCompatTextView>(Resource.Id.NazwaNumerStolika);
            textView_KtoPrzyjalZamowienie = view.FindViewById<AppCompatTextView>(Resource.Id.KtoPrzyjalZamowienie);
            textView_Linijki = view.FindViewById<AppCompatTextView>(Resource.Id.Linijki);

            // Every label gets the same background tint and text colour, so a theme change only
            // needs the shared Pomocnicza colours.
            textView_Czas.BackgroundTintList = Pomocnicze.Pomocnicza.KolorTlaAplikacji;
            textView_Czas.SetTextColor(Pomocnicze.Pomocnicza.KolorFontuMenuDolnego);

            textView_TypOtwarciaRachunku.BackgroundTintList = Pomocnicze.Pomocnicza.KolorTlaAplikacji;
            textView_TypOtwarciaRachunku.SetTextColor(Pomocnicze.Pomocnicza.KolorFontuMenuDolnego);

            textView_NumerZamowienia.BackgroundTintList = Pomocnicze.Pomocnicza.KolorTlaAplikacji;
            textView_NumerZamowienia.SetTextColor(Pomocnicze.Pomocnicza.KolorFontuMenuDolnego);

            textView_Opis.BackgroundTintList = Pomocnicze.Pomocnicza.KolorTlaAplikacji;
            textView_Opis.SetTextColor(Pomocnicze.Pomocnicza.KolorFontuMenuDolnego);

            textView_NazwaNumerStolika.BackgroundTintList = Pomocnicze.Pomocnicza.KolorTlaAplikacji;
            textView_NazwaNumerStolika.SetTextColor(Pomocnicze.Pomocnicza.KolorFontuMenuDolnego);

            textView_KtoPrzyjalZamowienie.BackgroundTintList = Pomocnicze.Pomocnicza.KolorTlaAplikacji;
            textView_KtoPrzyjalZamowienie.SetTextColor(Pomocnicze.Pomocnicza.KolorFontuMenuDolnego);

            textView_Linijki.BackgroundTintList = Pomocnicze.Pomocnicza.KolorTlaAplikacji;
            textView_Linijki.SetTextColor(Pomocnicze.Pomocnicza.KolorFontuMenuDolnego);

            // Each caption is a fixed key passed through NazwyZTlumaczeniem.NazwaPoTlumaczeniu.
            // The keys are looked up exactly as written, so editing one changes which translation
            // is found.
            textView_Czas.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Czas druku");
            textView_TypOtwarciaRachunku.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Typ otwarcia rachunku");
            textView_NumerZamowienia.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Numer zamówienia");
            textView_Opis.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Opis rachunku");
            textView_NazwaNumerStolika.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Numer stolika");
            textView_KtoPrzyjalZamowienie.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Kto  przyjął zamówienie");
            textView_Linijki.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Pozycje rachunku");


            textView_CzasET = view.FindViewById<AppCompatEditText>(Resource.Id.CzasET);
            textView_TypOtwarciaRachunkuET = view.FindViewById<AppCompatEditText>(Resource.Id.TypOtwarciaRachunkuET);
            textView_NumerZamowieniaET = view.FindViewById<AppCompatEditText>(Resource.Id.NumerZamowieniaET);
            textView_OpisET = view.FindViewById<AppCompatEditText>(Resource.Id.OpisET);
            textView_NazwaNumerStolikaET = view.FindViewById<AppCompatEditText>(Resource.Id.NazwaNumerStolikaET);
            textView_KtoPrzyjalZamowienieET = view.FindViewById<AppCompatEditText>(Resource.Id.KtoPrzyjalZamowienieET);
            textView_LinijkiET = view.FindViewById<AppCompatEditText>(Resource.Id.LinijkiET);

            // Text and hint share one colour; the underline tint comes from KolorMenu, unlike the
            // labels.
            textView_CzasET.SetTextColor(Pomocnicze.Pomocnicza.KolorFontuMenuDolnego);
            textView_CzasET.SetHintTextColor(Pomocnicze.Pomocnicza.KolorFontuMenuDolnego);
            textView_CzasET.BackgroundTintList = Pomocnicze.Pomocnicza.KolorMenu;

            textView_TypOtwarciaRachunkuET.SetTextColor(Pomocnicze.Pomocnicza.KolorFontuMenuDolnego);
            textView_TypOtwarciaRachunkuET.SetHintTextColor(Pomocnicze.Pomocnicza.KolorFontuMenuDolnego);
            textView_TypOtwarciaRachunkuET.BackgroundTintList = Pomocnicze.Pomocnicza.KolorMenu;

            textView_NumerZamowieniaET.SetTextColor(Pomocnicze.Pomocnicza.KolorFontuMenuDolnego);
            textView_NumerZamowieniaET.SetHintTextColor(Pomocnicze.Pomocnicza.KolorFontuMenuDolnego);
            textView_NumerZamowieniaET.BackgroundTintList = Pomocnicze.Pomocnicza.KolorMenu;

            textView_OpisET.SetTextColor(Pomocnicze.Pomocnicza.KolorFontuMenuDolnego);
            textView_OpisET.SetHintTextColor(Pomocnicze.Pomocnicza.KolorFontuMenuDolnego);
            textView_OpisET.BackgroundTintList = Pomocnicze.Pomocnicza.KolorMenu;

            textView_NazwaNumerStolikaET.SetTextColor(Pomocnicze.Pomocnicza.KolorFontuMenuDolnego);
            textView_NazwaNumerStolikaET.SetHintTextColor(Pomocnicze.Pomocnicza.KolorFontuMenuDolnego);
            textView_NazwaNumerStolikaET.BackgroundTintList = Pomocnicze.Pomocnicza.KolorMenu;

            textView_KtoPrzyjalZamowienieET.SetTextColor(Pomocnicze.Pomocnicza.KolorFontuMenuDolnego);
            textView_KtoPrzyjalZamowienieET.SetHintTextColor(Pomocnicze.Pomocnicza.KolorFontuMenuDolnego);
            textView_KtoPrzyjalZamowienieET.BackgroundTintList = Pomocnicze.Pomocnicza.KolorMenu;

            textView_LinijkiET.SetTextColor(Pomocnicze.Pomocnicza.KolorFontuMenuDolnego);
            textView_LinijkiET.SetHintTextColor(Pomocnicze.Pomocnicza.KolorFontuMenuDolnego);
            textView_LinijkiET.BackgroundTintList = Pomocnicze.Pomocnicza.KolorMenu;


            // The button is kept only in a local variable; after this method it is reachable only
            // through its Click subscription.
            var Zapisz = view.FindViewById<AppCompatButton>(Resource.Id.Zapisz);
            Zapisz.BackgroundTintList = Pomocnicze.Pomocnicza.KolorTlaAplikacji;
            Zapisz.SetTextColor(Pomocnicze.Pomocnicza.KolorFontuMenuDolnego);
            Zapisz.CompoundDrawableTintList = Pomocnicze.Pomocnicza.KolorIkonySpinnera;
            Zapisz.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Zapisz");

            // Fields are filled from the current in-memory values, so reopening the dialog shows
            // what was last saved or loaded.
            textView_CzasET.Text = Biezace.PrinterFontSize_Czas;
            textView_TypOtwarciaRachunkuET.Text = Biezace.PrinterFontSize_TypOtwarciaRachunku;
            textView_NumerZamowieniaET.Text = Biezace.PrinterFontSize_NumerZamowienia;
            textView_OpisET.Text = Biezace.PrinterFontSize_Opis;
            textView_NazwaNumerStolikaET.Text = Biezace.PrinterFontSize_NazwaNumerStolika;
            textView_KtoPrzyjalZamowienieET.Text = Biezace.PrinterFontSize_KtoPrzyjalZamowienie;
            textView_LinijkiET.Text = Biezace.PrinterFontSize_Linijki;

            // The button comes from a freshly inflated view, so each dialog's button gets the
            // handler exactly once.
            Zapisz.Click += Button_Zapisz_Click; ;

            // SetView must come before Create, because the builder only applies the view to
            // dialogs it creates afterwards.
            mBuilder.SetView(view);
            DialogPolaczenieZBaza = mBuilder.Create();
            // Back or an outside tap closes the dialog without saving; only Zapisz stores
            // anything.
            DialogPolaczenieZBaza.SetCancelable(true);
            DialogPolaczenieZBaza.Show();
        }

        /// <summary>
        /// The seven fields are handled one after another in the same three steps: read the text,
        /// persist it, then update Biezace. Whatever text is in a field, empty included, is stored;
        /// no format or number check is made here. If a persist call throws, later fields are
        /// neither saved nor updated, and neither is that field's Biezace value.
        /// </summary>
        private static void Button_Zapisz_Click(object sender, EventArgs e)
        {
            var tx = textView_CzasET.Text;
            // The value is persisted before the in-memory Biezace copy is changed, so a failed
            // write leaves the old value in use.
            ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.Printer_Font_Czas, tx));
            Biezace.PrinterFontSize_Czas = tx;

            tx = textView_TypOtwarciaRachunkuET.Text;
            ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.Printer_Font_TypOtwarciaRachunku, tx));
            Biezace.PrinterFontSize_TypOtwarciaRachunku = tx;

            tx = textView_NumerZamowieniaET.Text;
            ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.Printer_Font_NumerZamowienia, tx));
            Biezace.PrinterFontSize_NumerZamowienia = tx;

            tx = textView_OpisET.Text;
            ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.Printer_Font_Opis, tx));
            Biezace.PrinterFontSize_Opis = tx;

            tx = textView_NazwaNumerStolikaET.Text;
            ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.Printer_Font_NazwaNumerStolika, tx));
            Biezace.PrinterFontSize_NazwaNumerStolika = tx;

            tx = textView_KtoPrzyjalZamowienieET.Text;
            ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.Printer_Font_KtoPrzyjalZamowienie, tx));
            Biezace.PrinterFontSize_KtoPrzyjalZamowienie = tx;

            tx = textView_LinijkiET.Text;
            ObslugaLiteDB.Singleton.Zapisz_LinijkeKonfiguracji(new KonfiguracjaLinijka(EnumDefinicjaLinijkiKonfiguracji.Printer_Font_Linijki, tx));
            Biezace.PrinterFontSize_Linijki = tx;

            // The confirmation toast is shown with SelectPrinter.ActivityObject rather than the
            // dialog.
            Pomocnicze.Pomocnicza.DisplayToast(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Zapisano"), SelectPrinter.ActivityObject);
        }
    }
}
