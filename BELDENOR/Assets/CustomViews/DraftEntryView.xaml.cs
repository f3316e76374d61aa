/*
 * Lets the user edit a saved incident draft. The constructor copies the passed Incidents model
 * into the DraftEntrylistitems object and fills the form's labels, pickers, entries and images
 * from it. After that, the event handlers write each user change back into DraftEntrylistitems.
 * Plant, area and location labels form a chain: changing one label's Text resets the next one to
 * "NONE". Changing the incident type resets the cause. Plant, area and category are picked through
 * popup dialogs that await a TaskCompletionSource, which completes when the user saves or cancels.
 * The draft's Header is rebuilt as plant-area-header from the three label texts.
 */
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BELDENOR.Assets.CustomObjects;
using BELDENOR.Models;
using SQLite;
using Plugin.Geolocator.Abstractions;
using Plugin.Geolocator;
using Plugin.Media;
using System.Linq;

namespace BELDENOR.Assets.CustomViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DraftEntryView : ContentView
    {
        /// <summary>
        /// Public hooks for the host to attach save and cancel behaviour. They are declared here,
        /// but this view never invokes them itself.
        /// </summary>
        public EventHandler SaveButtonEventHandler { get; set; }
        public EventHandler CancelButtonEventHandler { get; set; }

        public string LATITUDE;
        public string LONGITUDE;
        public string livephoto;
        public string uploadpath;
        public string pickpath;
        public string plantid;
        public string deptid;
        public string typeid;
        public string causeid;
        public string locationid;
        /// <summary>
        /// IncidentDateTime is built by joining IncidentDate and IncidentTime with a space.
        /// IncidentTime stays null until the time picker loses focus, and a null string
        /// concatenates as empty text, so before that the combined value ends in a trailing space.
        /// </summary>
        public string IncidentDateTime;
        public string IncidentDate;
        public string IncidentTime;
        public string incidentheader;
        public string SeverityLabel1;
        public string incidentlandmark2;
        public string incidentdesc2;
        public string inccategory;
        private IGeolocator locator;
        private string _stringFormat;
        /// <summary>
        /// Falls back to "MM/dd/yyyy" whenever the backing field is null, so assigning null
        /// restores the default.
        /// </summary>
        public string StringFormat
        {
            get => _stringFormat ?? "MM/dd/yyyy";
            set => _stringFormat = value;
        }

        /// <summary>
        /// Both image fields start as fixed base64 text. The constructor replaces one with the
        /// base64 of the draft's file when that side has an image path.
        /// </summary>
        public string incid, leftsideimage = "/9j/4AAQSkZJRgABAQAAAQABAAD/2wBDABALDA4MChAODQ4SERATGCgaGBYWGDEjJR0oOjM9PDkzODdASFxOQERXRTc4UG1RV19iZ2hnPk1xeXBkeFxlZ2P/2wBDARESEhgVGC8aGi9jQjhCY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2P/wAARCAAqADIDASIAAhEBAxEB/8QAGwAAAwEBAAMAAAAAAAAAAAAAAAUGBAMBAgf/xAA6EAABAgQDAwcLAwUAAAAAAAABAgMABAUREiExBhNBFBUWImGy0jVRU1RVcXOSk6LRNoGCQ1KRocH/xAAZAQADAQEBAAAAAAAAAAAAAAABAgQFAAP/xAAkEQACAQIEBwEAAAAAAAAAAAABAgADERMiMVESFCFhcaHRsf/aAAwDAQACEQMRAD8AZUxmp11L04qqOyyd5hCGyq2g4XFhmI29H6h7emvu8UGxfkl3457qYoY96lQqxAk1KmrICdfJk90fqHt6a+7xQdH6h7emvu8UM6jUeQ/0VODdOOEpOmG2vYcWvD3XI7ofUp5KAgFJC7rQq4SUqAAOWpucuFjrA43tf5Gw6d7fYl6P1D29Nfd4oy1SmVCnU92a56mnN3bq3UL3IGuLtirhTtR+n5r+HfEclRiwBgekoUkfpk6ja+opQlJbl1ECxUUG57cjBCCCLcJNpBjVN5bbF+SXfjnupihie2L8ku/HPdTDdwTCloAU4kY1JUpGEDCUkhVjcmxsOGdza0Q1RnM0aJtTE4Ozc4ylZ5Pvihwp6iCMYDWK411Xlx82saFuupfbSlOJKncKjgIwpwE68c7Z6Z21gmhMkJ3Bw2cQTYjrJxdYEEaYc8jf/vNHLRLyZUAXAE8oFwCSQAezK5Vl/bbjkusbqDO0s8t5CFrQWyptCy2Um6Sb3F+Pu4fuIwbUfp+a/h3xGxhp9LpDj7y0oNwVYLLBGhskEWI/3qdAqrCZlOyr/LFlbxDZNynI3TcZADW/n98MgzjyIrnIR2Mh4III0pkyjoNcl6PKOys0y/vd6VEJSMsgLG5GeUM+mFP9DNfKnxQ4dkJN5wuPSjDizqpbYJP7x6810/1GV+in8RGQjZiJeC6ZQdIp6YU/0M18qfFB0wp/oZr5U+KG3NdP9Rlfop/EHNdP9Rlfop/EDgTaHEqb+op6YU/0M18qfFGKs7SSc/S3pVlt9K14bFaQBkoHz9kUfNdP9Rlfop/EeUU6RQtK0SUulSTcKDSQQf8AEEKi9QICzsLE69pCtbP1R5lDrcriQtIUk7xIuDpxgj6JBC8y+0blE3M//9k=";
        public string rightsideimage = "/9j/4AAQSkZJRgABAQAAAQABAAD/2wBDABALDA4MChAODQ4SERATGCgaGBYWGDEjJR0oOjM9PDkzODdASFxOQERXRTc4UG1RV19iZ2hnPk1xeXBkeFxlZ2P/2wBDARESEhgVGC8aGi9jQjhCY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2P/wAARCAAqADIDASIAAhEBAxEB/8QAGwAAAwEBAAMAAAAAAAAAAAAAAAUGBAMBAgf/xAA6EAABAgQDAwcLAwUAAAAAAAABAgMABAUREiExBhNBFBUWImGy0jVRU1RVcXOSk6LRNoGCQ1KRocH/xAAZAQADAQEBAAAAAAAAAAAAAAABAgQFAAP/xAAkEQACAQIEBwEAAAAAAAAAAAABAgADERMiMVESFCFhcaHRsf/aAAwDAQACEQMRAD8AZUxmp11L04qqOyyd5hCGyq2g4XFhmI29H6h7emvu8UGxfkl3457qYoY96lQqxAk1KmrICdfJk90fqHt6a+7xQdH6h7emvu8UM6jUeQ/0VODdOOEpOmG2vYcWvD3XI7ofUp5KAgFJC7rQq4SUqAAOWpucuFjrA43tf5Gw6d7fYl6P1D29Nfd4oy1SmVCnU92a56mnN3bq3UL3IGuLtirhTtR+n5r+HfEclRiwBgekoUkfpk6ja+opQlJbl1ECxUUG57cjBCCCLcJNpBjVN5bbF+SXfjnupihie2L8ku/HPdTDdwTCloAU4kY1JUpGEDCUkhVjcmxsOGdza0Q1RnM0aJtTE4Ozc4ylZ5Pvihwp6iCMYDWK411Xlx82saFuupfbSlOJKncKjgIwpwE68c7Z6Z21gmhMkJ3Bw2cQTYjrJxdYEEaYc8jf/vNHLRLyZUAXAE8oFwCSQAezK5Vl/bbjkusbqDO0s8t5CFrQWyptCy2Um6Sb3F+Pu4fuIwbUfp+a/h3xGxhp9LpDj7y0oNwVYLLBGhskEWI/3qdAqrCZlOyr/LFlbxDZNynI3TcZADW/n98MgzjyIrnIR2Mh4III0pkyjoNcl6PKOys0y/vd6VEJSMsgLG5GeUM+mFP9DNfKnxQ4dkJN5wuPSjDizqpbYJP7x6810/1GV+in8RGQjZiJeC6ZQdIp6YU/0M18qfFB0wp/oZr5U+KG3NdP9Rlfop/EHNdP9Rlfop/EDgTaHEqb+op6YU/0M18qfFGKs7SSc/S3pVlt9K14bFaQBkoHz9kUfNdP9Rlfop/EeUU6RQtK0SUulSTcKDSQQf8AEEKi9QICzsLE69pCtbP1R5lDrcriQtIUk7xIuDpxgj6JBC8y+0blE3M//9k=";

        /// <summary>
        /// Every handler is subscribed before any label Text is assigned, so the assignments below
        /// already run the handlers and their resets. Each Text assignment to one of these labels
        /// raises PropertyChanged, which calls its handler right away.
        /// </summary>
        public DraftEntryView(BELDENOR.Models.Incidents newdraftentrymodel)
        {           
            InitializeComponent();

            SelectedCategorylabel.PropertyChanged += SelectedCategorylabel_Clicked;
            InputResultLabel2.PropertyChanged += InputResultLabel2_Clicked;
            SelectedAreaLabel.PropertyChanged += SelectedAreaLabel_Clicked;
            leftsideimagebtn.Clicked += uploadImage_leftside;
            rightsideimagebtn.Clicked += uploadImage_rightside;
            SelectedLocLabel.PropertyChanged += SelectedLocLabel_Clicked;
            SelectedIncidentLabel.PropertyChanged += SelectedIncidentLabel_Clicked;
            SelectedCauseLabel.PropertyChanged += SelectedCauseLabel_Clicked;
            SelectedHeaderlabel.PropertyChanged += SelectedHeaderlabel_Clicked;
            incidentlandmark.TextChanged += incidentlandmarktextchange;
            incidentdesc.TextChanged += incidentdesctextchange;
            SeveritylevelButton.PropertyChanged += SeveritylevelButton_Clicked;

            // Seeds IncidentDate from the picker's starting date in invariant culture. A draft
            // whose date is never changed still has a date part when the time is picked.
            IncidentDate = IncidentDatePicker.Date.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture);
            IncidentDatePicker.DateSelected += OnIncDateSelected;
            IncidentTimePicker.Unfocused += OnIncTimeSelected;
            // Edits go into this new Incidents instance, not into the model passed in. Only the Id
            // and the fields copied below carry over.
            this.DraftEntrylistitems = new BELDENOR.Models.Incidents();
            DraftEntrylistitems.Id = newdraftentrymodel.Id;
            plantid = newdraftentrymodel.Plantid;
            deptid = newdraftentrymodel.Deptid;
            IncidentLabel.Text = newdraftentrymodel.Incident;
            CauseLabel.Text = newdraftentrymodel.Cause;
            typeid = newdraftentrymodel.Incidentid;
            causeid = newdraftentrymodel.Causeid;
            SeverityLabel.Text = newdraftentrymodel.Severity.ToString();
            SelectedHeaderlabel.Text = newdraftentrymodel.Header.ToString();
            locationid = newdraftentrymodel.Locationid;
            SaveButton.Clicked += SaveButton_Clicked;
            CancelButton.Clicked += CancelButton_Clicked;
            incid = newdraftentrymodel.Id.ToString();
            // The order plant, then area, then location matters. Setting the plant resets the area
            // label to "NONE", and setting the area resets location to "NONE". Assigning them in
            // any other order would wipe the values set just before.
            InputResultLabel2.Text = newdraftentrymodel.Plant;
            SelectedAreaLabel.Text = newdraftentrymodel.Dept;
            SelectedLocLabel.Text = newdraftentrymodel.Location;
            incidentlandmark2 = incidentlandmark.Text;

            // A null path keeps the preset image text. A non-null path is both shown as the image
            // source and read from disk.
            if (newdraftentrymodel.LeftsideImage != null)
            {
                showleftImage.Source = newdraftentrymodel.LeftsideImage;
                // Reads the whole file and base64-encodes it, replacing the preset leftsideimage
                // text.
                leftsideimage = Convert.ToBase64String(System.IO.File.ReadAllBytes(newdraftentrymodel.LeftsideImage));
            }

            if (newdraftentrymodel.RightsideImage != null)
            {
                showrightImage.Source = newdraftentrymodel.RightsideImage;
                rightsideimage = Convert.ToBase64String(System.IO.File.ReadAllBytes(newdraftentrymodel.RightsideImage));
            }

            // "Specific Landmark" and "No Description" are treated as placeholder values. They are
            // not copied into the entries or the draft. Setting the entry text also fires its
            // TextChanged handler, which writes the same value again.
            if (newdraftentrymodel.Landmark != "Specific Landmark")
            {
                incidentlandmark.Text = newdraftentrymodel.Landmark;
                DraftEntrylistitems.Landmark = newdraftentrymodel.Landmark;
            }

            if (newdraftentrymodel.Description != "No Description")
            {
                incidentdesc.Text = newdraftentrymodel.Description.ToString();
                DraftEntrylistitems.Description = newdraftentrymodel.Description;
            }
            // Runs last, so these copies override anything the label handlers wrote to the draft
            // during construction, such as Header and Category.
            DraftEntrylistitems.Plantid = newdraftentrymodel.Plantid;
            DraftEntrylistitems.Deptid = newdraftentrymodel.Deptid;
            DraftEntrylistitems.Incidentid = newdraftentrymodel.Incidentid;
            DraftEntrylistitems.Causeid = newdraftentrymodel.Causeid;
            DraftEntrylistitems.Locationid = newdraftentrymodel.Locationid;
            DraftEntrylistitems.Header = newdraftentrymodel.Header;
            DraftEntrylistitems.Severity = newdraftentrymodel.Severity;
            DraftEntrylistitems.Category = newdraftentrymodel.Category;
            DraftEntrylistitems.livephoto = newdraftentrymodel.livephoto;
            DraftEntrylistitems.draftlat = newdraftentrymodel.draftlat;
            DraftEntrylistitems.draftlong = newdraftentrymodel.draftlong;
        }

        /// <summary>
        /// Rebuilds INCDATE from the freshly formatted date and the last picked time. For example,
        /// with IncidentTime "14:30:00", INCDATE becomes the date, a space, then "14:30:00".
        /// </summary>
        public void OnIncDateSelected(object sender, EventArgs e)
        {
            IncidentDate = IncidentDatePicker.Date.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture);
            IncidentDateTime = IncidentDate + " " + IncidentTime;
            DraftEntrylistitems.INCDATE = IncidentDateTime;
        }
        public void OnIncTimeSelected(object sender, EventArgs e)
        {
            // TimeSpan.ToString gives hh:mm:ss, so 2:30 PM becomes "14:30:00".
            IncidentTime = IncidentTimePicker.Time.ToString();
            IncidentDateTime = IncidentDate + " " + IncidentTime;
            DraftEntrylistitems.INCDATE = IncidentDateTime;
        }

        /// <summary>
        /// Runs on any property change of the label, not only Text. A "NONE" header is marked red
        /// and leaves the draft's Header unchanged.
        /// </summary>
        public void SelectedHeaderlabel_Clicked(object sender, EventArgs e)
        {       
            if(SelectedHeaderlabel.Text == "NONE")
            {
                SelectedHeaderlabel.TextColor = Color.Red;
                return;
            }
            else
            {
                SelectedHeaderlabel.TextColor = (Color)Application.Current.Resources["deepbluecolor"];
            }
            // The header joins plant, area and header label texts with hyphens. For example, "P1",
            // "A2" and "H3" give "P1-A2-H3".
            DraftEntrylistitems.Header = ""+InputResultLabel2.Text.ToString()+"-"+SelectedAreaLabel.Text.ToString()+"-"+SelectedHeaderlabel.Text.ToString()+"";
        }

        /// <summary>
        /// Keeps the draft's Landmark in step with every keystroke in the entry.
        /// </summary>
        public void incidentlandmarktextchange(object sender, EventArgs e)
        {
            DraftEntrylistitems.Landmark = incidentlandmark.Text;
        }

        public void incidentdesctextchange(object sender, EventArgs e)
        {
            DraftEntrylistitems.Description = incidentdesc.Text;
        }

        public void SelectedCategorylabel_Clicked(object sender, EventArgs e)
        {          
            if (SelectedCategorylabel.Text == "Individual Inc./Obs.")
            {
                SelectedCategorylabel.TextColor = Color.Red;
                return;
            }
            else
            {
                SelectedCategorylabel.TextColor = (Color)Application.Current.Resources["deepbluecolor"];
            }

            DraftEntrylistitems.Category = SelectedCategorylabel.Text.ToString();
        }

        public void InputResultLabel2_Clicked(object sender, EventArgs e)
        {
            // Ignores property changes other than Text, such as the TextColor set below, so colour
            // updates don't retrigger the reset.
            if (e is System.ComponentModel.PropertyChangedEventArgs change && change.PropertyName != "Text") return;
            // Changing the plant always clears the area. That in turn clears the location through
            // the area label's own handler.
            SelectedAreaLabel.Text = "NONE";
            if (InputResultLabel2.Text == "NONE")
            {
                InputResultLabel2.TextColor = Color.Red;
                SelectedAreaLabel.Text = "NONE";
                return;
            }
            else
            {
                InputResultLabel2.TextColor = (Color)Application.Current.Resources["deepbluecolor"];
            }
            // Because the area was just reset, the header here always has "NONE" in the middle.
            // For example, plant "P1" and header "H3" give "P1-NONE-H3".
            DraftEntrylistitems.Header = "" + InputResultLabel2.Text.ToString() + "-" + SelectedAreaLabel.Text.ToString() + "-" + SelectedHeaderlabel.Text.ToString() + "";

        }

        /// <summary>
        /// Clears the location first, then writes a Header only when an area is chosen.
        /// </summary>
        public void SelectedAreaLabel_Clicked(object sender, EventArgs e)
        {
            if (e is System.ComponentModel.PropertyChangedEventArgs change && change.PropertyName != "Text") return;
            SelectedLocLabel.Text = "NONE";
            if (SelectedAreaLabel.Text == "NONE")
            {
                SelectedAreaLabel.TextColor = Color.Red;
                SelectedLocLabel.Text = "NONE";
                return;
            }
            else
            {
                SelectedAreaLabel.TextColor = (Color)Application.Current.Resources["deepbluecolor"];
            }

            DraftEntrylistitems.Header = "" + InputResultLabel2.Text.ToString() + "-" + SelectedAreaLabel.Text.ToString() + "-" + SelectedHeaderlabel.Text.ToString() + "";

        }

        /// <summary>
        /// Only recolours. A "NONE" location is red and any other value is shown in the theme's
        /// deepbluecolor.
        /// </summary>
        public void SelectedLocLabel_Clicked(object sender, EventArgs e)
        {
            if (SelectedLocLabel.Text == "NONE")
            {
                SelectedLocLabel.TextColor = Color.Red;
            }
            else
            {
                SelectedLocLabel.TextColor = (Color)Application.Current.Resources["deepbluecolor"];
            }
            
        }

        /// <summary>
        /// Reacts only to Text changes. A new incident type always resets the cause label to
        /// "NONE".
        /// </summary>
        public void SelectedIncidentLabel_Clicked(object sender, EventArgs e)
        {
            if (e is System.ComponentModel.PropertyChangedEventArgs change && change.PropertyName != "Text") return;
            SelectedCauseLabel.Text = "NONE";
            if (SelectedIncidentLabel.Text == "NONE")
            {
                SelectedIncidentLabel.TextColor = Color.Red;
            }
            else
            {
                SelectedIncidentLabel.TextColor = (Color)Application.Current.Resources["deepbluecolor"];

                // The connection is opened on App.Databaselocation and disposed when the using
                // block ends.
                using (var db = new SQLiteConnection(App.Databaselocation, true))
                {
                    db.Table<TypeDetails>();
                    // Looks up the type id by the label text with a bound parameter and takes the
                    // first matching row's INC_Typeid as typeid.
                    var typeinfo_results = db.Query<TypeDetails>("Select INC_Typeid from TypeDetails where INC_Type =?", SelectedIncidentLabel.Text.ToString());
                    typeid = typeinfo_results[0].INC_Typeid.ToString();
                }
            }

            
        }

        public void SelectedCauseLabel_Clicked(object sender, EventArgs e)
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

        /// <summary>
        /// A severity text of "0" is marked red. Despite the handler's name, it is raised by
        /// property changes on SeveritylevelButton.
        /// </summary>
        public void SeveritylevelButton_Clicked(object sender, EventArgs e)
        {
            if (SeverityLabel.Text == "0")
            {
                SeverityLabel.TextColor = Color.Red;
            }
            else
            {
                SeverityLabel.TextColor = (Color)Application.Current.Resources["deepbluecolor"];
            }
        }

        /// <summary>
        /// Awaits the category popup. A cancelled popup returns a result without NAME, which falls
        /// back to "Individual Inc./Obs.".
        /// </summary>
        async void SelectedCategorybutton_Onclicked(object sender, EventArgs e)
        {
            var selectionResult = await Opencategorylist();
            if (selectionResult.NAME != null)
            {
                SelectedCategorylabel.Text = string.Format("{0}", selectionResult.NAME);
                SelectedCategorybutton.Text = "CHANGE";

            }
            else
            {
                SelectedCategorylabel.Text = "Individual Inc./Obs.";
                SelectedCategorybutton.Text = "CHANGE";
            }

            // Written unconditionally, so the category is stored even in the fallback case that
            // the label handler declines to store.
            DraftEntrylistitems.Category = SelectedCategorylabel.Text.ToString();
        }

        /// <summary>
        /// Shows the category picker as a popup and waits until the save or cancel handler
        /// completes the popup's task. The popup is then removed.
        /// </summary>
        private async Task<CarryResult> Opencategorylist()
        {
            var view = new GetCategoryView("TEST");
            var popup = new InputAlertDialogBase<CarryResult>(view);

            // Save completes the task only when the selection has a non-empty VALUE. Otherwise the
            // popup stays open and the await keeps waiting.
            view.SaveButtonEventHandler += (sender, obj) =>
            {
                if (!string.IsNullOrEmpty((sender as GetCategoryView).SelectionResult.VALUE))
                    popup.PageClosedTaskCompletionSource.TrySetResult((sender as GetCategoryView).SelectionResult);
            };

            // Cancel completes the task with a fresh CarryResult. TrySetResult means a second
            // completion is ignored instead of throwing.
            view.CancelButtonEventHandler += (sender, obj) =>
            {
                popup.PageClosedTaskCompletionSource.TrySetResult(new CarryResult());
            };

            // Push, then await the result, then pop. The popup is closed here, not by the inner
            // view.
            await PopupNavigation.PushAsync(popup, true);
            var result = await popup.PageClosedTask;
            await PopupNavigation.PopAsync(true);

            return result;
        }

        /// <summary>
        /// A chosen plant stores its VALUE as plantid and clears deptid. The label change then
        /// cascades to reset area and location.
        /// </summary>
        async void OpenSelectableInputAlertDialogButton_OnClicked(object sender, EventArgs e)
        {
            var selectionResult = await OpenSelectableInputAlertDialog();
            if (selectionResult.NAME != null)
            {
                InputResultLabel2.Text = string.Format("{0}", selectionResult.NAME);
                OpenSelectableInputAlertDialogButton.Text = "CHANGE";
                this.plantid = selectionResult.VALUE;
                DraftEntrylistitems.Plantid = plantid.ToString();
                this.deptid = "";
            }
            else
            {
                InputResultLabel2.Text = "NONE";
                OpenSelectableInputAlertDialogButton.Text = "CHANGE";
                this.plantid = "";
                this.deptid = "";
            }
        }

        /// <summary>
        /// Same push, await and pop sequence as the category dialog, but it lists plants through
        /// GetPlantsView.
        /// </summary>
        private async Task<CarryResult> OpenSelectableInputAlertDialog()
        {
            var view = new GetPlantsView("TEST");
            var popup = new InputAlertDialogBase<CarryResult>(view);

            view.SaveButtonEventHandler += (sender, obj) =>
            {
                if (!string.IsNullOrEmpty((sender as GetPlantsView).SelectionResult.VALUE))
                    popup.PageClosedTaskCompletionSource.TrySetResult((sender as GetPlantsView).SelectionResult);
            };

            view.CancelButtonEventHandler += (sender, obj) =>
            {
                popup.PageClosedTaskCompletionSource.TrySetResult(new CarryResult());
            };

            await PopupNavigation.PushAsync(popup, true);
            var result = await popup.PageClosedTask;
            await PopupNavigation.PopAsync(true);

            return result;
        }

        /// <summary>
        /// Unlike the plant and category handlers, this one tests VALUE rather than NAME to decide
        /// whether an area was picked.
        /// </summary>
        private async void OpenAreaListButton_Clicked(object sender, EventArgs e)
        {
            var selectionResult = await OpenAreaListInputAlertDialog();
            // Setting the label runs the area handler, which resets the location and rebuilds the
            // draft's Header.
            if (selectionResult.VALUE != null)
            {
                SelectedAreaLabel.Text = string.Format("{0}", selectionResult.NAME);
                this.deptid = selectionResult.VALUE;
                DraftEntrylistitems.Deptid = deptid.ToString();
                OpenAreaListButton.Text = "CHANGE";
            }
            else
            {
                SelectedAreaLabel.Text = "NONE";
                this.deptid = "";
                OpenAreaListButton.Text = "CHANGE";
            }
        }

        /// <summary>
        /// The area list is built from the current plantid. An empty plantid, left by a cancelled
        /// plant choice, is passed as is.
        /// </summary>
        private async Task<CarryResult> OpenAreaListInputAlertDialog()
        {
            var view = new GetDeptView(plantid);
            var popup = new InputAlertDialogBase<CarryResult>(view);

            view.SaveButtonEventHandler += (sender, obj) =>
            {
                if (!string.IsNullOrEmpty((sender as GetDeptView).SelectionResult.VALUE))
                    popup.PageClosedTaskCompletionSource.TrySetResult((sender as GetDeptView).SelectionResult);
            };

            view.CancelButtonEventHandler += (sender, obj) =>
            {
                popup.PageClosedTaskCompletionSource.TrySetResult(new CarryResult());
            };

            await PopupNavigation.PushAsync(popup, true);
            var result = await popup.PageClosedTask;
            await PopupNavigation.PopAsync(true);

            return result;
        }

    }
}
