using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BELDENOR.Models;

namespace BELDENOR.Assets.CustomViews
{
    /// <summary>
    /// Reusable content view for selecting a plant.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GetPlantsView : ContentView
    {
        public EventHandler SaveButtonEventHandler { get; set; }
        public EventHandler CancelButtonEventHandler { get; set; }

        public Models.CarryResult SelectionResult = new Models.CarryResult();

        /// <summary>
        /// Sets up the control and fills the list with the stored plants.
        /// </summary>
        public GetPlantsView(string selectiondataSource)
        {
            InitializeComponent();
            TitleLabel.Text = "PLANT TYPE";

            // The plants are loaded once. ToList reads every PlantDetails row before the
            // connection is disposed, so later table changes are not shown.
            using (SQLite.SQLiteConnection conn = new SQLite.SQLiteConnection(App.Databaselocation, true))
            {
                conn.Table<Models.PlantDetails>();
                var plants = conn.Table<Models.PlantDetails>().ToList();

                SelectionListView.ItemsSource = plants;
            }

            CancelButton.Text = "CANCEL";
            ValidationLabel.Text = "VALIDATE";
            CancelButton.Clicked += CancelButton_Clicked;
            SelectionListView.ItemSelected += InputEntryOnItemSelected;
        }

        /// <summary>
        /// Save off the selection to be performed, telling it to invoke the save button eventhandler immediately.
        /// </summary>
        private void InputEntryOnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // NAME gets the plant text and VALUE its id as a string. Both are set before the save
            // handler runs, so listeners can read them there.
            Models.PlantDetails plant = (Models.PlantDetails)SelectionListView.SelectedItem;
            SelectionResult.NAME = plant.INC_PLANT.ToString();
            SelectionResult.VALUE = plant.INC_PLANTid.ToString();
            SaveButtonEventHandler?.Invoke(this, e);
        }

        private void CancelButton_Clicked(object sender, EventArgs e)
        {
            CancelButtonEventHandler?.Invoke(this, e);
        }
    }
}
