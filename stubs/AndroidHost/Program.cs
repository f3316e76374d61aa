// The device host that stands in for the Android phone running BELDENOR: starts MainActivity and acts on the app from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Plugin.Geolocator;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace AndroidHost
{
    static class Program
    {
        const string Commands = @"commands:
  type <name> <text...>     set an entry's text
  tap <name>                tap a button (name or text), a tile or a stepper
  (a control without x:Name goes by its type and place on the screen, as shown: Stepper1)
  pick <list> <n>           select row n of a list
  action <list> <n> <text>  run the context action <text> of row n
  refresh <list>            pull a list to refresh
  date <name> <yyyy-MM-dd>  set a date picker
  time <name> <HH:mm>       set a time picker
  tab <n>                   switch to tab n
  back                      press the back button
  answer yes|no             answer the alert shown
  move <lat> <lon>          move the phone
  show                      show the screen again
  quit                      end";

        static int Main(string[] args)
        {
            var data = "./phone-data";
            for (var i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
                else { Console.Error.WriteLine("usage: AndroidHost [--data <folder>]"); return 2; }
            }
            data = Path.GetFullPath(data);
            Directory.CreateDirectory(data);
            Environment.SetEnvironmentVariable("HOME", data); // MyDocuments, where MainActivity keeps its database
            Directory.CreateDirectory(Path.Combine(data, "Documents")); // MyDocuments is only found when it exists
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

            var activity = new BELDENOR.Droid.MainActivity();
            Act(() => activity.PerformCreate(null));

            var echo = Console.IsInputRedirected;
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0) continue;
                if (echo) Console.WriteLine("> " + line);
                if (line == "quit") break;
                try
                {
                    var action = Parse(line);
                    if (action == null) { Console.WriteLine("(unknown command)"); Console.WriteLine(Commands); }
                    else Act(action);
                }
                catch (UsageException e) { Console.WriteLine("(" + e.Message + ")"); Console.WriteLine(Commands); }
                catch (Exception e) { PrintError(e); } // from the app, while finding what the command acts on
            }
            return 0;
        }

        /// <summary>Runs the action on the app's main loop, lets the app settle, and shows the screen.</summary>
        static void Act(Action action)
        {
            HeadlessPlatform.MainLoop.Post(_ => action(), null);
            while (true)
            {
                try
                {
                    if (!HeadlessPlatform.RunUntilIdle()) Console.WriteLine("(the app is still busy)");
                    break;
                }
                catch (Exception e) { PrintError(e); } // the rest of the queued work goes on
            }
            try { Screen.Show(); }
            catch (Exception e) { PrintError(e); }
        }

        static void PrintError(Exception e)
        {
            while ((e is System.Reflection.TargetInvocationException || e is AggregateException) && e.InnerException != null) e = e.InnerException;
            var at = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
            Console.WriteLine($"app error: {e.GetType().Name}: {e.Message}" + (at == null ? "" : $" ({at})"));
        }

        sealed class UsageException : Exception { public UsageException(string message) : base(message) { } }

        /// <summary>Reads a command and finds what it acts on; the action it returns is run on the main loop.</summary>
        static Action Parse(string line)
        {
            var word = line.Split(' ', 2)[0].ToLowerInvariant();
            string[] Args(int count, int required)
            {
                var parts = line.Split(' ', count + 1, StringSplitOptions.RemoveEmptyEntries).Skip(1).ToArray();
                if (parts.Length < required) throw new UsageException($"{word}: missing arguments");
                return parts.Concat(Enumerable.Repeat("", count - parts.Length)).ToArray();
            }
            switch (word)
            {
                case "show": return () => { };
                case "type":
                {
                    var a = Args(2, 1);
                    var input = Find<InputView>(a[0]);
                    return () => input.Text = a[1];
                }
                case "tap":
                {
                    var target = Find<Element>(Args(1, 1)[0]);
                    switch (target)
                    {
                        case Button button: return button.SendClicked;
                        // Each tap only steps up by Increment. A phone's stepper also has a minus
                        // button, which this host has no way to press.
                        case Stepper stepper: return () => stepper.Value += stepper.Increment;
                        case View view when view.GestureRecognizers.OfType<TapGestureRecognizer>().Any():
                            // Every tap recognizer fires once per tap here, even one that needs
                            // two or more taps on a phone.
                            return () => { foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList()) tap.SendTapped(view); };
                        default: throw new UsageException($"{target.StyleId} can't be tapped");
                    }
                }
                case "pick":
                {
                    var a = Args(2, 2);
                    var list = Find<ListView>(a[0]);
                    var items = (list.ItemsSource ?? new object[0]).Cast<object>().ToList();
                    var item = items[Row(a[1], items.Count)];
                    // Only SelectedItem changes, so ItemSelected is raised. ItemTapped, which a
                    // tap on a phone also raises, is not.
                    return () => list.SelectedItem = item;
                }
                case "action":
                {
                    var a = Args(3, 3);
                    var list = Find<ListView>(a[0]);
                    var cells = list.CreateCells();
                    var menu = cells[Row(a[1], cells.Count)].ContextActions
                        .FirstOrDefault(m => string.Equals(m.Text?.Trim(), a[2].Trim(), StringComparison.OrdinalIgnoreCase))
                        ?? throw new UsageException($"row {a[1]} has no action {a[2]}");
                    return menu.Activate;
                }
                case "refresh":
                {
                    var list = Find<ListView>(Args(1, 1)[0]);
                    return list.BeginRefresh;
                }
                case "date":
                {
                    var a = Args(2, 2);
                    var picker = Find<DatePicker>(a[0]);
                    if (!DateTime.TryParseExact(a[1], "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
                        throw new UsageException("date: expected yyyy-MM-dd");
                    return () => picker.Date = date;
                }
                case "time":
                {
                    var a = Args(2, 2);
                    var picker = Find<TimePicker>(a[0]);
                    if (!TimeSpan.TryParseExact(a[1], @"h\:mm", CultureInfo.InvariantCulture, out var time) || time.TotalHours >= 24)
                        throw new UsageException("time: expected HH:mm");
                    return () => { picker.Time = time; picker.Unfocus(); };
                }
                case "tab":
                {
                    var tabbed = Tabbed() ?? throw new UsageException("no tabs shown");
                    var page = tabbed.Children[Row(Args(1, 1)[0], tabbed.Children.Count)];
                    return () => tabbed.CurrentPage = page;
                }
                case "back":
                    return () =>
                    {
                        var popups = PopupNavigation.PopupStack;
                        var handled = popups.Count > 0 ? popups[popups.Count - 1].SendBackButtonPressed()
                            : Application.Current.MainPage.SendBackButtonPressed();
                        // An unhandled back press only prints a note here and the app keeps
                        // running, where Android would close the activity.
                        if (!handled) Console.WriteLine("(back: app closed)");
                    };
                case "answer":
                {
                    var answer = Args(1, 1)[0].ToLowerInvariant();
                    var alert = HeadlessPlatform.PendingAlerts.FirstOrDefault() ?? throw new UsageException("no alert shown");
                    bool yes;
                    if (answer == "yes" || answer == "accept") yes = true;
                    else if (answer == "no" || answer == "cancel" || answer == "ok") yes = false;
                    else throw new UsageException("answer: expected yes or no");
                    if (alert.Accept == null) yes = false; // only a Cancel button: any answer closes it
                    return () => alert.Respond(yes);
                }
                case "move":
                {
                    var a = Args(2, 2);
                    if (!double.TryParse(a[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var lat)
                        || !double.TryParse(a[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var lon))
                        throw new UsageException("move: expected <lat> <lon>");
                    return () => CrossGeolocator.Device.MoveTo(lat, lon);
                }
                default: return null;
            }
        }

        /// <summary>1-based row number to index.</summary>
        static int Row(string text, int count)
        {
            if (!int.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out var n) || n < 1 || n > count)
                throw new UsageException($"no row {text} (there are {count})");
            return n - 1;
        }

        static TabbedPage Tabbed()
        {
            AlertCovers();
            if (PopupNavigation.PopupStack.Count > 0) return null;
            var page = Application.Current?.MainPage;
            while (page is NavigationPage nav) page = nav.CurrentPage;
            return page as TabbedPage;
        }

        /// <summary>The shown element named so (x:Name, or for an unnamed one the name the screen shows), else for buttons the one with that text.</summary>
        static T Find<T>(string name) where T : Element
        {
            AlertCovers();
            var shown = All(Screen.ShownPage()).ToList();
            return shown.OfType<T>().FirstOrDefault(e => Screen.Name(e) == name)
                ?? shown.OfType<Button>().OfType<T>().FirstOrDefault(b => string.Equals(((Button)(object)b).Text?.Trim(), name, StringComparison.OrdinalIgnoreCase))
                ?? throw new UsageException($"no {(typeof(T) == typeof(Element) ? "element" : typeof(T).Name)} named {name} on the screen");
        }

        static void AlertCovers()
        {
            if (HeadlessPlatform.PendingAlerts.Count > 0) throw new UsageException("an alert covers the screen: answer it first");
        }

        internal static IEnumerable<Element> All(Element element)
        {
            if (element == null || !Screen.IsShown(element)) yield break;
            yield return element;
            foreach (var child in Screen.Children(element))
                foreach (var e in All(child)) yield return e;
        }
    }
}
