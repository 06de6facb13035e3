// Stand-in of Android.Media.MediaPlayer (Xamarin.Android): plays nothing; Start reports completion at once to the
// completion listener.
using Java.IO;

namespace Android.Media
{
    public class MediaPlayer : Java.Lang.Object
    {
        IOnCompletionListener sluchacz;

        public interface IOnCompletionListener : Android.Runtime.IJavaObject
        {
            void OnCompletion(MediaPlayer mp);
        }

        public bool IsPlaying => false;

        public bool Looping { get; set; }

        public void SetDataSource(FileDescriptor fd, long offset, long length)
        {
        }

        public void Prepare()
        {
        }

        public void SetVolume(float leftVolume, float rightVolume)
        {
        }

        public void SetOnCompletionListener(IOnCompletionListener listener)
        {
            sluchacz = listener;
        }

        public void Start()
        {
            // Completes at once even with Looping set; Android never completes a looping player.
            sluchacz?.OnCompletion(this);
        }

        public void Stop()
        {
        }

        public void Release()
        {
        }
    }
}
