// Stand-in of Android.Widget.Toast (Xamarin.Android): Show hands the text (or the texts of its view) to the
// stand-in host, which records and prints it.
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Views;

namespace Android.Widget
{
    public class Toast : Java.Lang.Object
    {
        string tekst;

        public Toast(Context context)
        {
        }

        public ToastLength Duration { get; set; }

        public View View { get; set; }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(context) { tekst = text, Duration = duration };

        public void Show()
        {
            AppHost.ShowToast(tekst ?? string.Join(" ", Teksty(View)));
        }

        public void Cancel()
        {
        }

        static IEnumerable<string> Teksty(View v)
        {
            if (v is TextView t && t.Visibility == ViewStates.Visible && t.Text != "")
                yield return t.Text;
            if (v is ViewGroup g)
                foreach (var s in g.Children.SelectMany(Teksty))
                    yield return s;
        }
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }
}
