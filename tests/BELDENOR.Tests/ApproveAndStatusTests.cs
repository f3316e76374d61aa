using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xunit;

namespace BELDENOR.Tests
{
    public class ApproveAndStatusTests : PhoneTest
    {
        [Fact]
        public void MyIncidentsListsThemAndOpensTheirStatus()
        {
            Login("1001", "pass1001");
            Tap("stack4");
            Assert.Contains(Rows("incidentListview"), r => r.StartsWith("Smelter / Potline / Oil spill on floor"));
            PickRow("incidentListview", "Potline / Oil spill on floor");
            Assert.Contains("Type : Slip and Fall", Texts());
            Assert.Contains("Landmark : Near pot 12", Texts());
            // Cancelling must close the status pop-up and clear the list selection, so the same
            // row can be picked again at 398.
            Tap("CancelButton");
            Assert.Empty(Rg.Plugins.Popup.Services.PopupNavigation.PopupStack);
            Assert.Null(Find<ListView>("incidentListview").SelectedItem);

            // A path on the portal that serves nothing, so the next status fetch fails and the app
            // is expected to show its error alert.
            Environment.SetEnvironmentVariable("BELDENOR_SERVICE_URL", PortalUrl + "/nothing/");
            PickRow("incidentListview", "Potline / Oil spill on floor");
            Expect("Not able to retrive Data from Server Now !");
        }

        [Fact]
        public async Task OnlyASafetyOfficerRejects()
        {
            Login("1001", "pass1001");
            Tap("stack4");
            RowAction("incidentListview", "Potline / Oil spill on floor", "REJECT");
            Expect("You Don't have permission for this!");
            // The denied reject must leave the portal untouched, so this query still returns its 7
            // rows. After the officer's reject at 416 the same query returns 6.
            Assert.Equal(7, (await Portal("GetINCTotalStatus/1003/ADMIN/1/1/1/14")).Count);

            // Starts a new MainActivity so that the second login goes through the app's first
            // screen again.
            StartApp();
            Login("1002", "pass1002");
            Tap("stack4");
            RowAction("incidentListview", "Potline / Oil spill on floor", "REJECT");
            Assert.Equal("Do you really want to Reject?", Alert.Message);
            Answer(true);
            Assert.DoesNotContain(Rows("incidentListview"), r => r.Contains("Potline / Oil spill on floor"));
            Assert.Equal(6, (await Portal("GetINCTotalStatus/1003/ADMIN/1/1/1/14")).Count);
        }

        [Fact]
        public async Task IncidentGoesFromTargetDateThroughActionToSafetyCloseWithANewTypeAndCause()
        {
            // Switches away from the invariant culture set in InitializeAsync, so date handling is
            // tested where days come first. For example, today plus three days formats as
            // dd.MM.yyyy here, yet 458 expects the portal to hold MM/dd/yyyy.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            Login("1003", "pass1003");
            Tap("stack3");
            PickRow("incidentListview", "Potline / Oil spill on floor");
            // Controls are only changed inside Run, so the change and any handlers it triggers
            // play out on the main loop.
            Run(() => Find<DatePicker>("IncidentDatePicker").Date = DateTime.Today.AddDays(3));
            Tap("SEARCH EMPLOYEE");
            Type("TitleLabel", "Suresh");
            Tap("SearchEmployee");
            PickRow("SelectionListView", "Suresh Patra");
            Tap("SaveButton");
            Assert.DoesNotContain(Rows("incidentListview"), r => r.Contains("Potline / Oil spill on floor"));

            OpenTab(1);
            PickRow("incidentListview", "Potline / Oil spill on floor");
            // The stub camera and gallery each hand back a blank PNG. Shows then only checks that
            // the image's stream yields at least one byte.
            Photo("actionimagebtn", "Camera");
            Photo("actionimagebtn", "Gallery");
            Assert.True(Shows("showleftImage"));
            Type("Incidentactualcause", "Leaking hose");
            Type("Incidentactiondesc", "Hose replaced");
            Tap("SaveButton");
            Assert.DoesNotContain(Rows("incidentListview"), r => r.Contains("Potline / Oil spill on floor"));

            OpenTab(2);
            PickRow("incidentListview", "Potline / Oil spill on floor");
            Photo("actionimagebtn", "Camera");
            Photo("actionimagebtn", "Gallery");
            Assert.True(Shows("showleftImage"));
            // The new type and cause picked here are the values that 459 expects on the portal, in
            // place of the incident's original ones.
            Choose("OpenIncidentListButton", "Electrical");
            Choose("OpenCauseListButton", "Open panel");
            Type("Incidentactiondesc", "Checked and closed");
            Tap("SaveButton");
            Assert.DoesNotContain(Rows("incidentListview"), r => r.Contains("Potline / Oil spill on floor"));

            var status = (await Portal("GetINCStatus/BELDENOR-0001")).Single();
            Assert.Equal(DateTime.Today.AddDays(3).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), (string)status["INC_TARGET_DATETIME"]);
            Assert.Equal(("Suresh Patra", "Leaking hose", "Electrical", "Open panel", "Green"),
                ((string)status["INC_TARGET_EMPNAME"], (string)status["INC_ACTION_ACTUAL_CAUSE"], (string)status["INC_TYPE"], (string)status["INC_CAUSE"], (string)status["INC_IS_SCLOSED"]));
        }

