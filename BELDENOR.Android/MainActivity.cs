/*
 * Starts the app on Android and runs a background location service. OnCreate builds the database
 * path in the personal documents folder and notes whether the file is already there. It then hands
 * the path to App, starts NotificationService and, only when the file was missing, fills lookup
 * tables from seven web lists through DownloadMasterData. NotificationService listens for position
 * changes. For each fix it measures the distance to five fixed points with distance, which posts a
 * notification when the point tagged 's' is within 10.0.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Plugin.Permissions;
using System;
using System.IO;
using System.Collections.Generic;

namespace BELDENOR.Droid
{
    /// <summary>
    /// MainLauncher makes this the entry activity. Because screen size and orientation changes are
    /// declared as handled, Android does not recreate the activity on rotation, so OnCreate and the
    /// download do not rerun then.
    /// </summary>
    [Activity(Label = "BELDENOR", Icon = "@drawable/VIMSicon", Theme = "@style/splashscreen", MainLauncher = true, ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        /// <summary>
        /// Set in OnCreate before LoadApplication, so it records whether the database file existed
        /// before this start.
        /// </summary>
        public bool exists;
        protected override void OnCreate(Bundle bundle)
        {

            // Both layouts are assigned before base.OnCreate so the Forms activity has them when
            // it builds its tab bar and toolbar.
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            // Keeps the screen on while this activity's window is visible.
            Window.SetFlags(Android.Views.WindowManagerFlags.KeepScreenOn, Android.Views.WindowManagerFlags.KeepScreenOn);
            Window.RequestFeature(Android.Views.WindowFeatures.ActionBar);
            SetTheme(Resource.Style.MyTheme);
            base.OnCreate(bundle);
            // Registers this activity with the current-activity plugin before Forms and Maps are
            // initialised, so plugins that need an activity, such as the permissions plugin used
            // below, can reach it.
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity = this;
            global::Xamarin.Forms.Forms.Init(this, bundle);
            global::Xamarin.FormsMaps.Init(this, bundle);

            var fileName = "BELDENOR_DB.sqlite";
            string folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
            var path = System.IO.Path.Combine(folder, fileName);
            // Checked before LoadApplication and before the download, so a file created later in
            // this start does not affect whether the download runs.
            exists = File.Exists(path);
            LoadApplication(new App(path));
            // Started on every launch; the guard in OnStartCommand keeps a repeated start from
            // attaching another location listener.
            StartService(new Android.Content.Intent(this, typeof(NotificationService)));
            if (!exists)
            {
                   // Not awaited: OnCreate returns at the method's first await, and the tables
                   // fill while the app is already running.
                   DownloadMasterData();
            }
        }

        /// <summary>
        /// Fetches seven lists in a fixed order and stores each row. It is async void, so callers
        /// cannot await it, and every failure is caught here. Any exception drops the whole
        /// database file, including rows already stored from earlier lists. That covers a failed
        /// fetch, an insert error, or a null name reaching Trim.
        /// </summary>
        public async void DownloadMasterData()
        {
            try
            {
                // One instance is reused for every row. Its fields are overwritten from each
                // fetched item and it is inserted again, with a new connection opened and disposed
                // per row.
                Models.PlantDetails plantdetails = new Models.PlantDetails();

                IEnumerable<Models.PlantDetails> Plantlist = await Models.GetINCPlants.GetJsonData("BELDENORTotal");
                foreach (Models.PlantDetails item in Plantlist)
                {
                    plantdetails.INC_PLANTid = item.INC_PLANTid;
                    plantdetails.INC_PLANT = item.INC_PLANT.Trim();
                    using (SQLite.SQLiteConnection conn = new SQLite.SQLiteConnection(App.Databaselocation))
                    {
                        // CreateTable runs once per row; sqlite-net creates the table only when it
                        // is missing, so later calls keep the rows already inserted.
                        conn.CreateTable<Models.PlantDetails>();
                        conn.Insert(plantdetails);
                    }
                }

                Models.INCCategories Category = new Models.INCCategories();

                IEnumerable<Models.INCCategories> Categorylist = await Models.GetINCCategory.GetJsonData("BELDENORTotal");
                foreach (Models.INCCategories item in Categorylist)
                {
                    Category.INC_PLANTid = item.INC_PLANTid;
                    Category.INC_PLANT = item.INC_PLANT;
                    using (SQLite.SQLiteConnection conn = new SQLite.SQLiteConnection(App.Databaselocation))
                    {
                        conn.CreateTable<Models.INCCategories>();
                        conn.Insert(Category);
                    }
                }

                Models.INCHeader incidentheader = new Models.INCHeader();

                IEnumerable<Models.INCHeader> Headerlist = await Models.GetINCHeader.GetJsonData("BELDENORTotal");
                foreach (Models.INCHeader item in Headerlist)
                {
                    incidentheader.INC_Headerid = item.INC_Headerid;
                    incidentheader.INC_Header = item.INC_Header;
                    using (SQLite.SQLiteConnection conn = new SQLite.SQLiteConnection(App.Databaselocation))
                    {
                        conn.CreateTable<Models.INCHeader>();
                        conn.Insert(incidentheader);
                    }
                }

                Models.DeptDetails Dept = new Models.DeptDetails();

                IEnumerable<Models.DeptDetails> Deptlist = await Models.GetINCDept.GetJsonData("BELDENORTotal");
                foreach (Models.DeptDetails item in Deptlist)
                {
                    Dept.INC_PLANT_ID = item.INC_PLANT_ID;
                    Dept.INC_DEPT_ID = item.INC_DEPT_ID;
                    Dept.INC_DEPT = item.INC_DEPT.Trim();
                    using (SQLite.SQLiteConnection conn = new SQLite.SQLiteConnection(App.Databaselocation))
                    {
                        conn.CreateTable<Models.DeptDetails>();
                        conn.Insert(Dept);
                    }
                }

                Models.LocationDetails Loations = new Models.LocationDetails();

                IEnumerable<Models.LocationDetails> Locationlist = await Models.GetINCLocation.GetJsonData("BELDENORTotal");
                foreach (Models.LocationDetails item in Locationlist)
                {
                    Loations.INC_PLANTid = item.INC_PLANTid;
                    Loations.INC_Deptid = item.INC_Deptid;
                    Loations.INC_Locid = item.INC_Locid;
                    Loations.INC_Location = item.INC_Location.Trim();
                    using (SQLite.SQLiteConnection conn = new SQLite.SQLiteConnection(App.Databaselocation))
                    {
                        conn.CreateTable<Models.LocationDetails>();
                        conn.Insert(Loations);
                    }
                }

                Models.TypeDetails Types = new Models.TypeDetails();

                IEnumerable<Models.TypeDetails> Typelist = await Models.GetINCType.GetJsonData("BELDENORTotal");
                foreach (Models.TypeDetails item in Typelist)
                {
                    Types.INC_Typeid = item.INC_Typeid;
               
                    Types.INC_Type = item.INC_Type.Trim();
                    using (SQLite.SQLiteConnection conn = new SQLite.SQLiteConnection(App.Databaselocation))
                    {
                        conn.CreateTable<Models.TypeDetails>();
                        conn.Insert(Types);
                    }
                }

                Models.CauseDetails Causes = new Models.CauseDetails();

                IEnumerable<Models.CauseDetails> Causelist = await Models.GetINCCause.GetJsonData("BELDENORTotal");
                foreach (Models.CauseDetails item in Causelist)
                {
                    Causes.INC_Typeid = item.INC_Typeid;
                    Causes.INC_Causeid = item.INC_Causeid;

                    Causes.INC_Cause = item.INC_Cause.Trim();
                    using (SQLite.SQLiteConnection conn = new SQLite.SQLiteConnection(App.Databaselocation))
                    {
                        conn.CreateTable<Models.CauseDetails>();
                        conn.Insert(Causes);
                    }
                }
            }
            catch (Exception)
            {
                // No database is left, so the next start downloads the lists again.
                File.Delete(App.Databaselocation);
            }
        }
        /// <summary>
        /// Passes the result to the permissions plugin first so its pending request completes, then
        /// to the base activity.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[]permissions, Android.Content.PM.Permission[] grantResults)
        {
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        
    }
    /// <summary>
    /// Registered with Android through the attribute; MainActivity starts it and nothing binds to
    /// it.
    /// </summary>
    [Service]
    public class NotificationService : Service
    {
        /// <summary>
        /// Null until the first start command, so it doubles as the guard against attaching the
        /// position handler twice.
        /// </summary>
        Plugin.Geolocator.Abstractions.IGeolocator newlocator;
        public double areaLAT = 0;
        public double areaLONG = 0;
        public double lat2 = 0;
        public double lon2 = 0;

        /// <summary>
        /// Returning null means clients cannot bind; the service only runs as a started service.
        /// </summary>
        public override Android.OS.IBinder OnBind(Android.Content.Intent intent)
        {
            return null;
        }
       
        public override Android.App.StartCommandResult OnStartCommand(Android.Content.Intent context, Android.App.StartCommandFlags flags, int startId)
        {
            if (newlocator != null) return StartCommandResult.Sticky;

            newlocator = Plugin.Geolocator.CrossGeolocator.Current;
            // The Geolocator plugin reads this as a 100 metre accuracy target.
            newlocator.DesiredAccuracy = 100;
            // Asks for updates at most every 10 seconds or after 1 metre of movement, with
            // heading; the returned task is not awaited.
            newlocator.StartListeningAsync(TimeSpan.FromSeconds(10d), 1.0f, true, null);
            newlocator.PositionChanged += (sender, e) => {
                newlocator.GetPositionAsync(null, null, false);
                var areaLAT = e.Position.Latitude;
                var areaLONG = e.Position.Longitude;

                // Every fixed point is measured on each fix, but only the 's' call can post a
                // notification, and the returned distances are discarded.
                distance(areaLAT, areaLONG, 21.793952, 84.051665, 's');
                distance(areaLAT, areaLONG, 21.793933, 84.051733, 'p');
                distance(areaLAT, areaLONG, 21.793888, 84.051844, 'l');
                distance(areaLAT, areaLONG, 21.793860, 84.051955, 'f');
                distance(areaLAT, areaLONG, 21.793835, 84.052090, 'c');
            };
            // Sticky asks Android to restart the service if it is killed; a fresh instance starts
            // with newlocator null and attaches a new listener.
            return StartCommandResult.Sticky;
        }
        private void Show(string title, string body, int id, DateTime notifyTime, bool hasSound, bool hasVibration)
        {
        }


        /// <summary>
        /// Uses the spherical law of cosines to get the central angle in degrees, scaled by 60 ×
        /// 1151.5 × 1.609344 ≈ 111,190 per degree. Example: two points 0.0001° apart in latitude on
        /// the same longitude give about 11.1, just over the 10.0 threshold. At 0.00008° apart the
        /// result is about 8.9, which notifies for unit 's'.
        /// </summary>
        private double distance(double lat1, double lon1, double lat2, double lon2, char unit)
        {
            // Only the cosine of this difference is used, so its sign does not matter.
            var dLon = (lon1 - lon2);
            var dist = (Math.Sin(deg2rad(lat1)) * Math.Sin(deg2rad(lat2)) + Math.Cos(deg2rad(lat1)) * Math.Cos(deg2rad(lat2)) * Math.Cos(deg2rad(dLon)));
            // Equal points give 1 and a distance of 0. If rounding pushes the sum just above 1,
            // Math.Acos returns NaN, which fails the threshold test, so nothing is posted.
            dist = Math.Acos(dist);
            dist = rad2deg(dist);
            dist = dist * 60 * 1151.5;

            dist = dist * 1.609344;

             // Built on every call for every unit, though only the 's' case within range posts it;
             // the text carries the raw computed distance.
             Android.App.Notification notification = new Android.App.Notification.Builder(this)
                .SetContentTitle("Inservice1")
.SetContentText("In Distance" + dist) 
                .SetSmallIcon(Resource.Drawable.VIMSicon)
                .Build();

            // Get the notification manager:
            var notificationManager = GetSystemService(Android.Content.Context.NotificationService) as Android.App.NotificationManager;

            // A missing notification manager or a posting error is caught and logged, so the
            // position handler keeps running on later fixes.
            try
            {
                if (dist <= 10.0 && unit == 's')
                {
                    // The fixed id 1 makes each new post replace the previous notification instead
                    // of adding another.
                    notificationManager.Notify(1, notification);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Site notification not shown: " + ex);
            }
            return dist;
        }

        /// <summary>
        /// Example: 180 gives π.
        /// </summary>
        private double deg2rad(double deg)
        {
            return (deg * Math.PI / 180.0);
        }

        /// <summary>
        /// Inverse of deg2rad: π gives 180.
        /// </summary>
        private double rad2deg(double rad)
        {
            return rad / Math.PI * 180.0;
        }

     
    }
}
