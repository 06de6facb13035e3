// Stand-in of AndroidX.AppCompat.App.AppCompatDialog, AlertDialog and AlertDialog.Builder (Xamarin.AndroidX.AppCompat):
// a Dialog whose content is the builder's message, view and buttons; a button runs its handler and dismisses.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views;

namespace AndroidX.AppCompat.App
{
    public class AppCompatDialog : Dialog
    {
        public AppCompatDialog(Context context) : base(context)
        {
        }
    }

    public class AlertDialog : AppCompatDialog
    {
        protected AlertDialog(Context context) : base(context)
        {
        }

        public class Builder : Java.Lang.Object
        {
            readonly Context kontekst;
            string wiadomosc;
            View widok;
            bool anulowalny = true;
            readonly List<(int, string, EventHandler<DialogClickEventArgs>)> przyciski = new List<(int, string, EventHandler<DialogClickEventArgs>)>();

            public Builder(Context context)
            {
                kontekst = context;
            }

            public Builder SetMessage(string message)
            {
                wiadomosc = message;
                return this;
            }

            public Builder SetView(View view)
            {
                widok = view;
                return this;
            }

            public Builder SetCancelable(bool cancelable)
            {
                anulowalny = cancelable;
                return this;
            }

            /// <summary>
            /// Each call adds a button here, so two positive buttons can appear; on Android a later
            /// call replaces the earlier one.
            /// </summary>
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                przyciski.Add((Android.App.AlertDialog.ButtonPositive, text, handler));
                return this;
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                przyciski.Add((Android.App.AlertDialog.ButtonNegative, text, handler));
                return this;
            }

            public AlertDialog Create()
            {
                var dialog = new AlertDialog(kontekst);
                dialog.SetAlertContent(null, wiadomosc, widok, przyciski);
                dialog.SetCancelable(anulowalny);
                return dialog;
            }

            public AlertDialog Show()
            {
                var dialog = Create();
                dialog.Show();
                return dialog;
            }
        }
    }
}
