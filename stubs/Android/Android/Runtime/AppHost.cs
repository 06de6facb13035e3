// Not an Android type: the host's side of the stand-in (what Android's system does around the app): the app's
// folders and resources, the activity stack with its lifecycle, open dialogs, and toasts as they are shown.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;

namespace Android.Runtime
{
    public static class AppHost
    {
        static string dataDir;
        static Assembly appAssembly;

        // The app's data folder (SharedPreferences, files): setting KDS_DATA, default ./data.
        public static string DataDir
        {
            get
            {
                if (dataDir == null)
                    DataDir = Environment.GetEnvironmentVariable("KDS_DATA") is string s && s != "" ? s : "data";
                return dataDir;
            }
            set
            {
                dataDir = Path.GetFullPath(value);
                Directory.CreateDirectory(dataDir);
            }
        }

        // The app's assembly: the one holding KDS_Android.Resource.
        public static Assembly AppAssembly
        {
            get
            {
                if (appAssembly == null)
                    appAssembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetType("KDS_Android.Resource") != null)
                        ?? Assembly.Load("KDS_Android");
                return appAssembly;
            }
            set { appAssembly = value; }
        }

        // The app's output folder: Resources/layout/, Assets/, Properties/AndroidManifest.xml.
        public static string AppDir => Path.GetDirectoryName(AppAssembly.Location);

        static readonly Dictionary<string, Dictionary<int, string>> nazwy = new Dictionary<string, Dictionary<int, string>>();

        static Dictionary<int, string> Nazwy(string rodzaj)
        {
            lock (nazwy)
            {
                if (!nazwy.TryGetValue(rodzaj, out var d))
                {
                    d = new Dictionary<int, string>();
                    var typ = AppAssembly.GetType("KDS_Android.Resource+" + rodzaj);
                    if (typ != null)
                        foreach (var f in typ.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                            d[(int)f.GetValue(null)] = f.Name;
                    nazwy[rodzaj] = d;
                }
                return d;
            }
        }

        // Name of a resource number of Resource.Layout/Id/Drawable/Array... ("Layout", 0x7f...) or null.
        public static string ResourceName(string rodzaj, int numer) => Nazwy(rodzaj).TryGetValue(numer, out var n) ? n : null;

        // Number of a named resource, 0 when there is none.
        public static int ResourceId(string rodzaj, string nazwa) => Nazwy(rodzaj).FirstOrDefault(p => p.Value == nazwa).Key;

        // Activities, the top one last.
        public static readonly List<Activity> Activities = new List<Activity>();
        public static Activity CurrentActivity => Activities.LastOrDefault();

        // Dialogs shown and not dismissed, in the order they were shown.
        public static readonly List<Dialog> Dialogs = new List<Dialog>();

        // Every toast shown, and an event when one is shown.
        public static readonly List<string> Toasts = new List<string>();
        public static event Action<string> ToastShown;

        internal static void ShowToast(string tekst)
        {
            lock (Toasts)
                Toasts.Add(tekst);
            ToastShown?.Invoke(tekst);
        }

        // The activity marked [Activity(MainLauncher = true)] in the app.
        public static Type MainLauncher => AppAssembly.GetTypes()
            .First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);

        // Creates an activity and runs it to resumed, pausing the one below it (on the UI thread).
        public static Activity Start(Type typ, Intent intent = null)
        {
            var poprzednia = CurrentActivity;
            poprzednia?.PerformPause();
            var aktywnosc = (Activity)Activator.CreateInstance(typ);
            aktywnosc.Intent = intent ?? new Intent();
            Activities.Add(aktywnosc);
            aktywnosc.PerformCreate(null);
            aktywnosc.PerformStart();
            aktywnosc.PerformResume();
            poprzednia?.PerformStop();
            return aktywnosc;
        }

        internal static void Finish(Activity aktywnosc)
        {
            if (!Activities.Contains(aktywnosc))
                return;
            bool naWierzchu = aktywnosc == CurrentActivity;
            Activities.Remove(aktywnosc);
            if (naWierzchu)
                aktywnosc.PerformPause();
            foreach (var d in Dialogs.Where(d => d.Context == aktywnosc).ToList())
                d.Dismiss();
            if (naWierzchu && CurrentActivity != null)
            {
                CurrentActivity.PerformStart();
                CurrentActivity.PerformResume();
            }
            aktywnosc.PerformStop();
            aktywnosc.PerformDestroy();
        }
    }
}
