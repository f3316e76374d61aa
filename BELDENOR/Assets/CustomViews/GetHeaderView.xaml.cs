/*
 * Shows every INCHeader row from the local SQLite database in a list and reports the user's choice
 * to the host view through two callbacks. Picking a row stores that header's name and id in
 * SelectionResult and then raises the save callback. The cancel button raises the cancel callback.
 */
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using BELDENOR.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BELDENOR.Assets.CustomViews
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class GetHeaderView : ContentView
	{
        public EventHandler SaveButtonEventHandler { get; set; }
        public EventHandler CancelButtonEventHandler { get; set; }


        /// <summary>
        /// Filled on each selection just before the save callback fires, so the host can read it
        /// inside that handler.
        /// </summary>
        public CarryResult SelectionResult = new CarryResult();

        public GetHeaderView (string selectiondataSource)
		{
			InitializeComponent ();


            TitleLabel.Text = "HEADER TYPE";


            using (var dbCon = new SQLiteConnection(App.Databaselocation))
            {

                var headerQuery = dbCon.Table<INCHeader>();

                // ToList loads the rows into memory before the using block closes the connection.
                List<INCHeader> headers = headerQuery.ToList();


                SelectionListView.ItemsSource = headers;


            }

            CancelButton.Text = "CANCEL";
            ValidationLabel.Text = "VALIDATE";

            CancelButton.Clicked += CancelButton_Clicked;
            SelectionListView.ItemSelected += InputEntryOnItemSelected;
        }


        /// <summary>
        /// Picking a row counts as the save action.
        /// </summary>
        void InputEntryOnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var incHeader = (INCHeader)SelectionListView.SelectedItem;

            SelectionResult.NAME = incHeader.INC_Header.ToString();
            SelectionResult.VALUE = incHeader.INC_Headerid.ToString();

            // Raised only after both result fields are set.
            SaveButtonEventHandler?.Invoke(this, e);
        }


        void CancelButton_Clicked(object sender, EventArgs e)
        {
            CancelButtonEventHandler?.Invoke(this, e);
        }


    }
}
