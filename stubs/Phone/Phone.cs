// The phone (stand-in for the Android device, no real library): starts the app's launcher activity on the main
// loop, shows the visible screen as text and plays touches, typing, the back button and the camera.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using Android.App;
using Android.Views;
using Garderio.Stubs;
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;

namespace Garderio.Phone
{
    /// <summary>
    /// The phone for callers (the command line, tests): each Start is a new device process, an AppDomain of its own,
    /// so nothing of an earlier run (static state of the app and its libraries) carries over; only the data folder does.
    /// A switched-off phone's domain stays loaded, idle: unloading it crashed Mono.
    /// </summary>
    public sealed class Phone : IDisposable
    {
        Handset handset;

        /// <summary>Switches the phone on with the data folder (null: GARDERIO_PHONE_DATA or ~/.garderio-phone) and starts the activity.</summary>
        public static Phone Start(string launcherActivity, string dataDir = null)
        {
            var setup = AppDomain.CurrentDomain.SetupInformation;
            setup.ApplicationBase = System.IO.Path.GetDirectoryName(new Uri(typeof(Handset).Assembly.CodeBase).LocalPath);
            setup.ShadowCopyFiles = "false";
            var domain = AppDomain.CreateDomain("phone", null, setup);
            var handset = (Handset)domain.CreateInstanceAndUnwrap(typeof(Handset).Assembly.FullName, typeof(Handset).FullName);
            handset.Start(launcherActivity, dataDir);
            return new Phone { handset = handset };
        }

        /// <summary>Runs one command line; returns the phone's messages (files, links, app closed, problems with the command) and the screen.</summary>
        public string Execute(string command) => handset.Execute(command);
        /// <summary>The phone's messages since the last screen, then the visible screen.</summary>
        public string Screen() => handset.Screen();
        public bool Closed => handset.Closed;
        /// <summary>Runs code in the phone's process on its main loop, waits until idle and returns the result as text.
        /// The code crosses into the phone's AppDomain, so it must be a lambda that captures no variables.</summary>
        public string Run(Func<object> code) => handset.Run(code);

        public void Dispose()
        {
            handset?.Dispose();
            handset = null;
        }
    }

    /// <summary>The device inside its process: main loop, screen and touch.</summary>
    public class Handset : MarshalByRefObject, IDisposable
    {
        readonly List<string> said = new List<string>();
        MainLoop Loop;
        public bool Closed => Host.IsKilled;
        /// <summary>How long the app must stay idle before the screen is read, and the longest wait.</summary>
        public TimeSpan Quiet = TimeSpan.FromMilliseconds(200), MaxWait = TimeSpan.FromSeconds(30);

        public override object InitializeLifetimeService() => null;

        public void Start(string launcherActivity, string dataDir)
        {
            var app = typeof(Fenrobex.Garderio.App).Assembly;
            var type = app.GetType(launcherActivity) ?? app.GetTypes().FirstOrDefault(t => t.Name == launcherActivity)
                ?? throw new ArgumentException("no activity " + launcherActivity);
            Host.DataDir = dataDir;
            Host.Say = line => { lock (said) said.Add(line); };
            Loop = new MainLoop();
            Host.Killed += Loop.Stop;
            Host.AppAssembly = type.Assembly;
            Loop.Post(_ => Activity.Launch(type), null);
            WaitIdle();
        }

        public void WaitIdle() => Loop.WaitIdle(Quiet, MaxWait, () => HeadlessForms.Alerts.Count > 0);

        public string Execute(string command)
        {
            command = command.Trim();
            var space = command.IndexOf(' ');
            var verb = (space < 0 ? command : command.Substring(0, space)).ToLowerInvariant();
            var rest = space < 0 ? "" : command.Substring(space + 1).Trim();
            string note = null;
            if (Closed) note = "the app is closed";
            else if (verb == "quit") { Dispose(); return ""; }
            else if (verb == "wait") Thread.Sleep(TimeSpan.FromSeconds(double.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out var s) ? s : 1));
            else note = Loop.Invoke(() =>
            {
                try { return Do(verb, rest); }
                catch (Exception e) { Console.Error.WriteLine(e); return $"unhandled exception: {e.GetType().Name}: {e.Message}"; }
            });
            WaitIdle();
            return Screen(note);
        }

