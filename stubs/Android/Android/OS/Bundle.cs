// Stand-in of Android.OS.BaseBundle and Bundle (Xamarin.Android): a map of named values.
using System.Collections.Generic;

namespace Android.OS
{
    public abstract class BaseBundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> wartosci = new Dictionary<string, object>();

        public void PutInt(string key, int value) => wartosci[key] = value;

        public int GetInt(string key) => wartosci.TryGetValue(key, out var v) && v is int i ? i : 0;

        public void PutString(string key, string value) => wartosci[key] = value;

        public string GetString(string key) => wartosci.TryGetValue(key, out var v) ? v as string : null;

        public void PutStringArrayList(string key, IList<string> value) => wartosci[key] = value == null ? null : new List<string>(value);

        public IList<string> GetStringArrayList(string key) => wartosci.TryGetValue(key, out var v) ? v as IList<string> : null;
    }

    public class Bundle : BaseBundle
    {
    }
}
