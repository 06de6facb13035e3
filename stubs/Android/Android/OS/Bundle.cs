// Stand-in of Android.OS.BaseBundle and Bundle (Xamarin.Android): a map of named values.
using System.Collections.Generic;

namespace Android.OS
{
    public abstract class BaseBundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> wartosci = new Dictionary<string, object>();

        public bool ContainsKey(string key) => wartosci.ContainsKey(key);

        public void PutInt(string key, int value) => wartosci[key] = value;

        public int GetInt(string key) => GetInt(key, 0);

        public int GetInt(string key, int defaultValue) => wartosci.TryGetValue(key, out var v) && v is int i ? i : defaultValue;

        public void PutString(string key, string value) => wartosci[key] = value;

        public string GetString(string key) => wartosci.TryGetValue(key, out var v) ? v as string : null;

        public void PutStringArrayList(string key, IList<string> value) => wartosci[key] = value == null ? null : new List<string>(value);

        public IList<string> GetStringArrayList(string key) => wartosci.TryGetValue(key, out var v) ? v as IList<string> : null;

        public void PutBoolean(string key, bool value) => wartosci[key] = value;

        public bool GetBoolean(string key) => wartosci.TryGetValue(key, out var v) && v is bool b && b;
    }

    public class Bundle : BaseBundle
    {
    }
}
