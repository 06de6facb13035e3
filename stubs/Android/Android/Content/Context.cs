// Stand-in of Android.Content.Context (Xamarin.Android): services, preferences, assets, package data and
// starting activities/services, all answered by the stand-in host (Android.Runtime.AppHost).
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string LayoutInflaterService = "layout_inflater";
        public const string InputMethodService = "input_method";
        public const string NotificationService = "notification";
        public const string PowerService = "power";
        public const string UsbService = "usb";

        // Services the stand-in host does not make itself (usb, power, notification...): the stand-in type's
        // parameterless constructor, one per name.
        static readonly Dictionary<string, string> typyUslug = new Dictionary<string, string>
        {
            [UsbService] = "Android.Hardware.Usb.UsbManager",
            [PowerService] = "Android.OS.PowerManager",
            [NotificationService] = "Android.App.NotificationManager",
            [InputMethodService] = "Android.Views.InputMethods.InputMethodManager",
        };
        static readonly Dictionary<string, Java.Lang.Object> uslugi = new Dictionary<string, Java.Lang.Object>();

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            if (name == LayoutInflaterService)
                return LayoutInflater.From(this);
            lock (uslugi)
            {
                if (!uslugi.TryGetValue(name, out var usluga) && typyUslug.TryGetValue(name, out var nazwaTypu))
                {
                    var typ = typeof(Context).Assembly.GetType(nazwaTypu);
                    usluga = typ == null ? null : (Java.Lang.Object)Activator.CreateInstance(typ, true);
                    uslugi[name] = usluga;
                }
                return usluga;
            }
        }

        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => SharedPreferences.Get(name);

        public virtual AssetManager Assets => AssetManager.Instance;

        public virtual PackageManager PackageManager => PackageManager.Instance;

        public virtual string PackageName => PackageManager.Instance.ManifestPackage;

        public virtual ApplicationInfo ApplicationInfo => new ApplicationInfo { PackageName = PackageName };

        public virtual ContentResolver ContentResolver => ContentResolver.Instance;

        // files/ under the app's data folder.
        public virtual Java.IO.File FilesDir
        {
            get
            {
                var katalog = Path.Combine(AppHost.DataDir, "files");
                Directory.CreateDirectory(katalog);
                return new Java.IO.File(katalog);
            }
        }

        /// <summary>
        /// Always null here, whereas Android returns the drawable or throws
        /// Resources.NotFoundException for an unknown id.
        /// </summary>
        public virtual Drawable GetDrawable(int id) => null;

        public virtual void StartActivity(Intent intent)
        {
            UiLoop.Post(() => AppHost.Start(intent.Component, intent));
        }

        // Starts the service of the intent: its OnStartCommand runs on the UI thread, as on Android.
        public virtual ComponentName StartForegroundService(Intent intent)
        {
            // Each call builds a new service object and calls only OnStartCommand with startId 1.
            // Android creates a running service once, calls its OnCreate first, and sends later
            // starts to that same object.
            UiLoop.Post(() =>
            {
                var usluga = Activator.CreateInstance(intent.Component);
                var metoda = intent.Component.GetMethod("OnStartCommand");
                var parametry = metoda.GetParameters();
                metoda.Invoke(usluga, new object[] { intent, Activator.CreateInstance(parametry[1].ParameterType), 1 });
            });
            return new ComponentName();
        }
    }

    public class ContextWrapper : Context
    {
    }

    public enum FileCreationMode
    {
        Private = 0
    }

    public class ContentResolver : Java.Lang.Object
    {
        internal static readonly ContentResolver Instance = new ContentResolver();
    }

    public class ComponentName : Java.Lang.Object
    {
    }
}
