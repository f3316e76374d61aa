/*
 * Home menu page: the constructor greets the signed-in employee and wires nine tappable tiles to
 * handlers, most of which show a busy popup, push a target page and then dismiss the popup. Each
 * time the page appears it sums the row counts of seven local SQLite tables and compares the sum
 * with App.DBStatus to show or hide an alert image and set App.DBStatusimg. It then requests
 * location permission and takes the geolocator. Two menus check App.Priority before navigating,
 * and the back button asks for confirmation before returning to a login page.
 */
using System;
using System.Linq;
using SQLite;
using BELDENOR.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using BELDENOR.Assets.CustomViews;
using BELDENOR.Assets.CustomObjects;

using Rg.Plugins.Popup.Services;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;

namespace BELDENOR{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage{

        public HomePage(){
            InitializeComponent();
            Labeluserlogin.Text = "Welcome !!!  "+"\n"+App.EMPName;
            // Each tile's tap runs its handler through a Command; stack6 to stack8 all share the
            // coming-soon alert.
            stack1.GestureRecognizers.Add(new TapGestureRecognizer(){Command = new Command(() => { incidentButton_Clicked(); })});
            stack2.GestureRecognizers.Add(new TapGestureRecognizer(){Command = new Command(() => { incidentnearbyButton_Clicked(); })});
            stack3.GestureRecognizers.Add(new TapGestureRecognizer(){Command = new Command(() => { validateincidentButton_Clicked(); })});
            stack4.GestureRecognizers.Add(new TapGestureRecognizer(){Command = new Command(() => { incidentstatusButton_Clicked(); })});
            stack5.GestureRecognizers.Add(new TapGestureRecognizer(){Command = new Command(() => { ReportingePage_clicked(); })});
            stack6.GestureRecognizers.Add(new TapGestureRecognizer(){Command = new Command(() => { comingsoonButton_Clicked(); })});
            stack7.GestureRecognizers.Add(new TapGestureRecognizer(){Command = new Command(() => { comingsoonButton_Clicked(); })});
            stack8.GestureRecognizers.Add(new TapGestureRecognizer(){Command = new Command(() => { comingsoonButton_Clicked(); })});
            stack9.GestureRecognizers.Add(new TapGestureRecognizer(){Command = new Command(() => { UpdateDatabasePage_clicked(); })});
        } 

        /// <summary>
        /// Assigned from CrossGeolocator.Current on each appearance, after the location permission
        /// check has been awaited.
        /// </summary>
        IGeolocator locator;

        protected override async void OnAppearing(){
            try{
                // The connection is disposed at the end of the using block. Any exception while
                // counting is swallowed by the empty catch, which leaves Alertimage and
                // App.DBStatusimg as they were and still continues to the permission check.
                using (var db = new SQLiteConnection(App.Databaselocation, true)){
                    db.Table<INCCategories>();
                    var categorycount = db.Query<INCCategories>("Select * from INCCategories").Count();
                    db.Table<PlantDetails>();var plantcount = db.Query<PlantDetails>("Select * from PlantDetails").Count();
                    db.Table<DeptDetails>();var deptcount = db.Query<DeptDetails>("Select * from DeptDetails").Count();
                    db.Table<LocationDetails>();var locationcount = db.Query<LocationDetails>("Select * from LocationDetails").Count();
                    db.Table<TypeDetails>();var typecount = db.Query<TypeDetails>("Select * from TypeDetails").Count();
                    db.Table<CauseDetails>();var causecount = db.Query<CauseDetails>("Select * from CauseDetails").Count();
                    db.Table<INCHeader>();var headercount = db.Query<INCHeader>("Select * from INCHeader").Count();
                   
                    // For example, 3 categories, 2 plants, 4 departments, 5 locations, 6 types, 2
                    // causes and 10 headers give 32.
                    int totalcount = plantcount+deptcount+locationcount+typecount+causecount+categorycount+headercount;

                    // With that total of 32, any App.DBStatus other than 32 shows the alert and
                    // sets App.DBStatusimg to 7; a match hides the alert and sets it to 1.
                    if (App.DBStatus!=totalcount){
                        Alertimage.IsVisible = true;
                        App.DBStatusimg = 7;
                    }
                    else{
                        Alertimage.IsVisible = false;
                        App.DBStatusimg = 1;
                    }
                }
            }
            catch (Exception){}
            // base.OnAppearing runs only after this await and the database check have finished.
            await Utils.CheckPermissions(Plugin.Permissions.Abstractions.Permission.Location);
            locator = CrossGeolocator.Current;
            
            base.OnAppearing();
        }
        
        /// <summary>
        /// The busy popup is pushed first so it covers the target page's construction, and it is
        /// popped only after the navigation push completes.
        /// </summary>
        public async void incidentButton_Clicked(){
            await PopupNavigation.PushAsync(new InputAlertDialogBase<string>(new Activityindicator()));
            await Navigation.PushAsync(new RaiseIncidentPage());
            await PopupNavigation.PopAsync();
        }
        
        public async void incidentnearbyButton_Clicked(){
            // Only a priority of exactly 14 opens the nearby incident view; any other value gets
            // the permission alert.
            if (Convert.ToInt16(App.Priority) == 14){
                await PopupNavigation.PushAsync(new InputAlertDialogBase<string>(new Activityindicator()));
                await Navigation.PushAsync(new IncidentViewPage());
                await PopupNavigation.PopAsync();
                return;
            }else{
                await DisplayAlert("Permission Error", "You Don't have access to this Menu!", "Okay");
            }
        }
        
        public async void incidentstatusButton_Clicked(){
            await PopupNavigation.PushAsync(new InputAlertDialogBase<string>(new Activityindicator()));
            await Navigation.PushAsync(new IncidentStatusPage());
            await PopupNavigation.PopAsync();
        }

        public async void comingsoonButton_Clicked(){
            await DisplayAlert("Error", "This Menu will be available Soon!", "Okay");
        }
        private async void validateincidentButton_Clicked(){
            await PopupNavigation.PushAsync(new InputAlertDialogBase<string>(new Activityindicator()));
            await Navigation.PushAsync(new ApproveIncidentPage());
            // Unlike the other handlers, which pop one popup, this clears every open popup.
            await PopupNavigation.PopAllAsync();
        }
        
        public async void UpdateDatabasePage_clicked(){
            await PopupNavigation.PushAsync(new InputAlertDialogBase<string>(new Activityindicator()));
            await Navigation.PushAsync(new UpdateDatabasePage());
            await PopupNavigation.PopAsync();
        }
        
        public async void ReportingePage_clicked(){
            // Any priority of 10 or more passes, so 10 and 14 open reporting, while 9 gets the
            // permission alert.
            if (Convert.ToInt16(App.Priority) >= 10){
                await PopupNavigation.PushAsync(new InputAlertDialogBase<string>(new Activityindicator()));
                await Navigation.PushAsync(new ReportingPage());
                await PopupNavigation.PopAsync();
                return;
            }else{
                await DisplayAlert("Permission Error", "You Don't have access to this Menu!", "Okay");
            }
        }
        
        /// <summary>
        /// Returning true cancels the default back navigation at once, and the confirmation runs
        /// later on the main thread. On Yes, a new LoginPage is inserted beneath this page, so the
        /// pop reveals it.
        /// </summary>
        protected override bool OnBackButtonPressed(){
            Device.BeginInvokeOnMainThread(async () => {
                if (await DisplayAlert("Alert!", "Do you really want to exit?", "Yes", "No")){
                    Navigation.InsertPageBefore(new LoginPage(),this);
                    await Navigation.PopAsync();
                }
            });
            return true;
        }
    }
}
