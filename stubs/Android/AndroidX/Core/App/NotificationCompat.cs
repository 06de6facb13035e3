// Stand-in of AndroidX.Core.App.NotificationCompat and NotificationCompat.Builder (Xamarin.AndroidX.Core): the
// stand-in host has no status bar, so the builder only keeps what it is given and builds an empty notice.
using Android.App;
using Android.Content;

namespace AndroidX.Core.App
{
    public class NotificationCompat : Java.Lang.Object
    {
        public class Builder : Java.Lang.Object
        {
            public Builder(Context context, string channelId)
            {
            }

            /// <summary>
            /// The setters here ignore their arguments, unlike the AndroidX builder.
            /// </summary>
            public Builder SetSmallIcon(int icon) => this;

            public Builder SetContentTitle(string title) => this;

            public Builder SetContentText(string text) => this;

            public Builder SetPriority(int pri) => this;

            public Builder SetAutoCancel(bool autoCancel) => this;

            public Builder SetOngoing(bool ongoing) => this;

            public Notification Build() => new Notification();
        }
    }
}
