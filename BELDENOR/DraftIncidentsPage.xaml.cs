/*
 * Lists incident drafts stored in the local SQLite Incidents table and lets the user delete a
 * draft or submit one as an incident. Picking a draft records it in selectedDraft, opens an edit
 * popup, and waits for that popup's result. A saved result with a non-zero Id is uploaded through
 * RestAPI. If the parsed reply contains "BELDENOR", the local row is deleted and the list is
 * reloaded. Each database step opens its own short-lived connection to App.Databaselocation.
 */
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TestProjectAPI;
using BELDENOR.Assets.CustomObjects;
using BELDENOR.Assets.CustomViews;
using BELDENOR.Models;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BELDENOR
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DraftIncidentsPage : ContentPage
    {

        /// <summary>
        /// Set by the selection handler before OpenMultipleDataInputAlertDialog runs, because that
        /// method reads it to fill the edit view.
        /// </summary>
        Incidents selectedDraft;
        public DraftIncidentsPage()
        {
            InitializeComponent();
        }


        public void Deletedrafts_Clicked(object sender, EventArgs e)
        {

            // The menu item's CommandParameter carries the Incidents row bound to the list cell.
            var draft = (Incidents)((MenuItem)sender).CommandParameter;

            using (var dbConnection = new SQLiteConnection(App.Databaselocation))
            {
                dbConnection.Query<Incidents>("Delete from Incidents where Id=?", draft.Id);

            }

            // Reuses the refresh handler so the list shows the table without the deleted row.
            notesListview_Refreshing(sender, e);
        }

        private void notesListview_Refreshing(object sender, EventArgs e)
        {
            try
            {
                using (var dbConnection = new SQLiteConnection(App.Databaselocation))
                {

                    // sqlite-net creates the table only if it is missing, so the Table query below
                    // does not fail on a fresh database.
                    dbConnection.CreateTable<Incidents>();
                    var drafts = dbConnection.Table<Incidents>().ToList();

                    notesListview.ItemsSource = drafts;
                    // Stops the pull-to-refresh spinner. The catch block calls it too, so a failed
                    // load does not leave the spinner running.
                    notesListview.EndRefresh();
                }
            }

            catch (Exception ex)
            {
                notesListview.EndRefresh();
                DisplayAlert("Error", ex.ToString(), "Okay");
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            try
            {

                using (var dbConnection = new SQLiteConnection(App.Databaselocation))
                {

                    // Same load as the refresh handler, but it does not call EndRefresh because no
                    // pull-to-refresh is active when the page appears.
                    dbConnection.CreateTable<Incidents>();
                    var drafts = dbConnection.Table<Incidents>().ToList();
                    notesListview.ItemsSource = drafts;

                }
            }

            catch (Exception ex)
            {
                DisplayAlert("Error", ex.ToString(), "Okay");
            }

        }

        public async void notesListview_Onselection(object sender, SelectedItemChangedEventArgs e)
        {
            // The event also fires with a null item when the selection is cleared, so nothing is
            // done then.
            if (e.SelectedItem == null)
            {
                return;
            }

            selectedDraft = (Incidents)notesListview.SelectedItem;
            var data = await OpenMultipleDataInputAlertDialog();
            // The activity popup stays open until one of the PopAllAsync calls below, and both
            // branches make that call.
            await PopupNavigation.PushAsync(new InputAlertDialogBase<string>(new Activityindicator()));
            // A cancelled dialog returns a new Incidents; when its Id is 0, the else branch just
            // closes the popups and reloads the list.
            if (!string.IsNullOrWhiteSpace(data.Id.ToString()) && data.Id != 0)
            {
                try
                {
                    RestAPI myrestapi = new RestAPI();
                    // Unless livephoto is exactly "YES", both coordinates are replaced with a
                    // fixed value before upload.
                    if (data.livephoto != "YES")
                    {
                        data.draftlat = "7007007";
                        data.draftlong = "7007007";

                    }
                    
                    var result = myrestapi.BELDENOR_UPLOADING_INCIDENT_DATA(data.LeftsideImage, data.RightsideImage, data.Category, data.draftlat, data.draftlong, data.Plantid, data.Deptid, data.Locationid, data.Landmark, App.EMPID, App.EMPName, App.EMAIL, data.Incidentid, data.Causeid, data.Severity, data.INCDATE, data.Header, data.Description, "", data.Deptid, data.Locationid);

                    // The reply text loses braces and quotes, colons become commas, and the fourth
                    // field is taken. For example, {"a":"b","id":"BELDENOR1"} gives
                    // a,b,id,BELDENOR1 and yields BELDENOR1. A reply with fewer than four fields
                    // throws, and the catch block below reports it.
                    string outputid = result.ToString().Replace("{", "").Replace("}", "").Replace(":", ",").Replace("\"", "").Split(',')[3].Trim();

                    if (outputid.Contains("BELDENOR"))
                    {
                        using (var dbConnection = new SQLiteConnection(App.Databaselocation))
                        {
                            dbConnection.CreateTable<Incidents>();
                            dbConnection.Query<Incidents>("Delete from Incidents where Id == ?", data.Id);
                        }
                        notesListview_Refreshing(sender, e);
                        await DisplayAlert("Drafts", "Draft Raise as Incident & Deleted from List !", "Okay");
                    }
                    else
                    {
                        await DisplayAlert("Failed", outputid, "Okay");
                    }

                }

                catch (Exception ex)
                {

                    // ArgumentNullException is shown with a fixed message; any other exception
                    // shows its own message.
                    await DisplayAlert("Failed", ex is ArgumentNullException ? "Currept Data Found, Kindly Clean Your Entry!" : ex.Message, "Okay");
                }

                await PopupNavigation.PopAllAsync(true);
            }
            else
            {
                await PopupNavigation.PopAllAsync(true);
                notesListview_Refreshing(sender, e);
            }

            }
        private async Task<Incidents> OpenMultipleDataInputAlertDialog()
        {
            var draftview=new DraftEntryView(selectedDraft);
              var inputPopup = new InputAlertDialogBase<Incidents>(draftview);

            draftview.SaveButtonEventHandler += (sender, obj) =>
            {
                // TrySetResult lets only the first of save or cancel complete the task, and any
                // later click is ignored.
                inputPopup.PageClosedTaskCompletionSource.TrySetResult((sender as DraftEntryView).DraftEntrylistitems);
            };

            draftview.CancelButtonEventHandler += (sender, obj) =>
            {
                inputPopup.PageClosedTaskCompletionSource.TrySetResult(new Incidents());
            };

            await PopupNavigation.PushAsync(inputPopup);
            Incidents item = await inputPopup.PageClosedTask;
            // Removes the edit popup once a result arrives, before the caller pushes the activity
            // popup.
            await PopupNavigation.PopAsync(true);
            return item;
        }

    }
}
