/*
 * Drives the incident entry page end to end: each test logs in as employee 1001, opens the entry
 * page, fills it through its named controls, and then checks the alert the page shows and what the
 * portal or the local SQLite database holds afterwards. Submitting sends the incident at once,
 * while the draft button stores it locally for the drafts tab, where it can be edited, raised
 * later or deleted. Portal addresses are switched through environment variables to make uploads
 * fail or succeed. The tests expect the portal to start with seven incidents, so the first one
 * raised gets number 0008.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BELDENOR.Models;
using SQLite;
using Xamarin.Forms;
using Xunit;

namespace BELDENOR.Tests
{
    public class RaiseIncidentTests : PhoneTest
    {
        /// <summary>
        /// One second past midnight, not midnight itself; the draft upload test reads it back as
        /// 00:00:01 in the occurrence timestamp.
        /// </summary>
        static readonly TimeSpan Midnight = TimeSpan.FromSeconds(1);

        /// <summary>
        /// Employee 1001 reaches the entry page through the control named stack1; the assert stops
        /// a test early if login or navigation went elsewhere.
        /// </summary>
        void OpenRaiseIncident()
        {
            Login("1001", "pass1001");
            Tap("stack1");
            Assert.IsType<IncidentEntryPage>(Screen);
        }

        /// <summary>
        /// Plant is chosen before area and area before location, since choosing a plant clears the
        /// area (see the missing-fields test). The same values are checked later against the portal
        /// and the saved draft.
        /// </summary>
        static void FillEntry()
        {
            Choose("SelectedCategorybutton", "Near Miss");
            Choose("OpenSelectableInputAlertDialogButton", "Smelter");
            Choose("OpenAreaListButton", "Potline");
            Choose("OpenLocListButton", "Potline Bay A");
            Type("incidentlandmark", "Near pot 40");
            Choose("OpenIncidentListButton", "Fire");
            Choose("OpenCauseListButton", "Hot work");
            var severity = First<Stepper>();
            Run(() => severity.Value += 1);
            PickRow("SelectionListView", "3");
            Choose("SelectedHeaderbutton", "Smoke from equipment");
            SetTime("IncidentTimePicker", Midnight);
            Type("incidentdesc", "Smoke from cable tray");
        }

        [Fact]
        public async Task SubmitSendsTheIncidentWithItsPhotoAndPosition()
        {
            OpenRaiseIncident();
            FillEntry();
            // Moves the device position so the raised incident carries these coordinates, which
            // the admin coordinate list returns below.
            Run(() => Plugin.Geolocator.CrossGeolocator.Device.MoveTo(21.7931, 84.0522));
            Tap("leftsideimagebtn");
            Tap("CancelButton");
            Tap("RaiseincidentButton");
            Expect("Request Raised Successfully!");
            // The form resets after a successful submit, which is why the next tap of the raise
            // button stops at the date check until the entry is filled again.
            Assert.Equal("NONE", Find<Label>("InputResultLabel2").Text);

            var mine = await Portal("GetINCTotalStatus/1001/EMPLOYEE/1/1/1/5");
            // Single fails if the submit created no incident with this number, or more than one.
            var raised = mine.Single(i => (string)i["INC_ID"] == "BELDENOR-0008");
            Assert.Equal(("Smelter", "Potline", "Smoke from equipment", 3), ((string)raised["INC_PLANT"], (string)raised["INC_DEPT"], (string)raised["INC_OPEN_HEADER"], (int)raised["INC_SEVERITY"]));
            var pins = await Portal("GetINCCoordinates/1003/ADMIN");
            Assert.Equal("21.7931", (string)pins.Single(p => (string)p["INC_ID"] == "BELDENOR-0008")["INC_LAT"]);

            Tap("RaiseincidentButton");
            Expect("Select Incident DateTime First!");
            FillEntry();
            Tap("RaiseincidentButton");
            Expect("Request Raised Successfully!");
            // The second submit gets the next number, and its first image is stored as base64 text
            // with the JPEG prefix.
            Assert.StartsWith("/9j/", (string)(await Portal("GetINCAnyImage/BELDENOR-0009/INC_IMAGE1")).Single()["INC_IMAGE"]);
        }

        [Fact]
        public async Task SubmitAndCloseAsksForTheImmediateActionFirst()
        {
            OpenRaiseIncident();
            FillEntry();
            Tap("RaisenclosedButton");
            // Submit-and-close refuses to send until an immediate action is given, and reveals the
            // hidden box for it.
            Expect("Kindly Enter Your Immidiate Action Description! ");
            Assert.True(Find<StackLayout>("StackImidiate").IsVisible);
            Type("incidentimdesc", "Isolated the tray and cleaned it");
            Tap("RaisenclosedButton");
            Expect("Request Raised Successfully!");
            var status = (await Portal("GetINCStatus/BELDENOR-0008")).Single();
            // Closing at submit stores the action text and marks the action Green on the portal.
            Assert.Equal(("Isolated the tray and cleaned it", "Green"), ((string)status["INC_IMMIDIATE_ACTION_DESC"], (string)status["INC_IS_ACTION"]));
        }

        [Fact]
        public async Task MissingFieldsGiveThePagesWarningsAndNothingIsSent()
        {
            OpenRaiseIncident();
            Tap("RaiseincidentButton");
            Expect("Select Incident DateTime First!");
            SetTime("IncidentTimePicker", Midnight);
            Tap("RaiseincidentButton");
            // Warnings come one at a time: the date is checked before the description.
            Expect("Description Can't Be Empty!");
            Choose("OpenSelectableInputAlertDialogButton", "Smelter");
            Choose("OpenAreaListButton", "Potline");
            // Choosing a new plant after an area clears the area, so the raise below stops at the
            // area check.
            Choose("OpenSelectableInputAlertDialogButton", "Carbon Plant");
            Tap("SelectedHeaderbutton");
            var cancel = Find<Button>("CancelButton");
            // A second cancel on the header popup must not fail; the header stays NONE and no
            // popup is left open.
            Run(() => { cancel.SendClicked(); cancel.SendClicked(); });
            Assert.Equal("NONE", Find<Label>("SelectedHeaderlabel").Text);
            Tap("RaiseincidentButton");
            Expect("Select Area Type Before Proceeding!");
            Assert.Empty(Rg.Plugins.Popup.Services.PopupNavigation.PopupStack);
            // The admin list still holds the seven starting incidents, so none of the warning
            // paths sent anything.
            Assert.Equal(7, (await Portal("GetINCTotalStatus/1003/ADMIN/1/1/1/14")).Count);
        }

        [Fact]
        public async Task DraftIsSavedEditedUploadedAndLeavesTheList()
        {
            // With German culture the assertion at the end shows the upload still formats the date
            // as MM/dd/yyyy with invariant culture, whatever the device culture.
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            OpenRaiseIncident();
            FillEntry();
            // The second photo on each side replaces the first: the asserts below expect the left
            // image to end as the camera .jpg and the right as the gallery png.
            Photo("rightsideimagebtn", "Camera");
            Photo("rightsideimagebtn", "Gallery");
            Assert.True(Shows("showrightImage"));
            Photo("leftsideimagebtn", "Gallery");
            Assert.True(Shows("showleftImage"));
            Photo("leftsideimagebtn", "Camera");
            Tap("DraftincidentButton");
            Expect("Draft Saved Successfully!");
            using (var db = new SQLiteConnection(App.Databaselocation))
            {
                // The draft lives only in the local database, as a single row.
                var draft = db.Table<Incidents>().Single();
                Assert.Equal(("Fire", "Hot work", "Potline"), (draft.Incident, draft.Cause, draft.Dept));
                Assert.Equal((".jpg", "-gallery.png"), (System.IO.Path.GetExtension(draft.LeftsideImage), draft.RightsideImage[^12..]));
                Assert.True(System.IO.File.Exists(draft.LeftsideImage));
            }

            OpenTab(1);
            // Draft rows show the area type in their text, and the row is picked by its plant.
            Assert.Contains("Area Type | Potline", Rows("notesListview").Single());
            PickRow("notesListview", "Smelter");
            Assert.IsType<Assets.CustomViews.DraftEntryView>(((ContentPage)Screen).Content);
            Type("incidentdesc", "Smoke from cable tray, seen again");
            SetTime("IncidentTimePicker", Midnight);
            // Yesterday's date and the one-second time make up the INC_OCCUR_DATETIME string
            // checked at the end.
            Run(() => Find<DatePicker>("IncidentDatePicker").Date = DateTime.Today.AddDays(-1));
            Tap("leftsideimagebtn");
            Tap("rightsideimagebtn");
            // Both photos saved with the draft are still shown in the draft view.
            Assert.True(Shows("showleftImage") && Shows("showrightImage"));
            // Saving from the draft view raises the incident and removes the draft from the list.
            Tap("SaveButton");
            Expect("Draft Raise as Incident & Deleted from List !");
            Assert.Empty(Rows("notesListview"));

            var status = (await Portal("GetINCStatus/BELDENOR-0008")).Single();
            Assert.Equal(("Fire", "Hot work", "Smoke from cable tray, seen again"), ((string)status["INC_TYPE"], (string)status["INC_CAUSE"], (string)status["INC_DESC"]));
            Assert.Equal(DateTime.Today.AddDays(-1).ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + " 00:00:01", (string)status["INC_OCCUR_DATETIME"]);
        }

        [Fact]
        public async Task DraftThatIsNotRaisedStaysWithTheReasonAndIsRaisedLaterWithItsPhotoAndPosition()
        {
            OpenRaiseIncident();
            FillEntry();
            Run(() => Plugin.Geolocator.CrossGeolocator.Device.MoveTo(21.7931, 84.0522));
            Photo("leftsideimagebtn", "Camera");
            Tap("DraftincidentButton");
            Expect("Draft Saved Successfully!");
            OpenTab(1);
            // Sets the portal's location 1 to the given department, reloads the drafts list and
            // tries to raise the draft again; with department 2 the portal answers
            // Location_not_in_dept.
            void UploadDraft(int locationDept)
            {
                using (var portal = new SQLiteConnection(System.IO.Path.Combine(Folder, "portal.db"))) portal.Execute("update Location set DeptId = ? where Id = 1", locationDept);
                Run(() => Find<ListView>("notesListview").BeginRefresh());
                PickRow("notesListview", "Smelter");
                SetTime("IncidentTimePicker", Midnight);
                Tap("SaveButton");
            }

            // A path that does not exist makes the upload fail with a 404 shown in an alert, which
            // is answered No.
            Environment.SetEnvironmentVariable("BELDENOR_PORTAL_URL", PortalUrl + "/nothing");
            UploadDraft(1);
            Assert.Contains("404", Alert.Message);
            Answer(false);

            Environment.SetEnvironmentVariable("BELDENOR_PORTAL_URL", PortalUrl + "/AndroidPutApi/handler1.ashx");
            UploadDraft(2);
            Expect("Location_not_in_dept");
            // A rejected upload keeps the draft in the list.
            Assert.Single(Rows("notesListview"));

            // With department 1 restored the same draft uploads, carrying the photo and position
            // saved with it.
            UploadDraft(1);
            Expect("Draft Raise as Incident & Deleted from List !");
            Assert.StartsWith("iVBOR", (string)(await Portal("GetINCAnyImage/BELDENOR-0008/INC_IMAGE1")).Single()["INC_IMAGE"]);
            Assert.Equal("21.7931", (string)(await Portal("GetINCCoordinates/1003/ADMIN")).Single(p => (string)p["INC_ID"] == "BELDENOR-0008")["INC_LAT"]);
        }

        [Fact]
        public void DraftIsDeletedByItsContextAction()
        {
            OpenRaiseIncident();
            Choose("OpenSelectableInputAlertDialogButton", "Carbon Plant");
            Choose("OpenAreaListButton", "Green Anode");
            Tap("DraftincidentButton");
            Expect("Draft Saved Successfully!");
            OpenTab(1);
            // The Delete context action removes the draft without raising it.
            RowAction("notesListview", "Carbon Plant", "Delete");
            Assert.Empty(Rows("notesListview"));
        }
    }
}
