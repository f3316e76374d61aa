/*
 * Shows a two-step picker backed by the local SQLite database: the construction step loads every
 * plant into the first list, and picking a plant fills the second list with that plant's
 * departments. Picking a department copies its name and id into SelectionResult and then raises
 * SaveButtonEventHandler. Cancel only raises CancelButtonEventHandler.
 */
using System;
using System.Linq;
using SQLite;
using BELDENOR.Assets.CustomObjects;
using BELDENOR.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BELDENOR.Assets.CustomViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GetPlantDeptView : ContentView
    {
        /// <summary>
        /// When this fires, SelectionResult already holds the picked department.
        /// </summary>
        public EventHandler SaveButtonEventHandler { get; set; }
        public EventHandler CancelButtonEventHandler { get; set; }
        /// <summary>
        /// The same instance is overwritten on each pick, so any code holding this reference sees
        /// the latest department.
        /// </summary>
        public CarryResult SelectionResult = new CarryResult();
        public GetPlantDeptView(string selectiondataSource)
        {
            InitializeComponent();

            using (SQLiteConnection db = new SQLiteConnection(App.Databaselocation))
            {
                db.Table<PlantDetails>();
                var plants = db.Table<PlantDetails>().ToList();

                SelectionPlantView.ItemsSource = plants;
            }
           
            SelectionPlantView.ItemSelected += SelectionPlantView_selected;
            CancelButton.Clicked += CancelButton_Clicked;

            SelectionListView.ItemSelected += InputEntryOnItemSelected;
        }

        private void SelectionPlantView_selected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                CarryResult selectedPlant = new CarryResult();
               
                PlantDetails plant = (PlantDetails)SelectionPlantView.SelectedItem;
                selectedPlant.NAME = plant.INC_PLANT.ToString();
                selectedPlant.VALUE = plant.INC_PLANTid.ToString();


                using (SQLiteConnection db = new SQLiteConnection(App.Databaselocation))
                {

                    db.Table<DeptDetails>();
                    // The plant id is bound through the ? placeholder; Convert.ToInt16 throws
                    // OverflowException for ids above 32767.
                    var depts = db.Query<DeptDetails>("Select * from DeptDetails where INC_PLANT_ID = ?", Convert.ToInt16(selectedPlant.VALUE));
                    SelectionListView.ItemsSource = depts;
                }
            }
            else
            {
                // An empty string has no characters, so the department list shows no rows.
                SelectionListView.ItemsSource = "";
            }



        }
        void InputEntryOnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var deptmodel = (DeptDetails)SelectionListView.SelectedItem;
            // Returns without raising the event when the selection is cleared.
            if (deptmodel == null)
                return;
            SelectionResult.NAME = deptmodel.INC_DEPT.ToString();
            SelectionResult.VALUE = deptmodel.INC_DEPT_ID.ToString();
            SaveButtonEventHandler?.Invoke(this, e);
        }
        void CancelButton_Clicked(object sender, EventArgs e)
        {
            CancelButtonEventHandler?.Invoke(this, e);
        }
    }
}
