// Stand-in of Android.Views.View (Xamarin.Android): a node of the view tree with its id, parent, state
// (visibility, enabled, tag, background, tint, focus) and the Click and FocusChange events.
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public int Id { get; set; }

        public IViewParent Parent { get; internal set; }

        public View RootView => Parent is View v ? v.RootView : this;

        public Java.Lang.Object Tag { get; set; }

        public ViewStates Visibility { get; set; }

        public bool Enabled { get; set; } = true;

        public float Alpha { get; set; } = 1;

        public float Rotation { get; set; }

        public bool Clickable { get; set; }

        public bool Focusable { get; set; }

        public bool FocusableInTouchMode { get; set; }

        public bool NestedScrollingEnabled { get; set; }

        public bool VerticalScrollBarEnabled { get; set; }

        public OverScrollMode OverScrollMode { get; set; }

        public ScrollbarPosition VerticalScrollbarPosition { get; set; }

        /// <summary>
        /// Always 0 here, as nothing is measured; Android gives the height from the last measure
        /// pass.
        /// </summary>
        public int MeasuredHeight => 0;

        public ViewGroup.LayoutParams LayoutParameters { get; set; } = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);

        public ColorStateList BackgroundTintList { get; set; }

        public Drawable Background { get; set; }

        public void SetBackgroundColor(Color color)
        {
            Background = new ColorDrawable(color);
        }

        /// <summary>
        /// Does nothing here, while Android sets the background from the resource.
        /// </summary>
        public void SetBackgroundResource(int resid)
        {
        }

        /// <summary>
        /// Padding is dropped here; Android keeps it.
        /// </summary>
        public void SetPadding(int left, int top, int right, int bottom)
        {
        }

        public event EventHandler Click;

        // Whether anything listens to Click (what the host numbers as clickable).
        public bool HasOnClickListeners => Click != null;

        public virtual bool PerformClick()
        {
            if (Click == null)
                return false;
            Click(this, EventArgs.Empty);
            return true;
        }

        public bool CallOnClick() => PerformClick();

        public event EventHandler<FocusChangeEventArgs> FocusChange;

        public bool HasFocus { get; private set; }

        /// <summary>
        /// Always takes focus here, whatever Focusable, Enabled or Visibility say; Android refuses
        /// focus to a view that cannot take it and then returns false.
        /// </summary>
        public bool RequestFocus()
        {
            if (HasFocus)
                return true;
            ZnajdzFokus(RootView)?.ClearFocus();
            HasFocus = true;
            FocusChange?.Invoke(this, new FocusChangeEventArgs(true));
            return true;
        }

        public void ClearFocus()
        {
            if (!HasFocus)
                return;
            HasFocus = false;
            FocusChange?.Invoke(this, new FocusChangeEventArgs(false));
        }

        static View ZnajdzFokus(View v)
        {
            if (v.HasFocus)
                return v;
            if (v is ViewGroup g)
                foreach (var dziecko in g.Children)
                    if (ZnajdzFokus(dziecko) is View f)
                        return f;
            return null;
        }

        public virtual View FindViewById(int id) => id != 0 && Id == id ? this : null;

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus)
            {
                HasFocus = hasFocus;
            }

            public bool HasFocus { get; }
        }

        public interface IOnFocusChangeListener : Android.Runtime.IJavaObject
        {
            void OnFocusChange(View v, bool hasFocus);
        }
    }

    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    public enum OverScrollMode
    {
        Never = 2
    }

    public enum ScrollbarPosition
    {
        Left = 1
    }

    [Flags]
    public enum GravityFlags
    {
        Left = 3,
        Right = 5,
        Center = 17
    }

    public abstract class ActionMode : Java.Lang.Object
    {
    }
}
