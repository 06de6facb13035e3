// Stand-in of Android.App.Dialog (Xamarin.Android): a window over the activity with a content view; Show puts it
// in the host's list of open dialogs (AppHost.Dialogs), Dismiss/Cancel take it off, Cancel tells the listener.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        IDialogInterfaceOnCancelListener sluchaczAnulowania;

        public Dialog(Context context)
        {
            Context = context;
            Window = new Window(context);
        }

        public Context Context { get; }

        public Window Window { get; }

        bool IsShowing { get; set; }

        public bool Cancelable { get; private set; } = true;

        public string Title { get; protected set; }

        public event EventHandler DismissEvent;

        public void SetContentView(View view)
        {
            Window.Content.RemoveAllViews();
            Window.Content.AddView(view);
        }

        public T FindViewById<T>(int id) where T : View => Window.Content.FindViewById<T>(id);

        public void SetCancelable(bool flag)
        {
            Cancelable = flag;
        }

        public void SetOnCancelListener(IDialogInterfaceOnCancelListener listener)
        {
            sluchaczAnulowania = listener;
        }

        public virtual void Show()
        {
            if (IsShowing)
                return;
            IsShowing = true;
            AppHost.Dialogs.Add(this);
        }

        public virtual void Dismiss()
        {
            if (!IsShowing)
                return;
            IsShowing = false;
            AppHost.Dialogs.Remove(this);
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Cancel()
        {
            if (IsShowing)
                sluchaczAnulowania?.OnCancel(this);
            Dismiss();
        }

        public void Hide()
        {
            Dismiss();
        }

        // The content of an alert dialog (Android.App's and AndroidX.AppCompat.App's AlertDialog): title, message,
        // the custom view and the buttons; a button runs its handler and dismisses the dialog.
        protected void SetAlertContent(string title, string message, View view, IList<(int which, string text, EventHandler<DialogClickEventArgs> handler)> buttons)
        {
            Title = title;
            var uklad = new LinearLayout(Context);
            if (message != null)
                uklad.AddView(new TextView(Context) { Text = message });
            if (view != null)
            {
                (view.Parent as ViewGroup)?.RemoveView(view);
                uklad.AddView(view);
            }
            foreach (var (which, text, handler) in buttons)
            {
                var przycisk = new Button(Context) { Text = text };
                przycisk.Click += (s, e) =>
                {
                    handler?.Invoke(this, new DialogClickEventArgs(which));
                    Dismiss();
                };
                uklad.AddView(przycisk);
            }
            SetContentView(uklad);
        }
    }
}
