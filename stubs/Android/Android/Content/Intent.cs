// Stand-in of Android.Content.Intent (Xamarin.Android): which activity/service to start, an action, and extras.
using System;
using System.Collections.Generic;

namespace Android.Content
{
    public class Intent : Java.Lang.Object
    {
        readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        public Intent()
        {
        }

        public Intent(string action)
        {
        }

        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        // The class to start (stands in for the component name).
        public Type Component { get; }

        public Intent PutExtra(string name, string value)
        {
            extras[name] = value;
            return this;
        }

        public string GetStringExtra(string name) => extras.TryGetValue(name, out var v) ? v as string : null;
    }
}
