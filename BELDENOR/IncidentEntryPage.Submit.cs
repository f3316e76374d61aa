/*
 * Drives the incident entry form's list pickers, photo capture and submission. Each selection
 * button opens a popup through the same pattern: a view is wrapped in InputAlertDialogBase, the
 * view's buttons complete the dialog's TaskCompletionSource, and the handler awaits that task,
 * pops the popup and writes the result into labels and id fields such as causeid. Photo buttons
 * keep a file path for preview and drafts and a Base64 copy for upload, and a camera capture also
 * reads GPS coordinates and sets livephoto. Drafts go to the local SQLite database while both
 * raise buttons send the form through RestAPI, and each save path, on success, rebuilds the page
 * with InitializeComponent, reattaches handlers and clears the shared photo and location fields.
 */
using Plugin.Geolocator;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Rg.Plugins.Popup.Services;
using SQLite;
using System;
using System.Collections.Generic;
using System.IO;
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
    public partial class IncidentEntryPage : ContentPage
    {

        //calling Incident category 
        private async Task<CarryResult> OpenTypeListInputAlertDialog()
        {
            // The popup waits for the first result set on its PageClosedTaskCompletionSource; the
            // handlers below decide when that happens.
            var template = new GetIncidentView("TEST");
            var popup = new InputAlertDialogBase<CarryResult>(template);
            template.SaveButtonEventHandler += async (sender, obj) =>
            {
                // Save with an empty VALUE sets no result, so the dialog stays open until a real
                // selection is made or Cancel is pressed.
                if (!string.IsNullOrEmpty(((GetIncidentView)sender).SelectionResult.VALUE))
                {
                    popup.PageClosedTaskCompletionSource.TrySetResult(((GetIncidentView)sender).SelectionResult);
                }
            };
            template.CancelButtonEventHandler += async (sender, obj) =>
            {
                // Cancel completes the dialog with a new, empty CarryResult; callers check its
                // NAME against null to tell this apart from a choice.
                popup.PageClosedTaskCompletionSource.TrySetResult(new CarryResult());
            };
            await PopupNavigation.PushAsync(popup);

            // Execution resumes only after one of the handlers calls TrySetResult; any later call
            // is ignored because a TaskCompletionSource completes once.
            var result = await popup.PageClosedTask;
            // The handlers never close the dialog themselves, so it is popped here after the
            // result arrives.
            await PopupNavigation.PopAsync();

            return result;
        }
        //calling out cause list 
        async void OpenCauseListButton_Clicked(object sender, EventArgs e)
        {
            var result = await OpenCauseListInputAlertDialog();

            // A null NAME means the dialog was cancelled; in both branches the button text becomes
            // CHANGE.
            if (result.NAME != null)
            {
                SelectedCauseLabel.Text = $"{result.NAME}";
                // causeid keeps the selected VALUE, the key that drafts store as Causeid and the
                // raise buttons send.
                causeid = result.VALUE;
                OpenCauseListButton.Text = "CHANGE";
            }
            else
            {
                SelectedCauseLabel.Text = "NONE";
                // This is an empty string, not null, so the draft's null check that turns causeid
                // into "0" does not apply after a cancel and the draft stores an empty Causeid.
                causeid = "";
                OpenCauseListButton.Text = "CHANGE";
            }
        }

        private async Task<CarryResult> OpenCauseListInputAlertDialog()
        {
            // The cause list is built from the current typeid, so it depends on the incident type
            // chosen before it.
            var template = new GetCauseView(typeid);
            var popup = new InputAlertDialogBase<CarryResult>(template);
            template.SaveButtonEventHandler += async (sender, obj) =>
            {
                // As with the other lists, an empty VALUE keeps the dialog open.
                if (!string.IsNullOrEmpty(((GetCauseView)sender).SelectionResult.VALUE))
                {
                    popup.PageClosedTaskCompletionSource.TrySetResult(((GetCauseView)sender).SelectionResult);
                }
            };
            template.CancelButtonEventHandler += async (sender, obj) =>
            {
                popup.PageClosedTaskCompletionSource.TrySetResult(new CarryResult());
            };
            await PopupNavigation.PushAsync(popup);

            var result = await popup.PageClosedTask;
            await PopupNavigation.PopAsync();

            return result;
        }
        //calling out Header button function
        async void SelectedHeaderbutton_Onclicked(object sender, EventArgs e)
        {
            var result = await Openheaderlist();

            if (result.NAME != null)
            {
                // Only the header's display text is kept and no id field is set; drafts and
                // uploads read SelectedHeaderlabel.Text directly.
                SelectedHeaderlabel.Text = $"{result.NAME}";
                SelectedHeaderbutton.Text = "CHANGE";
            }
            else
            {
                SelectedHeaderlabel.Text = "NONE";
                SelectedHeaderbutton.Text = "CHANGE";
            }
        }

        private async Task<CarryResult> Openheaderlist() //funtion for opening out Header popup
        {
            var template = new GetHeaderView("TEST");
            var popup = new InputAlertDialogBase<CarryResult>(template);
            template.SaveButtonEventHandler += async (sender, obj) =>
            {
                if (!string.IsNullOrEmpty(((GetHeaderView)sender).SelectionResult.VALUE))
                {
                    popup.PageClosedTaskCompletionSource.TrySetResult(((GetHeaderView)sender).SelectionResult);
                }
            };
            template.CancelButtonEventHandler += async (sender, obj) =>
            {
                popup.PageClosedTaskCompletionSource.TrySetResult(new CarryResult());
            };
            await PopupNavigation.PushAsync(popup);

            var result = await popup.PageClosedTask;
            await PopupNavigation.PopAsync();

            return result;
        }

        async void leftsideimagebtn_Clicked(object sender, EventArgs e)
        {
            // The platform IGps service is invoked before the source dialog opens; the string the
            // dialog returns is not used by this handler.
            DependencyService.Get<IGps>().View();
            await Opencameraorgallery_leftside();

        }
        private async Task<string> Opencameraorgallery_leftside()
        {
            // The view's three buttons map to gallery pick (Save), camera capture (Cancel) and
            // plain close (NewCancel); each completes the dialog with the view's SelectionResult.
            var template = new GetCamGallery("TEST");
            var popup = new InputAlertDialogBase<string>(template);
            template.SaveButtonEventHandler += async (sender, obj) =>
            {
                popup.PageClosedTaskCompletionSource.TrySetResult(((GetCamGallery)sender).SelectionResult);
                // uploadImage_leftside is async void and not awaited, so the gallery picker runs
                // while this method pops the dialog and returns; the image fields fill in later.
                uploadImage_leftside();
            };
            template.CancelButtonEventHandler += async (sender, obj) =>
            {
                popup.PageClosedTaskCompletionSource.TrySetResult(((GetCamGallery)sender).SelectionResult);
                // Camera capture starts the same way, detached from the dialog's lifetime.
                clickImage_leftside();
            };
            template.NewCancelButtonEventHandler += async (sender, obj) =>
            {
                // Closing without a choice leaves the current left image fields untouched.
                popup.PageClosedTaskCompletionSource.TrySetResult(((GetCamGallery)sender).SelectionResult);
            };
            await PopupNavigation.PushAsync(popup);

            var result = await popup.PageClosedTask;
            await PopupNavigation.PopAsync();

            return result;
        }
        //right side image clickfunction

        async void rightsideimagebtn_Clicked(object sender, EventArgs e)
        {
            DependencyService.Get<IGps>().View();
            // Same flow as the left image, but the results land in pickpath, rightsideimage and
            // showrightImage.
            await Opencameraorgallery_rightside();
        }
        private async Task<string> Opencameraorgallery_rightside()
        {
            var template = new GetCamGallery("TEST");
            var popup = new InputAlertDialogBase<string>(template);
            template.SaveButtonEventHandler += async (sender, obj) =>
            {
                popup.PageClosedTaskCompletionSource.TrySetResult(((GetCamGallery)sender).SelectionResult);
                // Gallery pick for the right image, started without awaiting it.
                uploadImage_rightside();
            };
            template.CancelButtonEventHandler += async (sender, obj) =>
            {
                popup.PageClosedTaskCompletionSource.TrySetResult(((GetCamGallery)sender).SelectionResult);
                // Camera capture for the right image, also not awaited.
                clickImage_rightside();
            };
            template.NewCancelButtonEventHandler += async (sender, obj) =>
            {
                popup.PageClosedTaskCompletionSource.TrySetResult(((GetCamGallery)sender).SelectionResult);
            };
            await PopupNavigation.PushAsync(popup);

            var result = await popup.PageClosedTask;
            await PopupNavigation.PopAsync();

            return result;
        }

        //calling out severity level
        async void OpenSeveritylevel_Clicked(object sender, EventArgs e)
        {
            var result = await SeveritylevelButtonOpen();

            if (result.NAME != null)
            {
                SeverityLabel.Text = $"{result.NAME}";
                SeveritylevelButton.Text = "CHANGE";
            }
            else
            {
                // With no severity chosen the label shows "0" rather than "NONE", and that label
                // text is what drafts and uploads send as Severity.
                SeverityLabel.Text = "0";
                SeveritylevelButton.Text = "CHANGE";
            }
        }

        private async Task<CarryResult> SeveritylevelButtonOpen() //funtion for opening out Severity popup
        {
            var template = new GetSeverityView("TEST");
            var popup = new InputAlertDialogBase<CarryResult>(template);
            template.SaveButtonEventHandler += async (sender, obj) =>
            {
                // An empty VALUE keeps the severity dialog open, as with the other lists.
                if (!string.IsNullOrEmpty(((GetSeverityView)sender).SelectionResult.VALUE))
                {
                    popup.PageClosedTaskCompletionSource.TrySetResult(((GetSeverityView)sender).SelectionResult);
                }
            };
            template.CancelButtonEventHandler += async (sender, obj) =>
            {
                popup.PageClosedTaskCompletionSource.TrySetResult(new CarryResult());
            };
            await PopupNavigation.PushAsync(popup);

            var result = await popup.PageClosedTask;
            await PopupNavigation.PopAsync();

            return result;
        }

        //left image upload function
        async void uploadImage_leftside()
        {
            // The media plugin is initialized before its capability flags are read.
            await Plugin.Media.CrossMedia.Current.Initialize();

            if (!Plugin.Media.CrossMedia.Current.IsPickPhotoSupported)

            {

                await DisplayAlert("Error", "Option Not Available !", "Okay");

                return;

            }

            // Gallery images are reduced to PhotoSize.Small, JPEG quality 50 and a longest side of
            // 800 pixels, which also keeps the Base64 upload text smaller.
            var mediaOptions = new PickMediaOptions()
            {
                PhotoSize = PhotoSize.Small,
                CompressionQuality = 50,
                MaxWidthHeight = 800

            };

            var selectedImageFile = await CrossMedia.Current

            .PickPhotoAsync(mediaOptions);

            // A null result means the user left the picker; the previous image fields stay as they
            // were.
            if (selectedImageFile == null)
            {

                await DisplayAlert("Error", "Image Not Available !", "Okay");

                return;

            }

            // The path feeds the preview and is what a draft stores as LeftsideImage; the Base64
            // copy below is what a raise uploads.
            uploadpath = selectedImageFile.Path.ToString();
            // The preview lambda reopens the file from uploadpath whenever the image needs a
            // stream, so it reads whatever path the field holds at that moment.
            showleftImage.Source = ImageSource.FromStream(() =>
            {

                return File.OpenRead(uploadpath);

            });

            using (var memoryStream = new MemoryStream())

            {

                // The whole file is copied into memory before encoding; every 3 bytes become 4
                // Base64 characters, so a 30,000 byte image gives a 40,000 character string.
                using (var stream = selectedImageFile.GetStream()) stream.CopyTo(memoryStream);

                var img = memoryStream.ToArray();

                leftsideimage = Convert.ToBase64String(img);

                // livephoto is not set here, so unless an earlier camera capture set it, drafting
                // or raising replaces the coordinates with the fixed value 7007007.
                selectedImageFile.Dispose();


            }
        }


        //right image upload function

        async void uploadImage_rightside()
        {
            // Mirrors uploadImage_leftside for the right image: path to pickpath, Base64 text to
            // rightsideimage, preview to showrightImage.
            await Plugin.Media.CrossMedia.Current.Initialize();

            if (!Plugin.Media.CrossMedia.Current.IsPickPhotoSupported)

            {

                await DisplayAlert("Error", "Option Not Available !", "Okay");

                return;

            }

            var mediaOptions = new PickMediaOptions()
            {
                PhotoSize = PhotoSize.Small,
                CompressionQuality = 50,
                MaxWidthHeight = 800

            };

            var selectedImageFile = await CrossMedia.Current

            .PickPhotoAsync(mediaOptions);

            if (selectedImageFile == null)
            {

                await DisplayAlert("Error", "Image Not Available !", "Okay");

                return;

            }

            // pickpath is both the preview source and the RightsideImage value stored in drafts.
            pickpath = selectedImageFile.Path.ToString();
            showrightImage.Source = ImageSource.FromStream(() =>
            {

                return File.OpenRead(pickpath);

            });

            using (var memoryStream = new MemoryStream())

            {

                using (var stream = selectedImageFile.GetStream()) stream.CopyTo(memoryStream);

                var img = memoryStream.ToArray();

                // rightsideimage is the Base64 text passed as the second image to the upload call.
                rightsideimage = Convert.ToBase64String(img);

                selectedImageFile.Dispose();


            }
        }


        //Save draft incident button
        public async void DraftincidentButton_Clicked(Object sender, System.EventArgs e)
        {


            try
            {
                // Drafts are checked with Is_Valid_Draft rather than Is_Valid_Entry; missing ids
                // and text are filled in below before the row is built.
                if (Is_Valid_Draft())
                {

                    // Without a camera capture there are no read coordinates, so both are set to
                    // the fixed value 7007007.
                    if (livephoto != "YES")
                    {
                        LATITUDE = "7007007";
                        LONGITUDE = "7007007";
                    }



                    // Ids left null by the pickers become "0" so the row has a value for each; an
                    // empty string from a cancelled cause pick is kept as it is.
                    if (locationid == null)
                    {
                        locationid = "0";
                    }
                    if (typeid == null)
                    {
                        typeid = "0";
                    }
                    if (causeid == null)
                    {
                        causeid = "0";
                    }
                    if (incidentlandmark.Text == null)
                    {
                        // An empty landmark takes the entry's placeholder text, which is also
                        // written back into the entry on screen.
                        incidentlandmark.Text = incidentlandmark.Placeholder.ToString();
                    }
                    if (incidentdesc.Text == null)
                    {
                        // A missing description is stored as "No Description" and shown in the
                        // entry.
                        incidentdesc.Text = "No Description";
                    }

                    // The draft stores the image file paths, not the Base64 strings, and Date
                    // records when the draft was saved, separate from INCDATE taken from
                    // IncidentDateTime.
                    var draft = new Incidents
                    {
                        //data saving while in drafts button clicked
                        livephoto = livephoto,
                        draftlat = LATITUDE,
                        draftlong = LONGITUDE,
                        Category = SelectedCategorylabel.Text.ToString(),

                        Plant = InputResultLabel2.Text,
                        Dept = SelectedAreaLabel.Text,
                        Location = SelectedLocLabel.Text,
                        Plantid = plantid,
                        Deptid = deptid,
                        Locationid = locationid,
                        Landmark = incidentlandmark.Text,
                        Date = DateTime.Now.ToString(),
                        INCDATE = IncidentDateTime,
                        Incident = SelectedIncidentLabel.Text.ToString(),
                        Incidentid = typeid,
                        Cause = SelectedCauseLabel.Text.ToString(),
                        Causeid = causeid,
                        Severity = SeverityLabel.Text.ToString(),
                        Header = SelectedHeaderlabel.Text.ToString(),
                        Description = incidentdesc.Text,
                        LeftsideImage = uploadpath,
                        RightsideImage = pickpath,
                    };

                    // A connection is opened for this save and closed by using; CreateTable
                    // creates the Incidents table if it does not exist, so the first draft works
                    // on a fresh database.
                    using (SQLiteConnection conn = new SQLiteConnection(App.Databaselocation))
                    {
                        conn.CreateTable<Incidents>();//creating table
                        conn.Insert(draft);//inserting row in table
                    }
                    await DisplayAlert("Success", "Draft Saved Successfully!", "Okay");

                    // InitializeComponent reloads the XAML and builds new controls, so each
                    // handler wired to the old controls has to be attached again; this clears the
                    // form for a new entry.
                    InitializeComponent();
                    InputResultLabel2.PropertyChanged += InputResultLabel2_Clicked;
                    SelectedAreaLabel.PropertyChanged += SelectedAreaLabel_Clicked;
                    SelectedLocLabel.PropertyChanged += SelectedLocLabel_Clicked;
                    SelectedIncidentLabel.PropertyChanged += SelectedIncidentLabel_Clicked;
                    SelectedCauseLabel.PropertyChanged += SelectedCauseLabel_Clicked;

                    leftsideimagebtn.Clicked += leftsideimagebtn_Clicked;
                    rightsideimagebtn.Clicked += rightsideimagebtn_Clicked;

                    SelectedHeaderlabel.PropertyChanged += SelectedHeaderlabel_Clicked;
                    SelectedCategorylabel.PropertyChanged += SelectedCategorylabel_Clicked;
                    // IncidentDate is reset from the new picker's default date in MM/dd/yyyy form.
                    IncidentDate = IncidentDatePicker.Date.ToString("MM/dd/yyyy");
                    IncidentDatePicker.DateSelected += OnIncDateSelected;
                    IncidentTimePicker.Unfocused += OnIncTimeSelected;

                    // Photo and location state is cleared so the next entry starts without it; the
                    // image strings go back to NoPhoto, not null.
                    LATITUDE = null;
                    LONGITUDE = null;
                    livephoto = null;
                    leftsideimage = rightsideimage = NoPhoto;
                    uploadpath = pickpath = locationid = IncidentTime = null;

                }
            }

            catch (Exception)
            {

                // Any exception while building or inserting the row, such as a null label text,
                // ends here with only an alert, and the form keeps its contents.
                await DisplayAlert("Error", "Not able to save as Draft now!", "Okay");

            }
        }

        //raise button
        public async void RaiseincidentButton_Clicked(Object sender, System.EventArgs e)
        {
            // A busy popup is pushed first, and each path below pops it once so the indicator does
            // not stay on screen.
            await PopupNavigation.PushAsync(new InputAlertDialogBase<string>(new Activityindicator()));

            // When validation fails, the else branch just removes the busy popup.
            if (Is_Valid_Entry())
            {
                RestAPI restAPI = new RestAPI();


                try
                {


                    // Unlike the draft path, missing coordinates also trigger the fixed values,
                    // for example when livephoto is "YES" but LATITUDE is still null after a
                    // failed position read.
                    if ((livephoto != "YES") || string.IsNullOrEmpty(LATITUDE) || string.IsNullOrEmpty(LONGITUDE))
                    {
                        LATITUDE = "7007007";
                        LONGITUDE = "7007007";
                    }

                    // The call returns a JObject directly, not a task, so this handler waits on
                    // it; each field goes through ToString, so a null one throws and reaches the
                    // catch. The immediate action text is sent empty, and deptid and locationid
                    // are passed twice.
                    Newtonsoft.Json.Linq.JObject result = restAPI.BELDENOR_UPLOADING_INCIDENT_DATA(leftsideimage, rightsideimage,
                         SelectedCategorylabel.Text.ToString(), LATITUDE.ToString(), LONGITUDE.ToString(), plantid.ToString(), deptid.ToString(), locationid.ToString(), incidentlandmark.Text.ToString(),
                          App.EMPID.ToString(), App.EMPName.ToString(), App.EMAIL.ToString(), typeid.ToString(), causeid.ToString(), SeverityLabel.Text.ToString(), IncidentDateTime.ToString(),
                          SelectedHeaderlabel.Text.ToString(), incidentdesc.Text.ToString(), "", deptid.ToString(), locationid.ToString());
                    // A fixed two second pause runs before the response is checked.
                    await Task.Delay(2000);

                    // The response is flattened to text: braces and quotes removed, colons turned
                    // into commas, then split on commas, and the fourth piece must contain
                    // BELDENOR. For {"Status":"OK","Id":"BELDENOR12"} the pieces are Status, OK,
                    // Id and BELDENOR12, so this passes; fewer than four pieces throws and reaches
                    // the catch.
                    if (result.ToString().Replace("{", "").Replace("}", "").Replace(":", ",").Replace("\"", "").Split(',')[3].Trim().Contains("BELDENOR"))
                    {

                        await DisplayAlert("Success", "Request Raised Successfully!", "Okay");
                        // Same reset as after a draft, with the SeveritylevelButton handler
                        // attached as well.
                        InitializeComponent();
                        InputResultLabel2.PropertyChanged += InputResultLabel2_Clicked;
                        SelectedAreaLabel.PropertyChanged += SelectedAreaLabel_Clicked;
                        SelectedLocLabel.PropertyChanged += SelectedLocLabel_Clicked;
                        SelectedIncidentLabel.PropertyChanged += SelectedIncidentLabel_Clicked;
                        SelectedCauseLabel.PropertyChanged += SelectedCauseLabel_Clicked;

                        leftsideimagebtn.Clicked += leftsideimagebtn_Clicked;
                        rightsideimagebtn.Clicked += rightsideimagebtn_Clicked;
                        SeveritylevelButton.PropertyChanged += SeveritylevelButton_Clicked;

                        SelectedHeaderlabel.PropertyChanged += SelectedHeaderlabel_Clicked;
                        SelectedCategorylabel.PropertyChanged += SelectedCategorylabel_Clicked;
                        IncidentDate = IncidentDatePicker.Date.ToString("MM/dd/yyyy");
                        IncidentDatePicker.DateSelected += OnIncDateSelected;
                        IncidentTimePicker.Unfocused += OnIncTimeSelected;

                        LATITUDE = null;
                        LONGITUDE = null;
                        livephoto = null;
                        leftsideimage = rightsideimage = NoPhoto;
                        uploadpath = pickpath = locationid = IncidentTime = null;
                        // The busy popup is removed only after the success alert and the form
                        // reset.
                        await PopupNavigation.PopAsync();
                        return;
                    }

                    else
                    {
                        // A reply without the expected marker keeps the form filled so the user
                        // can save it as a draft instead.
                        await DisplayAlert("Error", "Not able to raise! Save as Draft !!", "Okay");
                        await PopupNavigation.PopAsync();


                    }
                }
                catch (Exception)
                {
                    // Exceptions from the request, the parsing or a null field all give this
                    // alert, and the busy popup is still removed.
                    await DisplayAlert("Error", "Not able to raise! Save as Draft !", "Okay");
                    await PopupNavigation.PopAsync();

                }
            }
            else
            {

                await PopupNavigation.PopAsync();
                return;
            }
        }

        //raise and closed button
        public async void RaisenclosedButton_Clicked(Object sender, System.EventArgs e)
        {
            // Same busy popup as a plain raise; each branch below pops it.
            await PopupNavigation.PushAsync(new InputAlertDialogBase<string>(new Activityindicator()));
            // Raise-and-close also needs the immediate action section visible and more than 15
            // characters in it: null text makes ?.Length null and the comparison false, and a 15
            // character text fails too.
            if ((Is_Valid_Entry() == true) && (StackImidiate.IsVisible == true) && (incidentimdesc.Text?.Length > 15))
            {
                RestAPI restAPI = new RestAPI();


                try
                {

                    if ((livephoto != "YES") || string.IsNullOrEmpty(LATITUDE) || string.IsNullOrEmpty(LONGITUDE))
                    {
                        LATITUDE = "7007007";
                        LONGITUDE = "7007007";
                    }


                    // Same upload as a plain raise, except that the immediate action description
                    // is sent in place of the empty string.
                    Newtonsoft.Json.Linq.JObject result = restAPI.BELDENOR_UPLOADING_INCIDENT_DATA(leftsideimage, rightsideimage,
                        SelectedCategorylabel.Text.ToString(), LATITUDE.ToString(), LONGITUDE.ToString(), plantid.ToString(), deptid.ToString(), locationid.ToString(), incidentlandmark.Text.ToString(), App.EMPID.ToString(), App.EMPName.ToString(),
                         App.EMAIL.ToString(), typeid.ToString(), causeid.ToString(), SeverityLabel.Text.ToString(), IncidentDateTime.ToString(),
                         SelectedHeaderlabel.Text.ToString(), incidentdesc.Text.ToString(), incidentimdesc.Text.ToString(), deptid.ToString(), locationid.ToString());

                    await Task.Delay(2000);
                    // Same fourth-piece check for BELDENOR as in RaiseincidentButton_Clicked.
                    if (result.ToString().Replace("{", "").Replace("}", "").Replace(":", ",").Replace("\"", "").Split(',')[3].Trim().Contains("BELDENOR"))
                    {
                        await DisplayAlert("Success", "Request Raised Successfully!", "Okay");

                        InitializeComponent();
                        InputResultLabel2.PropertyChanged += InputResultLabel2_Clicked;
                        SelectedAreaLabel.PropertyChanged += SelectedAreaLabel_Clicked;
                        SelectedLocLabel.PropertyChanged += SelectedLocLabel_Clicked;
                        SelectedIncidentLabel.PropertyChanged += SelectedIncidentLabel_Clicked;
                        SelectedCauseLabel.PropertyChanged += SelectedCauseLabel_Clicked;

                        leftsideimagebtn.Clicked += leftsideimagebtn_Clicked;
                        rightsideimagebtn.Clicked += rightsideimagebtn_Clicked;

                        SelectedHeaderlabel.PropertyChanged += SelectedHeaderlabel_Clicked;
                        SelectedCategorylabel.PropertyChanged += SelectedCategorylabel_Clicked;
                        IncidentDate = IncidentDatePicker.Date.ToString("MM/dd/yyyy");
                        IncidentDatePicker.DateSelected += OnIncDateSelected;
                        IncidentTimePicker.Unfocused += OnIncTimeSelected;

                        LATITUDE = null;
                        LONGITUDE = null;
                        livephoto = null;
                        leftsideimage = rightsideimage = NoPhoto;
                        uploadpath = pickpath = locationid = IncidentTime = null;
                        await PopupNavigation.PopAsync();
                        return;
                    }

                    else
                    {
                        await DisplayAlert("Error", "Not able to raise! Save as Draft !!", "Okay");
                        await PopupNavigation.PopAsync();

                    }
                }
                catch (Exception)
                {
                    await DisplayAlert("Error", "Not able to raise! Save as Draft !", "Okay");
                    await PopupNavigation.PopAsync();

                }


            }
            else if ((Is_Valid_Entry() == true))
            {

                // Reached when the entry is valid but the immediate action section is hidden or
                // too short; the section is shown so a second press can pass.
                await DisplayAlert("Input Required", "Kindly Enter Your Immidiate Action Description! ", "Okay");
                StackImidiate.IsVisible = true;
                await PopupNavigation.PopAsync();
            }
            else
            {
                // Entry validation failed, so only the busy popup is removed.
                await PopupNavigation.PopAsync();
            }

        }

        //left image camera capture function
        async void clickImage_leftside()
        {
            // Camera flow for the left image; unlike a gallery pick it marks the photo as live and
            // reads the device position.
            await Plugin.Media.CrossMedia.Current.Initialize();

            // Both a present camera and photo capture support are required before capturing.
            if (!Plugin.Media.CrossMedia.Current.IsCameraAvailable || !Plugin.Media.CrossMedia.Current.IsTakePhotoSupported)
            {
                await DisplayAlert("No Camera", "No camera available.", "Okay");
                return;
            }

            // Captures are saved under Receipts with a name made from the UTC time to the second,
            // copied to the album, croppable, and reduced like gallery picks.
            var cameraOptions = new StoreCameraMediaOptions()
            {
                PhotoSize = PhotoSize.Small,
                Directory = "Receipts",
                Name = $"{DateTime.UtcNow:yyyyMMddHHmmss}.jpg",
                AllowCropping = true,
                SaveToAlbum = true,
                CompressionQuality = 50,
                MaxWidthHeight = 800
            };

            var selectedImageFile = await CrossMedia.Current.TakePhotoAsync(cameraOptions);

            // Cancelling the camera returns null and leaves the earlier image, livephoto and
            // coordinate fields unchanged.
            if (selectedImageFile == null)
            {
                await DisplayAlert("Error", "Image Not Captured !", "Okay");
                return;
            }

            uploadpath = selectedImageFile.Path.ToString();

            using (var memoryStream = new MemoryStream())
            {
                using (var stream = selectedImageFile.GetStream()) stream.CopyTo(memoryStream);
                var img = memoryStream.ToArray();
                leftsideimage = Convert.ToBase64String(img);
                // livephoto is set before the position is read, so a failed position read leaves
                // it "YES" with earlier or null coordinates.
                livephoto = "YES";
            }

            // The preview takes its stream from the media file when the image loads, and the file
            // object is disposed right after handing that stream over.
            showleftImage.Source = ImageSource.FromStream(() =>
            {
                var stream = selectedImageFile.GetStream();
                selectedImageFile.Dispose();
                return stream;
            });

            locator = CrossGeolocator.Current;
            // DesiredAccuracy is in meters, so a fix within about 100 m is requested.
            locator.DesiredAccuracy = 100;
            var position = await locator.GetPositionAsync();
            // The coordinates are kept as strings and are later stored or sent as text.
            LATITUDE = position.Latitude.ToString();
            LONGITUDE = position.Longitude.ToString();
        }

    }
}
