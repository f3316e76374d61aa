/*
 * Handles the button and text events of an incident-closing view. It loads and shows an action
 * image, copies the action description into shared validation state, and checks the description
 * and the selected type and cause labels. When those checks pass, save or reopen raises an event
 * to whoever subscribes to the view. Save and reopen each push a busy popup first and pop it on
 * every branch. Save's first branch also looks up type and cause ids in the local SQLite database
 * before raising its event.
 */
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;
using SQLite;
using System;
using System.Collections.Generic;
using BELDENOR.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BELDENOR.Assets.CustomViews
{
    public partial class INCSafetyCloseView : ContentView
    {
        private async void ShowActionImage_Clicked(object sender, EventArgs e)
        {

            // The spinner stays visible while the images are fetched and decoded.
            loadimage3.IsVisible = true;
            loadimage3.IsRunning = true;

            List<EntityShowanyimage> incidentimages = await GetAnyImageDetails.GetJsonData(incid, "INC_ACTION_IMAGE");

            // Every image writes to the same Source, so the last one in the list is shown, and an
            // empty list leaves the previous image in place.
            foreach (EntityShowanyimage img in incidentimages)
            {
                if (img != null)
                {
                    // INC_IMAGE holds base64 text, decoded once here, and the lambda opens a new
                    // stream over those bytes each time the image loads.
                    byte[] imageBytes = Convert.FromBase64String(img.INC_IMAGE);
                    showactionImage.Source = ImageSource.FromStream(() => new System.IO.MemoryStream(imageBytes));
                }
                else
                {
                    // A null entry falls back to a placeholder image.
                    showactionImage.Source = "Dimage.png";

                }

            }
            loadimage3.IsVisible = false;
            loadimage3.IsRunning = false;
        }
        public void Incidentactiondesc_Textchange(object sender, EventArgs e)
        {
            // Updates the shared holder on every edit, so it always has the current description.
            ValidateEntrylistitems.ACTIONDESC = Incidentactiondesc.Text;
        }

        private async void SaveButton_Clicked(object sender, EventArgs e)
        {

            // Busy popup, popped exactly once in whichever branch runs.
            await PopupNavigation.PushAsync(new InputAlertDialogBase<string>(new Activityindicator()), true);
            // The first matching branch wins, so a description with the "NONE" incident label is
            // handled here before the cause check.
            if (!string.IsNullOrEmpty(Incidentactiondesc.Text) && SelectedIncidentLabel.Text == "NONE")
            {
                using (var connection = new SQLiteConnection(App.Databaselocation, true))
                {
                    connection.Table<TypeDetails>();

                    // Indexing [0] throws if no TypeDetails row has this type text.
                    var resulttype = connection.Query<TypeDetails>("Select INC_Typeid from TypeDetails where INC_Type = ?", SelectedIncidentLabel2.Text.ToString());
                    ValidateEntrylistitems.ACTIONTYPE = resulttype[0].INC_Typeid.ToString();

                    connection.Table<CauseDetails>();

                    var resultcause = connection.Query<CauseDetails>("Select INC_Causeid from CauseDetails where INC_Cause = ?", SelectedCauseLabel2.Text.ToString());
                    // Indexing [0] throws if no CauseDetails row has this cause text.
                    ValidateEntrylistitems.ACTIONCAUSE = resultcause[0].INC_Causeid.ToString();
                }

                // Raised only after both ids are stored, and does nothing when nobody subscribes.
                SaveButtonEventHandler?.Invoke(this, e);
                await PopupNavigation.PopAsync(true);
            }
            else if (!string.IsNullOrEmpty(Incidentactiondesc.Text) && SelectedCauseLabel.Text != "NONE")
            {
                SaveButtonEventHandler?.Invoke(this, e);
                await PopupNavigation.PopAsync(true);
            }
            else if (!string.IsNullOrEmpty(Incidentactiondesc.Text) && SelectedIncidentLabel.Text != "NONE" && SelectedCauseLabel.Text == "NONE")
            {
                // Warning branches show the message, keep the view, and raise no event.
                warningstack.IsVisible = true;
                warninglabel.Text = "Incident TYPE & CAUSE not matched!";
                await PopupNavigation.PopAsync(true);
            }
            else
            {
                warningstack.IsVisible = true;
                warninglabel.Text = "Incident Description is not Filled!";
                await PopupNavigation.PopAsync(true);
            }
        }
        private async void ReopenButton_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.PushAsync(new InputAlertDialogBase<string>(new Activityindicator()), true);
            // Reopen needs only a non-empty description.
            if (!string.IsNullOrEmpty(Incidentactiondesc.Text))
            {
                ReopenButtonEventHandler?.Invoke(this, e);
                await PopupNavigation.PopAsync(true);
            }
            else
            {
                warningstack.IsVisible = true;
                warninglabel.Text = "Kindly Enter a Description for Re-Open !";
                await PopupNavigation.PopAsync(true);
            }
        }

        private void CancelButton_Clicked(object sender, EventArgs e)
        {
            // Cancel raises its event at once, with no popup or validation.
            CancelButtonEventHandler?.Invoke(this, e);
        }
    }
}
