/*
 * Runs the draft-incident form: its picker popups, its photo pickers, its checks and its save and
 * cancel actions. Each picker button awaits a helper that wraps a selection view in an
 * InputAlertDialogBase popup and returns the CarryResult chosen there. The handler then shows the
 * name in a label and stores the value in a field and in DraftEntrylistitems. The cause list is
 * built from the typeid set by the incident picker, so incident should be chosen before cause. The
 * photo handlers keep base64 text in fields, and SaveButton_Clicked copies that text into
 * DraftEntrylistitems once Is_Valid_Entry passes, then raises SaveButtonEventHandler.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BELDENOR.Assets.CustomObjects;
using BELDENOR.Models;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System.Globalization;

namespace BELDENOR.Assets.CustomViews
{
	public partial class DraftEntryView : ContentView
    {
        async void OpenLocListButton_Clicked(object sender, EventArgs e)
        {
            CarryResult SelectionResult = await OpenLocListInputAlertDialog();
            // This handler tests VALUE, while the other pickers test NAME. On the else branch the
            // label shows NONE and locationid is cleared, but DraftEntrylistitems.Locationid keeps
            // whatever it held before.
            if (SelectionResult.VALUE != null)
            {
                SelectedLocLabel.Text = string.Format("{0}", SelectionResult.NAME);
                locationid = SelectionResult.VALUE;
                DraftEntrylistitems.Locationid = locationid.ToString();
                OpenLocListButton.Text = "CHANGE";
            }
            else
            {
                SelectedLocLabel.Text = "NONE";
                locationid = "";
                OpenLocListButton.Text = "CHANGE";
            }


        }
        /// <summary>
        /// The location list is built from deptid as it stands when the popup opens. Save completes
        /// the popup only when the view's selection has a non-empty VALUE; otherwise the popup
        /// stays open. TrySetResult lets the first completion win and ignores any later one.
        /// </summary>
        async Task<CarryResult> OpenLocListInputAlertDialog()
        {
            var view = new GetLocationView (deptid);
            var popup = new InputAlertDialogBase<CarryResult>(view);

            view.SaveButtonEventHandler += (sender, obj) =>
            {
                var value = (GetLocationView)sender;
                if (!string.IsNullOrEmpty(value.SelectionResult.VALUE))
                {
                    popup.PageClosedTaskCompletionSource.TrySetResult(value.SelectionResult);
                }


            };
            view.CancelButtonEventHandler += (sender, obj) =>
            {
                popup.PageClosedTaskCompletionSource.TrySetResult(new CarryResult ());
            };

            // The order of these steps matters. The awaited task completes only through the save
            // or cancel handlers above, and the PopAsync after it takes the popup off the stack;
            // without that pop the popup would remain shown.
            await Rg.Plugins.Popup.Services.PopupNavigation.PushAsync(popup, true);
            var result = await popup.PageClosedTask;
            await Rg.Plugins.Popup.Services.PopupNavigation.PopAsync(true);
            return result;
        }
        async void SelectedHeaderbutton_Onclicked(object sender, EventArgs e)
        {
            CarryResult SelectionResult = await Openheaderlist();
            // On the else branch only the label and the button change, so
            // DraftEntrylistitems.Header keeps any earlier header.
            if (SelectionResult.NAME != null)
            {
                SelectedHeaderlabel.Text = string.Format("{0}", SelectionResult.NAME);
                SelectedHeaderbutton.Text = "CHANGE";
                // The header is read back from the label, so it stores the same text as the
                // formatted NAME.
                DraftEntrylistitems.Header = SelectedHeaderlabel.Text.ToString();
            }
            else
            {
                SelectedHeaderlabel.Text = "NONE";
                SelectedHeaderbutton.Text = "CHANGE";
            }
        }
        async Task<CarryResult> Openheaderlist()
        {
            var view = new GetHeaderView("TEST");
            var popup = new InputAlertDialogBase<CarryResult>(view);

            view.SaveButtonEventHandler += (sender, obj) =>
            {
                var value = (GetHeaderView)sender;
                if (!string.IsNullOrEmpty(value.SelectionResult.VALUE))
                {
                    popup.PageClosedTaskCompletionSource.TrySetResult(value.SelectionResult);
                }


            };
            view.CancelButtonEventHandler += (sender, obj) =>
            {
                popup.PageClosedTaskCompletionSource.TrySetResult(new CarryResult());
            };

            await Rg.Plugins.Popup.Services.PopupNavigation.PushAsync(popup, true);
            var result = await popup.PageClosedTask;
            await Rg.Plugins.Popup.Services.PopupNavigation.PopAsync(true);
            return result;
        }
        async void OpenIncidentListButton_Clicked(object sender, EventArgs e)
        {

            CarryResult SelectionResult = await OpenTypeListInputAlertDialog();
            if (SelectionResult.NAME != null)
            {
                SelectedIncidentLabel.Text = string.Format("{0}", SelectionResult.NAME);
                // The typeid set here is passed to GetCauseView the next time the cause popup
                // opens.
                typeid = SelectionResult.VALUE;
                DraftEntrylistitems.Incidentid = typeid.ToString();
                OpenIncidentListButton.Text = "CHANGE";
            }
            else
            {
                SelectedIncidentLabel.Text = "NONE";
                // After this, a cause popup opened later gets an empty string as its type id.
                typeid = "";
                OpenIncidentListButton.Text = "CHANGE";
            }




        }
        async Task<CarryResult> OpenTypeListInputAlertDialog()
        {
            var view = new GetIncidentView("TEST");
            var popup = new InputAlertDialogBase<CarryResult>(view);
            
            view.SaveButtonEventHandler += (sender, obj) =>
            {
                var value = (GetIncidentView)sender;
                if (!string.IsNullOrEmpty(value.SelectionResult.VALUE))
                {
                    popup.PageClosedTaskCompletionSource.TrySetResult(value.SelectionResult);
                }


            };
            view.CancelButtonEventHandler += (sender, obj) =>
            {
                popup.PageClosedTaskCompletionSource.TrySetResult(new CarryResult());
            };

            await Rg.Plugins.Popup.Services.PopupNavigation.PushAsync(popup, true);
            var result = await popup.PageClosedTask;
            await Rg.Plugins.Popup.Services.PopupNavigation.PopAsync(true);
            return result;
        }
        async void OpenCauseListButton_Clicked(object sender, EventArgs e)
        {
            CarryResult SelectionResult = await OpenCauseListInputAlertDialog();
            if (SelectionResult.NAME != null)
            {
                SelectedCauseLabel.Text = string.Format("{0}", SelectionResult.NAME);
                causeid = SelectionResult.VALUE;
                DraftEntrylistitems.Causeid = causeid.ToString();
                OpenCauseListButton.Text = "CHANGE";
            }
            else
            {
                SelectedCauseLabel.Text = "NONE";
                causeid = "";
                OpenCauseListButton.Text = "CHANGE";
            }
           
        }
        async Task<CarryResult> OpenCauseListInputAlertDialog()
        {
            // Causes are looked up from typeid, which the incident picker sets, so the cause list
            // follows the incident type chosen before it.
            var view = new GetCauseView (typeid);
            var popup = new InputAlertDialogBase<CarryResult>(view);

            view.SaveButtonEventHandler += (sender, obj) =>
            {
                var value = (GetCauseView)sender;
                if (!string.IsNullOrEmpty(value.SelectionResult.VALUE))
                {
                    popup.PageClosedTaskCompletionSource.TrySetResult(value.SelectionResult);
                }


            };
            view.CancelButtonEventHandler += (sender, obj) =>
            {
                popup.PageClosedTaskCompletionSource.TrySetResult(new CarryResult());
            };

            await Rg.Plugins.Popup.Services.PopupNavigation.PushAsync(popup, true);
            var result = await popup.PageClosedTask;
            await Rg.Plugins.Popup.Services.PopupNavigation.PopAsync(true);
            return result;
        }
        async void OpenSeveritylevel_Clicked(object sender, EventArgs e)
        {
            CarryResult SelectionResult = await SeveritylevelButtonOpen();
            if (SelectionResult.NAME != null)
            {
                SeverityLabel.Text = string.Format("{0}", SelectionResult.NAME);
                SeveritylevelButton.Text = "CHANGE";
                // Severity is stored as the label text, the NAME of the chosen level, not its
                // VALUE.
                DraftEntrylistitems.Severity = SeverityLabel.Text.ToString();
            }
            else
            {
                // "0" is the marker that Is_Valid_Entry checks to reject a form with no severity
                // chosen.
                SeverityLabel.Text = "0";
                SeveritylevelButton.Text = "CHANGE";
            }
        }
        async Task<CarryResult> SeveritylevelButtonOpen()
        {
            var view = new GetSeverityView ("TEST");
            var popup = new InputAlertDialogBase<CarryResult>(view);

            view.SaveButtonEventHandler += (sender, obj) =>
            {
                var value = (GetSeverityView)sender;
                if (!string.IsNullOrEmpty(value.SelectionResult.VALUE))
                {
                    popup.PageClosedTaskCompletionSource.TrySetResult(value.SelectionResult);
                }


            };
            view.CancelButtonEventHandler += (sender, obj) =>
            {
                popup.PageClosedTaskCompletionSource.TrySetResult(new CarryResult());
            };

            await Rg.Plugins.Popup.Services.PopupNavigation.PushAsync(popup, true);
            var result = await popup.PageClosedTask;
            await Rg.Plugins.Popup.Services.PopupNavigation.PopAsync(true);
            return result;
        }
        /// <summary>
        /// Lets the user pick a photo for the left side. It returns quietly if picking isn't
        /// supported or the user backs out. The photo is requested at small size, quality 50, and
        /// no more than 800 pixels on its longest side.
        /// </summary>
        public async void uploadImage_leftside(object sender, EventArgs e)
        {

            await CrossMedia.Current.Initialize();

            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                return;
            }

            var mediaOptions = new PickMediaOptions()
            {
                PhotoSize = PhotoSize.Small,
                CompressionQuality = 50,
                MaxWidthHeight = 800
            };

            var selectedImageFile = await CrossMedia.Current.PickPhotoAsync(mediaOptions);
            if (selectedImageFile == null)
            {
                return;
            }
            // The path is kept in a field because the ImageSource lambda opens the file only when
            // the image is drawn, and reads uploadpath at that moment. A later pick therefore
            // changes what the lambda opens.
            uploadpath = selectedImageFile.Path.ToString();
            showleftImage.Source = ImageSource.FromStream(() =>
           {
               return File.OpenRead(uploadpath);
           });
            // The whole photo is buffered in memory and turned into base64 text, which
            // SaveButton_Clicked later copies into DraftEntrylistitems. The media file is disposed
            // only after its stream has been copied.
            using (var memoryStream = new MemoryStream())
            {
                using (var stream = selectedImageFile.GetStream()) stream.CopyTo(memoryStream);
                var bytes = memoryStream.ToArray();
                leftsideimage = Convert.ToBase64String(bytes);
                selectedImageFile.Dispose();
            }

        }
        /// <summary>
        /// Works like uploadImage_leftside, but uses pickpath, showrightImage and rightsideimage.
        /// </summary>
        public async void uploadImage_rightside(object sender, EventArgs e)
        {

            await CrossMedia.Current.Initialize();

            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                return;
            }

            var mediaOptions = new PickMediaOptions()
            {
                PhotoSize = PhotoSize.Small,
                CompressionQuality = 50,
                MaxWidthHeight = 800
            };

            var selectedImageFile = await CrossMedia.Current.PickPhotoAsync(mediaOptions);
            if (selectedImageFile == null)
            {
                return;
            }
            pickpath = selectedImageFile.Path.ToString();
            showrightImage.Source = ImageSource.FromStream(() =>
            {
                return File.OpenRead(pickpath);
            });
            using (var memoryStream = new MemoryStream())
            {
                using (var stream = selectedImageFile.GetStream()) stream.CopyTo(memoryStream);
                var bytes = memoryStream.ToArray();
                rightsideimage = Convert.ToBase64String(bytes);
                selectedImageFile.Dispose();
            }
        }
        /// <summary>
        /// The incident record that the picker handlers and save fill in. It must be assigned
        /// before any picker or save is used, since those handlers set its properties directly.
        /// </summary>
        public Incidents DraftEntrylistitems
        {
            get;
            set;
        }

        void SaveButton_Clicked(object sender, EventArgs e)
        {
            // The record is changed and the event raised only when validation passes; a failed
            // check leaves the warning on screen and saves nothing.
            if (Is_Valid_Entry())
            {
                // ToString is called on both image fields, so a photo needs to have been picked
                // for each side before saving.
                DraftEntrylistitems.LeftsideImage = leftsideimage.ToString();
                DraftEntrylistitems.RightsideImage = rightsideimage.ToString();
                SaveButtonEventHandler?.Invoke(this, e);
            }
        }
        public bool Is_Valid_Entry()
        {
            // The checks run in a fixed order, and the first one that fails shows its message and
            // skips the rest. Red text in a label is taken to mean its choice hasn't been made
            // yet.
            bool isValidEntry = true;

            var Incident_Time = IncidentTime;
            var Description = incidentdesc.Text;
            if (InputResultLabel2.TextColor == Color.Red)
            {
                // The warning stack is only ever shown here; nothing in this method hides it again
                // when the entry is valid.
                warningstack.IsVisible = true;
                warninglabel.Text = "Select Plant Type Before Proceeding!";
                isValidEntry = false;
            }
            else if (SelectedAreaLabel.TextColor == Color.Red)
            {
                warningstack.IsVisible = true;
                warninglabel.Text = "Select Area Type Before Proceeding!";
                isValidEntry = false;
            }
            else if (SelectedIncidentLabel.TextColor == Color.Red)
            {
                warningstack.IsVisible = true;
                warninglabel.Text = "Select Incident Type Before Proceeding!";
                isValidEntry = false;
            }
            else if (SelectedCauseLabel.TextColor == Color.Red)
            {
                warningstack.IsVisible = true;
                warninglabel.Text = "Select Cause Type Before Proceeding!";
                isValidEntry = false;
            }
            else if (SeverityLabel.Text == "0")
            {
                warningstack.IsVisible = true;
                warninglabel.Text = "Select Severity Level Before Proceeding!";
                isValidEntry = false;
            }
            else if (SelectedHeaderlabel.TextColor == Color.Red)
            {
                warningstack.IsVisible = true;
                warninglabel.Text = "Kindly give an Incident Header!";
                isValidEntry = false;
            }
            else if (string.IsNullOrEmpty(Incident_Time))
            {
                warningstack.IsVisible = true;
                warninglabel.Text = "Select Incident DATETIME first!";
                isValidEntry = false;
            }
            else if (string.IsNullOrEmpty(Description))
            {
                warningstack.IsVisible = true;
                warninglabel.Text = "Description Can't be Empty!";
                isValidEntry = false;
            }
            else if (IncidentTime != null)
            {
                // ParseExact needs IncidentDate in exactly MM/dd/yyyy form and throws
                // FormatException if it is not.
                DateTime dt =DateTime.ParseExact(IncidentDate, "MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                // The comparison is strict, so today's date passes while tomorrow's date fails. A
                // parsed date has no time of day, so only the calendar day counts.
                if (DateTime.Today < dt)
                {
                    warningstack.IsVisible = true;
                    warninglabel.Text = "Incident Date can't be future Date!";
                    isValidEntry = false;
                }
                
            }
            return isValidEntry;
        }
        /// <summary>
        /// Cancel raises its event without validating the form or copying the images into the
        /// record.
        /// </summary>
        void CancelButton_Clicked(object sender, EventArgs e)
        {
            CancelButtonEventHandler?.Invoke(this, e);
        }
    }
}
