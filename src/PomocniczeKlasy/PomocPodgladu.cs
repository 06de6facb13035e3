/*
 * Builds and shows a preview dialog of a receipt layout: a header grid and a line grid of twelve
 * text fields each, arranged as left, center and right columns of four. Podejrzyj takes the header
 * and line configurations, loading either one from the LiteDB store when it is null. It styles
 * each field through EdytujLinijkePodglad or EdytujLinijkeRachunkuPodglad, runs
 * UlozeniePolRachunku and UlozeniePolLinijek on the inflated view, and only then shows the dialog.
 * Each styling helper maps one configuration entry to one field, setting text, tag, font style,
 * underline, size and visibility, then a text color that differs between header and lines.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.ConstraintLayout.Widget;
using KDS_Android.Pomocnicze;
using System.Collections.Generic;

namespace KDS_Android.PomocniczeKlasy
{
    /// <summary>
    /// Klasa pomocnicza do ułatwienia podglądu wyglądu dokumentu rachunków
    /// </summary>
    public static partial class PomocPodgladu
    {
        /// <summary>
        /// Metoda publiczna do podglądu wyglądu rachunku na podstawie przekazywanych list z danymi
        /// </summary>
        /// <param name="ListaLinijek">Informacja o konfiguracji każdej linijki</param>
        /// <param name="ListaNaglowka">Informacja o konfiguacji każdej linijki nagłówka</param>
        /// <param name="p_activity">Obiekt aktywności, w którym wywoływane jest okienko z podglądem</param>
        public static void Podejrzyj(List<KonfiguracjaLinijkiRachunku> ListaLinijek, List<KonfiguracjaRachunku> ListaNaglowka, Activity p_activity)
        {
            // A null argument previews the saved schema; a non-null list is previewed as given,
            // without reading the store.
            if (ListaNaglowka == null)
            {
                ListaNaglowka = ObslugaLiteDB.Singleton.Lista_SchematRachunku();
            }
            if (ListaLinijek == null)
            {
                ListaLinijek = ObslugaLiteDB.Singleton.Lista_SchematLinijekRachunku();
            }

            // Each list must hold exactly twelve entries, one per field. Any other count,
            // including an empty list, returns silently with no dialog, which also keeps the fixed
            // indexes 0 to 11 below in range.
            if (ListaLinijek.Count != 12 || ListaNaglowka.Count != 12)
            {
                return;
            }

            var builder = new AlertDialog.Builder(p_activity);
            // The layout is inflated with no parent; the dialog takes it over later through
            // SetView.
            var view = ((LayoutInflater)p_activity.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.dialog_widok_rachunku, null);

            // The high-contrast theme adds tints to the spinner icon frame and the sum header, and
            // uses a separate background for the configuration layout; other themes keep the
            // layout's defaults.
            if (Biezace.AktualnyMotyw == EnumMotywyAplikacji.HighContrast)
            {
                view.FindViewById<FrameLayout>(Resource.Id.FLIconSpinnerPoziomy).BackgroundTintList = Pomocnicza.KolorIkonySpinnera;
                view.FindViewById<ConstraintLayout>(Resource.Id.LayoutSumaGorny).BackgroundTintList = Pomocnicza.KolorHeaderaSumy;
                view.FindViewById<ConstraintLayout>(Resource.Id.LayoutKonfigRachunku).SetBackgroundResource(Resource.Drawable.custom_create_receipt_button_hc);
            }

            // Index order decides position: entries 0–3 fill the left column from top to bottom,
            // 4–7 the center and 8–11 the right, so the list order defines where each header field
            // appears.
            EdytujLinijkePodglad(ListaNaglowka[0], view.FindViewById<AppCompatTextView>(Resource.Id.LWLewyGorny1), p_activity);
            EdytujLinijkePodglad(ListaNaglowka[1], view.FindViewById<AppCompatTextView>(Resource.Id.LWLewyGorny2), p_activity);
            EdytujLinijkePodglad(ListaNaglowka[2], view.FindViewById<AppCompatTextView>(Resource.Id.LWLewyGorny3), p_activity);
            EdytujLinijkePodglad(ListaNaglowka[3], view.FindViewById<AppCompatTextView>(Resource.Id.LWLewyGorny4), p_activity);
            EdytujLinijkePodglad(ListaNaglowka[4], view.FindViewById<AppCompatTextView>(Resource.Id.LWCenterGorny1), p_activity);
            EdytujLinijkePodglad(ListaNaglowka[5], view.FindViewById<AppCompatTextView>(Resource.Id.LWCenterGorny2), p_activity);
            EdytujLinijkePodglad(ListaNaglowka[6], view.FindViewById<AppCompatTextView>(Resource.Id.LWCenterGorny3), p_activity);
            EdytujLinijkePodglad(ListaNaglowka[7], view.FindViewById<AppCompatTextView>(Resource.Id.LWCenterGorny4), p_activity);
            EdytujLinijkePodglad(ListaNaglowka[8], view.FindViewById<AppCompatTextView>(Resource.Id.LWPrawyGorny1), p_activity);
            EdytujLinijkePodglad(ListaNaglowka[9], view.FindViewById<AppCompatTextView>(Resource.Id.LWPrawyGorny2), p_activity);
            EdytujLinijkePodglad(ListaNaglowka[10], view.FindViewById<AppCompatTextView>(Resource.Id.LWPrawyGorny3), p_activity);
            EdytujLinijkePodglad(ListaNaglowka[11], view.FindViewById<AppCompatTextView>(Resource.Id.LWPrawyGorny4), p_activity);

            // Receipt lines use the same index-to-position mapping in the lower grid, styled by
            // the line variant with its own text color.
            EdytujLinijkeRachunkuPodglad(ListaLinijek[0], view.FindViewById<AppCompatTextView>(Resource.Id.LWLewyDol1), p_activity);
            EdytujLinijkeRachunkuPodglad(ListaLinijek[1], view.FindViewById<AppCompatTextView>(Resource.Id.LWLewyDol2), p_activity);
            EdytujLinijkeRachunkuPodglad(ListaLinijek[2], view.FindViewById<AppCompatTextView>(Resource.Id.LWLewyDol3), p_activity);
            EdytujLinijkeRachunkuPodglad(ListaLinijek[3], view.FindViewById<AppCompatTextView>(Resource.Id.LWLewyDol4), p_activity);
            EdytujLinijkeRachunkuPodglad(ListaLinijek[4], view.FindViewById<AppCompatTextView>(Resource.Id.LWCenterDol1), p_activity);
            EdytujLinijkeRachunkuPodglad(ListaLinijek[5], view.FindViewById<AppCompatTextView>(Resource.Id.LWCenterDol2), p_activity);
            EdytujLinijkeRachunkuPodglad(ListaLinijek[6], view.FindViewById<AppCompatTextView>(Resource.Id.LWCenterDol3), p_activity);
            EdytujLinijkeRachunkuPodglad(ListaLinijek[7], view.FindViewById<AppCompatTextView>(Resource.Id.LWCenterDol4), p_activity);
            EdytujLinijkeRachunkuPodglad(ListaLinijek[8], view.FindViewById<AppCompatTextView>(Resource.Id.LWPrawyDol1), p_activity);
            EdytujLinijkeRachunkuPodglad(ListaLinijek[9], view.FindViewById<AppCompatTextView>(Resource.Id.LWPrawyDol2), p_activity);
            EdytujLinijkeRachunkuPodglad(ListaLinijek[10], view.FindViewById<AppCompatTextView>(Resource.Id.LWPrawyDol3), p_activity);
            EdytujLinijkeRachunkuPodglad(ListaLinijek[11], view.FindViewById<AppCompatTextView>(Resource.Id.LWPrawyDol4), p_activity);

            // Both arrangement steps run on the fully styled view, before SetView hands it to the
            // dialog builder.
            UlozeniePolRachunku(view);
            UlozeniePolLinijek(view);
            builder.SetView(view);

            var alertDialog = builder.Create();
            // A transparent window background leaves only the inflated layout's own backgrounds
            // visible around the content.
            alertDialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
            alertDialog.Show();
        }

        /// <summary>
        /// Metoda prywatna do edycji linijek pozycji w wstępnym rachunku
        /// </summary>
        /// <param name="KRL">Obiekt konfiguracji linijki rachunku</param>
        /// <param name="button">Edytowany przycisk na podglądzie rachunku</param>
        /// <param name="activity">Aktywność do pobrania Assetów</param>
        private static void EdytujLinijkeRachunkuPodglad(KonfiguracjaLinijkiRachunku KRL, AppCompatTextView button, Activity activity)
        {
            // Brak means the slot is empty: the field is hidden with Gone so it takes no space,
            // and none of its text, tag or font settings are applied. The text color at the end is
            // still set.
            if (KRL.DefinicjaLinijki != EnumPozycjeLinijekRachunku.Brak)
            {
                // The tag holds the numeric value of the line definition as a string; e.g. an enum
                // value of 3 becomes "3".
                button.Tag = ((int)KRL.DefinicjaLinijki).ToString();
                button.Text = KRL.TekstWyswietlany;

                Typeface font = Pomocnicza.ZwrocTypeface(activity.Assets);

                // Both flags together give BoldItalic; otherwise italic, bold or normal are chosen
                // in that order of checks.
                if (KRL.CzyKursywa && KRL.CzyPogrubienie)
                {
                    button.SetTypeface(font, TypefaceStyle.BoldItalic);
                }
                else if (KRL.CzyKursywa)
                {
                    button.SetTypeface(font, TypefaceStyle.Italic);
                }
                else if (KRL.CzyPogrubienie)
                {
                    button.SetTypeface(font, TypefaceStyle.Bold);
                }
                else
                {
                    button.SetTypeface(font, TypefaceStyle.Normal);
                }

                if (KRL.CzyPodkreslenie)
                {
                    // Underline is added on top of Pomocnicza.PaintFlagsToChangingText. When
                    // CzyPodkreslenie is false, the field's paint flags are left untouched.
                    button.PaintFlags = Pomocnicza.PaintFlagsToChangingText | PaintFlags.UnderlineText;
                }
                // Only sizes from 8 to 32 inclusive come from the configuration; anything else,
                // e.g. 0 or 40, falls back to the global Biezace.WielkoscCzcionki.
                if (KRL.WielkoscCzcionki >= 8 && KRL.WielkoscCzcionki <= 32)
                {
                    button.SetTextSize(Android.Util.ComplexUnitType.Sp, KRL.WielkoscCzcionki);
                }
                else
                {
                    button.SetTextSize(Android.Util.ComplexUnitType.Sp, Biezace.WielkoscCzcionki);
                }
            }
            else
            {
                button.Visibility = ViewStates.Gone;
            }

            // Applied to visible and hidden fields alike; line fields use the list font color,
            // unlike header fields.
            button.SetTextColor(Pomocnicza.KolorFontuListyRachunku);
        }
        /// <summary>
        /// Metoda prywatna do edycji nagłówka rachunku
        /// </summary>
        /// <param name="KRL">Obiekt konfiguracji nagłówka rachunku</param>
        /// <param name="button">Edytowany przycisk na podglądzie rachunku</param>
        /// <param name="activity">Aktywność do pobrania Assetów</param>
        private static void EdytujLinijkePodglad(KonfiguracjaRachunku KRL, AppCompatTextView button, Activity activity)
        {
            // Follows the same steps as the line variant, driven by EnumPozycjeRachunku instead of
            // the line enum.
            if (KRL.DefinicjaRachunku != EnumPozycjeRachunku.Brak)
            {
                button.Tag = ((int)KRL.DefinicjaRachunku).ToString();
                button.Text = KRL.TekstWyswietlany;

                Typeface font = Pomocnicza.ZwrocTypeface(activity.Assets);

                if (KRL.CzyKursywa && KRL.CzyPogrubienie)
                {
                    button.SetTypeface(font, TypefaceStyle.BoldItalic);
                }
                else if (KRL.CzyKursywa)
                {
                    button.SetTypeface(font, TypefaceStyle.Italic);
                }
                else if (KRL.CzyPogrubienie)
                {
                    button.SetTypeface(font, TypefaceStyle.Bold);
                }
                else
                {
                    button.SetTypeface(font, TypefaceStyle.Normal);
                }

                if (KRL.CzyPodkreslenie)
                {
                    button.PaintFlags = Pomocnicza.PaintFlagsToChangingText | PaintFlags.UnderlineText;
                }
                if (KRL.WielkoscCzcionki >= 8 && KRL.WielkoscCzcionki <= 32)
                {
                    button.SetTextSize(Android.Util.ComplexUnitType.Sp, KRL.WielkoscCzcionki);
                }
                else
                {
                    button.SetTextSize(Android.Util.ComplexUnitType.Sp, Biezace.WielkoscCzcionki);
                }
            }
            else
            {
                button.Visibility = ViewStates.Gone;
            }

            // Header fields use the receipt font color rather than the list font color used for
            // lines.
            button.SetTextColor(Pomocnicza.KolorFontuRachunku);
        }
    }
}
