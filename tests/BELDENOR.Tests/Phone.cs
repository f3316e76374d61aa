using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BELDENOR.Tests
{
    /// <summary>
    /// Each test: a fresh portal stand-in on a free loopback port, a fresh phone folder, and the app started
    /// by MainActivity as the device does. Actions run on the app's main loop, which then runs until idle.
    /// </summary>
    public abstract class PhoneTest : IAsyncLifetime
    {
        WebApplication portal;
        protected string Folder;
        protected string PortalUrl;
        protected Droid.MainActivity Activity;

        public async Task InitializeAsync()
        {
            // Fixes the culture so that parsing and formatting do not depend on the machine; a
            // test may still switch it afterwards.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Folder = Directory.CreateTempSubdirectory("beldenor-test").FullName;
            // Port 0 lets the system pick a free port, and the real URL can only be read back from
            // Urls after StartAsync.
            portal = IncidentPortal.PortalServer.Create(new[] { "--urls", "http://127.0.0.1:0", "--db", Path.Combine(Folder, "portal.db") });
            await portal.StartAsync();
            PortalUrl = portal.Urls.First().TrimEnd('/');
            // The app is pointed at this portal through these variables, which is why tests can
            // change them to make calls fail.
            Environment.SetEnvironmentVariable("BELDENOR_SERVICE_URL", PortalUrl + "/JsonWebservice/MyRESTService.svc/");
            Environment.SetEnvironmentVariable("BELDENOR_PORTAL_URL", PortalUrl + "/AndroidPutApi/handler1.ashx");
            // HOME becomes the test folder, so each test gets its own phone folder with a
            // Documents directory in it.
            Environment.SetEnvironmentVariable("HOME", Folder);
            Directory.CreateDirectory(Path.Combine(Folder, "Documents"));
            // Platform, pop-up stack, notifications and App fields are static and outlive a test,
            // so they are cleared before the app starts.
            HeadlessPlatform.Reset();
            while (PopupNavigation.PopupStack.Count > 0) await PopupNavigation.PopAsync();
            Android.App.NotificationManager.Shown.Clear();
            Android.App.NotificationManager.Posts = 0;
            App.EMPID = App.EMPName = App.EMAIL = App.Role = App.Plant = App.Dept = App.Location = App.Priority = null;
            App.IsUserLoggedIn = false;
            StartApp();
        }

        public async Task DisposeAsync()
        {
            await portal.StopAsync();
            await portal.DisposeAsync();
        }

        protected void StartApp()
        {
            Activity = new Droid.MainActivity();
            Run(() => Activity.PerformCreate(null));
        }

        /// <summary>
        /// Posts the action and then runs the loop until idle. The test fails if the app has not
        /// settled within the limit passed to RunUntilIdle.
        /// </summary>
        protected static void Run(Action action)
        {
            HeadlessPlatform.MainLoop.Post(_ => action(), null);
            Assert.True(HeadlessPlatform.RunUntilIdle(30), "the app did not settle");
        }

        /// <summary>
        /// Throws InvalidCastException if the main page is not a NavigationPage.
        /// </summary>
        protected static NavigationPage Navigation => (NavigationPage)Application.Current.MainPage;

        /// <summary>What the user sees: the top pop-up, else the page on top (the current tab of a tabbed page).</summary>
        protected static Page Screen
        {
            get
            {
                if (PopupNavigation.PopupStack.Count > 0) return PopupNavigation.PopupStack.Last();
                var page = Navigation.CurrentPage;
                return page is TabbedPage tabs ? tabs.CurrentPage : page;
            }
        }

        protected static Alert Alert => HeadlessPlatform.PendingAlerts.FirstOrDefault();

        /// <summary>
        /// Responds to the oldest pending alert on the main loop; First throws if no alert is
        /// shown.
        /// </summary>
        protected static void Answer(bool yes) => Run(() => HeadlessPlatform.PendingAlerts.First().Respond(yes));

        /// <summary>Answers the alert shown, after checking its message.</summary>
        protected static void Expect(string message)
        {
            // With no alert, Message comes out as null, so the assertion fails and reports the
            // expected text.
            Assert.Equal(message, Alert?.Message);
            // Answers no, so any follow-up action the alert would start on yes is not taken.
            Answer(false);
        }

        /// <summary>
        /// Yields the elements depth-first, each before its children. A page's title view is
        /// visited ahead of its logical children, so controls in the navigation bar are found too.
        /// </summary>
        static IEnumerable<Element> Tree(Element e)
        {
            yield return e;
            var titleView = e is Page page ? NavigationPage.GetTitleView(page) : null;
            foreach (var child in (titleView == null ? e.LogicalChildren : e.LogicalChildren.Prepend(titleView)).SelectMany(Tree))
                yield return child;
        }

        /// <summary>
        /// Returns the first match in tree order, or throws naming the screen searched.
        /// </summary>
        protected static T Find<T>(string name) where T : Element
            => Tree(Screen).OfType<T>().FirstOrDefault(e => e.StyleId == name || e is Button b && b.Text == name) ?? throw new Exception($"{name} not on {Screen.GetType().Name}");

        protected static void Type(string name, string text) => Run(() => Find<InputView>(name).Text = text);

        protected static void Tap(string name)
        {
            // The view is found before Run, so a missing name fails the test without posting
            // anything.
            var view = Find<View>(name);
            Run(() =>
            {
                // Buttons get a click. Any other view gets a tap on each of its
                // TapGestureRecognizers, and nothing happens if it has none.
                if (view is Button button) button.SendClicked();
                else foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>()) tap.SendTapped(view);
            });
        }

        /// <summary>Taps the photo button and takes the picture from the Gallery or the Camera in the pop-up it opens.</summary>
        protected static void Photo(string button, string from)
        {
            Tap(button);
            Tap(from);
        }

        /// <summary>Reads the image's picture as the platform's renderer does.</summary>
        protected static bool Shows(string image)
        {
            // Throws if the image's source is not a StreamImageSource, so the picture must have
            // been set as a stream.
            using var stream = ((StreamImageSource)Find<Image>(image).Source).Stream();
            return stream.ReadByte() >= 0;
        }

        /// <summary>
        /// Labels without text appear as null entries in the list.
        /// </summary>
        protected static List<string> Texts() => Tree(Screen).OfType<Label>().Select(l => l.Text).ToList();

        protected static T First<T>() where T : Element => Tree(Screen).OfType<T>().First();

        /// <summary>
        /// Unfocus follows the set so that handlers reacting to the picker closing run too.
        /// </summary>
        protected static void SetTime(string name, TimeSpan time)
        {
            var picker = Find<TimePicker>(name);
            Run(() => { picker.Time = time; picker.Unfocus(); });
        }

        /// <summary>
        /// Each row is the non-empty label texts of one created cell joined by " | ", for example
        /// "Smelter | 3 | 3 | 0 | 0".
        /// </summary>
        protected static List<string> Rows(string list)
            => Find<ListView>(list).CreateCells().Select(c => string.Join(" | ", Tree(c).OfType<Label>().Select(l => l.Text).Where(t => !string.IsNullOrEmpty(t)))).ToList();

        /// <summary>Picks the first row of the list that shows the text.</summary>
        protected static void PickRow(string list, string text)
        {
            var view = Find<ListView>(list);
            // The text may match any part of a row, so the first such row wins.
            var index = Rows(list).FindIndex(r => r.Contains(text));
            Assert.True(index >= 0, $"no row with {text} in {list}: {string.Join(" / ", Rows(list))}");
            // Selects the item at the same index in ItemsSource, relying on the cells being
            // created in item order.
            Run(() => view.SelectedItem = view.ItemsSource.Cast<object>().ElementAt(index));
        }

        /// <summary>Taps a SELECT button and picks the row in the list pop-up it opens.</summary>
        protected static void Choose(string button, string row)
        {
            Tap(button);
            PickRow("SelectionListView", row);
        }

        protected static void RowAction(string list, string text, string action)
        {
            // The action is matched by its trimmed text, and Single throws unless exactly one
            // action matches.
            var cell = Find<ListView>(list).CreateCells()[Rows(list).FindIndex(r => r.Contains(text))];
            Run(() => cell.ContextActions.Single(m => m.Text.Trim() == action).Activate());
        }

        protected static void Login(string id, string password, bool associate = false)
        {
            // Loginasst is tapped first to switch the login screen to associate mode.
            if (associate) Tap("Loginasst");
            Type("Username", id);
            Type("Password", password);
            Tap("ButtonLogin");
        }

        protected static void OpenTab(int index)
        {
            // The current page must be a TabbedPage; the switch is done on the main loop so its
            // page events run.
            var tabs = (TabbedPage)Navigation.CurrentPage;
            Run(() => tabs.CurrentPage = tabs.Children[index]);
        }

        /// <summary>
        /// Reads the portal directly over HTTP, not through the app, and parses the answer as a
        /// JSON array.
        /// </summary>
        protected async Task<JArray> Portal(string path)
        {
            using var client = new HttpClient();
            return JArray.Parse(await client.GetStringAsync(PortalUrl + "/JsonWebservice/MyRESTService.svc/" + path));
        }
    }
}
