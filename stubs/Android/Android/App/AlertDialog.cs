// Stand-in of Android.App.AlertDialog and AlertDialog.Builder (Xamarin.Android): a Dialog whose content is the
// builder's view (the app's own layouts with their buttons).
using System;
using Android.Content;
using Android.Views;

namespace Android.App
{
    public class AlertDialog : Dialog
    {
        public const int ButtonPositive = -1;
        public const int ButtonNegative = -2;

        protected AlertDialog(Context context) : base(context)
        {
        }

        public class Builder : Java.Lang.Object
        {
            readonly Context context;
            View view;

            public Builder(Context context)
            {
                this.context = context;
            }

            public Builder SetView(View view)
            {
                this.view = view;
                return this;
            }

            public AlertDialog Create()
            {
                var dialog = new AlertDialog(context);
                // Only the view is used, while Android's builder also carries a title, a message
                // and buttons.
                dialog.SetAlertContent(null, null, view, Array.Empty<(int, string, EventHandler<DialogClickEventArgs>)>());
                return dialog;
            }
        }
    }
}
