// Stand-in of Android.App.Service, ServiceAttribute, StartCommandFlags and StartCommandResult (Xamarin.Android):
// Context.StartForegroundService makes the service and runs its OnStartCommand; a foreground notice shows nothing,
// StopSelf does nothing.
using System;
using Android.Content;
using Android.OS;

namespace Android.App
{
    public abstract class Service : ContextWrapper
    {
        public abstract IBinder OnBind(Intent intent);

        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;

        public void StartForeground(int id, Notification notification)
        {
        }

        public void StopSelf()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ServiceAttribute : Attribute
    {
    }

    /// <summary>
    /// Empty, unlike Android's flags with Redelivery and Retry.
    /// </summary>
    [Flags]
    public enum StartCommandFlags
    {
    }

    public enum StartCommandResult
    {
        Sticky = 1,
        RedeliverIntent = 3
    }
}
