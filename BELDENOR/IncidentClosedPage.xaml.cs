/*
 * Shows closed incidents for the signed-in user in a pull-to-refresh list. The list loads each
 * time the page appears and each time it is pulled. Tapping a row opens a popup built from an
 * INCSafetyCloseView. Its save, reopen and cancel buttons each end the popup through a shared
 * TaskCompletionSource and then reload the list. The opening method waits on that task before it
 * removes the popup, so the popup stays on screen until one of the handlers sets a result.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BELDENOR.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TestProjectAPI;
using BELDENOR.Assets.CustomViews;
using Rg.Plugins.Popup.Services;

namespace BELDENOR
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IncidentClosedPage : ContentPage
    {
        public string testingimg;
        public IncidentClosedPage()
		{
			InitializeComponent();
        }

        public string safetycloseimage = "/9j/4AAQSkZJRgABAQAAAQABAAD/2wBDABALDA4MChAODQ4SERATGCgaGBYWGDEjJR0oOjM9PDkzODdASFxOQERXRTc4UG1RV19iZ2hnPk1xeXBkeFxlZ2P/2wBDARESEhgVGC8aGi9jQjhCY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2P/wAARCAAqADIDASIAAhEBAxEB/8QAGwAAAwEBAAMAAAAAAAAAAAAAAAUGBAMBAgf/xAA6EAABAgQDAwcLAwUAAAAAAAABAgMABAUREiExBhNBFBUWImGy0jVRU1RVcXOSk6LRNoGCQ1KRocH/xAAZAQADAQEBAAAAAAAAAAAAAAABAgQFAAP/xAAkEQACAQIEBwEAAAAAAAAAAAABAgADERMiMVESFCFhcaHRsf/aAAwDAQACEQMRAD8AZUxmp11L04qqOyyd5hCGyq2g4XFhmI29H6h7emvu8UGxfkl3457qYoY96lQqxAk1KmrICdfJk90fqHt6a+7xQdH6h7emvu8UM6jUeQ/0VODdOOEpOmG2vYcWvD3XI7ofUp5KAgFJC7rQq4SUqAAOWpucuFjrA43tf5Gw6d7fYl6P1D29Nfd4oy1SmVCnU92a56mnN3bq3UL3IGuLtirhTtR+n5r+HfEclRiwBgekoUkfpk6ja+opQlJbl1ECxUUG57cjBCCCLcJNpBjVN5bbF+SXfjnupihie2L8ku/HPdTDdwTCloAU4kY1JUpGEDCUkhVjcmxsOGdza0Q1RnM0aJtTE4Ozc4ylZ5Pvihwp6iCMYDWK411Xlx82saFuupfbSlOJKncKjgIwpwE68c7Z6Z21gmhMkJ3Bw2cQTYjrJxdYEEaYc8jf/vNHLRLyZUAXAE8oFwCSQAezK5Vl/bbjkusbqDO0s8t5CFrQWyptCy2Um6Sb3F+Pu4fuIwbUfp+a/h3xGxhp9LpDj7y0oNwVYLLBGhskEWI/3qdAqrCZlOyr/LFlbxDZNynI3TcZADW/n98MgzjyIrnIR2Mh4III0pkyjoNcl6PKOys0y/vd6VEJSMsgLG5GeUM+mFP9DNfKnxQ4dkJN5wuPSjDizqpbYJP7x6810/1GV+in8RGQjZiJeC6ZQdIp6YU/0M18qfFB0wp/oZr5U+KG3NdP9Rlfop/EHNdP9Rlfop/EDgTaHEqb+op6YU/0M18qfFGKs7SSc/S3pVlt9K14bFaQBkoHz9kUfNdP9Rlfop/EeUU6RQtK0SUulSTcKDSQQf8AEEKi9QICzsLE69pCtbP1R5lDrcriQtIUk7xIuDpxgj6JBC8y+0blE3M//9k=";

        async protected override void OnAppearing()
        {
            // The indicator stays visible until the load below finishes, including when the load
            // fails and an alert is shown.
            Activityind.IsVisible = true;

           
            await LoadIncidents();
            base.OnAppearing();
           
            Activityind.IsVisible = false;

        }

        async Task LoadIncidents() 
        {
            // Without an employee id or role there is nothing to query. An empty string gives the
            // list no rows, so stale items are cleared.
            if (App.EMPID != null && App.Role != null)
            {
                try
                {
                    incidentListview.ItemsSource = await GetSClosed.GetJsonData(App.EMPID, App.Role, App.Plant, App.Dept, App.Location, App.Priority);
                }
                catch
                {
                    // If the load fails, ItemsSource keeps whatever it held before, so the
                    // previous rows stay visible behind the alert.
                    await DisplayAlert("Error", "Not able to retrive Data from Server Now !", "Okay");
                }
            }
            else
            {
                incidentListview.ItemsSource = "";
            }
        }

        /// <summary>
        /// Unlike LoadIncidents, this handler does not check App.EMPID or App.Role before calling
        /// the server.
        /// </summary>
        async void incidentListview_Refreshing(object sender, EventArgs e)
        {
            try
            {
                incidentListview.ItemsSource = await GetSClosed.GetJsonData(App.EMPID, App.Role,App.Plant,App.Dept,App.Location, App.Priority);
                incidentListview.EndRefresh();
            }
            catch (Exception)
            {
                // EndRefresh runs before the alert so the pull spinner stops even when the fetch
                // fails.
                incidentListview.EndRefresh();
                await DisplayAlert("Error", "Unable to Retrive Data from Server!", "Okay");
            }

        }
        /// <summary>
        /// This holds the last tapped row and is passed to the popup view when the dialog is built.
        /// </summary>
        EntityActioned selectedIncident = new EntityActioned();
        public async void incidentListview_Onselection(object sender, SelectedItemChangedEventArgs e)
        {
            // A null selection arrives when the selection is cleared, and no dialog is opened for
            // it.
            if (e.SelectedItem == null)
            {
                return;
            }

            selectedIncident = (EntityActioned)incidentListview.SelectedItem;
           
            await OpenMultipleDataInputAlertDialog();
        }
       

        private async Task<CarrySOFvalidation> OpenMultipleDataInputAlertDialog()
        {

            var safetyCloseView = new INCSafetyCloseView(selectedIncident);
            // The popup wraps the close view, and its PageClosedTask completes when a handler
            // calls TrySetResult on the completion source.
            InputAlertDialogBase<CarrySOFvalidation> popup = new InputAlertDialogBase<CarrySOFvalidation>(safetyCloseView);

            // The handlers are attached before the popup is pushed, so a button press can never
            // happen without a listener.
            safetyCloseView.SaveButtonEventHandler += async (sender, obj) =>
            {
                try
                {
                    var closeView = (INCSafetyCloseView)sender;
                    RestAPI restApi = new RestAPI();

                    restApi.BELDENOR_UPDATING_SCLOSED_DETAILS(closeView.ValidateEntrylistitems.INCIDENTID,
                                                                              closeView.ValidateEntrylistitems.ACTIONTYPE.ToString(),
                                                                              closeView.ValidateEntrylistitems.ACTIONCAUSE.ToString(),
                                                                              closeView.ValidateEntrylistitems.SEVERITY,
                                                                              closeView.ValidateEntrylistitems.ACTIONIMAGE,
                                                                              App.EMPID, App.EMPName, App.EMAIL,
                                                                              closeView.ValidateEntrylistitems.ACTIONDESC);

                    // This line runs only if the update call did not throw. After a failure no
                    // result is set, and the popup stays open for another attempt.
                    popup.PageClosedTaskCompletionSource.TrySetResult(new CarrySOFvalidation());
                }
                catch
                {
                    await DisplayAlert("Error", "Unable to Approve Now. Try Later!", "Okay");
                }

                // The list reloads after both success and failure.
                await LoadIncidents();
                return;
            };


            safetyCloseView.ReopenButtonEventHandler += async (sender, obj) =>
            {
                var closeView = (INCSafetyCloseView)sender;
                RestAPI restApi = new RestAPI();
                restApi.BELDENOR_REOPENED_INCIDENT_DATA(closeView.ValidateEntrylistitems.INCIDENTID, App.EMPID, App.EMPName, App.EMAIL, closeView.ValidateEntrylistitems.ACTIONDESC);
                // TrySetResult returns false instead of throwing if the task is already complete,
                // so a second button press does no harm.
                popup.PageClosedTaskCompletionSource.TrySetResult(new CarrySOFvalidation());
                await LoadIncidents();
                return;
            };


            safetyCloseView.CancelButtonEventHandler += async (sender, obj) =>
            {
                popup.PageClosedTaskCompletionSource.TrySetResult(new CarrySOFvalidation());
                await LoadIncidents();
                return;
            };

            await PopupNavigation.PushAsync(popup);
            // Execution pauses here until one of the three handlers above sets a result.
            CarrySOFvalidation result = await popup.PageClosedTask;
            await PopupNavigation.PopAsync();

            try
            {
                // PopAllAsync clears any popups still stacked, and its exceptions are ignored so
                // the result is still returned.
                await PopupNavigation.PopAllAsync();

            }
            catch
            {

            }

            return result;
       
        }
    }
}
