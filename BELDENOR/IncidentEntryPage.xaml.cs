/*
 * Runs an incident-entry form in which each choice is made in a popup and then shown in a label,
 * whose text colour marks whether a real value or a placeholder is set. Each button handler opens
 * its popup the same way: it wraps a picker view in InputAlertDialogBase, pushes it, awaits its
 * completion source and pops it. The handler then copies the chosen name into a label and the id
 * into a string field. PropertyChanged handlers on the labels colour placeholders red and other
 * values with the deepbluecolor resource. Changing the plant, area or incident type resets the
 * label that depends on it, and the plant and department ids are passed on to the area and
 * location popups.
 */
using System.Threading.Tasks;
using BELDENOR.Assets.CustomViews;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using BELDENOR.Models;
using System.Linq;
using System;
using Xamarin.Forms.Xaml;
using Plugin.Media.Abstractions;
using Plugin.Media;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using SQLite;

namespace BELDENOR
{

    public partial class IncidentEntryPage : ContentPage
    {
        /// <summary>
        /// Both side-image fields start with this string.
        /// </summary>
        const string NoPhoto = "/9j/4AAQSkZJRgABAQAAAQABAAD/2wBDABALDA4MChAODQ4SERATGCgaGBYWGDEjJR0oOjM9PDkzODdASFxOQERXRTc4UG1RV19iZ2hnPk1xeXBkeFxlZ2P/2wBDARESEhgVGC8aGi9jQjhCY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2NjY2P/wAARCAAqADIDASIAAhEBAxEB/8QAGwAAAwEBAAMAAAAAAAAAAAAAAAUGBAMBAgf/xAA6EAABAgQDAwcLAwUAAAAAAAABAgMABAUREiExBhNBFBUWImGy0jVRU1RVcXOSk6LRNoGCQ1KRocH/xAAZAQADAQEBAAAAAAAAAAAAAAABAgQFAAP/xAAkEQACAQIEBwEAAAAAAAAAAAABAgADERMiMVESFCFhcaHRsf/aAAwDAQACEQMRAD8AZUxmp11L04qqOyyd5hCGyq2g4XFhmI29H6h7emvu8UGxfkl3457qYoY96lQqxAk1KmrICdfJk90fqHt6a+7xQdH6h7emvu8UM6jUeQ/0VODdOOEpOmG2vYcWvD3XI7ofUp5KAgFJC7rQq4SUqAAOWpucuFjrA43tf5Gw6d7fYl6P1D29Nfd4oy1SmVCnU92a56mnN3bq3UL3IGuLtirhTtR+n5r+HfEclRiwBgekoUkfpk6ja+opQlJbl1ECxUUG57cjBCCCLcJNpBjVN5bbF+SXfjnupihie2L8ku/HPdTDdwTCloAU4kY1JUpGEDCUkhVjcmxsOGdza0Q1RnM0aJtTE4Ozc4ylZ5Pvihwp6iCMYDWK411Xlx82saFuupfbSlOJKncKjgIwpwE68c7Z6Z21gmhMkJ3Bw2cQTYjrJxdYEEaYc8jf/vNHLRLyZUAXAE8oFwCSQAezK5Vl/bbjkusbqDO0s8t5CFrQWyptCy2Um6Sb3F+Pu4fuIwbUfp+a/h3xGxhp9LpDj7y0oNwVYLLBGhskEWI/3qdAqrCZlOyr/LFlbxDZNynI3TcZADW/n98MgzjyIrnIR2Mh4III0pkyjoNcl6PKOys0y/vd6VEJSMsgLG5GeUM+mFP9DNfKnxQ4dkJN5wuPSjDizqpbYJP7x6810/1GV+in8RGQjZiJeC6ZQdIp6YU/0M18qfFB0wp/oZr5U+KG3NdP9Rlfop/EHNdP9Rlfop/EDgTaHEqb+op6YU/0M18qfFGKs7SSc/S3pVlt9K14bFaQBkoHz9kUfNdP9Rlfop/EeUU6RQtK0SUulSTcKDSQQf8AEEKi9QICzsLE69pCtbP1R5lDrcriQtIUk7xIuDpxgj6JBC8y+0blE3M//9k=";
        public string leftsideimage = NoPhoto;
        public string rightsideimage = NoPhoto;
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
        /// Starts as the page's creation time in the current culture's default format, and only
        /// OnIncTimeSelected rebuilds it.
        /// </summary>
        public string IncidentDateTime = DateTime.Now.ToString();
        public string IncidentDate;
        public string IncidentTime;
        IGeolocator locator;
        public IncidentEntryPage()
        {
            // The named controls exist only after InitializeComponent, so every subscription comes
            // after it. The label handlers run on any property change of their label, not on a
            // tap.
            InitializeComponent();
            //Category
            SelectedCategorylabel.PropertyChanged += SelectedCategorylabel_Clicked;
            //Category
            //PLANT
            InputResultLabel2.PropertyChanged += InputResultLabel2_Clicked;
            //PLANT
            //Area
            SelectedAreaLabel.PropertyChanged += SelectedAreaLabel_Clicked;
            //Area
            //Location
            SelectedLocLabel.PropertyChanged += SelectedLocLabel_Clicked;
            //Location
            //Incident Type
            SelectedIncidentLabel.PropertyChanged += SelectedIncidentLabel_Clicked;
            //Incident Type
            //Cause
            SelectedCauseLabel.PropertyChanged += SelectedCauseLabel_Clicked;
            //Cause
            //Severity
            SeverityLabel.PropertyChanged += SeveritylevelButton_Clicked;
            //Severity
            //Header
            SelectedHeaderlabel.PropertyChanged += SelectedHeaderlabel_Clicked;
            //Header
            leftsideimagebtn.Clicked += leftsideimagebtn_Clicked;
            rightsideimagebtn.Clicked += rightsideimagebtn_Clicked;


            // Seeded from the picker's starting date so IncidentDate is set even if no date is
            // picked; the format is two-digit day, abbreviated month name and four-digit year,
            // separated by slashes.
            IncidentDate = IncidentDatePicker.Date.ToString("dd/MMM/yyyy");
            IncidentDatePicker.DateSelected += OnIncDateSelected;

            //time picker

            IncidentTimePicker.Unfocused += OnIncTimeSelected;
        }

