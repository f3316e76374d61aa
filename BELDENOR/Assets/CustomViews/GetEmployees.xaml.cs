/*
 * Lets the user search employees by a typed fragment, pick one from a list, and hand the choice to
 * a host through event handlers. A search shows a busy popup and fills the list from
 * GetINCEmployeename; picking a row copies its fields into SelectionResult, then raises
 * SaveButtonEventHandler.
 */
using System;
using System.Linq;
using BELDENOR.Assets.CustomObjects;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BELDENOR.Models;

namespace BELDENOR.Assets.CustomViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GetEmployees : ContentView
    {
        public EventHandler SaveButtonEventHandler { get; set; }
        public EventHandler CancelButtonEventHandler { get; set; }
        /// <summary>
        /// The host reads the chosen employee here once SaveButtonEventHandler fires; this one
        /// instance is overwritten on each selection.
        /// </summary>
        public CarryEmployee SelectionResult = new CarryEmployee();

        public GetEmployees(string selectiondataSource)
        {
            InitializeComponent();

            CancelButton.Clicked += CancelButton_Clicked;
            SelectionListView.ItemSelected += InputEntryOnItemSelected;
        }

        private async void SearchEmployee_Clicked(object sender, EventArgs e)
        {
            // The busy popup is pushed before the length check, so both branches below pop it.
            await PopupNavigation.PushAsync(new InputAlertDialogBase<string>(new Activityindicator()));

            // Null or fewer than 4 characters skips the lookup: "abc" shows the warning, "abcd"
            // searches.
            if (TitleLabel.Text != null && TitleLabel.Text.Count() >= 4) 
            {
                var employees = GetINCEmployeename.GetData(TitleLabel.Text);
                this.SelectionListView.ItemsSource = employees;
                await PopupNavigation.PopAsync();
            }
            else
            {
                warninglabel.IsVisible = true;
                warninglabel.Text = "Enter atleast 4 Search Characters!";
                await PopupNavigation.PopAsync();
            }
        }

        void InputEntryOnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var selecteditem = (CarryEmployee)SelectionListView.SelectedItem;
            // Null arrives when the selection is cleared, and then nothing is copied or raised.
            if (selecteditem == null)
                return;
            SelectionResult.Name = selecteditem.Name.ToString();
            SelectionResult.EmployeeNo = selecteditem.EmployeeNo.ToString();
            SelectionResult.Mailid = selecteditem.Mailid.ToString();

            SaveButtonEventHandler?.Invoke(this, e);
        }

        private void CancelButton_Clicked(object sender, EventArgs e)
        {
            CancelButtonEventHandler?.Invoke(this, e);
        }
    }
}