        public string Screen() => Screen(null);

        public string Run(Func<object> code)
        {
            var result = Loop.Invoke(code);
            WaitIdle();
            return result?.ToString();
        }

        string Screen(string note)
        {
            var text = new StringBuilder();
            lock (said) { foreach (var line in said) text.AppendLine(line); said.Clear(); }
            if (note != null) text.AppendLine("! " + note);
            if (!Closed) text.Append(Loop.Invoke(Render));
            return text.ToString();
        }

        public void Dispose() => Loop.Stop();

        // ---- the screen ----

        static Page Leaf => HeadlessForms.VisiblePages.LastOrDefault();
        static MasterDetailPage Drawer => HeadlessForms.VisiblePages.OfType<MasterDetailPage>().FirstOrDefault();

        /// <summary>Where touches go: the menu when it is open, then the page.</summary>
        static IEnumerable<Element> Roots() =>
            (Drawer?.IsPresented == true ? new Element[] { Drawer.Master, Leaf } : new Element[] { Leaf }).Where(r => r != null);

        // List rows are numbered across the screen, as the row command counts them.
        static int rowNumber;

        static string Render()
        {
            rowNumber = 0;
            var text = new StringBuilder();
            var leaf = Leaf;
            if (leaf == null) return "(blank screen)\n";
            var titleView = NavigationPage.GetTitleView(leaf);
            var title = string.IsNullOrEmpty(leaf.Title) && titleView != null ? string.Join(" ", Lines(titleView)) : leaf.Title;
            text.AppendLine($"== {title} ==");
            var tools = HeadlessForms.VisiblePages.Where(p => p != Drawer?.Master).SelectMany(p => p.ToolbarItems).Select(t => $"[{t.Text}]").ToList();
            if (tools.Count > 0) text.AppendLine("toolbar: " + string.Join(" ", tools));
            foreach (var line in Lines(leaf)) text.AppendLine(line);
            if (Drawer?.IsPresented == true)
            {
                text.AppendLine("-- menu --");
                foreach (var line in Lines(Drawer.Master)) text.AppendLine(line);
            }
            foreach (var alert in HeadlessForms.Alerts)
                text.AppendLine($"** {alert.Title}: {alert.Message} " + string.Join(" ", alert.Buttons.Select(b => $"[{b}]")));
            return text.ToString();
        }

        /// <summary>The visible elements in order; a horizontal stack is one line.</summary>
        static List<string> Lines(Element element)
        {
            var lines = new List<string>();
            if (element is VisualElement v && !v.IsVisible) return lines;
            var own = Describe(element);
            if (own != null) lines.Add(own);
            if (element is ListView list)
                lines.AddRange(Rows(list).Select(r => $"  {++rowNumber}. {r.Text}"));
            else if (!(element is Label))
            {
                var children = Children(element).SelectMany(Lines).ToList();
                if (element is StackLayout s && s.Orientation == StackOrientation.Horizontal && children.Count > 1)
                    children = new List<string> { string.Join("  ", children) };
                lines.AddRange(children);
            }
            return lines;
        }

        static IEnumerable<Element> Children(Element element) => ((IElementController)element).LogicalChildren;

        static string Describe(Element element)
        {
            switch (element)
            {
                case Label label: var t = LabelText(label); return string.IsNullOrWhiteSpace(t) ? null : t;
                case Button button: return $"({button.Text})" + (button.IsEnabled ? "" : " disabled");
                case Entry entry: return $"[{entry.Placeholder}: {(entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text)}]";
                case Editor editor: return $"[{editor.Placeholder}: {editor.Text}]";
                case Picker picker: return $"{{{picker.Title}: {(picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "")}}}";
                case DatePicker date: return $"{{date: {date.Date:dd.MM.yyyy}}}";
                case CheckBox check: return check.IsChecked ? "[x]" : "[ ]";
                case ActivityIndicator busy: return busy.IsRunning ? "(busy)" : null;
                case ZXingScannerView camera: return camera.IsScanning ? "[camera]" : null;
                default: return null;
            }
        }

