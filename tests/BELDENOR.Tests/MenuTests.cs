/*
 * Exercises the home menu and the pages it leads to: access checks, the exit prompt, master-list
 * health, sync and draft clearing, the dashboard, the nearby-incidents map and the site
 * notification. Several tests first change the phone database or the service URL, then log in, so
 * that the app reads the altered state. The last test calls the REST client directly, without
 * going through a screen.
 */
using System.Linq;
using BELDENOR.Models;
using SQLite;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xunit;

namespace BELDENOR.Tests
{
    public class MenuTests : PhoneTest
    {
        [Fact]
        public void HomeChecksAccessAndAsksBeforeExit()
        {
            Login("1001", "pass1001");
            Assert.False(Find<Image>("Alertimage").IsVisible);
            Tap("stack5");
            Expect("You Don't have access to this Menu!");
            Tap("stack2");
            Expect("You Don't have access to this Menu!");
            Tap("stack7");
            Expect("This Menu will be available Soon!");
            Run(() => Navigation.SendBackButtonPressed());
            Assert.Equal("Do you really want to exit?", Alert.Message);
            Answer(true);
            Assert.IsType<LoginPage>(Navigation.CurrentPage);
            Assert.Single(Navigation.NavigationStack);
        }

        [Fact]
        public void HomeShowsTheAlertImageWhenAMasterListIsShort()
        {
            // Removing the rows of one cause shortens a master list before login. The home page
            // must then show Alertimage and set DBStatusimg to 7.
            using (var db = new SQLiteConnection(App.Databaselocation)) db.Execute("Delete from CauseDetails where INC_Causeid = 6");
            Login("1002", "pass1002");
            Assert.True(Find<Image>("Alertimage").IsVisible);
            Assert.Equal(7, App.DBStatusimg);
        }

        [Fact]
        public void SyncRedownloadsTheMasterListsAndClearDraftsEmptiesThem()
        {
            // Empties the plant list and leaves a draft row in an Incidents table, so both sync
            // (which restores 3 plants) and clearing drafts (which drops the table) have something
            // to undo.
            using (var db = new SQLiteConnection(App.Databaselocation))
            {
                db.Execute("Delete from PlantDetails");
                db.CreateTable<Incidents>();
                db.Insert(new Incidents { Plant = "Smelter" });
            }
            Login("1001", "pass1001");
            Tap("stack9");
            Assert.True(Find<Image>("Imagealert").IsVisible);
            var service = System.Environment.GetEnvironmentVariable("BELDENOR_SERVICE_URL");
            // A loopback address where the sync request is expected to fail. The original value is
            // kept so that it can be restored at 563.
            System.Environment.SetEnvironmentVariable("BELDENOR_SERVICE_URL", "http://127.0.0.1:9/JsonWebservice/MyRESTService.svc/");
            Tap("stack3");
            Expect(" Action Not Compled , Kindly Try Later !");
            // The failed sync must leave the cause list as it was, with six rows.
            using (var db = new SQLiteConnection(App.Databaselocation)) Assert.Equal(6, db.Table<CauseDetails>().Count());
            System.Environment.SetEnvironmentVariable("BELDENOR_SERVICE_URL", service);
            Tap("stack3");
            Expect(" You have Successfully Updated Your Database !");
            Assert.False(Find<Image>("Imagealert").IsVisible);
            Assert.Equal(37, App.DBStatus);
            Tap("stack1");
            Expect(" You have Successfully Deleted All Drafts !");
            using (var db = new SQLiteConnection(App.Databaselocation))
            {
                Assert.Equal(3, db.Table<PlantDetails>().Count());
                // The count is taken from sqlite_master, so it checks that the Incidents table
                // itself is gone, not only emptied.
                Assert.Equal(0, db.ExecuteScalar<int>("select count(*) from sqlite_master where name = 'Incidents'"));
            }
        }

        [Fact]
        public void DashboardShowsTotalsPlantWiseAndDepartmentWiseCounts()
        {
            Login("1002", "pass1002");
            Tap("stack5");
            Assert.IsType<ReportingPage>(Navigation.CurrentPage);
            Assert.Equal(new[] { "Smelter | 3 | 3 | 0 | 0", "Carbon Plant | 2 | 0 | 2 | 0", "Power Plant | 1 | 0 | 0 | 1" }, Rows("incidenttotalview"));
            Tap("stack1");
            Assert.True(Find<StackLayout>("StackPlantwise").IsVisible);
            Assert.Equal(new[] { "Smelter | 1 | 1 | 0 | 0", "Carbon Plant | 1 | 0 | 1 | 0", "Power Plant | 1 | 0 | 0 | 1" }, Rows("incidentListview"));
            Assert.False(Find<ListView>("incidentListviewyearua").IsVisible == false && Rows("incidentListviewyearua").Count > 0);
            Tap("stack2");
            PickRow("SelectionPlantView", "Smelter");
            PickRow("SelectionListView", "Potline");
            Assert.True(Find<StackLayout>("StackDeptwise").IsVisible);
            Assert.Equal(new[] { "Potline Bay A | 1 | 1 | 0 | 0" }, Rows("incidentDeptview"));
            Assert.Equal(new[] { "Potline Bay B | 1 | 1 | 0 | 0" }, Rows("incidentDeptviewuc"));
            Assert.False(Find<ListView>("incidentDeptviewua").IsVisible);
            // Tapping stack2 again opens the plant selection once more; cancelling it must end in
            // the server error alert.
            Tap("stack2");
            Tap("CancelButton");
            Expect("Not able to retrive Data from Server Now !");
        }

        [Fact]
        public void MapNearbyPinsEachIncidentWithAPositionForPriority14()
        {
            Login("1003", "pass1003");
            Tap("stack2");
            // The map is expected to be the whole content of the page that stack2 opens.
            var map = (Map)((ContentPage)Navigation.CurrentPage).Content;
            Assert.Equal(6, map.Pins.Count);
            // Each pin carries the incident name as its address and the incident description as
            // its label.
            var pin = map.Pins.Single(p => p.Address == "BELDENOR-0001");
            Assert.Equal(("Oil spill on floor", 21.7905, 84.0512), (pin.Label, pin.Position.Latitude, pin.Position.Longitude));
        }

        [Fact]
        public void TheSiteNotificationShowsNearTheSitePointOnly()
        {
            // Checked before StartApp, because the start in InitializeAsync must already have
            // launched the service.
            Assert.Contains("started service NotificationService", Android.Content.Context.DeviceLog);
            StartApp();
            // A position far from the site must raise no notification. The position at 618, close
            // to the site, must post exactly one.
            Run(() => Plugin.Geolocator.CrossGeolocator.Device.MoveTo(28.6, 77.2));
            Assert.Empty(Android.App.NotificationManager.Shown);
            Run(() => Plugin.Geolocator.CrossGeolocator.Device.MoveTo(21.79394, 84.05166));
            Assert.Equal("Inservice1", Android.App.NotificationManager.Shown[1].Title);
            Assert.Equal(1, Android.App.NotificationManager.Posts);
        }

        [Fact]
        public void RestApiPostsTheMethodAndReturnsThePortalsAnswer()
        {
            // The app's REST client is called directly, not through Run or any screen.
            var api = new TestProjectAPI.RestAPI();
            Assert.Equal("Welcome_SAFOFFICER_1_2_3_10_37", (string)api.ZLOGIN_AD_BELDENOR("1002", "pass1002")["Message"]);
            Assert.Equal("Failed", (string)api.CreateNewAccount("1", "2", "3", "4", "5", "6", "7", "8", "9")["Status"]);
        }
    }
}
