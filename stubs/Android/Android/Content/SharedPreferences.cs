// Stand-in of Android.Content.ISharedPreferences and ISharedPreferencesEditor (Xamarin.Android): the preferences
// of one name are kept in a file shared_prefs/NAME.json under the app's data folder (AppHost.DataDir).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Android.Runtime;

namespace Android.Content
{
    public interface ISharedPreferences : IJavaObject
    {
        IDictionary<string, object> All { get; }
        ISharedPreferencesEditor Edit();
        string GetString(string key, string defValue);
    }

    public interface ISharedPreferencesEditor : IJavaObject
    {
        ISharedPreferencesEditor Clear();
        ISharedPreferencesEditor PutString(string key, string value);
        bool Commit();
    }

    class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        static readonly Dictionary<string, SharedPreferences> otwarte = new Dictionary<string, SharedPreferences>();
        readonly string plik;
        readonly Dictionary<string, string> wartosci;

        SharedPreferences(string plik)
        {
            this.plik = plik;
            wartosci = File.Exists(plik) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(plik)) : new Dictionary<string, string>();
        }

        internal static SharedPreferences Get(string name)
        {
            var plik = Path.Combine(AppHost.DataDir, "shared_prefs", name + ".json");
            lock (otwarte)
            {
                if (!otwarte.TryGetValue(plik, out var p))
                    otwarte[plik] = p = new SharedPreferences(plik);
                return p;
            }
        }

        public IDictionary<string, object> All
        {
            get { lock (wartosci) return wartosci.ToDictionary(p => p.Key, p => (object)p.Value); }
        }

        public string GetString(string key, string defValue)
        {
            lock (wartosci) return wartosci.TryGetValue(key, out var v) ? v : defValue;
        }

        public ISharedPreferencesEditor Edit() => new Editor(this);

        class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            readonly SharedPreferences preferencje;
            readonly Dictionary<string, string> zmiany = new Dictionary<string, string>();
            bool wyczysc;

            public Editor(SharedPreferences preferencje)
            {
                this.preferencje = preferencje;
            }

            public ISharedPreferencesEditor Clear()
            {
                wyczysc = true;
                return this;
            }

            public ISharedPreferencesEditor PutString(string key, string value)
            {
                zmiany[key] = value;
                return this;
            }

            public bool Commit()
            {
                var w = preferencje.wartosci;
                lock (w)
                {
                    if (wyczysc)
                        w.Clear();
                    foreach (var z in zmiany)
                        w[z.Key] = z.Value;
                    Directory.CreateDirectory(Path.GetDirectoryName(preferencje.plik));
                    File.WriteAllText(preferencje.plik, JsonSerializer.Serialize(w, new JsonSerializerOptions { WriteIndented = true }));
                }
                // Always true here; a failed write throws from File.WriteAllText instead, where
                // Android's Commit returns false.
                return true;
            }
        }
    }
}
