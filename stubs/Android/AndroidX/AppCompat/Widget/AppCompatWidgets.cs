// Stand-in of AndroidX.AppCompat.Widget.AppCompatTextView, AppCompatButton, AppCompatEditText, AppCompatImageView,
// AppCompatImageButton and AppCompatSpinner (Xamarin.AndroidX.AppCompat): the Android.Widget views under the
// names the layouts and the app use; all behaviour is the base widget's.
using Android.Content;
using Android.Widget;

namespace AndroidX.AppCompat.Widget
{
    public class AppCompatTextView : TextView
    {
        public AppCompatTextView(Context context) : base(context)
        {
        }
    }

    public class AppCompatButton : Button
    {
        public AppCompatButton(Context context) : base(context)
        {
        }
    }

    public class AppCompatEditText : EditText
    {
        public AppCompatEditText(Context context) : base(context)
        {
        }
    }

    public class AppCompatImageView : ImageView
    {
        public AppCompatImageView(Context context) : base(context)
        {
        }
    }

    public class AppCompatImageButton : ImageButton
    {
        public AppCompatImageButton(Context context) : base(context)
        {
        }
    }

    public class AppCompatSpinner : Spinner
    {
        public AppCompatSpinner(Context context) : base(context)
        {
        }
    }
}
