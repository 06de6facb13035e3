// Stand-in of Android.Views.LayoutInflater (Xamarin.Android): reads the layout XML (Resources/layout/NAME.xml in
// the app's output folder, NAME from Resource.Layout) and builds the view tree. An element names a stand-in type
// ("TextView", "androidx.appcompat.widget.AppCompatButton"), found case-insensitively among the stand-in's and
// the app's view types; ids come from Resource.Id; text, hint, visibility, checked, enabled and tag are applied.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Runtime;
using Android.Widget;

namespace Android.Views
{
    public class LayoutInflater : Java.Lang.Object
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
        static Dictionary<string, Type> typyPelne, typyKrotkie;

        LayoutInflater(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var element = Wczytaj(resource);
            // A merge root is inflated into root here even when attachToRoot is false, and a null
            // root fails when the first child is added; Android throws an InflateException in both
            // cases.
            if (element.Name.LocalName == "merge")
            {
                Dzieci(element, root);
                return root;
            }
            var widok = Utworz(element);
            if (root != null && attachToRoot)
            {
                root.AddView(widok);
                return root;
            }
            return widok;
        }

        static XElement Wczytaj(int resource)
        {
            var nazwa = AppHost.ResourceName("Layout", resource) ?? throw new ArgumentException("Resource ID #0x" + resource.ToString("x") + " is not a layout");
            // a layout alias (values/layouts.xml) names its file in lower case
            var katalog = Path.Combine(AppHost.AppDir, "Resources", "layout");
            var plik = Path.Combine(katalog, nazwa + ".xml");
            if (!File.Exists(plik))
                plik = Path.Combine(katalog, nazwa.ToLowerInvariant() + ".xml");
            return XDocument.Load(plik).Root;
        }

        View Utworz(XElement e)
        {
            var nazwa = e.Name.LocalName == "view" ? (string)e.Attribute("class") : e.Name.LocalName;
            var widok = (View)Activator.CreateInstance(Typ(nazwa, e.HasElements), Context);
            Ustaw(widok, e);
            if (widok is ViewGroup grupa)
                Dzieci(e, grupa);
            return widok;
        }

        void Dzieci(XElement e, ViewGroup grupa)
        {
            // requestFocus children are skipped without giving focus to their parent, which
            // Android would do.
            foreach (var dziecko in e.Elements())
            {
                if (dziecko.Name.LocalName == "include")
                {
                    var nazwa = ((string)dziecko.Attribute("layout")).Replace("@layout/", "");
                    var dolaczony = Inflate(AppHost.ResourceId("Layout", nazwa), grupa, false);
                    if (dolaczony != grupa)
                    {
                        // Of the include tag's own attributes only id and visibility are applied
                        // here; Android also applies its layout_width and layout_height.
                        if (Identyfikator((string)dziecko.Attribute(android + "id")) is int id && id != 0)
                            dolaczony.Id = id;
                        if ((string)dziecko.Attribute(android + "visibility") is string v)
                            dolaczony.Visibility = Widocznosc(v);
                        grupa.AddView(dolaczony);
                    }
                }
                else if (dziecko.Name.LocalName != "requestFocus")
                    grupa.AddView(Utworz(dziecko));
            }
        }

        static Type Typ(string nazwa, bool maDzieci)
        {
            if (typyPelne == null)
            {
                var typy = typeof(View).Assembly.GetTypes().Concat(AppHost.AppAssembly.GetTypes())
                    .Where(t => typeof(View).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(new[] { typeof(Context) }) != null).ToList();
                typyKrotkie = typy.Where(t => t.Assembly == typeof(View).Assembly)
                    .OrderBy(t => t.Namespace == "Android.Widget" || t.Namespace == "Android.Views" ? 0 : 1)
                    .GroupBy(t => t.Name.ToLowerInvariant()).ToDictionary(g => g.Key, g => g.First());
                typyPelne = typy.GroupBy(t => t.FullName.Replace('+', '.').ToLowerInvariant()).ToDictionary(g => g.Key, g => g.First());
            }
            var klucz = nazwa.ToLowerInvariant();
            if (typyPelne.TryGetValue(klucz, out var typ) || typyKrotkie.TryGetValue(klucz.Substring(klucz.LastIndexOf('.') + 1), out typ))
                return typ;
            // A tag that names no known type becomes a FrameLayout or a plain View here, where
            // Android throws an InflateException.
            return maDzieci ? typeof(FrameLayout) : typeof(View);
        }

        static int? Identyfikator(string wartosc)
        {
            if (wartosc == null)
                return null;
            var nazwa = wartosc.Substring(wartosc.IndexOf('/') + 1);
            return AppHost.ResourceId("Id", nazwa);
        }

        static ViewStates Widocznosc(string v) => v == "gone" ? ViewStates.Gone : v == "invisible" ? ViewStates.Invisible : ViewStates.Visible;

        static int Wymiar(string v)
        {
            if (v == null)
                return ViewGroup.LayoutParams.WrapContent;
            if (v == "match_parent" || v == "fill_parent")
                return ViewGroup.LayoutParams.MatchParent;
            if (v == "wrap_content")
                return ViewGroup.LayoutParams.WrapContent;
            // A dimension such as "16dp" or "12sp" gives its bare number, with no conversion to
            // pixels as Android makes.
            return int.TryParse(new string(v.TakeWhile(c => char.IsDigit(c) || c == '-').ToArray()), out int n) ? n : 0;
        }

        static void Ustaw(View widok, XElement e)
        {
            string A(string nazwa) => (string)e.Attribute(android + nazwa);
            // Ids under @android: are left unset here, unlike Android, which resolves them.
            if (A("id") is string id && !id.StartsWith("@android:"))
                widok.Id = Identyfikator(id).Value;
            widok.LayoutParameters = new ViewGroup.LayoutParams(Wymiar(A("layout_width")), Wymiar(A("layout_height")));
            if (A("visibility") is string v)
                widok.Visibility = Widocznosc(v);
            if (A("enabled") == "false")
                widok.Enabled = false;
            if (A("clickable") == "true")
                widok.Clickable = true;
            if (A("tag") is string tag)
                widok.Tag = tag;
            if (widok is TextView tekst)
            {
                if (A("text") is string t)
                    tekst.Text = Napis(t);
                if (A("hint") is string h)
                    tekst.Hint = Napis(h);
            }
            if (widok is AbsSpinner lista && A("entries") is string tablica)
                lista.Adapter = ArrayAdapter.ZTablicy(widok.Context, tablica.Substring(tablica.IndexOf('/') + 1), 0);
            if (widok is CompoundButton przycisk && A("checked") == "true")
                przycisk.Checked = true;
        }

        // "@string/x" as the value in the app's Resources/values/strings.xml next to the layouts, if it is there.
        static string Napis(string t)
        {
            if (!t.StartsWith("@string/"))
                return t;
            var plik = Path.Combine(AppHost.AppDir, "Resources", "values", "strings.xml");
            var znaleziony = File.Exists(plik) ? XDocument.Load(plik).Root.Elements("string").FirstOrDefault(s => (string)s.Attribute("name") == t.Substring(8)) : null;
            return znaleziony?.Value ?? t;
        }
    }
}
