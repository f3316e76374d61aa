using Android.App;
using Android.Content.PM;
using Android.OS;
using Plugin.Permissions;
using System;
using System.IO;
using System.Collections.Generic;

namespace BELDENOR.Droid
{
    [Activity(Label = "BELDENOR", Icon = "@drawable/VIMSicon", Theme = "@style/splashscreen", MainLauncher = true, ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        public bool exists;
        protected override void OnCreate(Bundle bundle)
        {

            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            Window.SetFlags(Android.Views.WindowManagerFlags.KeepScreenOn, Android.Views.WindowManagerFlags.KeepScreenOn);
            Window.RequestFeature(Android.Views.WindowFeatures.ActionBar);
            SetTheme(Resource.Style.MyTheme);
            base.OnCreate(bundle);
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity = this;
            global::Xamarin.Forms.Forms.Init(this, bundle);
            global::Xamarin.FormsMaps.Init(this, bundle);

            var fileName = "BELDENOR_DB.sqlite";
            string folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
            var path = System.IO.Path.Combine(folder, fileName);
            exists = File.Exists(path);
            LoadApplication(new App(path));
            StartService(new Android.Content.Intent(this, typeof(NotificationService)));
            if (!exists)
            {
                   testing();
            }
        }

        public async void testing()
        {
            try
            {
                Models.PlantDetails incidentnearby = new Models.PlantDetails();

                IEnumerable<Models.PlantDetails> list3 = await Models.GetINCPlants.GetJsonData("BELDENORTotal");
                foreach (Models.PlantDetails emp in list3)
                {
                    incidentnearby.INC_PLANTid = emp.INC_PLANTid;
                    incidentnearby.INC_PLANT = (emp.INC_PLANT).Trim();
                    using (SQLite.SQLiteConnection conn = new SQLite.SQLiteConnection(App.Databaselocation))
                    {
                        conn.CreateTable<Models.PlantDetails>();
                        conn.Insert(incidentnearby);
                    }
                }

                Models.INCCategories incidentnearby1 = new Models.INCCategories();

                IEnumerable<Models.INCCategories> list = await Models.GetINCCategory.GetJsonData("BELDENORTotal");
                foreach (Models.INCCategories emp in list)
                {
                    incidentnearby1.INC_PLANTid = emp.INC_PLANTid;
                    incidentnearby1.INC_PLANT = (emp.INC_PLANT);
                    using (SQLite.SQLiteConnection conn = new SQLite.SQLiteConnection(App.Databaselocation))
                    {
                        conn.CreateTable<Models.INCCategories>();
                        conn.Insert(incidentnearby1);
                    }
                }

                Models.INCHeader incidentheader = new Models.INCHeader();

                IEnumerable<Models.INCHeader> list1 = await Models.GetINCHeader.GetJsonData("BELDENORTotal");
                foreach (Models.INCHeader emp in list1)
                {
                    incidentheader.INC_Headerid = emp.INC_Headerid;
                    incidentheader.INC_Header = (emp.INC_Header);
                    using (SQLite.SQLiteConnection conn = new SQLite.SQLiteConnection(App.Databaselocation))
                    {
                        conn.CreateTable<Models.INCHeader>();
                        conn.Insert(incidentheader);
                    }
                }

                Models.DeptDetails Dept = new Models.DeptDetails();

                IEnumerable<Models.DeptDetails> list4 = await Models.GetINCDept.GetJsonData("BELDENORTotal");
                foreach (Models.DeptDetails emp in list4)
                {
                    Dept.INC_PLANT_ID = emp.INC_PLANT_ID;
                    Dept.INC_DEPT_ID = emp.INC_DEPT_ID;
                    Dept.INC_DEPT = (emp.INC_DEPT).Trim();
                    using (SQLite.SQLiteConnection conn = new SQLite.SQLiteConnection(App.Databaselocation))
                    {
                        conn.CreateTable<Models.DeptDetails>();
                        conn.Insert(Dept);
                    }
                }

                Models.LocationDetails Loations = new Models.LocationDetails();

                IEnumerable<Models.LocationDetails> list5 = await Models.GetINCLocation.GetJsonData("BELDENORTotal");
                foreach (Models.LocationDetails emp in list5)
                {
                    Loations.INC_PLANTid = emp.INC_PLANTid;
                    Loations.INC_Deptid = emp.INC_Deptid;
                    Loations.INC_Locid = emp.INC_Locid;
                    Loations.INC_Location = (emp.INC_Location).Trim();
                    using (SQLite.SQLiteConnection conn = new SQLite.SQLiteConnection(App.Databaselocation))
                    {
                        conn.CreateTable<Models.LocationDetails>();
                        conn.Insert(Loations);
                    }
                }

                Models.TypeDetails Types = new Models.TypeDetails();

                IEnumerable<Models.TypeDetails> list6 = await Models.GetINCType.GetJsonData("BELDENORTotal");
                foreach (Models.TypeDetails emp in list6)
                {
                    Types.INC_Typeid = emp.INC_Typeid;
               
                    Types.INC_Type = (emp.INC_Type).Trim();
                    using (SQLite.SQLiteConnection conn = new SQLite.SQLiteConnection(App.Databaselocation))
                    {
                        conn.CreateTable<Models.TypeDetails>();
                        conn.Insert(Types);
                    }
                }

                Models.CauseDetails Causes = new Models.CauseDetails();

                IEnumerable<Models.CauseDetails> list7 = await Models.GetINCCause.GetJsonData("BELDENORTotal");
                foreach (Models.CauseDetails emp in list7)
                {
                    Causes.INC_Typeid = emp.INC_Typeid;
                    Causes.INC_Causeid = emp.INC_Causeid;

                    Causes.INC_Cause = (emp.INC_Cause).Trim();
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
        public override void OnRequestPermissionsResult(int requestCode, string[]permissions, Android.Content.PM.Permission[] grantResults)
        {
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        
    }
    [Service]
    public class NotificationService : Service
    {
        Plugin.Geolocator.Abstractions.IGeolocator newlocator;
        public double areaLAT = 0;
        public double areaLONG = 0;
        public double lat2 = 0;
        public double lon2 = 0;

        public override Android.OS.IBinder OnBind(Android.Content.Intent intent)
        {
            return null;
        }
       
        public override Android.App.StartCommandResult OnStartCommand(Android.Content.Intent context, Android.App.StartCommandFlags flags, int startId)
        {

            newlocator = Plugin.Geolocator.CrossGeolocator.Current;
            newlocator.DesiredAccuracy = 100;
            newlocator.StartListeningAsync(TimeSpan.FromSeconds(10d), 1.0f, true, null);
            newlocator.PositionChanged += (sender, e) => {
                newlocator.GetPositionAsync(null, null, false);
                var latitude = e.Position.Latitude;
                var longitude = e.Position.Longitude;

                TimeSpan span = TimeSpan.Zero;
                TimeSpan span2 = TimeSpan.FromMinutes(0.2);

                var latStr = latitude.ToString();
                var lonStr = longitude.ToString();

                var areaLAT = System.Convert.ToDouble(latStr);
                var areaLONG = System.Convert.ToDouble(lonStr);

                distance(areaLAT, areaLONG, 21.793952, 84.051665, 's');
                distance(areaLAT, areaLONG, 21.793933, 84.051733, 'p');
                distance(areaLAT, areaLONG, 21.793888, 84.051844, 'l');
                distance(areaLAT, areaLONG, 21.793860, 84.051955, 'f');
                distance(areaLAT, areaLONG, 21.793835, 84.052090, 'c');

                var dLon = (areaLONG - lon2);
                var dist = (Math.Sin(deg2rad(areaLAT)) * Math.Sin(deg2rad(lat2)) + Math.Cos(deg2rad(areaLAT)) * Math.Cos(deg2rad(lat2)) * Math.Cos(deg2rad(dLon)));
                dist = Math.Acos(dist);
                dist = rad2deg(dist);
                dist = dist * 60 * 1151.5;
                dist = dist * 1.609344;                
            };
            return StartCommandResult.Sticky;
        }
        private void Show(string title, string body, int id, DateTime notifyTime, bool hasSound, bool hasVibration)
        {
        }


        private double distance(double lat1, double lon1, double lat2, double lon2, char unit)
        {
            var dLon = (lon1 - lon2);
            var dist = (Math.Sin(deg2rad(lat1)) * Math.Sin(deg2rad(lat2)) + Math.Cos(deg2rad(lat1)) * Math.Cos(deg2rad(lat2)) * Math.Cos(deg2rad(dLon)));
            dist = Math.Acos(dist);
            dist = rad2deg(dist);
            dist = dist * 60 * 1151.5;

            dist = dist * 1.609344;

             Android.App.Notification notification = new Android.App.Notification.Builder(this)
                .SetContentTitle("Inservice1")
.SetContentText("In Distance" + dist) 
                .SetSmallIcon(Resource.Drawable.VIMSicon)
                .Build();

            // Get the notification manager:
            var notificationManager = GetSystemService(Android.Content.Context.NotificationService) as Android.App.NotificationManager;
            TimeSpan span = TimeSpan.Zero;
            TimeSpan span2 = TimeSpan.FromSeconds(20.0);

            try
            {
                if (dist <= 10.0 && unit == 's')
                {
                    notificationManager.Notify(1, notification);
                }
            }
            catch (Exception)
            {

            }
            return dist;
        }

        private double deg2rad(double deg)
        {
            return (deg * Math.PI / 180.0);
        }

        private double rad2deg(double rad)
        {
            return rad / Math.PI * 180.0;
        }

     
    }
}
