// Stand-in of Android.App.ActivityAttribute (Xamarin.Android): MainLauncher marks the activity the host starts.
using System;
using Android.Content.PM;

namespace Android.App
{
    /// <summary>
    /// Carries only four of the real attribute's properties.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }
}
