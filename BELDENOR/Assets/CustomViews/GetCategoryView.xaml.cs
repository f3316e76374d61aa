/*
 * Loads every INCCategories row from the app's SQLite database into a list view. Tapping a row
 * copies its plant name and id into SelectionResult, then raises SaveButtonEventHandler; the
 * cancel button raises CancelButtonEventHandler. Hosts assign those handlers and read
 * SelectionResult in the save callback.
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
	public partial class GetCategoryView : ContentView
	{
		public EventHandler SaveButtonEventHandler { get; set; }
		public EventHandler CancelButtonEventHandler { get; set; }
		public CarryResult SelectionResult = new CarryResult();

        public GetCategoryView (string selectiondataSource)
		{
			InitializeComponent();

			TitleLabel.Text = "CATEGORY TYPE";

			using (SQLiteConnection conn = new SQLiteConnection(App.Databaselocation, true))
			{
				conn.Table<INCCategories>();

				// ToList reads all rows before the using block disposes the connection, so the
				// list view binds to data already in memory.
				var categories = conn.Table<INCCategories>().ToList();

				SelectionListView.ItemsSource = categories;
			}


				CancelButton.Text = "CANCEL";
				ValidationLabel.Text = "VALIDATE";
				CancelButton.Clicked += CancelButton_Clicked;
				SelectionListView.ItemSelected += InputEntryOnItemSelected;

		}

        private void InputEntryOnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
	
			var SelectedValue = (INCCategories)SelectionListView.SelectedItem;

			SelectionResult.NAME = SelectedValue.INC_PLANT.ToString();
			SelectionResult.VALUE = SelectedValue.INC_PLANTid.ToString();

			// Selecting a row is itself the save action, and SelectionResult is already filled
			// when handlers run.
			SaveButtonEventHandler?.Invoke(this, e);
		}
		private void CancelButton_Clicked(object sender, EventArgs e)
		{
			CancelButtonEventHandler?.Invoke(this, e);
		}
	}
}
