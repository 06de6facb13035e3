// Stand-in of Java.Lang.Object (Xamarin.Android): the base of every Android type the app uses. The implicit
// conversions from string/int (as for View.Tag) keep the value, so ToString() and (string) give it back.
using System;

namespace Java.Lang
{
    public class Object : IDisposable, Android.Runtime.IJavaObject
    {
        readonly object wartosc;

        public Object()
        {
        }

        protected Object(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
        {
        }

        Object(object wartosc)
        {
            this.wartosc = wartosc;
        }

        public static implicit operator Object(string s) => s == null ? null : new Object(s);
        public static implicit operator Object(int i) => new Object(i);
        public static explicit operator string(Object o) => o?.ToString();

        public override string ToString() => wartosc != null ? wartosc.ToString() : base.ToString();

        public override bool Equals(object obj) =>
            wartosc != null && obj is Object o && o.wartosc != null ? wartosc.Equals(o.wartosc) : base.Equals(obj);

        public override int GetHashCode() => wartosc != null ? wartosc.GetHashCode() : base.GetHashCode();

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
