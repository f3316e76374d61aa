/*
 * Lists location rows for one department, read from the app's SQLite database, and reports the
 * user's pick through two handlers the host assigns. Tapping a row fills SelectionResult and then
 * raises the save handler, so the host should read SelectionResult inside it.
 */
using SQLite;
using System;
using System.Linq;
using BELDENOR.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BELDENOR.Assets.CustomViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GetLocationView : ContentView
    {
        public EventHandler SaveButtonEventHandler { get; set; }
        public EventHandler CancelButtonEventHandler { get; set; }
        /// <summary>
        /// Overwritten on every row selection; VALUE holds the location id as text.
        /// </summary>
        public CarryResult SelectionResult = new CarryResult();

        public GetLocationView(string selectiondataSource)
        {
            InitializeComponent();
            TitleLabel.Text = "LOCATION TYPE";

            if (selectiondataSource != "")
            {
                using (SQLiteConnection conn = new SQLiteConnection(App.Databaselocation, true))
                {
                    conn.Table<LocationDetails>();

                    // The department id is parsed to a 16-bit number and back to text, so "007"
                    // queries as "7"; non-numeric text throws FormatException.
                    var result = conn.Query<LocationDetails>("Select * from LocationDetails where INC_Deptid = ?", Convert.ToInt16(selectiondataSource).ToString());

                    SelectionListView.ItemsSource = result;
                }
            }
            else
            {
                SelectionListView.ItemsSource = "";
            }

            ValidationLabel.Text = "VALIDATE";
            CancelButton.Clicked += CancelButton_Clicked;

            SelectionListView.ItemSelected += InputEntryOnItemSelected;


        }

        private void InputEntryOnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var selecteditem = (LocationDetails)SelectionListView.SelectedItem;
            SelectionResult.NAME = selecteditem.INC_Location;
            SelectionResult.VALUE = selecteditem.INC_Locid.ToString();
            // Raised only after SelectionResult is filled, so the handler sees the new choice.
            SaveButtonEventHandler?.Invoke(this, e);
        }


        private void CancelButton_Clicked(object sender, EventArgs e)
        {
            CancelButtonEventHandler?.Invoke(this, e);
        }
    }
}
