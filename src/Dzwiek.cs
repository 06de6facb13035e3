/*
 * Plays a short notification sound for new bills on the main activity's UI thread, picking one of
 * three bundled audio assets. Each call creates its own MediaPlayer and keeps it in activePlayers
 * while it plays. OnCompletion is registered as the completion listener and is also called on the
 * error path; it releases the player and removes it from the list. Dispose releases any players
 * still in the list. Callers reach the class through the lazily created static Singleton.
 */
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Util;
using AndroidX.Core.App;
using System;
using System.Collections.Generic;

namespace KDS_Android
{
    public class Dzwiek : Java.Lang.Object, MediaPlayer.IOnCompletionListener
    {
        /// <summary>
        /// Holds players that have been started but not yet released by OnCompletion or Dispose.
        /// </summary>
        private List<MediaPlayer> activePlayers = new List<MediaPlayer>();
        /// <summary>
        /// The one shared instance, created on the first read of Singleton.
        /// </summary>
        private static Dzwiek m_ObslugaDzwieku;

        public static Dzwiek Singleton
        {
            get
            {
                if (m_ObslugaDzwieku == null)
                {
                    m_ObslugaDzwieku = new Dzwiek();
                }
                return m_ObslugaDzwieku;
            }
        }
        public void NoweRachunki()
        {
            // Returns silently when there is no main activity or sound is switched off, so callers
            // need no checks of their own.
            if (Biezace.GlownaAktywnosc == null || Biezace.CzyWylaczycDzwiek)
                return;
            Activity activity = Biezace.GlownaAktywnosc;
            // All player setup and list changes in this method run on the UI thread.
            activity.RunOnUiThread(() =>
            {
                MediaPlayer mediaPlayer = null;
                Android.Content.Res.AssetFileDescriptor fileDescriptor = null;
                try
                {
                    mediaPlayer = new MediaPlayer();

                    // WybranyDzwiek 2 opens Audio2.mp3 and 3 opens Audio3.mp3. Any other value,
                    // such as 0 or 1, falls back to Audio.mp3.
                    switch(Biezace.WybranyDzwiek)
                    {
                        case 2:
                            fileDescriptor = activity.Assets.OpenFd("Audio2.mp3");
                            break;
                        case 3:
                            fileDescriptor = activity.Assets.OpenFd("Audio3.mp3");
                            break;
                        default:  //1 lub nie okreslony
                            fileDescriptor = activity.Assets.OpenFd("Audio.mp3"); // Upewnij się, że plik audio jest w folderze assets
                            break;
                    }

                    // An asset is a slice of the packaged file, so the offset and length pick out
                    // just that sound.
                    mediaPlayer.SetDataSource(
                        fileDescriptor.FileDescriptor,
                        fileDescriptor.StartOffset,
                        fileDescriptor.Length
                    );

                    // The descriptor is only needed for SetDataSource.
                    fileDescriptor.Close();

                    if (mediaPlayer.IsPlaying)
                    {
                        mediaPlayer.Stop();
                    }

                    // Prepare is synchronous, so Start below always gets a ready player.
                    mediaPlayer.Prepare();
                    // Ustaw głośność
                    mediaPlayer.SetVolume(15, 15);

                    // Ustaw, aby odtwarzanie nie było w pętli
                    mediaPlayer.Looping = false;

                    // Ustaw obiekt jako listener, aby zwolnić MediaPlayer po zakończeniu
                    mediaPlayer.SetOnCompletionListener(this);

                    // Dodaj MediaPlayer do listy aktywnych instancji
                    activePlayers.Add(mediaPlayer);

                    // Rozpocznij odtwarzanie
                    mediaPlayer.Start();
                }
                catch (Exception e)
                {
                    // Errors are logged and not rethrown, so the caller never learns that playback
                    // failed.
                    ObslugaLiteDB.Singleton.Zapisz_LOG(new LOG("NoweRachunki error", DateTime.Now, EnumTypLog.Exception), e, "Dzwiek.Singleton");
                    fileDescriptor?.Close();
                    if (mediaPlayer != null)
                        OnCompletion(mediaPlayer); // zwalnia odtwarzacz i zdejmuje go z listy
                }
            });
        }
        /// <summary>
        /// MediaPlayer calls this when playback ends, and the catch block above also calls it.
        /// After Release the player must not be used again.
        /// </summary>
        public void OnCompletion(MediaPlayer mp)
        {
            mp.Release();  // Zwolnij zasoby MediaPlayer
            activePlayers.Remove(mp);  // Usuń zakończone MediaPlayery
        }

        // Zwolnij zasoby przy zamykaniu aplikacji lub obiektu
        protected override void Dispose(bool disposing)
        {
            // Players are released only on explicit disposal. The finalizer path leaves the list
            // alone.
            if (disposing)
            {
                foreach (var player in activePlayers)
                {
                    player.Release();
                }
                activePlayers.Clear();
            }
            base.Dispose(disposing);
        }
    }
}
