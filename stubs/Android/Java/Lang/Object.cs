// Stand-in of Java.Lang.Object (Xamarin.Android): the base of every Android type the app uses.
using System;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public virtual void Dispose()
        {
        }
    }
}