        static string LabelText(Label label) =>
            label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;

        static IEnumerable<Element> All(Element element)
        {
            if (element is VisualElement v && !v.IsVisible) yield break;
            yield return element;
            if (element is ListView) yield break;
            foreach (var descendant in Children(element).SelectMany(All)) yield return descendant;
        }

        static IEnumerable<T> Visible<T>() => Roots().SelectMany(All).OfType<T>();

        static IEnumerable<(ListView List, int Index, string Text, Cell Cell)> Rows(ListView list)
        {
            var cells = list.TemplatedItems;
            for (int i = 0; i < cells.Count; i++)
            {
                var cell = cells[i];
                var text = cell is TextCell tc ? string.Join(" | ", new[] { tc.Text, tc.Detail }.Where(s => !string.IsNullOrEmpty(s)))
                    : cell is ViewCell vc && vc.View != null ? string.Join(" | ", Lines(vc.View)) : cell.BindingContext?.ToString();
                yield return (list, i, text, cell);
            }
        }

        // ---- touch ----

        static string Do(string verb, string rest)
        {
            var alert = HeadlessForms.Alerts.FirstOrDefault();
            if (verb == "answer") return Answer(rest);
            if (verb == "back" && alert != null) { alert.Answer(null); return null; }
            if (verb == "back") { if (Activity.Top == null) return "no activity"; Activity.Top.OnBackPressed(); return null; }
            if (verb == "network") { Host.Online = rest.Trim() != "off"; return "network " + (Host.Online ? "on" : "off"); }
            if (verb == "scan")
                return Leaf == null || !All(Leaf).OfType<ZXingScannerView>().Any(c => c.See(rest)) ? "the camera is not scanning" : null;
            if (alert != null) return "an alert is open: answer it first";
            Activity.Top?.DispatchTouchEvent(new MotionEvent());
            switch (verb)
            {
                case "tap": return Tap(rest);
                case "type": return Type(rest);
                case "pick": return Pick(rest);
                case "date": return Date(rest);
                case "check": return Check(rest);
                case "row": return Row(rest);
                case "menu": if (Drawer == null) return "no menu"; Drawer.IsPresented = !Drawer.IsPresented; return null;
                default: return "unknown command: " + verb;
            }
        }

        static bool Same(string a, string b) => string.Equals(a?.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);
        static bool Has(string a, string b) => a != null && b.Length > 0 && a.IndexOf(b, StringComparison.OrdinalIgnoreCase) >= 0;

        /// <summary>The first candidate whose text is the key, else the first whose text contains it.</summary>
        static T Find<T>(IEnumerable<T> candidates, Func<T, IEnumerable<string>> texts, string key) where T : class
        {
            var list = candidates.ToList();
            return list.FirstOrDefault(c => texts(c).Any(t => t?.Trim() == key.Trim())) ?? list.FirstOrDefault(c => texts(c).Any(t => Same(t, key))) ?? list.FirstOrDefault(c => texts(c).Any(t => Has(t, key)));
        }

        static string Tap(string key)
        {
            var tools = HeadlessForms.VisiblePages.Where(p => p != Drawer?.Master).SelectMany(p => p.ToolbarItems);
            var target = Find(Visible<Element>().Where(e => e is Button || e is Label).Concat(tools), e =>
                e is Button b ? new[] { b.Text } : e is ToolbarItem t ? new[] { t.Text }
                : new[] { LabelText((Label)e) }.Concat(((Label)e).FormattedText?.Spans.Select(s => s.Text) ?? new string[0]), key);
            if (target is ToolbarItem tool)
            {
                ((IMenuItemController)tool).Activate();
                return null;
            }
            if (target is Button button)
            {
                if (!button.IsEnabled) return $"({button.Text}) is disabled";
                button.SendClicked();
                return null;
            }
            if (target is Label label)
            {
                var span = label.FormattedText?.Spans.FirstOrDefault(s => Same(s.Text, key) && s.GestureRecognizers.OfType<TapGestureRecognizer>().Any());
                var taps = span?.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
                for (Element e = label; taps == null || taps.Count == 0; e = e.Parent)
                {
                    if (!(e is View view)) return $"\"{LabelText(label)}\" does not react to a tap";
                    taps = view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
                    if (taps.Count > 0) { foreach (var tap in taps) tap.SendTapped(view); return null; }
                }
                foreach (var tap in taps) tap.SendTapped(label);
                return null;
            }
            return "nothing to tap: " + key;
        }

