// The host's part of Android: starts the app's MainLauncher activity on the UI loop, prints the screen (the
// current activity's visible view tree, then the open dialogs) as text, and carries out the commands of a user:
// click, type, choose a spinner item, back, wait. Tests drive the app through it too.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Host
{
    public class HostLoop
    {
        public const string Help = "commands: screen | click N | type N TEXT | choose N K | drag N P | back | wait S | quit";

        // Starts the activity marked MainLauncher and waits until it is resumed.
        public void Start() => UiLoop.Invoke(() => AppHost.Start(AppHost.MainLauncher));

        // Carries out one command line and returns what to print.
        public string Execute(string line)
        {
            var czesci = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (czesci.Length == 0)
                return "";
            string wynik;
            switch (czesci[0])
            {
                case "screen":
                    return Screen();
                case "wait" when czesci.Length > 1 && double.TryParse(czesci[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double s):
                    Thread.Sleep(TimeSpan.FromSeconds(s));
                    return "";
                case "back":
                    wynik = UiLoop.Invoke(Back);
                    break;
                case "click" when czesci.Length > 1:
                    wynik = UiLoop.Invoke(() => NaWidoku(czesci[1], w => Click(w)));
                    break;
                case "type" when czesci.Length > 1:
                    wynik = UiLoop.Invoke(() => NaWidoku(czesci[1], w => Type(w, czesci.Length > 2 ? czesci[2] : "")));
                    break;
                case "choose" when czesci.Length > 2 && int.TryParse(czesci[2], out int k):
                    wynik = UiLoop.Invoke(() => NaWidoku(czesci[1], w => Choose(w, k)));
                    break;
                case "drag" when czesci.Length > 2 && int.TryParse(czesci[2], out int p):
                    wynik = UiLoop.Invoke(() => NaWidoku(czesci[1], w => Drag(w, p)));
                    break;
                default:
                    return Help;
            }
            UiLoop.Invoke(() => { });
            return wynik;
        }

        string NaWidoku(string numer, Func<View, string> akcja)
        {
            var widoki = Numbered();
            if (!int.TryParse(numer, out int n) || n < 1 || n > widoki.Count)
                return $"there is no view number {numer} on the screen (1..{widoki.Count})";
            return akcja(widoki[n - 1]);
        }

        static string Click(View w)
        {
            if (!w.Enabled)
                return "that view is disabled";
            w.PerformClick();
            return "";
        }

        static string Type(View w, string tekst)
        {
            if (!(w is EditText e))
                return "that view takes no typing";
            e.RequestFocus();
            e.Text = tekst;
            return "";
        }

        static string Choose(View w, int k)
        {
            if (!(w is AbsSpinner s))
                return "that view is not a spinner";
            if (k < 0 || k >= s.Count)
                return $"the spinner has items 0..{s.Count - 1}";
            s.SetSelection(k);
            return "";
        }

        // A long press on an item of a list (the view N or the item holding it) and its drag to position P (from 0).
        static string Drag(View w, int p)
        {
            var lista = w.Parent as View;
            while (lista != null && !(lista is AndroidX.RecyclerView.Widget.RecyclerView))
                lista = lista.Parent as View;
            return lista is AndroidX.RecyclerView.Widget.RecyclerView r && r.DragItem(w, p) ? "" : "nothing moved";
        }

        static string Back()
        {
            var dialog = AppHost.Dialogs.LastOrDefault();
            if (dialog != null)
            {
                if (dialog.Cancelable)
                    dialog.Cancel();
                return "";
            }
            AppHost.CurrentActivity?.OnBackPressed();
            return "";
        }

        // The windows on the screen: the current activity's content, then the open dialogs.
        static IEnumerable<(string tytul, View widok)> Okna()
        {
            var aktywnosc = AppHost.CurrentActivity;
            if (aktywnosc != null)
                yield return (aktywnosc.GetType().Name, aktywnosc.Window.Content);
            foreach (var d in AppHost.Dialogs.ToList())
                yield return ("dialog " + (d.Title ?? d.GetType().Name), d.Window.Content);
        }

        static bool Numerowany(View w) => w.Visibility == ViewStates.Visible &&
            (w.HasOnClickListeners || w is CompoundButton || w is EditText || w is AbsSpinner);

        static IEnumerable<(View widok, int glebokosc)> Widoczne(View w, int glebokosc)
        {
            if (w.Visibility != ViewStates.Visible)
                yield break;
            yield return (w, glebokosc);
            if (w is ViewGroup g)
                foreach (var dziecko in g.Children.ToList())
                    foreach (var x in Widoczne(dziecko, glebokosc + 1))
                        yield return x;
        }

        // The clickable or editable views of the screen, in the order they are numbered.
        public List<View> Numbered() => UiLoop.Invoke(() =>
            Okna().SelectMany(o => Widoczne(o.widok, 0)).Select(x => x.widok).Where(Numerowany).ToList());

        // The screen as text: one line a visible view with its type, id, text and checked state; [N] marks the
        // views a command can act on.
        public string Screen() => UiLoop.Invoke(() =>
        {
            var sb = new StringBuilder();
            int n = 0;
            foreach (var (tytul, okno) in Okna())
            {
                sb.AppendLine("== " + tytul);
                foreach (var (w, glebokosc) in Widoczne(okno, 0).Skip(1))
                {
                    sb.Append(new string(' ', 2 * glebokosc - 2));
                    if (Numerowany(w))
                        sb.Append('[').Append(++n).Append("] ");
                    sb.Append(w.GetType().Name);
                    if (AppHost.ResourceName("Id", w.Id) is string id)
                        sb.Append(" #").Append(id);
                    if (w is TextView t && t.Text != "")
                        sb.Append(" \"").Append(t.Text.Replace("\n", "\\n")).Append('"');
                    if (w is EditText e && e.Text == "" && e.Hint != null)
                        sb.Append(" (").Append(e.Hint).Append(')');
                    if (w is CompoundButton c)
                        sb.Append(c.Checked ? " [x]" : " [ ]");
                    if (w is AbsSpinner s && s.Adapter != null)
                        sb.Append(" {").Append(string.Join("|", Enumerable.Range(0, s.Count)
                            .Select(i => (i == s.SelectedItemPosition ? "*" : "") + i + ":" + s.Adapter.GetItem(i)))).Append('}');
                    if (!w.Enabled)
                        sb.Append(" (disabled)");
                    sb.AppendLine();
                }
            }
            return sb.ToString();
        });
    }
}
