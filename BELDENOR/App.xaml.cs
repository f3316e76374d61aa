/*
 * Keeps the session's shared state in static fields, so all code in the app reads the same values.
 * At start-up it stores the database path the platform passes in and opens on the login page
 * inside a navigation page, so that later pages can be pushed on top.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BELDENOR
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        public static string Databaselocation = string.Empty;
        public static string EMPID;
        public static string EMPName;
        public static string EMAIL;
        public static string Role;
        public static string Plant;
        public static string Dept;
        public static string Location;
        public static string Priority;
        public static int DBStatus;
        public static int DBStatusimg;
        public static bool IsUserLoggedIn;

        // Base address of the portal's JSON web service (MyRESTService.svc).
        public static string ServiceUrl => Environment.GetEnvironmentVariable("BELDENOR_SERVICE_URL") ?? "https://incidentportal.example/JsonWebservice/MyRESTService.svc/";

        public App(string databaseLocation)
        {
            InitializeComponent();
            // The path is stored before the login page is built, so that page's constructor can
            // already read it.
            Databaselocation = databaseLocation;
            MainPage = new NavigationPage(new LoginPage());
        }
    }
}
