/*
 * Starts the main activity in a host, fills it with two bills, drags the first tile one place down
 * and refreshes again. It then checks that the tile order is the dragged one, not the original.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Android.Runtime;
using KDS_Android.ViewHolders;
using Xunit;

namespace KDS_Android.Tests
{
    // Ekran główny: rachunek przeciągnięty na liście rachunków zostaje na nowym miejscu po odświeżeniu danych.
    public class RecyclerTests
    {
        /// <summary>
        /// Each bill gets one line whose id is the bill id times ten (7 gives 70), opened the given
        /// number of minutes ago.
        /// </summary>
        static Rachunek Rachunek(long id, int minuty) => new Rachunek
        {
            DSR_ID = id,
            DSR_NrRachunku = (int)id,
            DSR_DataOtwarcia = DateTime.Now.AddMinutes(-minuty),
            Linijki = new List<Linijka> { new Linijka { DSL_ID = id * 10, DSL_DSRID = id, ART_Nazwa = "Pizza", DSL_Ilosc = 1, DSL_DataOperacji = DateTime.Now.AddMinutes(-minuty) } }
        };

        static void Odswiez()
        {
            // Bill 7 was opened five minutes ago and bill 8 three minutes ago; both calls pass the
            // same data.
            SQLObiekty.ZaktualizujRachunki(new List<Rachunek> { Rachunek(7, 5), Rachunek(8, 3) });
            Assert.True(Biezace.EkranGlowny.ReakcjaNaAktualizacjeDanych(false));
        }

        /// <summary>
        /// Reads a view holder from the list, so callers run it inside UiLoop.Invoke.
        /// </summary>
        static long Kafelek(int pozycja) =>
            ((ViewHolderRachunekGlowny)Biezace.EkranGlowny.p_RecyclerRachunek.FindViewHolderForLayoutPosition(pozycja)).DSRID;

        [Fact]
        public void PrzeciagnietyRachunekZostajeNaNowymMiejscu()
        {
            // A fresh data directory per run keeps the app's stored state from earlier runs out of
            // this test.
            AppHost.DataDir = Path.Combine(Path.GetTempPath(), "kds-rachunki-" + Guid.NewGuid().ToString("N"));
            UiLoop.Invoke(() => AppHost.Start(typeof(MainActivity)));
            Odswiez();
            long pierwszy = UiLoop.Invoke(() => Kafelek(0)), drugi = UiLoop.Invoke(() => Kafelek(1));

            var lista = Biezace.EkranGlowny.p_RecyclerRachunek;
            Assert.True(UiLoop.Invoke(() => lista.DragItem(lista.GetChildAt(0), 1)));
            // This second refresh, with unchanged data, must keep the dragged order.
            Odswiez();

            UiLoop.Invoke(() => Assert.Equal(new[] { drugi, pierwszy }, new[] { Kafelek(0), Kafelek(1) }));
        }
    }
}
