/*
 * Runs the host program directly, without the station fixture. Each test points AppHost.DataDir at
 * a fresh temp folder, starts an activity or a HostLoop, and clicks views. The first shows that
 * the system section appears only after its button is pressed. The second checks the bottom menu
 * labels and the host's reply to an unknown view number. It also checks that MENU with no station
 * opens the configuration.
 */
using System;
using System.IO;
using System.Linq;
using Android.Runtime;
using AndroidX.AppCompat.Widget;
using Host;
using Xunit;

namespace KDS_Android.Tests
{
    // Program gospodarza: ekrany aplikacji z jej layoutów, kliknięcia i odczyt ekranu przez kod aplikacji.
    public class HostTests
    {
        [Fact]
        public void KonfiguracjaSystemuOtwieraSiePoKliknieciuPrzycisku()
        {
            AppHost.DataDir = Path.Combine(Path.GetTempPath(), "kds-host-" + Guid.NewGuid().ToString("N"));
            var konfiguracja = UiLoop.Invoke(() => AppHost.Start(typeof(ConfigAcivity)));

            UiLoop.Invoke(() =>
            {
                Assert.Null(konfiguracja.FindViewById<SwitchCompat>(Resource.Id.SwitchCompat_CzyPokazywacZegar));
                konfiguracja.FindViewById<AppCompatButton>(Resource.Id.button_KonfiguracjaSystemu).PerformClick();
            });

            UiLoop.Invoke(() => Assert.NotNull(konfiguracja.FindViewById<SwitchCompat>(Resource.Id.SwitchCompat_CzyPokazywacZegar)));
        }

        [Fact]
        public void EkranGlownyMaMenuDolne_MenuBezStanowiskaOtwieraKonfiguracje()
        {
            AppHost.DataDir = Path.Combine(Path.GetTempPath(), "kds-host-" + Guid.NewGuid().ToString("N"));
            var host = new HostLoop();
            host.Start();

            string ekran = host.Screen();
            foreach (var przycisk in new[] { "MENU", "PRAWO", "COFNIJ", "RECEPTURA", "WAGA", "ZATWIERDŹ", "WYKONANE", "LEWO" })
                Assert.Contains("\"" + przycisk + "\"", ekran);
            Assert.StartsWith("there is no view number 999", host.Execute("click 999"));

            Biezace.STA_ID = 0;
            // Numbered is zero-based while host view numbers start at 1, hence the +1.
            int menu = host.Numbered().FindIndex(w => w.Id == Resource.Id.constraint_btn_menu) + 1;
            host.Execute("click " + menu);

            Assert.StartsWith("== ConfigAcivity", host.Screen());
        }
    }
}
