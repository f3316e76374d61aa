/*
 * Shows one unactioned or reopened incident's details, lets the user choose a target date and an
 * assignee employee, and hands the finished CarrySOFvalidation record to the hosting page through
 * SaveButtonEventHandler. The constructor copies the model into labels and pre-fills the record's
 * incident id, comment and status. Picking a date writes VDATETIME, and the employee popup fills
 * the assignee labels. Save copies those labels into the record only after its checks pass. Two
 * image buttons fetch base64 pictures for the incident and display them.
 */
using System;
using Rg.Plugins.Popup.Services;
using BELDENOR.Models;
using Rg.Plugins.Popup.Pages;
using Plugin.Media.Abstractions;
using Plugin.Media;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Maps;
using Plugin.Geolocator;
using System.Globalization;
using System.Threading.Tasks;
using System.Net.Http;

namespace BELDENOR.Assets.CustomViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class INCTargetDateView : ContentView
    {
        /// <summary>
        /// Holds INC_NAME as text; the image lookups use it as their key.
        /// </summary>
        public string incid;
        public string typeid;
        public string typeid2;
        public string causeid;
        public string TargetDate;
        public string Incidentassignempid;
        public string Incidentassignemail;
        public INCTargetDateView(EntityUnactioned_Reopened newincidentapprovemodel)
        {
            InitializeComponent();
            // The record must exist before the lines below fill it and before any date selection
            // writes VDATETIME into it.
            ValidateEntrylistitems = new CarrySOFvalidation();
            SaveButton.Clicked += SaveButton_Clicked;
            CancelButton.Clicked += CancelButton_Clicked;
            incid = newincidentapprovemodel.INC_NAME.ToString();
            INCidEntry.Text = "INCIDENT ID : " + newincidentapprovemodel.INC_NAME;
            INCnameEntry.Text = newincidentapprovemodel.INC_OPEN_EMPNAME;
            INCheaderEntry.Text = newincidentapprovemodel.INC_OPEN_HEADER;
            INCoccurDate.Text = newincidentapprovemodel.INC_OCCUR_DATETIME;
            INCtimeEntry.Text = newincidentapprovemodel.INC_OPEN_DATETIME;
            INCplantEntry.Text = newincidentapprovemodel.INC_PLANT;
            INCdeptEntry.Text = newincidentapprovemodel.INC_DEPT;
            INClocationEntry.Text = newincidentapprovemodel.INC_LOCATION;
            SelectedIncidentLabel.Text = newincidentapprovemodel.INC_TYPE;
            SelectedCauseLabel.Text = newincidentapprovemodel.INC_CAUSE;
            INCdescEntry.Text = newincidentapprovemodel.INC_DESC;
            typeid2 = newincidentapprovemodel.INC_TYPE;
            causeid = newincidentapprovemodel.INC_CAUSE;
            ValidateEntrylistitems.INCIDENTID = newincidentapprovemodel.INC_NAME.ToString();
            // COMMENT and STATUS are fixed here, so every save from this view carries these two
            // values.
            ValidateEntrylistitems.COMMENT = "APPROVED";
            ValidateEntrylistitems.STATUS = "VALIDATED";
            SeverityLabel.Text = newincidentapprovemodel.INC_SEVERITY.ToString();
            IncidentDatePicker.DateSelected += OnIncDateSelected;
        }
        public CarrySOFvalidation ValidateEntrylistitems { get; set; }
        public void searchdatebutton_Clicked(object sender, EventArgs e)
        {
            // Focusing the DatePicker opens its picker, and a chosen date then reaches
            // OnIncDateSelected.
            this.IncidentDatePicker.Focus();
        }
        public void OnIncDateSelected(object sender, EventArgs e)
        {
                // The invariant culture keeps the slash separators and two-digit month and day on
                // any device locale, matching one of the formats that Save parses back.
                targetdateLabel.Text = IncidentDatePicker.Date.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                ValidateEntrylistitems.VDATETIME = targetdateLabel.Text;
        }
        public EventHandler SaveButtonEventHandler { get; set; }
        public EventHandler CancelButtonEventHandler { get; set; }
        async void SaveButton_Clicked(object sender, EventArgs e)
        {
            // The activity popup is pushed first, and each branch below pops it exactly once.
            await PopupNavigation.PushAsync(new InputAlertDialogBase<String>(new Activityindicator()));
            // Both labels must differ from "NOT YET SET", meaning a date and an employee were
            // chosen through the handlers in this class.
            if (targetdateLabel.Text !="NOT YET SET" && IncidentassignLabel.Text!="NOT YET SET")
            {
                // Both dashed and slashed forms are accepted. The parsed value has no time part,
                // so it is midnight of that day.
                DateTime targetDate = DateTime.ParseExact(targetdateLabel.Text, new[] { "MM-dd-yyyy", "MM/dd/yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None);
                DateTime today = DateTime.Today;
                // DateTime.Today is also midnight, so a target equal to today is not greater and
                // passes; only earlier days are rejected.
                if (today > targetDate)
                {
                    warningstack.IsVisible = true;
                    warninglabel.Text = "Target Date can't be a Past DATE !";
                }
                else
                {
                    // The assignee values are copied only at save time, so picking another
                    // employee before saving simply replaces them.
                    ValidateEntrylistitems.EMPID = IncidentassignLabel.Text;
                    ValidateEntrylistitems.EMPNAME = Incidentassignempname.Text;
                    ValidateEntrylistitems.EMAILID = Incidentassignemailid.Text;
                    // The host receives this view as the sender and can read
                    // ValidateEntrylistitems from it.
                    SaveButtonEventHandler?.Invoke(this, e);
                }
                await PopupNavigation.PopAsync();
            }
            else
            {
                warningstack.IsVisible = true;
                warninglabel.Text = "Target Date & EMP ID are not validated properly !";
                await PopupNavigation.PopAsync();
            }
        }
        private async void ShowImage1_Clicked(object sender, EventArgs e)
        {
            loadimage1.IsVisible = true;
            loadimage1.IsRunning = true;
            // Each non-null entry is decoded in turn, so when several come back the last one stays
            // shown. An empty result leaves the image unchanged.
            foreach (EntityShowanyimage image in await BELDENOR.Models.GetAnyImageDetails.GetJsonData(incid, "INC_IMAGE1"))
            {
                if (image != null)
                {
                    Byte[] imageBytes = Convert.FromBase64String(image.INC_IMAGE);
                    // The lambda builds a new MemoryStream over the captured bytes each time the
                    // source is read.
                    showuploadImage.Source = ImageSource.FromStream(() => new System.IO.MemoryStream(imageBytes));
                }
            }
            loadimage1.IsVisible = false;
            loadimage1.IsRunning = false;
        }
        private async void ShowImage2_Clicked(object sender, EventArgs e)
        {
            loadimage2.IsVisible = true;
            loadimage2.IsRunning = true;
            foreach (EntityShowanyimage image in await BELDENOR.Models.GetAnyImageDetails.GetJsonData(incid, "INC_IMAGE2"))
            {
                if (image != null)
                {
                    Byte[] imageBytes = Convert.FromBase64String(image.INC_IMAGE);
                    show1stpickPicture.Source = ImageSource.FromStream(() => new System.IO.MemoryStream(imageBytes));
                }
            }
            loadimage2.IsVisible = false;
            loadimage2.IsRunning = false;
        }
        private async void searchassignbutton_Clicked(object sender, EventArgs e)
        {
           CarryEmployee result = await OpenSelectableInputAlertDialog();
            // If Name is null, neither branch runs and the labels keep their earlier values.
            if (result.Name != null && result.Mailid != null)
            {
                IncidentassignLabel.Text=result.EmployeeNo.ToString();
                Incidentassignempname.Text = result.Name;
                Incidentassignemailid.Text = result.Mailid;
            }
            else if (result.Name != null && result.Mailid == null)
            {
                IncidentassignLabel.Text = result.EmployeeNo.ToString();
                Incidentassignempname.Text = result.Name;
                // A missing mail id is replaced by a placeholder address, so the record still gets
                // an email value.
                Incidentassignemailid.Text = "noemailid@company.example";
            }
        }
        private async Task<CarryEmployee> OpenSelectableInputAlertDialog()
        {
            GetEmployees page = new GetEmployees("TEST");
            var popup = new InputAlertDialogBase<CarryEmployee>(page);

            // Save completes the popup only when the selection has a non-empty name; otherwise the
            // popup stays open for another choice.
            page.SaveButtonEventHandler += (sender, obj) =>
            {
                if (!String.IsNullOrEmpty((sender as GetEmployees).SelectionResult.Name))
                {
                    popup.PageClosedTaskCompletionSource.TrySetResult((sender as GetEmployees).SelectionResult);
                }
            };

            page.CancelButtonEventHandler += (sender, obj) =>
            {
                // Cancel completes the task with an empty CarryEmployee, which the caller then
                // checks by its Name.
                popup.PageClosedTaskCompletionSource.TrySetResult(new CarryEmployee());
            };

            // The popup is pushed, then awaited until a handler sets the result, then popped.
            // TrySetResult ignores any later call.
            await PopupNavigation.PushAsync(popup);
            var result = await popup.PageClosedTask;
            await PopupNavigation.PopAsync();
            return result;
        }
        private void CancelButton_Clicked(object sender, EventArgs e)
        {
            // Cancel goes straight to the host and leaves the record unchanged.
            CancelButtonEventHandler?.Invoke(this, e);
        }
    }
}
