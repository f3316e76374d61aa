/*
 * Fetches incident records through GetUnactioned_Reopened, using the employee, role, plant,
 * department and location stored on App, and shows them in a pull-to-refresh list. Picking a row
 * opens a popup that edits that incident's target date. The list reloads each time the page
 * appears and after either popup button is pressed. The save handler sends the popup's values to
 * RestAPI and then completes the popup's task.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BELDENOR.Models;
using BELDENOR.Assets.CustomViews;
using Rg.Plugins.Popup.Pages;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Geolocator;
using TestProjectAPI;

namespace BELDENOR
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IncidentUnactionedPage : ContentPage
    {

        public String testingimg;
        
        /// <summary>
        /// Holds the row the popup is built from. It starts as an empty instance and is replaced on
        /// each non-null selection.
        /// </summary>
        EntityUnactioned_Reopened selectedIncident = new EntityUnactioned_Reopened();
        public IncidentUnactionedPage()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            // The indicator shows only while the awaited load runs.
            Activityind.IsVisible = true;
            await LoadIncidents();
            base.OnAppearing();
            Activityind.IsVisible = false;
        }

        public async Task LoadIncidents()
        {
            // Only EMPID and Role gate the fetch; Plant, Dept and Location are passed through
            // unchecked.
            if (App.EMPID != null && App.Role != null)
            {
                try
                {
                    incidentListview.ItemsSource = await GetUnactioned_Reopened.GetJsonData(App.EMPID, App.Role, App.Plant, App.Dept, App.Location);
                }
                catch
                {
                    await DisplayAlert("Error", "Unable to Retrive Data from Server!", "Okay");                                 
                }
            }
            else
            {
                // An empty string is a sequence of no characters, so the list shows no rows.
                incidentListview.ItemsSource = "";
            }
        }

        async void incidentListview_Refreshing(object sender, EventArgs e)
        {
            try
            {
                incidentListview.ItemsSource = await GetUnactioned_Reopened.GetJsonData(App.EMPID, App.Role, App.Plant, App.Dept, App.Location);

                // EndRefresh is called in both paths so the refresh spinner stops even when the
                // fetch throws.
                incidentListview.EndRefresh();
            }
            catch (Exception ex)
            {
                incidentListview.EndRefresh();
                await DisplayAlert("Error", "Unable to Retrive Data from Server!", "Okay");     
            }
        }
        public async void incidentListview_Onselection(object sender, SelectedItemChangedEventArgs e)
        {
            // The cancel handler sets SelectedItem to null, which raises this event again with no
            // item. Returning here keeps the popup from reopening.
            if (e.SelectedItem == null)
            {
                return;
            }
            selectedIncident = (EntityUnactioned_Reopened)incidentListview.SelectedItem;
           
            await OpenMultipleDataInputAlertDialog();         
            
        }
        
        private async Task<CarrySOFvalidation> OpenMultipleDataInputAlertDialog()
        {
            var multipleDataView = new INCTargetDateView(selectedIncident);
            
            InputAlertDialogBase<CarrySOFvalidation> popup = new InputAlertDialogBase<CarrySOFvalidation>(multipleDataView);

            multipleDataView.SaveButtonEventHandler += async (sender, obj) =>
            {
                var restApi = new RestAPI();
                   
                restApi.BELDENOR_UPDATING_TARGET_DATE(((INCTargetDateView)sender).ValidateEntrylistitems.INCIDENTID, ((INCTargetDateView)sender).ValidateEntrylistitems.VDATETIME, ((INCTargetDateView)sender).ValidateEntrylistitems.EMPID,
                    ((INCTargetDateView)sender).ValidateEntrylistitems.EMPNAME, ((INCTargetDateView)sender).ValidateEntrylistitems.EMAILID);

                   // TrySetResult does not throw if the task is already complete, so a second
                   // button tap is harmless.
                   popup.PageClosedTaskCompletionSource.TrySetResult(((INCTargetDateView)sender).ValidateEntrylistitems);
                await LoadIncidents();
            };

            multipleDataView.CancelButtonEventHandler += async (sender, obj) =>
            {
                // Cancel completes with an empty CarrySOFvalidation rather than null.
                popup.PageClosedTaskCompletionSource.TrySetResult(new CarrySOFvalidation());
                incidentListview.SelectedItem = null;
                await LoadIncidents();
            };

            await PopupNavigation.PushAsync(popup);
            // This waits until a save or cancel handler sets the result.
            CarrySOFvalidation result = await popup.PageClosedTask;

            await PopupNavigation.PopAsync();
            try
            {
                // Any exception from clearing the remaining popups is ignored, so the result is
                // still returned.
                await PopupNavigation.PopAllAsync();
            }
            catch
            {
               
            }
            return result;
        }
    }
}