        /// <summary>Texts that name an element: its own, and the labels beside it.</summary>
        static IEnumerable<string> Names(Element e, string own) =>
            new[] { own }.Concat(e.Parent == null ? new string[0] : All(e.Parent).OfType<Label>().Select(LabelText)).Where(s => !string.IsNullOrWhiteSpace(s));

        /// <summary>The element named by the start of the text (its number, own name or a label beside it) and the rest of the text.</summary>
        static T Choose<T>(List<T> candidates, Func<T, string> own, string text, out string rest) where T : Element
        {
            rest = text;
            var first = text.Split(' ')[0];
            if (int.TryParse(first, out var n))
            {
                rest = text.Substring(first.Length).Trim();
                return n >= 1 && n <= candidates.Count ? candidates[n - 1] : null;
            }
            var best = candidates.SelectMany(c => Names(c, own(c)).Select(name => (c, name)))
                .Where(x => text.StartsWith(x.name, StringComparison.OrdinalIgnoreCase) && (text.Length == x.name.Length || text[x.name.Length] == ' '))
                .OrderByDescending(x => x.name.Length).FirstOrDefault();
            if (best.c == null) return null;
            rest = text.Substring(best.name.Length).Trim();
            return best.c;
        }

        static string Type(string text)
        {
            var field = Choose(Visible<InputView>().Where(f => f is Entry || f is Editor).ToList(), f => (f as Entry)?.Placeholder ?? ((Editor)f).Placeholder, text, out var value);
            if (field == null) return "no such field: " + text;
            field.Text = value;
            return null;
        }

        static string Pick(string text)
        {
            var picker = Choose(Visible<Picker>().ToList(), p => p.Title, text, out var item);
            if (picker == null) return "no such picker: " + text;
            var items = picker.Items.ToList();
            var index = items.FindIndex(i => Same(i, item));
            if (index < 0) index = items.FindIndex(i => Has(i, item));
            if (index < 0) return $"no item \"{item}\" in {string.Join(", ", items)}";
            picker.SelectedIndex = index;
            return null;
        }

        static string Date(string text)
        {
            var cut = text.LastIndexOf(' ');
            var which = cut < 0 ? "1" : text.Substring(0, cut);
            if (!DateTime.TryParseExact(text.Substring(cut + 1), "d.M.yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
                return "not a date (dd.MM.yyyy): " + text;
            var picker = Choose(Visible<DatePicker>().ToList(), p => null, which, out _);
            if (picker == null) return "no such date picker: " + which;
            picker.Date = date;
            return null;
        }

        static string Check(string text)
        {
            var boxes = Visible<CheckBox>().ToList();
            var box = Choose(boxes, c => null, text, out var rest) is CheckBox b && rest == "" ? b : Find(boxes, c => Names(c, null), text);
            if (box == null) return Tap(text);
            box.IsChecked = !box.IsChecked;
            return null;
        }

        static string Row(string key)
        {
            var rows = Visible<ListView>().SelectMany(Rows).ToList();
            var row = int.TryParse(key, out var n) ? rows.ElementAtOrDefault(n - 1) : rows.FirstOrDefault(r => Has(r.Text, key));
            if (row.List == null) return "no such row: " + key;
            ((IListViewController)row.List).NotifyRowTapped(row.Index, row.Cell);
            return null;
        }

        static string Answer(string key)
        {
            var alert = HeadlessForms.Alerts.FirstOrDefault();
            if (alert == null) return "no alert";
            var button = alert.Buttons.FirstOrDefault(b => Same(b, key));
            if (button == null && alert.Buttons.Count > 0) return $"no button \"{key}\"";
            alert.Answer(button);
            return null;
        }
    }
}
