/*
 * Shows an incident's details so a user can record the action taken on it, collecting the entries
 * into a CarrySOFvalidation record that the hosting page reads. The constructor fills the
 * read-only labels from an EntityActioned model, seeds the record, and wires text-change handlers
 * that copy the cause and description into the record as they are typed. An image button opens a
 * GetCamGallery popup whose choice leads either to a gallery pick or to a camera capture, and
 * either one replaces the record's ACTIONIMAGE with the new photo as base64. Save and Cancel do
 * not persist anything here; they raise SaveButtonEventHandler and CancelButtonEventHandler for
 * the host to act on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Rg.Plugins.Popup.Services;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BELDENOR.Models;
using System.Net.NetworkInformation;
using Plugin.Geolocator.Abstractions;
using Plugin.Geolocator;
using SQLite;
using Path = System.IO.Path;
using Newtonsoft.Json.Linq;

namespace BELDENOR.Assets.CustomViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class INCActionTakenView : ContentView
    {
        /// <summary>
        /// Set only by the constructor, from INC_ID; typeid, TargetDate and the assignment fields
        /// are not written anywhere in this class.
        /// </summary>
        public string incid;
        public string typeid;
        public string typeid2;
        public string causeid;
        public string TargetDate;
        public string Incidentassignempid;
        public string Incidentassignemail;

        /// <summary>
        /// Raised with this view as sender, so a subscriber can cast it back and read
        /// ValidateEntrylistitems.
        /// </summary>
        public EventHandler SaveButtonEventHandler { get; set; }
        public EventHandler CancelButtonEventHandler { get; set; }
        public CarrySOFvalidation ValidateEntrylistitems { get; set; }

        /// <summary>
        /// Fixed base64 string that stays in the record as ACTIONIMAGE until a gallery pick or
        /// camera capture replaces it.
        /// </summary>
        public string actionimage = "/9j/4AAQSkZJRgABAQAAAQABAAD/2wBDABALDA4MChAODQ4SERATGCgaGBYWGDEjJR0oOjM9PDkzODdASFxOQERXRTc4UG1RV19iZ2hnPk1xeXBkeFxlZ2P/2wBDARESEhgVGC8aGi9jQjhCY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2P/wAARCAAqADIDASIAAhEBAxEB/8QAGwAAAwEBAAMAAAAAAAAAAAAAAAUGBAMBAgf/xAA6EAABAgQDAwcLAwUAAAAAAAABAgMABAUREiExBhNBFBUWImGy0jVRU1RVcXOSk6LRNoGCQ1KRocH/xAAZAQADAQEBAAAAAAAAAAAAAAABAgQFAAP/xAAkEQACAQIEBwEAAAAAAAAAAAABAgADERMiMVESFCFhcaHRsf/aAAwDAQACEQMRAD8AZUxmp11L04qqOyyd5hCGyq2g4XFhmI29H6h7emvu8UGxfkl3457qYoY96lQqxAk1KmrICdfJk90fqHt6a+7xQdH6h7emvu8UM6jUeQ/0VODdOOEpOmG2vYcWvD3XI7ofUp5KAgFJC7rQq4SUqAAOWpucuFjrA43tf5Gw6d7fYl6P1D29Nfd4oy1SmVCnU92a56mnN3bq3UL3IGuLtirhTtR+n5r+HfEclRiwBgekoUkfpk6ja+opQlJbl1ECxUUG57cjBCCCLcJNpBjVN5bbF+SXfjnupihie2L8ku/HPdTDdwTCloAU4kY1JUpGEDCUkhVjcmxsOGdza0Q1RnM0aJtTE4Ozc4ylZ5Pvihwp6iCMYDWK411Xlx82saFuupfbSlOJKncKjgIwpwE68c7Z6Z21gmhMkJ3Bw2cQTYjrJxdYEEaYc8jf/vNHLRLyZUAXAE8oFwCSQAezK5Vl/bbjkusbqDO0s8t5CFrQWyptCy2Um6Sb3F+Pu4fuIwbUfp+a/h3xGxhp9LpDj7y0oNwVYLLBGhskEWI/3qdAqrCZlOyr/LFlbxDZNynI3TcZADW/n98MgzjyIrnIR2Mh4III0pkyjoNcl6PKOys0y/vd6VEJSMsgLG5GeUM+mFP9DNfKnxQ4dkJN5wuPSjDizqpbYJP7x6810/1GV+in8RGQjZiJeC6ZQdIp6YU/0M18qfFB0wp/oZr5U+KG3NdP9Rlfop/EHNdP9Rlfop/EDgTaHEqb+op6YU/0M18qfFGKs7SSc/S3pVlt9K14bFaQBkoHz9kUfNdP9Rlfop/EeUU6RQtK0SUulSTcKDSQQf8AEEKi9QICzsLE69pCtbP1R5lDrcriQtIUk7xIuDpxgj6JBC8y+0blE3M//9k=";
        public INCActionTakenView(EntityActioned newincidentapprovemodel)
        {
            InitializeComponent();
            // Must be created before the record assignments further down and before any text
            // change can reach the handlers.
            ValidateEntrylistitems = new CarrySOFvalidation();

            SaveButton.Clicked += SaveButton_Clicked;
            CancelButton.Clicked += CancelButton_Clicked;

            incid = newincidentapprovemodel.INC_ID.ToString();
            INCidEntry.Text = "INCIDENT ID : " + newincidentapprovemodel.INC_ID;
            INCnameEntry.Text = newincidentapprovemodel.INC_OPEN_EMPNAME;
            INCheaderEntry.Text = newincidentapprovemodel.INC_OPEN_HEADER;
            INCoccurDate.Text = newincidentapprovemodel.INC_OCCUR_DATETIME;
            INCtimeEntry.Text = newincidentapprovemodel.INC_OPEN_DATETIME;
            // INCoccurDate and INCtimeoccur both show INC_OCCUR_DATETIME.
            INCtimeoccur.Text = newincidentapprovemodel.INC_OCCUR_DATETIME;
            INCtimetarget.Text = newincidentapprovemodel.INC_TARGET_DATE;
            INCplantEntry.Text = newincidentapprovemodel.INC_PLANT;
            INCdeptEntry.Text = newincidentapprovemodel.INC_DEPT;
            INClocationEntry.Text = newincidentapprovemodel.INC_LOCATION;
            SelectedIncidentLabel.Text = newincidentapprovemodel.INC_TYPE;
            SelectedCauseLabel.Text = newincidentapprovemodel.INC_CAUSE;
            INCdescEntry.Text = newincidentapprovemodel.INC_DESC;

            typeid2 = newincidentapprovemodel.INC_TYPE;
            causeid = newincidentapprovemodel.INC_CAUSE;


            actionimagebtn.Clicked += actionimagebtn_Clicked;

            // COMMENT and STATUS get fixed values here, and nothing in this view changes them
            // later.
            ValidateEntrylistitems.INCIDENTID = newincidentapprovemodel.INC_ID.ToString();
            ValidateEntrylistitems.ACTIONIMAGE = actionimage;
            ValidateEntrylistitems.COMMENT = "APPROVED";
            ValidateEntrylistitems.STATUS = "VALIDATED";
            // Each keystroke copies the whole text, so the record always matches the entries
            // without a separate read at save time.
            Incidentactualcause.TextChanged += Incidentactualcause_Textchange;
            Incidentactiondesc.TextChanged += Incidentactiondesc_Textchange;

            SeverityLabel.Text = newincidentapprovemodel.INC_SEVERITY.ToString();

        }


        public void Incidentactualcause_Textchange(object sender, EventArgs e)
        {
            ValidateEntrylistitems.ACTIONCAUSE = Incidentactualcause.Text;
        }
        public void Incidentactiondesc_Textchange(object sender, EventArgs e)
        {
            ValidateEntrylistitems.ACTIONDESC = Incidentactiondesc.Text;
        }

        /// <summary>
        /// An activity-indicator popup is pushed first and popped on both branches. The check only
        /// rejects null or empty text, so an entry holding just spaces passes.
        /// </summary>
        async void SaveButton_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.PushAsync(new InputAlertDialogBase<string>(new Activityindicator()), true);
            if (!string.IsNullOrEmpty(Incidentactualcause.Text) && !string.IsNullOrEmpty(Incidentactiondesc.Text))
            {
                // The indicator is popped as soon as the subscribers return.
                SaveButtonEventHandler?.Invoke(this, e);

                await PopupNavigation.PopAsync(true);

            }
            else
            {
                // The warning stays visible after a later successful save, since nothing here
                // hides it again.
                warningstack.IsVisible = true;
                warninglabel.Text = "All fields are Not filled Properly !";
                await PopupNavigation.PopAsync(true);
            }
        }



        async void actionimagebtn_Clicked(object sender, EventArgs e)
        {
            // The string returned by the popup is discarded; the photo itself arrives through the
            // image methods.
            await Opencameraorgallery();
        }

        /// <summary>
        /// Each of the three popup events completes the popup's task with SelectionResult, and
        /// TrySetResult means only the first one counts. Its Save event starts a gallery pick, its
        /// Cancel event starts a camera capture, and NewCancel only closes. The popup is pushed,
        /// its task awaited, and then popped.
        /// </summary>
        private async Task<string> Opencameraorgallery()
        {
            var getCamGallery = new GetCamGallery("TEST");

            var popup = new InputAlertDialogBase<string>(getCamGallery);

            getCamGallery.SaveButtonEventHandler += (sender, obj) =>
            {
                popup.PageClosedTaskCompletionSource.TrySetResult(((GetCamGallery)sender).SelectionResult);
                // uploadImage_action is async void, so it starts without being awaited and runs
                // while the popup closes.
                uploadImage_action();
            };

            getCamGallery.CancelButtonEventHandler += (sender, obj) =>
            {
                popup.PageClosedTaskCompletionSource.TrySetResult(((GetCamGallery)sender).SelectionResult);
                clickImage_action();
            };

            getCamGallery.NewCancelButtonEventHandler += (sender, obj) =>
            {
                popup.PageClosedTaskCompletionSource.TrySetResult(((GetCamGallery)sender).SelectionResult);

            };

            await PopupNavigation.PushAsync(popup, true);
            var result = await popup.PageClosedTask;

            await PopupNavigation.PopAsync(true);

            // This return string value is the popups result
            return result;
        }


        /// <summary>
        /// Picks a photo from the gallery, previews it, and stores it as base64. If picking is
        /// unsupported or the user backs out, it returns early and leaves the previous image and
        /// ACTIONIMAGE untouched.
        /// </summary>
        async void uploadImage_action()
        {
            await CrossMedia.Current.Initialize();

            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                return;
            }
            // The picked photo is scaled down to a longest side of at most 800 pixels and
            // recompressed at quality 50, which keeps the base64 text small.
            PickMediaOptions pick_options = new PickMediaOptions
            {
                PhotoSize = PhotoSize.Small,
                CompressionQuality = 50,
                MaxWidthHeight = 800
            };

            MediaFile selectedImageFile = await CrossMedia.Current.PickPhotoAsync(pick_options);

            if (selectedImageFile == null)
            {
                return;
            }
            string path = selectedImageFile.Path;
            // The preview reopens the file from its path whenever the image source asks for a
            // stream, so it does not depend on the MediaFile being kept.
            showleftImage.Source = ImageSource.FromStream(() =>
            {
                return File.OpenRead(path);
            });
            using (var memoryStream = new MemoryStream())
            {
                // The photo is copied fully into memory before encoding; base64 uses 4 characters
                // per 3 bytes, so a 300,000-byte photo becomes a 400,000-character string.
                using (var stream = selectedImageFile.GetStream()) stream.CopyTo(memoryStream);

                //here you have a byte[]
                var imageBytes = memoryStream.ToArray();
                actionimage = Convert.ToBase64String(imageBytes);
                ValidateEntrylistitems.ACTIONIMAGE = actionimage;
                selectedImageFile.Dispose();
            }
        }



        /// <summary>
        /// Takes a photo with the camera and stores it as base64 the same way. The file is saved
        /// under the Receipts folder and the album, named with a 14-digit UTC timestamp plus .jpg.
        /// </summary>
        async void clickImage_action()
        {
            await CrossMedia.Current.Initialize();

            if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
            {
                return;
            }
            var options = new StoreCameraMediaOptions
            {
                PhotoSize = PhotoSize.Small,
                Directory = "Receipts",
                Name = $"{DateTime.UtcNow:yyyyMMddHHmmss}.jpg",
                AllowCropping = true,
                SaveToAlbum = true,
                CompressionQuality = 50,
                MaxWidthHeight = 800
            };
            // A null result means the user cancelled the camera, and the method returns with
            // nothing changed.
            var selectedImageFile = await CrossMedia.Current.TakePhotoAsync(options);
            if (selectedImageFile == null)
            {
                return;
            }
            using (var memoryStream = new MemoryStream())
            {
                using (var stream = selectedImageFile.GetStream()) stream.CopyTo(memoryStream);

                //here you have a byte[]
                var imageBytes = memoryStream.ToArray();
                actionimage = Convert.ToBase64String(imageBytes);
                ValidateEntrylistitems.ACTIONIMAGE = actionimage;
            }
            // The preview is set after encoding. When the image source runs the lambda, it opens a
            // new stream and then disposes the MediaFile.
            showleftImage.Source = ImageSource.FromStream(() =>
            {
                var stream = selectedImageFile.GetStream();
                selectedImageFile.Dispose();
                return stream;
            });
        }



        /// <summary>
        /// Forwards the click with no checks and leaves the entered values in the record.
        /// </summary>
        private void CancelButton_Clicked(object sender, EventArgs e)
        {
            CancelButtonEventHandler?.Invoke(this, e);
        }

    }
}
