/*
 * Shows the current user's incidents in a list and opens a status popup for the one selected. On
 * appearing and on pull-to-refresh, it fetches rows from GetINCTotalStatus.GetJsonData using the
 * user's employee ID, role, plant, department, location and priority. A context-menu reject action
 * is allowed only for the SAFOFFICER role; it asks for confirmation, sends the rejection and
 * reloads the list. Selecting a row stores its INC_ID in Incident_ID, then builds an INCSTATUSView
 * popup from that field and waits until the popup reports that it has closed.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using BELDENOR.Models;
using BELDENOR.Assets.CustomViews;
using Plugin.Permissions;
using Rg.Plugins.Popup.Services;

namespace BELDENOR
{
    // Learn more about making custom code visible in the Xamarin.Forms previewer
    // by visiting https://aka.ms/xamarinforms-previewer
    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IncidentStatusPage : ContentPage
    {
        /// <summary>
        /// Set by the selection handler just before OpenMultipleDataInputAlertDialog runs, because
        /// that method reads this field rather than taking a parameter.
        /// </summary>
        public string Incident_ID;
        public string blankimages = "/9j/4AAQSkZJRgABAQAAAQABAAD/2wBDABALDA4MChAODQ4SERATGCgaGBYWGDEjJR0oOjM9PDkzODdASFxOQERXRTc4UG1RV19iZ2hnPk1xeXBkeFxlZ2P/2wBDARESEhgVGC8aGi9jQjhCY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2P/wAARCAAzAD8DASIAAhEBAxEB/8QAGgAAAgMBAQAAAAAAAAAAAAAAAAYDBAUCAf/EAD4QAAECBAIDCwoFBQAAAAAAAAECAwAEERIhMQYVUQUTFiJBVGSTo9HiFDVEYXOBgpGywiMyQnGxUpKhweH/xAAZAQEBAQEBAQAAAAAAAAAAAAADAAQFAQL/xAAlEQABBAEDAwUBAAAAAAAAAAABAAIDEQQxQbETM/ASUXGBoSP/2gAMAwEAAhEDEQA/ALkjJPaQzEw8/MlCkU/TdQGuAxwEXeCPTuy8UGhvpnwfdDPHRyMiSKQsYaA+PZYYII5Iw5wslLHBHp3ZeKDgj07svFDPFR+bW1MhlLaTcmqVKXQFWPFyPICa+qBGXOdHcJHY0DRZHKw+CPTuy8UHBHp3ZeKN5maDr1llAb7TXO1VprsxOH+osxHLnGp4UMaE6DlLHBHp3ZeKM6camdH55KJabUSpAWSE0BxIxGIMPEJ+l/nRr2I+pUaMaeSWT0PNj6Q5ELI2epgoqzob6Z8H3QzwsaG+mfB90Mi3EN23rSm42pqaVOyM2Z33fXCfF7I83XD8yzL035dtwJGBOQqf8RDfKTRWoKLhCELUE3ZVuTht5dsE2xLzZSXHqBCXBxVDIi1R91Y48nk0OBaHUoC7V2hQoqiqg/3K/iCAbW9r7cXE7UpWVyu+XtAlS0hYolRoFHP1VOJ/apiViYbmEXtKKknltIGZHL+0VtXsJLLe+rqihCSQSoJVUDEZCtMKYGkEg1LSgLbU1vgVSiVLSc6kUptx+XqiIaRYU0uBAIFK9Cfpf50a9iPqVDaHEFZQFpKxmmuPJ3j5iFLS/wA6NexH1KjRg95FmdpWdDfTPg+6N6clVTITa+topxFoBBNQQSDsIhc0TmWJfyvf3m2rrKXrCa/m2wxaykeey3Wp74soO65IHlKxy0whpPlrkyOL9rtodVUCwGwGlwFf6qf8iDVJo2PKCQ2gIFU40CwocuwARZ1lI89lutT3waykeey3Wp74AGQbfiQsiOvK8XKOLm25gv4oVUIs4ttCNta8Y45ZYREzuZvJZ/GuDRQRUEk0SoZk5cbLIe+JtZSPPZbrU98GspHnst1qe+PP6aV+L0tiJs8rphhTTzrhcCi6QVAAgVCQMMcMj8xshX0v86NexH1Khm1lI89lutT3wq6UvtP7pNqZdQ4kMgEoUCK1OyNWGHdayNkGUW9Kgq27rLcvuxMNsoCEAghIyFUgn+Yz4II6sJuNpPsFzpRUjvkoggghEaIIIIlIjY0YlmZndNSX20uJS0VAKFRWoGXvMEEDkkiJxCaAXI21/9k=";
        public IncidentStatusPage()
        {
            InitializeComponent();
        }


        protected override async void OnAppearing()
        {
            // The activity indicator stays visible for the whole awaited load, including any error
            // alert that LoadIncidents shows.
            Activityind.IsVisible = true;
            await LoadIncidents();
            Activityind.IsVisible = false;
            base.OnAppearing();
        }


        public async void Rejectinc_CLicked(object sender, EventArgs e)
        {
            // The role check runs before sender is cast, so users without SAFOFFICER permission
            // see the alert and nothing else happens.
            if (App.Role != "SAFOFFICER")
            {
                await DisplayAlert("Permission Error!", "You Don't have permission for this!", "Okay");
                return;
            }
            var menuItem = (MenuItem)sender;
            // A cast fails with InvalidCastException if CommandParameter holds any other type.
            var incident = (BELDENOR.Models.EntityINCTotalStatus)menuItem.CommandParameter;                   
            if (await DisplayAlert("Alert!", "Do you really want to Reject?", "Yes", "No"))
            {
                TestProjectAPI.RestAPI restApi = new TestProjectAPI.RestAPI();
                // The rejection sends the incident ID, the acting employee's ID and a fixed reason
                // text.
                restApi.BELDENOR_REJECTINGING_INCIDENT_DATA(incident.INC_ID.ToString(), App.EMPID.ToString(), "Invalid Request-Rejected");
                Activityind.IsVisible = true;
                await LoadIncidents();
                Activityind.IsVisible = false;
            }
        }


        async Task LoadIncidents()
        {
            // If either identity value is null, no request is sent and the list is replaced with
            // an empty source.
            if (App.EMPID != null && App.Role != null) 
            {
                try
                {
                    var mydetails = await GetINCTotalStatus.GetJsonData(App.EMPID, App.Role, App.Plant, App.Dept, App.Location, App.Priority);
                    incidentListview.ItemsSource = mydetails;
                }
                catch (Exception)
                {
                    // Any exception from the fetch is caught, and the list keeps whatever source
                    // it had before.
                    await DisplayAlert("Error", "Not able to retrive Data from Server Now !", "Okay");
                }
            }
            else
            {
                incidentListview.ItemsSource = "";
            }
        }
        async void incidentListview_Refreshing(object sender, EventArgs e)
        {
            try
            {
                incidentListview.ItemsSource = await GetINCTotalStatus.GetJsonData(App.EMPID, App.Role, App.Plant, App.Dept, App.Location, App.Priority);
                // EndRefresh is called on both the success and failure paths, so the
                // pull-to-refresh spinner always stops.
                incidentListview.EndRefresh();
            }
            catch (Exception)
            {
                incidentListview.EndRefresh();
                await DisplayAlert("Error", "Unable to Retrive Data from Server!", "Okay");
                try
                {
                    // Any popups still open are closed after a failed refresh, and errors from
                    // that close are ignored.
                    await Rg.Plugins.Popup.Services.PopupNavigation.PopAllAsync(true);
                }
                catch { }
            }
        }

        public async void incidentListview_Onselection(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem elsewhere raises this event again with null, and this check
            // stops that from reopening the popup.
            if (e.SelectedItem == null)
            {
                return;
            }
            var selectedItem = (BELDENOR.Models.EntityINCTotalStatus) e.SelectedItem;           
            Incident_ID = selectedItem.INC_ID.ToString();
            await OpenMultipleDataInputAlertDialog();

        }
        private async Task<string> OpenMultipleDataInputAlertDialog()
        {
            //create a view to display in popup
            var inputDialogContent = new INCSTATUSView(Incident_ID);
            //create the popup page
            var popup = new InputAlertDialogBase<string>(inputDialogContent);

            // Cancel is the only place shown that completes PageClosedTask, so the await below
            // resumes only after this handler runs.
            inputDialogContent.CancelButtonEventHandler += (object sender, EventArgs obj) =>
            {
                // TrySetResult does nothing if the task has already completed, so repeated cancel
                // taps raise no exception.
                popup.PageClosedTaskCompletionSource.TrySetResult("Ended");
                /* We will unSelect the List by using below code */
                incidentListview.SelectedItem = null;
                return;
            };


            //pass the popup page to navigate
            await PopupNavigation.PushAsync(popup, true);

            //wait for the result to be populated by the popup page on its close.
            string result = await popup.PageClosedTask;

            //close the popup page
            await PopupNavigation.PopAsync(true);

            try
            {
                // After the single pop, this clears any remaining popups, and any exception it
                // throws is ignored.
                await PopupNavigation.PopAllAsync(true);
            }
            catch { }
            return result;
        }
    }
}
