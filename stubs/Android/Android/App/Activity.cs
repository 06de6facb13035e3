// Stand-in of Android.App.Activity (Xamarin.Android): lifecycle driven by the stand-in host (AppHost), a content
// view inflated from the layout XML, FindViewById, RunOnUiThread posting to the UI loop, Finish.
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public class Activity : ContextThemeWrapper
    {
        // 0 none/destroyed, 1 created, 2 started, 3 resumed.
        int stan;

        public Activity()
        {
            Window = new Window(this);
        }

        public Intent Intent { get; set; }

        public Window Window { get; }

        public virtual void SetContentView(int layoutResID)
        {
            Window.Content.RemoveAllViews();
            LayoutInflater.From(this).Inflate(layoutResID, Window.Content, true);
        }

        public T FindViewById<T>(int id) where T : View => Window.Content.FindViewById<T>(id);

        public View FindViewById(int id) => Window.Content.FindViewById(id);

        public void RunOnUiThread(Action action) => UiLoop.Run(action);

        public virtual void Finish()
        {
            UiLoop.Post(() => AppHost.Finish(this));
        }

        // Finishes this activity and those below it.
        public void FinishAffinity()
        {
            foreach (var a in AppHost.Activities.ToArray())
                a.Finish();
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        /// <summary>
        /// Empty here. On Android an override that does not call the base OnCreate fails with
        /// SuperNotCalledException, which this stub never raises.
        /// </summary>
        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        // Called by the host for each lifecycle step (each runs once per state change).
        internal void PerformCreate(Bundle savedInstanceState)
        {
            stan = 1;
            OnCreate(savedInstanceState);
        }

        internal void PerformStart()
        {
            if (stan != 1)
                return;
            stan = 2;
            OnStart();
        }

        internal void PerformResume()
        {
            if (stan != 2)
                return;
            stan = 3;
            OnResume();
        }

        internal void PerformPause()
        {
            if (stan != 3)
                return;
            stan = 2;
            OnPause();
        }

        internal void PerformStop()
        {
            if (stan != 2)
                return;
            stan = 1;
            OnStop();
        }

        internal void PerformDestroy()
        {
            if (stan == 0)
                return;
            PerformPause();
            PerformStop();
            stan = 0;
            OnDestroy();
        }
    }
}
