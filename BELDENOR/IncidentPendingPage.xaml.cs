/*
 * Shows the current user's pending incidents and lets them record the action taken on one. The
 * list is filled by Getactioned.GetJsonData using the session values held in static App fields.
 * That fetch runs each time the page appears, on pull-to-refresh, and after a popup closes.
 * Tapping a row opens a popup built on INCActionTakenView. Save sends the entered action details
 * through RestAPI, and Save or Cancel completes the popup's task and reloads the list.
 */
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using TestProjectAPI;
using BELDENOR.Assets.CustomViews;
using BELDENOR.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BELDENOR
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IncidentPendingPage : ContentPage
    {
        public string testingimg;

        public string blankimages = "/9j/4AAQSkZJRgABAQAAAQABAAD/2wBDABALDA4MChAODQ4SERATGCgaGBYWGDEjJR0oOjM9PDkzODdASFxOQERXRTc4UG1RV19iZ2hnPk1xeXBkeFxlZ2P/2wBDARESEhgVGC8aGi9jQjhCY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2P/wAARCAAzAD8DASIAAhEBAxEB/8QAGgAAAgMBAQAAAAAAAAAAAAAAAAYDBAUCAf/EAD4QAAECBAIDCwoFBQAAAAAAAAECAwAEERIhMQYVUQUTFiJBVGSTo9HiFDVEYXOBgpGywiMyQnGxUpKhweH/xAAZAQEBAQEBAQAAAAAAAAAAAAADAAQFAQL/xAAlEQABBAEDAwUBAAAAAAAAAAABAAIDEQQxQbETM/ASUXGBoSP/2gAMAwEAAhEDEQA/ALkjJPaQzEw8/MlCkU/TdQGuAxwEXeCPTuy8UGhvpnwfdDPHRyMiSKQsYaA+PZYYII5Iw5wslLHBHp3ZeKDgj07svFDPFR+bW1MhlLaTcmqVKXQFWPFyPICa+qBGXOdHcJHY0DRZHKw+CPTuy8UHBHp3ZeKN5maDr1llAb7TXO1VprsxOH+osxHLnGp4UMaE6DlLHBHp3ZeKM6camdH55KJabUSpAWSE0BxIxGIMPEJ+l/nRr2I+pUaMaeSWT0PNj6Q5ELI2epgoqzob6Z8H3QzwsaG+mfB90Mi3EN23rSm42pqaVOyM2Z33fXCfF7I83XD8yzL035dtwJGBOQqf8RDfKTRWoKLhCELUE3ZVuTht5dsE2xLzZSXHqBCXBxVDIi1R91Y48nk0OBaHUoC7V2hQoqiqg/3K/iCAbW9r7cXE7UpWVyu+XtAlS0hYolRoFHP1VOJ/apiViYbmEXtKKknltIGZHL+0VtXsJLLe+rqihCSQSoJVUDEZCtMKYGkEg1LSgLbU1vgVSiVLSc6kUptx+XqiIaRYU0uBAIFK9Cfpf50a9iPqVDaHEFZQFpKxmmuPJ3j5iFLS/wA6NexH1KjRg95FmdpWdDfTPg+6N6clVTITa+topxFoBBNQQSDsIhc0TmWJfyvf3m2rrKXrCa/m2wxaykeey3Wp74soO65IHlKxy0whpPlrkyOL9rtodVUCwGwGlwFf6qf8iDVJo2PKCQ2gIFU40CwocuwARZ1lI89lutT3waykeey3Wp74AGQbfiQsiOvK8XKOLm25gv4oVUIs4ttCNta8Y45ZYREzuZvJZ/GuDRQRUEk0SoZk5cbLIe+JtZSPPZbrU98GspHnst1qe+PP6aV+L0tiJs8rphhTTzrhcCi6QVAAgVCQMMcMj8xshX0v86NexH1Khm1lI89lutT3wq6UvtP7pNqZdQ4kMgEoUCK1OyNWGHdayNkGUW9Kgq27rLcvuxMNsoCEAghIyFUgn+Yz4II6sJuNpPsFzpRUjvkoggghEaIIIIlIjY0YlmZndNSX20uJS0VAKFRWoGXvMEEDkkiJxCaAXI21/9k=";

        public IncidentPendingPage()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            // The indicator is shown before the await and hidden after it, so it stays visible for
            // the whole fetch, including while an error alert is awaited.
            Activityind.IsVisible = true;
            await LoadIncidents();
            base.OnAppearing();
            Activityind.IsVisible = false;
        }

        async Task LoadIncidents()
        {
            // Both EMPID and Role must be set. Otherwise the list gets an empty string, which as a
            // sequence of characters yields no rows.
            if (App.EMPID != null && App.Role != null)
            {
                try
                {
                    // If the fetch throws, the alert below is shown and the previous ItemsSource
                    // stays in place.
                    incidentListview.ItemsSource = await Getactioned.GetJsonData(App.EMPID, App.Role, App.Plant, App.Dept, App.Location,App.Priority);
                }
                catch
                {
                    await DisplayAlert("Error", "Unable to Retrive Data from Server!", "Okay");
                }
            }
            else
            {
                incidentListview.ItemsSource = "";
            }
        }

        /// <summary>
        /// EndRefresh is called on both the success and failure paths, so the refresh spinner stops
        /// either way. Unlike LoadIncidents, this handler does not check EMPID and Role first.
        /// </summary>
        async void incidentListview_Refreshing(object sender, EventArgs e)
        {
            try
            {
                incidentListview.ItemsSource = await Getactioned.GetJsonData(App.EMPID, App.Role, App.Plant, App.Dept, App.Location,App.Priority);
                incidentListview.EndRefresh();
            }
            catch (Exception)
            {
                incidentListview.EndRefresh();
                await DisplayAlert("Error", "Unable to Retrive Data from Server!", "Okay");
            }

        }

        /// <summary>
        /// Holds the row last tapped and is handed to the popup's view; it starts as a blank
        /// EntityActioned.
        /// </summary>
        private EntityActioned selectedIncident = new EntityActioned();

        public async void incidentListview_Onselection(object sender, SelectedItemChangedEventArgs e)
        {
            // A null SelectedItem arrives when the selection is cleared, so no popup opens in that
            // case.
            if (e.SelectedItem == null)
                return;


            selectedIncident = (EntityActioned)incidentListview.SelectedItem;

            await OpenMultipleDataInputAlertDialog();
        } 


        /// <summary>
        /// Both handlers complete the same TaskCompletionSource with a new empty
        /// CarrySOFvalidation, so that is always the returned result. TrySetResult makes only the
        /// first completion count, and later calls return false.
        /// </summary>
        private async Task<CarrySOFvalidation> OpenMultipleDataInputAlertDialog()
        {
            INCActionTakenView contentView = new INCActionTakenView(selectedIncident);
            var popup = new InputAlertDialogBase<CarrySOFvalidation>(contentView);
            contentView.SaveButtonEventHandler += async (sender, obj) =>
            {
                RestAPI restApi = new RestAPI();
                // Incident id, cause, description and image come from the view's
                // ValidateEntrylistitems. User fields come from App statics via ToString, which
                // throws if any of them is null.
                restApi.BELDENOR_UPDATING_ACTION_DETAILS(((INCActionTakenView)sender).ValidateEntrylistitems.INCIDENTID,
                    App.EMPID.ToString(), App.EMPName.ToString(), App.EMAIL.ToString(),
                    App.Dept.ToString(), App.Location.ToString(), ((INCActionTakenView)sender).ValidateEntrylistitems.ACTIONCAUSE,
                    ((INCActionTakenView)sender).ValidateEntrylistitems.ACTIONDESC, ((INCActionTakenView)sender).ValidateEntrylistitems.ACTIONIMAGE);
                popup.PageClosedTaskCompletionSource.TrySetResult(new CarrySOFvalidation());
                // The list is reloaded after the result is set, so it reflects the saved action.
                await LoadIncidents();
            };
            contentView.CancelButtonEventHandler += async (sender, obj) =>
            {
                popup.PageClosedTaskCompletionSource.TrySetResult(new CarrySOFvalidation());
                await LoadIncidents();
            };
            // Execution waits at PageClosedTask until a Save or Cancel handler sets the result.
            await PopupNavigation.PushAsync(popup);
            var result = await popup.PageClosedTask;

            // Close popup, if it is still shown
            await PopupNavigation.PopAllAsync(true);
            // Any exception from this pop is swallowed, so it cannot escape the method.
            try
            {
                await PopupNavigation.PopAllAsync(true);
            }
            catch
            {

            }

            return result;
        }
    }
}
