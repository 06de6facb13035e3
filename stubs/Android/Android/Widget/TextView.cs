// Stand-in of Android.Widget.TextView, Button and EditText (Xamarin.Android): Text (setting it fires TextChanged),
// Hint, the text colour read back by CurrentTextColor; typeface, size, flags and gravity are only kept.
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        string tekst = "";

        public TextView(Context context) : base(context)
        {
        }

        public string Text
        {
            get => tekst;
            set
            {
                var stary = tekst;
                tekst = value ?? "";
                TextChanged?.Invoke(this, new TextChangedEventArgs(tekst, 0, stary.Length, tekst.Length));
            }
        }

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public string Hint { get; set; }

        public int CurrentTextColor { get; private set; } = Color.Black.ToArgb();

        public void SetTextColor(Color color)
        {
            CurrentTextColor = color.ToArgb();
        }

        public void SetTextColor(ColorStateList colors)
        {
            // Only the default colour is kept, so state colours such as pressed or disabled are
            // lost.
            CurrentTextColor = colors.DefaultColor;
        }

        /// <summary>
        /// Hint colour, text size, typeface, compound drawables, max lines and the EditText cursor
        /// position are all ignored here.
        /// </summary>
        public void SetHintTextColor(Color color)
        {
        }

        public void SetTextSize(ComplexUnitType unit, float size)
        {
        }

        public void SetTypeface(Typeface tf, TypefaceStyle style)
        {
        }

        public PaintFlags PaintFlags { get; set; }

        public GravityFlags Gravity { get; set; }

        public ColorStateList CompoundDrawableTintList { get; set; }

        public void SetCompoundDrawablesWithIntrinsicBounds(Drawable left, Drawable top, Drawable right, Drawable bottom)
        {
        }

        public void SetMaxLines(int maxLines)
        {
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }

        public void SetSelection(int index)
        {
        }
    }
}
