// Stand-in of Android.App.Notification, NotificationChannel, NotificationManager, NotificationImportance and
// NotificationPriority (Xamarin.Android): the stand-in host has no status bar, so notices show nothing.
namespace Android.App
{
    public class Notification : Java.Lang.Object
    {
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
        }

        public string Description { get; set; }
    }

    public class NotificationManager : Java.Lang.Object
    {
        public void CreateNotificationChannel(NotificationChannel channel)
        {
        }
    }

    public enum NotificationImportance
    {
        High = 4
    }

    public enum NotificationPriority
    {
        Default = 0
    }
}
