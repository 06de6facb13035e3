// Stand-in of Android.Views.ViewGroup, IViewParent and ViewGroup.LayoutParams (Xamarin.Android): a view with
// children; FindViewById searches the subtree.
using System.Collections.Generic;
using Android.Content;

namespace Android.Views
{
    public interface IViewParent : Android.Runtime.IJavaObject
    {
    }

    public class ViewGroup : View, IViewParent
    {
        readonly List<View> dzieci = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        // The children in order (the stand-in host walks them to print the screen).
        public IReadOnlyList<View> Children => dzieci;

        public int ChildCount => dzieci.Count;

        public View GetChildAt(int index) => index >= 0 && index < dzieci.Count ? dzieci[index] : null;

        public virtual void AddView(View child) => AddView(child, -1);

        /// <summary>
        /// A child that already has a parent is moved here, and an index past the end appends;
        /// Android throws an IllegalStateException and an IndexOutOfBoundsException.
        /// </summary>
        public virtual void AddView(View child, int index)
        {
            (child.Parent as ViewGroup)?.RemoveView(child);
            if (index < 0 || index > dzieci.Count)
                dzieci.Add(child);
            else
                dzieci.Insert(index, child);
            child.Parent = this;
        }

        public virtual void RemoveView(View view)
        {
            if (dzieci.Remove(view))
                view.Parent = null;
        }

        public virtual void RemoveAllViews()
        {
            foreach (var v in dzieci)
                v.Parent = null;
            dzieci.Clear();
        }

        public override View FindViewById(int id)
        {
            if (base.FindViewById(id) is View ja)
                return ja;
            foreach (var v in dzieci)
                if (v.FindViewById(id) is View znaleziony)
                    return znaleziony;
            return null;
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }
    }
}
