using System;
using System.IO;
using System.Linq;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Host;
using KDS_Android.Pomocnicze;
using Xunit;

namespace KDS_Android.Tests
{
    // Ekran konfiguracji obsługiwany jak przez użytkownika w programie gospodarza (MENU bez stanowiska, klik, wpisz,
    // wybierz, wstecz); to, co zapisał, sprawdzane przy następnym starcie aplikacji (MainActivity -> KonfiguracjaNaStart).
    public class KonfiguracjaTests
    {
        readonly HostLoop host = new HostLoop();

        // Świeży folder danych, ekran główny bez stanowiska, MENU otwiera konfigurację, potem przycisk sekcji.
        void Konfiguracja(int sekcja)
        {
            AppHost.DataDir = Path.Combine(Path.GetTempPath(), "kds-konfig-" + Guid.NewGuid().ToString("N"));
            NastepnyStart();
            Biezace.STA_ID = 0;
            Klik(Resource.Id.constraint_btn_menu);
            Klik(sekcja);
        }

        void NastepnyStart()
        {
            UiLoop.Invoke(() =>
            {
                AppHost.Dialogs.ToList().ForEach(d => d.Dismiss());
                AppHost.Activities.ToList().ForEach(a => a.Finish());
            });
            host.Start();
        }

        // Numer widoku na ekranie gospodarza (ostatni o tym id, czyli z okna na wierzchu).
        int Nr(int id, int ktory = 0)
        {
            var numery = host.Numbered().Select((w, i) => (w, i)).Where(x => x.w.Id == id).Select(x => x.i + 1).ToList();
            Assert.True(numery.Count > ktory, "brak na ekranie: " + AppHost.ResourceName("Id", id));
            return ktory > 0 ? numery[ktory] : numery.Last();
        }

        void Klik(int id, int ktory = 0) => Assert.Equal("", host.Execute("click " + Nr(id, ktory)));

        void Wpisz(int id, string tekst) => Assert.Equal("", host.Execute($"type {Nr(id)} {tekst}"));

        void Wybierz(int id, int pozycja) => Assert.Equal("", host.Execute($"choose {Nr(id)} {pozycja}"));

        static string Tekst(int id) => UiLoop.Invoke(() => AppHost.Dialogs.Select(d => d.Window.Content.FindViewById<TextView>(id))
            .LastOrDefault(w => w != null) ?? AppHost.CurrentActivity.FindViewById<TextView>(id))?.Text;

        static string OstatniToast()
        {
            lock (AppHost.Toasts)
                return AppHost.Toasts.LastOrDefault();
        }

        [Fact]
        public void Sekcje_PrzyciskOtwieraSwojaSekcjeZamykaInna_DrugiKlikZamyka()
        {
            Konfiguracja(Resource.Id.button_KonfiguracjaWygladu);
            Assert.NotNull(Tekst(Resource.Id.ImageView_Switch1));

            Klik(Resource.Id.button_KonfiguracjaRachunku);
            Assert.Null(Tekst(Resource.Id.ImageView_Switch1));
            Assert.Equal("Nagłówek", Tekst(Resource.Id.textView_KonfiguracjaRachunek));

            Klik(Resource.Id.button_KonfiguracjaRachunku);
            Assert.Null(Tekst(Resource.Id.textView_KonfiguracjaRachunek));
        }

        [Fact]
        public void Serwer_WpisaneDanePolaczeniaIStanowiska_NastepnyStartIchUzywa()
        {
            Konfiguracja(Resource.Id.button_KonfiguracjaSystemu);
            Klik(Resource.Id.textView_KonfiguracjaSerwer);
            Wpisz(Resource.Id.textView_KonfiguracjaSerwerEdit, "127.0.0.1:1");
            Wpisz(Resource.Id.editText_BazaDanych, "KDS");
            Wpisz(Resource.Id.editText_User, "kds");
            Wpisz(Resource.Id.editText_Haslo, "tajne");
            Wpisz(Resource.Id.editText_SkrotOp, "KU");
            Wpisz(Resource.Id.editText_NumerStanowiska, "5");
            Wpisz(Resource.Id.editText_PSZ, "KUCHNIA");
            host.Execute("back");

            NastepnyStart();
            Assert.Equal(("127.0.0.1,1", "KDS", "kds", "tajne"), (Biezace.Serwer, Biezace.BazaDanych, Biezace.User, Biezace.Haslo));
            Assert.Equal(("KU", "5", "KUCHNIA"), (Biezace.OPR_Skrot, Biezace.Nr_Stanowska, Biezace.NazwaPSZ));
        }

        [Fact]
        public void Wyjatki_ZlaGodzinaDajeKomunikat_PoprawnyWyjatekWracaNaStarcie()
        {
            Konfiguracja(Resource.Id.button_KonfiguracjaSystemu);
            Klik(Resource.Id.textView_KonfiguracjaSerwer);
            Klik(Resource.Id.textView_Wyjatki);
            Wpisz(Resource.Id.editWs_STA, "5");
            Wpisz(Resource.Id.editWs_PSZ, "BAR");
            Wpisz(Resource.Id.editWs_OdGodzina, "ab:cd");
            Wpisz(Resource.Id.editWs_DoGodziny, "14:30");
            Klik(Resource.Id.button_Zapisz);
            Assert.StartsWith("Nie udało sie utworzyć przedziału czasowego", OstatniToast());

            Wpisz(Resource.Id.editWs_OdGodzina, "10:00");
            Wybierz(Resource.Id.spinner_OdDnia, 1);
            Wybierz(Resource.Id.spinner_DoDnia, 5);
            Klik(Resource.Id.button_Zapisz);
            Assert.Empty(AppHost.Dialogs);

            NastepnyStart();
            var w = Assert.Single(Biezace.Wyjatki);
            Assert.Equal((5, "BAR", "10:00", "14:30", (short)1, (short)5), (w.STA_ID, w.Nazwa_PSZ, w.Godzina_Od, w.Godzina_Do, w.Dzien_Od, w.Dzien_Do));
        }

        [Fact]
        public void MiejscaPoPrzecinkuIWaga_WybraneWPytaniu_RezygnacjaNieZmieniaWagi()
        {
            Konfiguracja(Resource.Id.button_KonfiguracjaSystemu);
            Klik(Resource.Id.textView_KonfiguracjaIloscMiejscPoPrzecinku);
            Wybierz(Resource.Id.spinnerOdpowiedzi, 2);
            Klik(Resource.Id.buttonWybierz);
            Klik(Resource.Id.textView_KonfiguracjaRodzajWagi);
            Wybierz(Resource.Id.spinnerOdpowiedzi, 1);
            Klik(Resource.Id.buttonWybierz);
            Assert.Equal("CAS", Tekst(Resource.Id.textView_KonfiguracjaRodzajWagiEdit));
            Klik(Resource.Id.textView_KonfiguracjaRodzajWagi);
            Klik(Resource.Id.buttonRezygnuj);

            Biezace.RodzajWagi = EnumRodzajWagi.Recznie;
            NastepnyStart();
            Assert.Equal(3, Wyswietlanie.IloscCyfrDziesietnychDlaKwot);
            Assert.Equal(EnumRodzajWagi.CAS, Biezace.RodzajWagi);
        }
    }
}
