/*
 * A form view for closing an incident's safety action. The constructor fills read-only labels from
 * an EntityActioned record and seeds a CarrySOFvalidation object that the host reads. The user's
 * edits to type, cause, severity and action photo are written back into that object. Type, cause
 * and severity are picked in popups that are pushed, awaited through a TaskCompletionSource and
 * then popped. The photo comes from the gallery or the camera and is stored as base64. Two buttons
 * fetch the incident's stored images by ID and show them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BELDENOR.Models;

using Rg.Plugins.Popup.Services;
using SQLite;
using Plugin.Media;
using Plugin.Media.Abstractions;

namespace BELDENOR.Assets.CustomViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class INCSafetyCloseView : ContentView
    {
        /// <summary>
        /// Default base64 image sent as ACTIONIMAGE until a photo is picked or taken; both photo
        /// paths overwrite it.
        /// </summary>
        public string actionimage = "/9j/4AAQSkZJRgABAQAAAQABAAD/2wBDABALDA4MChAODQ4SERATGCgaGBYWGDEjJR0oOjM9PDkzODdASFxOQERXRTc4UG1RV19iZ2hnPk1xeXBkeFxlZ2P/2wBDARESEhgVGC8aGi9jQjhCY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2P/wAARCAAqADIDASIAAhEBAxEB/8QAGwAAAwEBAAMAAAAAAAAAAAAAAAUGBAMBAgf/xAA6EAABAgQDAwcLAwUAAAAAAAABAgMABAUREiExBhNBFBUWImGy0jVRU1RVcXOSk6LRNoGCQ1KRocH/xAAZAQADAQEBAAAAAAAAAAAAAAABAgQFAAP/xAAkEQACAQIEBwEAAAAAAAAAAAABAgADERMiMVESFCFhcaHRsf/aAAwDAQACEQMRAD8AZUxmp11L04qqOyyd5hCGyq2g4XFhmI29H6h7emvu8UGxfkl3457qYoY96lQqxAk1KmrICdfJk90fqHt6a+7xQdH6h7emvu8UM6jUeQ/0VODdOOEpOmG2vYcWvD3XI7ofUp5KAgFJC7rQq4SUqAAOWpucuFjrA43tf5Gw6d7fYl6P1D29Nfd4oy1SmVCnU92a56mnN3bq3UL3IGuLtirhTtR+n5r+HfEclRiwBgekoUkfpk6ja+opQlJbl1ECxUUG57cjBCCCLcJNpBjVN5bbF+SXfjnupihie2L8ku/HPdTDdwTCloAU4kY1JUpGEDCUkhVjcmxsOGdza0Q1RnM0aJtTE4Ozc4ylZ5Pvihwp6iCMYDWK411Xlx82saFuupfbSlOJKncKjgIwpwE68c7Z6Z21gmhMkJ3Bw2cQTYjrJxdYEEaYc8jf/vNHLRLyZUAXAE8oFwCSQAezK5Vl/bbjkusbqDO0s8t5CFrQWyptCy2Um6Sb3F+Pu4fuIwbUfp+a/h3xGxhp9LpDj7y0oNwVYLLBGhskEWI/3qdAqrCZlOyr/LFlbxDZNynI3TcZADW/n98MgzjyIrnIR2Mh4III0pkyjoNcl6PKOys0y/vd6VEJSMsgLG5GeUM+mFP9DNfKnxQ4dkJN5wuPSjDizqpbYJP7x6810/1GV+in8RGQjZiJeC6ZQdIp6YU/0M18qfFB0wp/oZr5U+KG3NdP9Rlfop/EHNdP9Rlfop/EDgTaHEqb+op6YU/0M18qfFGKs7SSc/S3pVlt9K14bFaQBkoHz9kUfNdP9Rlfop/EeUU6RQtK0SUulSTcKDSQQf8AEEKi9QICzsLE69pCtbP1R5lDrcriQtIUk7xIuDpxgj6JBC8y+0blE3M//9k=";
        public INCSafetyCloseView(EntityActioned newincidentapprovemodel)
        {
            InitializeComponent();

            // These handlers fire on every property change of the labels, not only Text, so each
            // handler must tolerate repeated calls.
            SelectedIncidentLabel.PropertyChanged += SelectedIncidentLabel_Clicked;
            SelectedCauseLabel.PropertyChanged += SelectedCauseLabel_Clicked;

            ValidateEntrylistitems = new CarrySOFvalidation();


            SaveButton.Clicked += SaveButton_Clicked;
            CancelButton.Clicked += CancelButton_Clicked;
            ReopenButton.Clicked += ReopenButton_Clicked;

            // incid keeps the ID as text so the image-fetch handlers can query by it later.
            incid = newincidentapprovemodel.INC_ID.ToString();
            INCidEntry.Text = "INCIDENT ID : " + newincidentapprovemodel.INC_ID;
            INCnameEntry.Text = newincidentapprovemodel.INC_OPEN_EMPNAME;
            INCheaderEntry.Text = newincidentapprovemodel.INC_OPEN_HEADER;
            INCoccurDate.Text = newincidentapprovemodel.INC_OCCUR_DATETIME;
            INCtimeEntry.Text = newincidentapprovemodel.INC_OPEN_DATETIME;
            INCtimeoccur.Text = newincidentapprovemodel.INC_OCCUR_DATETIME;
            INCtimetarget.Text = newincidentapprovemodel.INC_TARGET_DATE;
            INCpersonattend.Text = newincidentapprovemodel.INC_ACTION_EMPNAME;
            INCtimeattend.Text = newincidentapprovemodel.INC_ACTION_DATETIME;

            INCplantEntry.Text = newincidentapprovemodel.INC_PLANT;
            INCdeptEntry.Text = newincidentapprovemodel.INC_DEPT;

            actionimagebtn.Clicked += actionimagebtn_Clicked;

            INClocationEntry.Text = newincidentapprovemodel.INC_LOCATION;
            INClandmarkEntry.Text = newincidentapprovemodel.INC_OPEN_LANDMARK;

            // The original type, cause and severity go into the "2" labels, so setting them here
            // does not trigger the Selected*Label handlers wired above.
            SelectedIncidentLabel2.Text = newincidentapprovemodel.INC_TYPE;
            SelectedCauseLabel2.Text = newincidentapprovemodel.INC_CAUSE;
            SeverityLabel2.Text = newincidentapprovemodel.INC_SEVERITY.ToString();
            INCdescEntry.Text = newincidentapprovemodel.INC_DESC;

            // typeid2 and causeid keep the record's original values; typeid is filled only once
            // the user picks a type.
            typeid2 = newincidentapprovemodel.INC_TYPE;
            causeid = newincidentapprovemodel.INC_CAUSE;

            ValidateEntrylistitems.INCIDENTID = newincidentapprovemodel.INC_ID.ToString();

            Incidentactiondesc.TextChanged += Incidentactiondesc_Textchange;

            SeverityLabel.PropertyChanged += SeveritylevelButton_Clicked;
            // Called once by hand so the severity colour and ValidateEntrylistitems.SEVERITY are
            // set before the user touches the picker.
            SeveritylevelButton_Clicked(this, EventArgs.Empty);

            ValidateEntrylistitems.ACTIONIMAGE = actionimage;
        }

        public EventHandler SaveButtonEventHandler { get; set; }
        public EventHandler ReopenButtonEventHandler { get; set; }
        public EventHandler CancelButtonEventHandler { get; set; }

        public CarrySOFvalidation ValidateEntrylistitems { get; set; }

        /// <summary>
        /// A label text of "0" means no new level was chosen, so it falls back to the record's
        /// original severity from SeverityLabel2. For example, "0" with original "3" sends "3",
        /// while a picked "2" sends "2".
        /// </summary>
        public void SeveritylevelButton_Clicked(object sender, System.EventArgs e)
        {
            if (SeverityLabel.Text == "0")
            {
                SeverityLabel.TextColor = Color.Red;
                ValidateEntrylistitems.SEVERITY = SeverityLabel2.Text;
            }
            else
            {
                SeverityLabel.TextColor = (Color)Application.Current.Resources["deepbluecolor"];
                ValidateEntrylistitems.SEVERITY = SeverityLabel.Text;
            }
        }

        public string incid;
        public string typeid;
        public string typeid2;
        public string causeid;
        public string TargetDate;
        public string Incidentassignempid;
        public string Incidentassignemail;

        public void SelectedIncidentLabel_Clicked(object sender, System.EventArgs e)
        {
            // Non-Text property changes are ignored, but a plain EventArgs is not a
            // PropertyChangedEventArgs and still passes through.
            if (e is System.ComponentModel.PropertyChangedEventArgs change && change.PropertyName != "Text") return;
            // Changing the type clears the cause, which in turn turns the cause label red through
            // SelectedCauseLabel_Clicked.
            SelectedCauseLabel.Text = "NONE";

            if (SelectedIncidentLabel.Text == "NONE")
            {
                SelectedIncidentLabel.TextColor = Color.Red;
            }
            else
            {
                SelectedIncidentLabel.TextColor = (Color)Application.Current.Resources["deepbluecolor"];
                using (var conn = new SQLiteConnection(App.Databaselocation))
                {
                    conn.Table<TypeDetails>();
                    // Maps the shown type name back to its numeric ID in the local SQLite table
                    // TypeDetails.
                    var resulttype = conn.Query<TypeDetails>("Select INC_Typeid from TypeDetails where INC_Type =?", SelectedIncidentLabel.Text);

                    typeid = resulttype[0].INC_Typeid.ToString();
                    ValidateEntrylistitems.ACTIONTYPE = typeid;
                }

            }

        }

        /// <summary>
        /// Only recolours the label. Running it for every property change has the same effect each
        /// time.
        /// </summary>
        public void SelectedCauseLabel_Clicked(object sender, System.EventArgs e)
        {

            if (SelectedCauseLabel.Text == "NONE")
            {
                SelectedCauseLabel.TextColor = Color.Red;
            }
            else
            {
                SelectedCauseLabel.TextColor = (Color)Application.Current.Resources["deepbluecolor"];
            }

        }

        async void OpenIncidentListButton_Clicked(object sender, System.EventArgs e)
        {
            CarryResult results = await OpenTypeListInputAlertDialog();
            if (results.NAME != null)
            {
                // Setting Text synchronously runs SelectedIncidentLabel_Clicked, which looks up
                // typeid from the database. The next two lines then overwrite it with the popup's
                // VALUE.
                SelectedIncidentLabel.Text = results.NAME;
                ValidateEntrylistitems.ACTIONTYPE = results.VALUE;
                typeid = results.VALUE;
                OpenIncidentListButton.Text = "CHANGE";
            }
            else
            {
                // Cancel leaves NAME unset on the empty CarryResult, so the type is cleared.
                // ACTIONTYPE keeps whatever the label handler last wrote.
                SelectedIncidentLabel.Text = "NONE";
                typeid = "";
                OpenIncidentListButton.Text = "CHANGE";
            }
        }

        /// <summary>
        /// Pushes the picker popup and waits until one of its buttons completes the popup's task.
        /// The popup is then popped and the chosen result returned.
        /// </summary>
        private async Task<CarryResult> OpenTypeListInputAlertDialog()
        {
            GetIncidentView customView = new GetIncidentView("TEST");
            InputAlertDialogBase<CarryResult> popup = new InputAlertDialogBase<CarryResult>(customView);
            customView.SaveButtonEventHandler += (sender, obj) =>
            {
                // Save with an empty VALUE does not complete the task, so the popup stays open
                // until something is chosen or cancel is pressed.
                if (!string.IsNullOrEmpty(((GetIncidentView)sender).SelectionResult.VALUE))
                {
                    popup.PageClosedTaskCompletionSource.TrySetResult(((GetIncidentView)sender).SelectionResult);
                }
            };
            customView.CancelButtonEventHandler += (sender, obj) =>
            {
                // Cancel completes with a blank CarryResult, which callers treat as "no selection"
                // by its null NAME.
                popup.PageClosedTaskCompletionSource.TrySetResult(new CarryResult { });
            };
            await PopupNavigation.PushAsync(popup);
            var result = await popup.PageClosedTask;
            await PopupNavigation.PopAsync();
            return result;
        }

        async void OpenCauseListButton_Clicked(object sender, System.EventArgs e)
        {
            CarryResult results = await OpenCauseListInputAlertDialog();
            if (results.NAME != null)
            {
                SelectedCauseLabel.Text = results.NAME;
                ValidateEntrylistitems.ACTIONCAUSE = results.VALUE;
                causeid = results.VALUE;
                OpenCauseListButton.Text = "CHANGE";
            }
            else
            {
                SelectedCauseLabel.Text = "NONE";
                causeid = "";
                OpenCauseListButton.Text = "CHANGE";
            }
        }

        private async Task<CarryResult> OpenCauseListInputAlertDialog()
        {
            // The cause picker is built from the current typeid, so causes follow the type
            // selected in this view.
            GetCauseView customView = new GetCauseView(typeid);
            InputAlertDialogBase<CarryResult> popup = new InputAlertDialogBase<CarryResult>(customView);
            customView.SaveButtonEventHandler += (sender, obj) =>
            {
                if (!string.IsNullOrEmpty(((GetCauseView)sender).SelectionResult.VALUE))

                {
                    popup.PageClosedTaskCompletionSource.TrySetResult(((GetCauseView)sender).SelectionResult);
                }
            };
            customView.CancelButtonEventHandler += (sender, obj) =>
            {
                popup.PageClosedTaskCompletionSource.TrySetResult(new CarryResult { });
            };
            await PopupNavigation.PushAsync(popup);
            var result = await popup.PageClosedTask;
            await PopupNavigation.PopAsync();
            return result;
        }

        async void OpenSeveritylevel_Clicked(object sender, System.EventArgs e)
        {

            CarryResult results = await SeveritylevelButtonOpen();
            if (results.NAME != null)
            {
                // Setting the text raises PropertyChanged, which runs SeveritylevelButton_Clicked
                // and updates SEVERITY.
                SeverityLabel.Text = results.NAME;
                SeveritylevelButton.Text = "CHANGE";
            }
            else
            {
                // "0" makes SeveritylevelButton_Clicked fall back to the original severity.
                SeverityLabel.Text = "0";
                SeveritylevelButton.Text = "CHANGE";
            }
        }
        private async Task<CarryResult> SeveritylevelButtonOpen()
        {
            GetSeverityView customView = new GetSeverityView("TEST");
            InputAlertDialogBase<CarryResult> popup = new InputAlertDialogBase<CarryResult>(customView);
            customView.SaveButtonEventHandler += (sender, obj) =>
            {
                if (!string.IsNullOrEmpty(((GetSeverityView)sender).SelectionResult.VALUE))
                {
                    popup.PageClosedTaskCompletionSource.TrySetResult(((GetSeverityView)sender).SelectionResult);
                }
            };
            customView.CancelButtonEventHandler += (sender, obj) =>
            {
                popup.PageClosedTaskCompletionSource.TrySetResult(new CarryResult { });
            };
            await PopupNavigation.PushAsync(popup);
            var result = await popup.PageClosedTask;
            await PopupNavigation.PopAsync();
            return result;
        }

        private async void actionimagebtn_Clicked(object sender, EventArgs e)
        {
            await Opencameraorgallery();
        }
        /// <summary>
        /// The popup's three buttons map to gallery (Save), camera (Cancel) and close (NewCancel).
        /// The async void photo methods start while the popup is still being popped, and the result
        /// string is not used by the caller.
        /// </summary>
        private async Task<string> Opencameraorgallery()
        {
            GetCamGallery customView = new GetCamGallery("TEST");
            InputAlertDialogBase<string> popup = new InputAlertDialogBase<string>(customView);
            customView.SaveButtonEventHandler += (sender, obj) =>
            {

                popup.PageClosedTaskCompletionSource.TrySetResult(((GetCamGallery)sender).SelectionResult);
                // Fire-and-forget: the gallery picker runs on its own after the popup task
                // completes.
                uploadImage_action();
            };
            customView.CancelButtonEventHandler += (sender, obj) =>
            {

                popup.PageClosedTaskCompletionSource.TrySetResult(((GetCamGallery)sender).SelectionResult);
                clickImage_action();
            };
            customView.NewCancelButtonEventHandler += (sender, obj) =>
            {

                popup.PageClosedTaskCompletionSource.TrySetResult(((GetCamGallery)sender).SelectionResult);
            };


            await PopupNavigation.PushAsync(popup);
            var result = await popup.PageClosedTask;
            await PopupNavigation.PopAsync();
            return result;
        }

        /// <summary>
        /// Opens the gallery, previews the chosen file and stores its bytes as base64 in
        /// actionimage and ACTIONIMAGE. It returns quietly if picking is unsupported or the user
        /// cancels.
        /// </summary>
        private async void uploadImage_action()
        {
            //Open media
            await CrossMedia.Current.Initialize();

            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                return;
            }

            // The photo is scaled to at most 800 px on its longer side at 50% JPEG quality, which
            // keeps the base64 string small.
            var _settings = new PickMediaOptions()
            {
                PhotoSize = Plugin.Media.Abstractions.PhotoSize.Small,
                CompressionQuality = 50,
                MaxWidthHeight = 800

            };

            //Captura a image selecionada
            MediaFile selectedImageFile = await CrossMedia.Current.PickPhotoAsync(_settings);


            //Verifica se há imagem
            if (selectedImageFile == null)
            {
                return;
            }

            //Apresenta a imagem na tela
            string path = selectedImageFile.Path;
            // The preview reopens the file by path each time the image source asks for a stream,
            // so it does not depend on selectedImageFile staying undisposed.
            showleftImage.Source = ImageSource.FromStream(() =>
            {
                return System.IO.File.OpenRead(path);
            });



            using (var memory = new System.IO.MemoryStream())
            {

                // The whole stream is copied into memory so it can be converted in one call. For
                // example, 3 bytes become 4 base64 characters and 300 KB becomes about 400 KB of
                // text.
                using (var stream = selectedImageFile.GetStream()) stream.CopyTo(memory);
                byte[] imageBytes = memory.ToArray();
                actionimage = Convert.ToBase64String(imageBytes);
                ValidateEntrylistitems.ACTIONIMAGE = actionimage;
                selectedImageFile.Dispose();
            }

        }

        /// <summary>
        /// Takes a photo with the camera and stores it as base64 the same way as the gallery path.
        /// The same size limits apply, plus optional cropping and a copy saved to the album.
        /// </summary>
        private async void clickImage_action()
        {
            //Open media
            await CrossMedia.Current.Initialize();
            if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
            {
                return;
            }

            //Captura a image 
            var _settings_camera = new Plugin.Media.Abstractions.StoreCameraMediaOptions()
            {
                PhotoSize = Plugin.Media.Abstractions.PhotoSize.Small,
                Directory = "Receipts",
                Name = $"{DateTime.UtcNow:yyyyMMddHHmmss}.jpg",
                AllowCropping = true,
                SaveToAlbum = true,
                CompressionQuality = 50,
                MaxWidthHeight = 800

            };
            MediaFile selectedImageFile = await CrossMedia.Current.TakePhotoAsync(_settings_camera);
            if (selectedImageFile == null)
            {
                return;
            }



            using (var memory = new System.IO.MemoryStream())
            {

                using (var stream = selectedImageFile.GetStream()) stream.CopyTo(memory);
                byte[] imageBytes = memory.ToArray();

                actionimage = Convert.ToBase64String(imageBytes);
                ValidateEntrylistitems.ACTIONIMAGE = actionimage;


            }

            //Apresenta a imagem na tela
            showleftImage.Source = ImageSource.FromStream(() =>
            {
                // The preview asks the media file for a fresh stream and then disposes the file,
                // so the file stays open until the image first loads.
                System.IO.Stream stream = selectedImageFile.GetStream();
                selectedImageFile.Dispose();
                return stream;
            });

        }

        /// <summary>
        /// Loads the incident's first stored image for incid and shows a spinner while waiting. If
        /// several records come back, the last one processed is what stays on screen.
        /// </summary>
        private async void ShowImage1_Clicked(object sender, EventArgs e)
        {
            loadimage1.IsVisible = true;
            loadimage1.IsRunning = true;

            foreach (var image in await GetAnyImageDetails.GetJsonData(incid, "INC_IMAGE1"))
            {
                if (image != null)
                {
                    // The decoded bytes are captured by the lambda, so each call to the stream
                    // factory gets a fresh MemoryStream over the same data.
                    byte[] imageBytes = Convert.FromBase64String(image.INC_IMAGE);
                    showuploadImage.Source = ImageSource.FromStream(() => new System.IO.MemoryStream(imageBytes));
                }

                else
                {

                    // A null record shows the bundled placeholder image instead.
                    showuploadImage.Source = "Dimage.png";

                }
            }

            loadimage1.IsVisible = false;
            loadimage1.IsRunning = false;



        }
        /// <summary>
        /// Same as ShowImage1_Clicked, but for the second image field, INC_IMAGE2, shown in
        /// show1stpickPicture.
        /// </summary>
        private async void ShowImage2_Clicked(object sender, EventArgs e)
        {
            loadimage2.IsVisible = true;
            loadimage2.IsRunning = true;

            foreach (var image in await GetAnyImageDetails.GetJsonData(incid, "INC_IMAGE2"))
            {
                if (image != null)
                {

                    byte[] imageBytes = Convert.FromBase64String(image.INC_IMAGE);
                    show1stpickPicture.Source = ImageSource.FromStream(() => new System.IO.MemoryStream(imageBytes));

                }

                else
                {

                    show1stpickPicture.Source = "Dimage.png";

                }
            }

            loadimage2.IsVisible = false;
            loadimage2.IsRunning = false;
        }
    }
}
