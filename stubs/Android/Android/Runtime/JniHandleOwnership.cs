// Stand-in of Android.Runtime.JniHandleOwnership and IJavaObject (Xamarin.Android).
using System;

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0
    }

    public interface IJavaObject : IDisposable
    {
    }
}