        [Fact]
        public async Task ActionedIncidentIsClosedAsItIsOrReopened()
        {
            Login("1003", "pass1003");
            Tap("stack3");
            OpenTab(2);
            PickRow("incidentListview", "Worker without PPE");
            // The description is typed and then cleared, so the field is empty after a real change
            // before Save is tapped.
            Type("Incidentactiondesc", "Verified");
            Type("Incidentactiondesc", "");
            Tap("SaveButton");
            Assert.Equal("Incident Description is not Filled!", Find<Label>("warninglabel").Text);
            Type("Incidentactiondesc", "Verified on site");
            Tap("SaveButton");
            // A valid save must raise no alert at all.
            Assert.Empty(Xamarin.Forms.Internals.HeadlessPlatform.PendingAlerts);
            var closed = (await Portal("GetINCStatus/BELDENOR-0003")).Single();
            Assert.Equal(("Green", "Fire", "Hot work"), ((string)closed["INC_IS_SCLOSED"], (string)closed["INC_TYPE"], (string)closed["INC_CAUSE"]));

            PickRow("incidentListview", "Baking Furnace");
            // Reopening with an empty description must warn; with text, the incident leaves this
            // list and 486 finds it again in the portal's unactioned list.
            Tap("ReopenButton");
            Assert.Equal("Kindly Enter a Description for Re-Open !", Find<Label>("warninglabel").Text);
            Type("Incidentactiondesc", "Floor still wet");
            Tap("ReopenButton");
            Assert.DoesNotContain(Rows("incidentListview"), r => r.Contains("Baking Furnace"));
            Assert.Contains((await Portal("GetINCunactioned/1003/ADMIN/2/4/7")), i => (string)i["INC_NAME"] == "BELDENOR-0006");
        }

        [Fact]
        public void TargetDateSaveWithoutAnAssigneeWarns()
        {
            Login("1003", "pass1003");
            Tap("stack3");
            PickRow("incidentListview", "Potline / Oil spill on floor");
            Run(() => Find<DatePicker>("IncidentDatePicker").Date = DateTime.Today.AddDays(3));
            Tap("SEARCH EMPLOYEE");
            Type("TitleLabel", "Souza");
            Tap("SearchEmployee");
            // Each row joins its label texts with " | ", so splitting and taking the first part
            // leaves only the employee name.
            Assert.Equal(new[] { "Anil D'Souza" }, Rows("SelectionListView").Select(r => r.Split(" | ")[0]));
            // Cancelling the search picks no one, so the save that follows must show the assignee
            // warning.
            Tap("CancelButton");
            Tap("SaveButton");
            Assert.True(Find<StackLayout>("warningstack").IsVisible);
            Assert.Equal("Target Date & EMP ID are not validated properly !", Find<Label>("warninglabel").Text);
        }
    }
}
