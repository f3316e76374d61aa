// The device host that stands in for the Android phone running BELDENOR: what the phone shows, as plain text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Maps;
using NotificationManager = Android.App.NotificationManager;

namespace AndroidHost
{
    static class Screen
    {
        static int logPrinted;
        static readonly Dictionary<int, string> notificationsPrinted = new Dictionary<int, string>();

        /// <summary>The page the user sees: the top pop-up, else the current page of the app's main page.</summary>
        public static Page ShownPage(bool printTabs = false)
        {
            var popups = PopupNavigation.PopupStack;
            // Only the top pop-up is listed. The pages beneath it, which a phone may still show
            // around the pop-up, are left out.
            if (popups.Count > 0) return popups[popups.Count - 1];
            var page = Unwrap(Application.Current?.MainPage);
            if (page is TabbedPage tabbed)
            {
                if (printTabs)
                    Console.WriteLine("tabs: " + string.Join(" ", tabbed.Children.Select((p, i) =>
                        $"{i + 1}:{p.Title}{(p == tabbed.CurrentPage ? "*" : "")}")));
                page = Unwrap(tabbed.CurrentPage);
            }
            return page;
        }

        static Page Unwrap(Page page) => page is NavigationPage nav ? Unwrap(nav.CurrentPage) : page;

        public static void Show()
        {
            var log = Android.Content.Context.DeviceLog;
            for (; logPrinted < log.Count; logPrinted++) Console.WriteLine("** " + log[logPrinted]);
            foreach (var pair in NotificationManager.Shown.ToList())
            {
                var text = $"{pair.Value.Title}: {pair.Value.Text}";
                // A repost with the same text is not printed again, though on the phone each post
                // alerts the user.
                if (notificationsPrinted.TryGetValue(pair.Key, out var old) && old == text) continue;
                notificationsPrinted[pair.Key] = text;
                Console.WriteLine("** notification: " + text);
            }

            if (HeadlessPlatform.PendingAlerts.Count > 0)
            {
                var alert = HeadlessPlatform.PendingAlerts[0];
                Console.WriteLine($"== ALERT: {alert.Title} ==");
                Console.WriteLine(alert.Message);
                if (alert.Accept != null) Console.WriteLine($"[yes: {alert.Accept}]");
                if (alert.Cancel != null) Console.WriteLine($"[no: {alert.Cancel}]");
                return;
            }

            if (PopupNavigation.PopupStack.Count > 0) Console.WriteLine("== POPUP ==");
            var page = ShownPage(printTabs: true);
            if (page == null) { Console.WriteLine("(no page)"); return; }
            if (!(page is Rg.Plugins.Popup.Pages.PopupPage)) 
                Console.WriteLine($"== {page.GetType().Name}{(string.IsNullOrEmpty(page.Title) ? "" : " " + page.Title)} ==");
            Walk(page);
        }

        /// <summary>The elements shown under this one (visible ones only), a page's title view first.</summary>
        public static IEnumerable<Element> Children(Element element)
        {
            if (element is Page page && NavigationPage.GetTitleView(page) is View title) yield return title;
            foreach (var child in element.LogicalChildren) yield return child;
        }

        /// <summary>
        /// Only IsVisible counts here. An element with Opacity 0 or placed off screen is still
        /// listed, though a phone would not show it.
        /// </summary>
        public static bool IsShown(Element element) => !(element is VisualElement v) || v.IsVisible;

        /// <summary>The name a control is shown and found under: its x:Name, else its type and its place among the unnamed ones of that type on the screen (Stepper1).</summary>
        public static string Name(Element element) => element.StyleId
            ?? element.GetType().Name + (Program.All(ShownPage()).Where(e => e.StyleId == null && e.GetType() == element.GetType()).ToList().IndexOf(element) + 1);

        static string OneLine(string text) => string.Join(" ", (text ?? "").Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).Where(s => s.Length > 0));

        static void Walk(Element element)
        {
            if (!IsShown(element)) return;
            switch (element)
            {
                case Label label:
                    if (OneLine(label.Text).Length > 0) Console.WriteLine(OneLine(label.Text));
                    return;
                case Button button:
                    Console.WriteLine($"[{Name(button)}: {OneLine(button.Text)}]");
                    return;
                case InputView input:
                    Console.WriteLine($"{Name(input)}: \"{input.Text}\"" + (string.IsNullOrEmpty(input.Placeholder) ? "" : $" ({input.Placeholder})"));
                    return;
                case DatePicker date:
                    Console.WriteLine($"{Name(date)}: date {date.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)}");
                    return;
                case TimePicker time:
                    Console.WriteLine($"{Name(time)}: time {time.Time.ToString(@"hh\:mm", CultureInfo.InvariantCulture)}");
                    return;
                case Stepper stepper:
                    Console.WriteLine($"{Name(stepper)}: stepper {stepper.Value.ToString(CultureInfo.InvariantCulture)}");
                    return;
                case ActivityIndicator busy:
                    if (busy.IsRunning) Console.WriteLine("(busy)");
                    return;
                case Image image:
                    // An image is listed only when it has an x:Name, though a phone shows any
                    // image that has a source.
                    if (image.Source != null && image.StyleId != null) Console.WriteLine($"(image {image.StyleId})");
                    return;
                case ListView list:
                    Console.WriteLine($"list {Name(list)}:");
                    var n = 0;
                    foreach (var cell in list.CreateCells())
                    {
                        var actions = cell.ContextActions.Select(a => a.Text?.Trim()).ToList();
                        Console.WriteLine($"  {++n}. " + string.Join(" | ", CellTexts(cell))
                            + (actions.Count > 0 ? " {actions: " + string.Join(", ", actions) + "}" : ""));
                    }
                    return;
                case Map map:
                    Console.WriteLine("map:");
                    foreach (var pin in map.Pins)
                        Console.WriteLine($"  pin {pin.Label} at {pin.Position.Latitude.ToString(CultureInfo.InvariantCulture)}, {pin.Position.Longitude.ToString(CultureInfo.InvariantCulture)}");
                    return;
            }
            if (element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                Console.WriteLine($"[tile {Name(view)}]");
            foreach (var child in Children(element)) Walk(child);
        }

        static IEnumerable<string> CellTexts(Element element)
        {
            if (!IsShown(element)) yield break;
            if (element is TextCell textCell && !string.IsNullOrWhiteSpace(textCell.Text)) yield return OneLine(textCell.Text);
            if (element is Label label && OneLine(label.Text).Length > 0) yield return OneLine(label.Text);
            foreach (var child in element.LogicalChildren)
                foreach (var text in CellTexts(child)) yield return text;
        }
    }
}
