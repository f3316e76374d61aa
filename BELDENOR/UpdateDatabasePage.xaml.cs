/*
 * Lets the user clear saved drafts or rebuild the local SQLite lookup tables from remote data, and
 * shows whether the last rebuild succeeded. The constructor sets the alert and tick images from
 * App.DBStatusimg and binds taps on three stack layouts to the three handlers. The sync handler
 * shows a busy popup, downloads seven lists, drops and refills seven tables, then stores the total
 * row count in App.DBStatus. It sets App.DBStatusimg to 1 and swaps the images. Every handler
 * opens its own connection to App.Databaselocation, and failures end in an alert rather than an
 * exception.
 */
using SQLite;
using System;
using System.Linq;
using BELDENOR.Assets.CustomViews;
using BELDENOR.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BELDENOR
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateDatabasePage : ContentPage
    {

        public UpdateDatabasePage()
        {
            InitializeComponent();

            // Only the value 7 changes the images here; any other value leaves whatever visibility
            // the XAML declares.
            if (App.DBStatusimg == 7)
            {
                Imagealert.IsVisible = true;
                Imagetick.IsVisible = false;
            }

            // Each Command calls an async void handler, so the tap returns as soon as the handler
            // reaches its first await.
            stack1.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    ClearDrafts_Clicked();

                })
            });

            stack2.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    ClearImages_Clicked();
                    
                })
            });

            stack3.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    SyncDBMenu_Clicked();

                })
            });
        }

        /// <summary>
        /// Removes the Incidents table along with all its rows; any later code that inserts drafts
        /// has to create the table again first.
        /// </summary>
        public async void ClearDrafts_Clicked()
        {

            try
            {
                // The using block disposes the connection before the alert is awaited, so the
                // database is not held open while the dialog is showing.
                using (SQLiteConnection conn = new SQLiteConnection(App.Databaselocation))
                {
                    conn.DropTable<Incidents>();
                }

                await DisplayAlert("Success", " You have Successfully Deleted All Drafts !", "Okay");
            }
            catch (Exception)
            {
                // Any exception from opening the database or dropping the table ends up here with
                // the same generic message.
                await DisplayAlert("Failed", " Action Not Compled , Kindly Try Later !", "Okay");
            }
        }

        public async void ClearImages_Clicked()
        {

            await DisplayAlert("Success", " You have Successfully Deleted All Temp Images !", "Okay");
        }

        public async void SyncDBMenu_Clicked()
        {

            // The busy popup stays up until PopAllAsync at the end; the catch does not rethrow, so
            // both success and failure reach that line.
            await Rg.Plugins.Popup.Services.PopupNavigation.PushAsync(new InputAlertDialogBase<string>(new Activityindicator()), true);

            try
            {
                // All seven downloads finish before any table is dropped, so a failed fetch jumps
                // to the catch while the old tables are still untouched.
                var Categorylist = await GetINCCategory.GetJsonData("BELDENORTotal");
                var Headerlist = await GetINCHeader.GetJsonData("BELDENORTotal");
                var Plantlist = await GetINCPlants.GetJsonData("BELDENORTotal");
                var Deptlist = await GetINCDept.GetJsonData("BELDENORTotal");
                var Locationlist = await GetINCLocation.GetJsonData("BELDENORTotal");
                var Typelist = await GetINCType.GetJsonData("BELDENORTotal");
                var Causelist = await GetINCCause.GetJsonData("BELDENORTotal");
                using (SQLiteConnection conn = new SQLiteConnection(App.Databaselocation))
                {
                    // Once these drops run, an exception further down leaves some tables missing
                    // or only partly refilled.
                    conn.DropTable<INCCategories>();
                    conn.DropTable<PlantDetails>();
                    conn.DropTable<DeptDetails>();
                    conn.DropTable<LocationDetails>();
                    conn.DropTable<TypeDetails>();
                    conn.DropTable<CauseDetails>();
                    conn.DropTable<INCHeader>();

                }

                // One instance is reused for the whole loop: its fields are overwritten for each
                // item and then inserted as the next row.
                var Category = new INCCategories();
                foreach (var items in Categorylist)
                {
                    Category.INC_PLANTid = items.INC_PLANTid;
                    Category.INC_PLANT = items.INC_PLANT;

                    // CreateTable rebuilds the dropped table on the first item. If the list is
                    // empty it never runs, and the count query below then fails on the missing
                    // table and the catch handles it.
                    using (SQLiteConnection conn = new SQLiteConnection(App.Databaselocation))
                    {
                        conn.CreateTable<INCCategories>();
                        conn.Insert(Category);
                    }
                }

                var Header = new INCHeader();
                foreach (var item in Headerlist)
                {
                    Header.INC_Headerid = item.INC_Headerid;
                    Header.INC_Header = item.INC_Header;

                    using (SQLiteConnection conn = new SQLiteConnection(App.Databaselocation))
                    {
                        conn.CreateTable<INCHeader>();
                        conn.Insert(Header);
                    }
                }

                var plantdetails = new PlantDetails();
                foreach (var items in Plantlist)
                {
                    plantdetails.INC_PLANTid = items.INC_PLANTid;
                    // Plant, department, location, type and cause names are trimmed, but category
                    // and header values are stored as received. A null name throws here and goes
                    // to the catch.
                    plantdetails.INC_PLANT = items.INC_PLANT.Trim();

                    using (SQLiteConnection conn = new SQLiteConnection(App.Databaselocation))
                    {
                        conn.CreateTable<PlantDetails>();
                        conn.Insert(plantdetails);
                    }
                }

                var Dept = new DeptDetails();
                foreach (var items in Deptlist)
                {
                    // Each department row keeps its plant id, so departments can be filtered by
                    // plant; locations likewise keep plant and department ids.
                    Dept.INC_PLANT_ID = items.INC_PLANT_ID;
                    Dept.INC_DEPT_ID = items.INC_DEPT_ID;
                    Dept.INC_DEPT = items.INC_DEPT.Trim();

                    using (SQLiteConnection conn = new SQLiteConnection(App.Databaselocation))
                    {
                        conn.CreateTable<DeptDetails>();
                        conn.Insert(Dept);
                    }
                }

                var Loations = new LocationDetails();
                foreach (var items in Locationlist)
                {
                    Loations.INC_PLANTid = items.INC_PLANTid;
                    Loations.INC_Deptid = items.INC_Deptid;
                    Loations.INC_Locid = items.INC_Locid;
                    Loations.INC_Location = items.INC_Location.Trim();

                    using (SQLiteConnection conn = new SQLiteConnection(App.Databaselocation))
                    {
                        conn.CreateTable<LocationDetails>();
                        conn.Insert(Loations);
                    }
                }

                var Types = new TypeDetails();
                foreach (var items in Typelist)
                {
                    Types.INC_Typeid = items.INC_Typeid;
                    Types.INC_Type = items.INC_Type.Trim();

                    using (SQLiteConnection conn = new SQLiteConnection(App.Databaselocation))
                    {
                        conn.CreateTable<TypeDetails>();
                        conn.Insert(Types);
                    }
                }

                var Causes = new CauseDetails();
                foreach (var items in Causelist)
                {
                    // Each cause keeps its type id, which links it to the rows of TypeDetails.
                    Causes.INC_Typeid = items.INC_Typeid;
                    Causes.INC_Causeid = items.INC_Causeid;
                    Causes.INC_Cause = items.INC_Cause.Trim();

                    using (SQLiteConnection conn = new SQLiteConnection(App.Databaselocation))
                    {
                        conn.CreateTable<CauseDetails>();
                        conn.Insert(Causes);
                    }
                }

                using (SQLiteConnection conn = new SQLiteConnection(App.Databaselocation))
                {
                    conn.Table<INCCategories>();
                    // The raw SQL uses the table names that sqlite-net takes from the model class
                    // names.
                    var Categorydetailcount = conn.Query<INCCategories>("Select * from INCCategories").Count();

                    conn.Table<INCHeader>();
                    var Headerdetailcount = conn.Query<INCHeader>("Select * from INCHeader").Count();

                    conn.Table<PlantDetails>();
                    var Plantdetailcount = conn.Query<PlantDetails>("Select * from PlantDetails").Count();

                    conn.Table<DeptDetails>();
                    var Deptdetailcount = conn.Query<DeptDetails>("Select * from DeptDetails").Count();

                    conn.Table<LocationDetails>();
                    var Locationdetailcount = conn.Query<LocationDetails>("Select * from LocationDetails").Count();

                    conn.Table<TypeDetails>();
                    var Typedetailcount = conn.Query<TypeDetails>("Select * from TypeDetails").Count();

                    conn.Table<CauseDetails>();
                    var Causedetailcount = conn.Query<CauseDetails>("Select * from CauseDetails").Count();

                    // Adds up the row counts of all seven tables. For example, 2 categories, 1
                    // header, 3 plants, 5 departments, 8 locations, 4 types and 6 causes give 29.
                    App.DBStatus = Plantdetailcount + Deptdetailcount + Locationdetailcount + Typedetailcount + Causedetailcount + Categorydetailcount+ Headerdetailcount;
                }

                // These lines run only after every table has been refilled and counted, so the
                // tick appears only after a sync with no exception.
                App.DBStatusimg = 1;
                Imagealert.IsVisible = false;
                Imagetick.IsVisible = true;
                await DisplayAlert("Success", " You have Successfully Updated Your Database !", "Okay");
            }
            catch (Exception)
            {

                // A failure leaves App.DBStatus and App.DBStatusimg as they were, even if some
                // tables have already been dropped.
                await DisplayAlert("Failed", " Action Not Compled , Kindly Try Later !", "Okay");
            }

            // Pops every popup on the stack, including the busy indicator pushed at the start.
            await Rg.Plugins.Popup.Services.PopupNavigation.PopAllAsync(true);
        }

    }
}
