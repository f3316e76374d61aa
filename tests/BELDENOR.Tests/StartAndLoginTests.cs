/*
 * Checks app start and login: the first start downloads the master lists into the local SQLite
 * database once, a failed download is repeated at the next start, and login checks its fields
 * before calling the server. Portal and service addresses are switched through environment
 * variables to simulate servers that fail, and the signed-in state is read back from App's static
 * properties.
 */
using System.Linq;
using BELDENOR.Models;
using SQLite;
using Xamarin.Forms;
using Xunit;

namespace BELDENOR.Tests
{
    public class StartAndLoginTests : PhoneTest
    {
        /// <summary>
        /// Counts in fixed order: plants, categories, headers, departments, locations, types,
        /// causes; the expected arrays below follow this order.
        /// </summary>
        static int[] MasterCounts()
        {
            using var db = new SQLiteConnection(App.Databaselocation);
            return new[] { db.Table<PlantDetails>().Count(), db.Table<INCCategories>().Count(), db.Table<INCHeader>().Count(), db.Table<DeptDetails>().Count(),
                db.Table<LocationDetails>().Count(), db.Table<TypeDetails>().Count(), db.Table<CauseDetails>().Count() };
        }

        [Fact]
        public void FirstStartDownloadsMasterListsOnceAndShowsLogin()
        {
            Assert.IsType<LoginPage>(Navigation.CurrentPage);
            Assert.Equal(new[] { 3, 3, 4, 6, 12, 3, 6 }, MasterCounts());
            Assert.Equal("Smelter", new SQLiteConnection(App.Databaselocation).Table<PlantDetails>().First().INC_PLANT);
            // A second start leaves the counts unchanged, so the lists are neither downloaded
            // again nor appended.
            StartApp();
            Assert.Equal(new[] { 3, 3, 4, 6, 12, 3, 6 }, MasterCounts());
        }

        [Fact]
        public void AFailedFirstDownloadIsDoneAgainAtTheNextStart()
        {
            // Removing the local database and blanking a department name on the portal makes the
            // download fail, yet start still reaches the login page.
            System.IO.File.Delete(App.Databaselocation);
            using (var portal = new SQLiteConnection(System.IO.Path.Combine(Folder, "portal.db"))) portal.Execute("update Dept set Name = null where Id = 1");
            StartApp();
            Assert.IsType<LoginPage>(Navigation.CurrentPage);
            using (var portal = new SQLiteConnection(System.IO.Path.Combine(Folder, "portal.db"))) portal.Execute("update Dept set Name = 'Potline' where Id = 1");
            // With the data restored, the next start completes the download.
            StartApp();
            Assert.Equal(new[] { 3, 3, 4, 6, 12, 3, 6 }, MasterCounts());
        }

        [Fact]
        public void LoginChecksItsFieldsBeforeAskingTheServer()
        {
            Tap("ButtonLogin");
            Expect("Please Enter Employee Id");
            Type("Username", "1001");
            // A cleared Id field counts as empty, the same as one never typed.
            Type("Username", "");
            Tap("ButtonLogin");
            Expect("Please Enter Employee Id");
            Type("Username", "1001");
            Tap("ButtonLogin");
            // The password is checked only after the Id passes.
            Expect("Please Enter Password");
            Assert.IsType<LoginPage>(Navigation.CurrentPage);
        }

        [Fact]
        public void EmployeeAndAssociateLogInAndWrongPasswordIsRefused()
        {
            Login("1001", "wrong");
            Expect("Authentication Failed! username/password Invalid");
            Assert.IsType<LoginPage>(Navigation.CurrentPage);

            // A wrong service path leaves the user logged out with no employee id set.
            System.Environment.SetEnvironmentVariable("BELDENOR_SERVICE_URL", PortalUrl + "/nothing/");
            Login("1001", "pass1001");
            Expect("Server not responding please try again... ");
            Assert.Equal((false, null), (App.IsUserLoggedIn, App.EMPID));
            System.Environment.SetEnvironmentVariable("BELDENOR_SERVICE_URL", PortalUrl + "/JsonWebservice/MyRESTService.svc/");

            Login("1001", "pass1001");
            Assert.IsType<HomePage>(Navigation.CurrentPage);
            Assert.Equal("Welcome !!!  \nAsha Rao", Find<Label>("Labeluserlogin").Text);
            // Role, plant, department, location and priority come back as strings from the login.
            Assert.Equal(("EMPLOYEE", "1", "1", "1", "5", 37), (App.Role, App.Plant, App.Dept, App.Location, App.Priority, App.DBStatus));

            StartApp();
            // Associates log in through their own flag and get their own id, name, e-mail and
            // plant.
            Login("asc01", "passasc01", associate: true);
            Assert.IsType<HomePage>(Navigation.CurrentPage);
            Assert.Equal(("asc01", "Bikash Nayak", "bikash.nayak@contractor.example", "2"), (App.EMPID, App.EMPName, App.EMAIL, App.Plant));
        }

        [Fact]
        public void LoginWithTheServerDownSaysSo()
        {
            // An unreachable portal address also gives the server message, and no popup is left on
            // screen.
            System.Environment.SetEnvironmentVariable("BELDENOR_PORTAL_URL", "http://127.0.0.1:9/AndroidPutApi/handler1.ashx");
            Login("1001", "pass1001");
            Expect("Server not responding please try again... ");
            Assert.Empty(Rg.Plugins.Popup.Services.PopupNavigation.PopupStack);
        }
    }
}
