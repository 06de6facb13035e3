// Stand-in of Android.Content.Res.AssetManager, AssetFileDescriptor and Resources (Xamarin.Android): assets are
// the files under Assets/ in the app's output folder.
using System.IO;
using Android.Runtime;

namespace Android.Content.Res
{
    public class AssetManager : Java.Lang.Object
    {
        internal static readonly AssetManager Instance = new AssetManager();

        // The path of an asset in the output's Assets/ folder.
        public static string PathOf(string fileName) => Path.Combine(AppHost.AppDir, "Assets", fileName);

        public AssetFileDescriptor OpenFd(string fileName)
        {
            var sciezka = PathOf(fileName);
            if (!File.Exists(sciezka))
                throw new FileNotFoundException(fileName);
            return new AssetFileDescriptor(sciezka);
        }
    }

    public class AssetFileDescriptor : Java.Lang.Object
    {
        internal AssetFileDescriptor(string sciezka)
        {
            Path = sciezka;
            Length = new FileInfo(sciezka).Length;
        }

        // The asset's file (the stand-in's way to the data behind FileDescriptor).
        public string Path { get; }

        public Java.IO.FileDescriptor FileDescriptor => new Java.IO.FileDescriptor(Path);

        public long StartOffset => 0;

        public long Length { get; }

        public void Close()
        {
        }
    }

    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources Instance = new Resources();
    }
}
