// Stand-in of Java.IO.FileDescriptor (Xamarin.Android): the open file an AssetFileDescriptor hands to MediaPlayer,
// here the path of that file.
namespace Java.IO
{
    public class FileDescriptor : Java.Lang.Object
    {
        public FileDescriptor(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }
}