        /// <summary>
        /// Returning true marks the back press as handled, so the page removes itself by popping
        /// asynchronously on the main thread.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Navigation.PopAsync();
                return;
            });
            return true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        public void OnIncDateSelected(object sender, EventArgs e)
        {
            IncidentDate = IncidentDatePicker.Date.ToString("dd/MMM/yyyy");
        }
        /// <summary>
        /// Runs when the time picker loses focus, not when the time changes. A date picked
        /// afterwards leaves IncidentDateTime as it was until the picker loses focus again.
        /// </summary>
        public void OnIncTimeSelected(object sender, EventArgs e)
        {
            // TimeSpan.ToString gives hours:minutes:seconds, so picking half past two in the
            // afternoon yields IncidentDate followed by " 14:30:00".
            IncidentTime = IncidentTimePicker.Time.ToString();
            IncidentDateTime = IncidentDate + " " + IncidentTime;
        }

        /// <summary>
        /// "Individual Inc./Obs." is the category placeholder; a cancelled category popup sets this
        /// text again, which turns it red.
        /// </summary>
        public void SelectedCategorylabel_Clicked(object sender, EventArgs e)
        {
            if (SelectedCategorylabel.Text == "Individual Inc./Obs.")
            {
                SelectedCategorylabel.TextColor = Color.Red;
            }
            else
            {
                SelectedCategorylabel.TextColor = (Color)Application.Current.Resources["deepbluecolor"];
            }
        }
        public void SelectedHeaderlabel_Clicked(object sender, EventArgs e)
        {
            if (SelectedHeaderlabel.Text == "NONE")
            {
                SelectedHeaderlabel.TextColor = Color.Red;
            }
            else
            {
                SelectedHeaderlabel.TextColor = (Color)Application.Current.Resources["deepbluecolor"];
            }
        }
        /// <summary>
        /// Other properties such as TextColor also raise PropertyChanged, and without this filter
        /// colouring the label would reset the area again. Chain example: choosing a plant sets
        /// this label's text, which sets the area to "NONE"; the area handler then sets the
        /// location to "NONE", and the location handler turns it red.
        /// </summary>
        public void InputResultLabel2_Clicked(object sender, EventArgs e)
        {
            if (e is System.ComponentModel.PropertyChangedEventArgs change && change.PropertyName != "Text") return;
            SelectedAreaLabel.Text = "NONE";
            if (InputResultLabel2.Text == "NONE")
            {
                InputResultLabel2.TextColor = Color.Red;
            }
            else
            {
                InputResultLabel2.TextColor = (Color)Application.Current.Resources["deepbluecolor"];
            }
        }
        public void SelectedAreaLabel_Clicked(object sender, EventArgs e)
        {
            // Same Text-only filter as the plant handler, so only a new area name clears the
            // location.
            if (e is System.ComponentModel.PropertyChangedEventArgs change && change.PropertyName != "Text") return;
            SelectedLocLabel.Text = "NONE";
            if (SelectedAreaLabel.Text == "NONE")
            {
                SelectedAreaLabel.TextColor = Color.Red;
            }
            else
            {
                SelectedAreaLabel.TextColor = (Color)Application.Current.Resources["deepbluecolor"];
            }
        }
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
        public void SelectedIncidentLabel_Clicked(object sender, EventArgs e)
        {
            // Only a text change clears the cause, so recolouring this label leaves the chosen
            // cause in place.
            if (e is System.ComponentModel.PropertyChangedEventArgs change && change.PropertyName != "Text") return;
            SelectedCauseLabel.Text = "NONE";
            if (SelectedIncidentLabel.Text == "NONE")
            {
                SelectedIncidentLabel.TextColor = Color.Red;
            }
            else
            {
                SelectedIncidentLabel.TextColor = (Color)Application.Current.Resources["deepbluecolor"];
                // A real type name is looked up in the local database to get its id; the "?" binds
                // the label text as a query parameter.
                using (SQLiteConnection conn = new SQLiteConnection(App.Databaselocation, true))
                {
                    conn.Table<TypeDetails>();
                    var typeDetails = conn.Query<TypeDetails>("Select INC_Typeid from TypeDetails where INC_Type =?", SelectedIncidentLabel.Text.ToString());
                    // Takes the id of the first matching row. When this runs from
                    // OpenIncidentListButton_Clicked, it happens while the label text is being
                    // set, and the next line there then replaces typeid with the popup's VALUE.
                    typeid = typeDetails[0].INC_Typeid.ToString();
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
        public void SeveritylevelButton_Clicked(object sender, EventArgs e)
        {
            // Severity "0" counts as unset and is shown red.
            if (SeverityLabel.Text == "0")
            {
                SeverityLabel.TextColor = Color.Red;
            }
            else
            {
                SeverityLabel.TextColor = (Color)Application.Current.Resources["deepbluecolor"];
            }
        }

        private async void SelectedCategorybutton_Onclicked(object sender, EventArgs e)
        {
            var result = await Opencategorylist();

            // A cancelled popup returns a CarryResult whose NAME this branch treats as no choice,
            // so the label falls back to the category placeholder.
            if (result.NAME != null)
            {
                SelectedCategorylabel.Text = $"{result.NAME}";
                SelectedCategorybutton.Text = "CHANGE";
            }
            else
            {
                SelectedCategorylabel.Text = "Individual Inc./Obs.";
                SelectedCategorybutton.Text = "CHANGE";
            }
        }

        /// <summary>
        /// Pattern shared by every Open...Dialog method: it completes only through the view's Save
        /// or Cancel handler, and the popup is popped only after the awaited task finishes.
        /// </summary>
        private async Task<CarryResult> Opencategorylist()
        {
            var view = new GetCategoryView("TEST");
            var popup = new InputAlertDialogBase<CarryResult>(view);
            view.SaveButtonEventHandler += (sender, obj) =>
            {
                // Save with an empty VALUE leaves the task incomplete, so the popup stays open
                // until a real choice is made or it is cancelled.
                if (!string.IsNullOrEmpty(((GetCategoryView)sender).SelectionResult.VALUE))
                {
                    popup.PageClosedTaskCompletionSource.TrySetResult(((GetCategoryView)sender).SelectionResult);
                }
            };

            view.CancelButtonEventHandler += (sender, obj) =>
            {
                // Cancel completes with a fresh CarryResult; callers read its null NAME or VALUE
                // as nothing chosen. TrySetResult ignores any completion after the first.
                popup.PageClosedTaskCompletionSource.TrySetResult(new CarryResult());
            };

            await PopupNavigation.PushAsync(popup);
            CarryResult result = await popup.PageClosedTask;
            await PopupNavigation.PopAsync();
            return result;
        }

        /// <summary>
        /// deptid is cleared on every plant choice, so it only ever holds an area picked after the
        /// current plant.
        /// </summary>
        async void OpenSelectableInputAlertDialogButton_OnClicked(object sender, EventArgs e)
        {
            var result = await OpenSelectableInputAlertDialog();

            if (result.NAME != null)
            {
                InputResultLabel2.Text = $"{result.NAME}";
                OpenSelectableInputAlertDialogButton.Text = "CHANGE";
                plantid = result.VALUE;
                deptid = "";
            }

            else
            {
                InputResultLabel2.Text = "NONE";
                OpenSelectableInputAlertDialogButton.Text = "CHANGE";
                plantid = "";
                deptid = "";
            }
        }

        /// <summary>
        /// Same popup pattern as Opencategorylist, using the plant view.
        /// </summary>
        private async Task<CarryResult> OpenSelectableInputAlertDialog()
        {
            var view = new GetPlantsView("TEST");
            var popup = new InputAlertDialogBase<CarryResult>(view);
            view.SaveButtonEventHandler += (sender, obj) =>
            {
                if (!string.IsNullOrEmpty(((GetPlantsView)sender).SelectionResult.VALUE))
                {
                    popup.PageClosedTaskCompletionSource.TrySetResult(((GetPlantsView)sender).SelectionResult);
                }
            };

            view.CancelButtonEventHandler += (sender, obj) =>
            {
                popup.PageClosedTaskCompletionSource.TrySetResult(new CarryResult());
            };

            await PopupNavigation.PushAsync(popup);
            CarryResult result = await popup.PageClosedTask;
            await PopupNavigation.PopAsync();
            return result;
        }

        /// <summary>
        /// Unlike the plant handler, this checks VALUE rather than NAME to decide whether a choice
        /// was made.
        /// </summary>
        async void OpenAreaListButton_Clicked(object sender, EventArgs e)
        {
            var result = await OpenAreaListInputAlertDialog();
            if (result.VALUE != null)
            {
                SelectedAreaLabel.Text = $"{result.NAME}";
                deptid = result.VALUE;
                OpenAreaListButton.Text = "CHANGE";
            }
            else
            {
                SelectedAreaLabel.Text = "NONE";
                deptid = "";
                OpenAreaListButton.Text = "CHANGE";
            }
        }

        private async Task<CarryResult> OpenAreaListInputAlertDialog()
        {
            // The current plantid goes to the view: it is empty after a cancelled plant choice and
            // null before any plant is chosen.
            var view = new GetDeptView(plantid);
            var popup = new InputAlertDialogBase<CarryResult>(view);
            view.SaveButtonEventHandler += (sender, obj) =>
            {
                if (!string.IsNullOrEmpty(((GetDeptView)sender).SelectionResult.VALUE))
                {
                    popup.PageClosedTaskCompletionSource.TrySetResult(((GetDeptView)sender).SelectionResult);
                }
            };

            view.CancelButtonEventHandler += (sender, obj) =>
            {
                popup.PageClosedTaskCompletionSource.TrySetResult(new CarryResult());
            };

            await PopupNavigation.PushAsync(popup);
            CarryResult result = await popup.PageClosedTask;
            await PopupNavigation.PopAsync();
            return result;
        }
        /// <summary>
        /// Location choice mirrors the area handler, storing the id in locationid.
        /// </summary>
        async void OpenLocListButton_Clicked(object sender, EventArgs e)
        {
            var result = await OpenLocListInputAlertDialog();
            if (result.VALUE != null)
            {
                SelectedLocLabel.Text = $"{result.NAME}";
                locationid = result.VALUE;
                OpenLocListButton.Text = "CHANGE";
            }
            else
            {
                SelectedLocLabel.Text = "NONE";
                locationid = "";
                OpenLocListButton.Text = "CHANGE";
            }
        }

        private async Task<CarryResult> OpenLocListInputAlertDialog()
        {
            // Receives deptid, which the plant handler clears, so a location popup opened after a
            // plant change gets an empty id until an area is chosen again.
            var view = new GetLocationView(deptid);
            var popup = new InputAlertDialogBase<CarryResult>(view);
            view.SaveButtonEventHandler += (sender, obj) =>
            {
                if (!string.IsNullOrEmpty(((GetLocationView)sender).SelectionResult.VALUE))
                {
                    popup.PageClosedTaskCompletionSource.TrySetResult(((GetLocationView)sender).SelectionResult);
                }
            };

            view.CancelButtonEventHandler += (sender, obj) =>
            {
                popup.PageClosedTaskCompletionSource.TrySetResult(new CarryResult());
            };

            await PopupNavigation.PushAsync(popup);
            CarryResult result = await popup.PageClosedTask;
            await PopupNavigation.PopAsync();
            return result;
        }

        /// <summary>
        /// Setting the label text first runs SelectedIncidentLabel_Clicked, which clears the cause
        /// and looks up typeid by name; the assignment that follows then keeps the popup's VALUE as
        /// typeid.
        /// </summary>
        async void OpenIncidentListButton_Clicked(object sender, EventArgs e)
        {
            var result = await OpenTypeListInputAlertDialog();
            if (result.NAME != null)
            {
                SelectedIncidentLabel.Text = $"{result.NAME}";
                typeid = result.VALUE;
                OpenIncidentListButton.Text = "CHANGE";
            }
            else
            {
                SelectedIncidentLabel.Text = "NONE";
                typeid = "";
                OpenIncidentListButton.Text = "CHANGE";
            }

        }
    }
}
