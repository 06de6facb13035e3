// Stand-in of Android.Widget.ArrayAdapter, ArrayAdapter<T>, BaseAdapter, IAdapter and ISpinnerAdapter
// (Xamarin.Android): a list of items; CreateFromResource reads a string-array from the app's values XML.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Runtime;

namespace Android.Widget
{
    public interface IAdapter : IJavaObject
    {
        int Count { get; }
        Java.Lang.Object GetItem(int position);
    }

    public interface ISpinnerAdapter : IAdapter
    {
    }

    public abstract class BaseAdapter : Java.Lang.Object, ISpinnerAdapter
    {
        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
    }

    public class ArrayAdapter : BaseAdapter
    {
        readonly List<object> Items;

        public ArrayAdapter(Context context, int resource, IEnumerable<object> objects)
        {
            Items = objects.ToList();
        }

        public override int Count => Items.Count;

        public override Java.Lang.Object GetItem(int position) => Items[position] as Java.Lang.Object ?? Items[position]?.ToString();

        /// <summary>
        /// The drop-down layout is ignored here.
        /// </summary>
        public void SetDropDownViewResource(int resource)
        {
        }

        // The string-array of Resource.Array from the app's Resources/values/*.xml next to its layouts.
        public static ArrayAdapter CreateFromResource(Context context, int textArrayResId, int textViewResId) =>
            ZTablicy(context, AppHost.ResourceName("Array", textArrayResId), textViewResId);

        /// <summary>
        /// A missing values folder or array gives an empty adapter here, where Android throws
        /// Resources.NotFoundException; only the default values folder is read.
        /// </summary>
        internal static ArrayAdapter ZTablicy(Context context, string nazwa, int textViewResId)
        {
            var katalog = Path.Combine(AppHost.AppDir, "Resources", "values");
            var tablica = Directory.Exists(katalog)
                ? Directory.GetFiles(katalog, "*.xml").SelectMany(f => XDocument.Load(f).Root.Elements("string-array"))
                    .FirstOrDefault(e => (string)e.Attribute("name") == nazwa)
                : null;
            return new ArrayAdapter(context, textViewResId, tablica?.Elements("item").Select(i => (object)i.Value) ?? new object[0]);
        }
    }

    public class ArrayAdapter<T> : ArrayAdapter
    {
        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects) : base(context, textViewResourceId, objects.Cast<object>())
        {
        }
    }
}
