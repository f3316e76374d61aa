/*
 * Lists the departments of one plant, read from the local SQLite database, and reports the user's
 * pick or cancel to handlers that the host view sets. When a row is picked, the department's name
 * and id are stored in SelectionResult and then the save handler is raised.
 */
using System;

using Xamarin.Forms;
using System.Collections.Generic;
using System.Linq;
using BELDENOR.Models;
using BELDENOR.Assets.CustomObjects;

namespace BELDENOR.Assets.CustomViews
{
    public partial class GetDeptView : ContentView
    {
        public EventHandler SaveButtonEventHandler { get; set; }
        public EventHandler CancelButtonEventHandler { get; set; }
        /// <summary>
        /// Filled in InputEntryOnItemSelected just before SaveButtonEventHandler is raised, so the
        /// host can read it inside that handler.
        /// </summary>
        public CarryResult SelectionResult = new CarryResult();

        public GetDeptView(string selectiondataSource)
        {
            InitializeComponent();
            TitleLabel.Text = "DEPT TYPE";
            if (selectiondataSource != "")
            {
                using (SQLite.SQLiteConnection conn = new SQLite.SQLiteConnection(App.Databaselocation, true))
                {
                    conn.Table<DeptDetails>();
                    // The source is parsed as a 16-bit integer and turned back into text, so "007"
                    // is queried as "7". Text that is not a number throws here.
                    List<DeptDetails> depts = conn.Query<DeptDetails>("Select * from DeptDetails where INC_PLANT_ID = ?", Convert.ToInt16(selectiondataSource).ToString());
                    SelectionListView.ItemsSource = depts;
                }
            }
            else
            {
                // An empty string gives the list no rows to show.
                SelectionListView.ItemsSource = "";
            }
            ValidationLabel.Text ="VALIDATE";
            //Events
            CancelButton.Clicked += CancelButton_Clicked;
            SelectionListView.ItemSelected += InputEntryOnItemSelected;
        }
        private void InputEntryOnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            DeptDetails dept = (DeptDetails)SelectionListView.SelectedItem;
            SelectionResult.NAME = dept.INC_DEPT.ToString();
            SelectionResult.VALUE = dept.INC_DEPT_ID.ToString();
            // Picking a row counts as saving; the selection event args are passed on to the host.
            SaveButtonEventHandler?.Invoke(this, e);
        }
        void CancelButton_Clicked(object sender, EventArgs e)
        {
            CancelButtonEventHandler?.Invoke(this,e);
        }
    }
}
