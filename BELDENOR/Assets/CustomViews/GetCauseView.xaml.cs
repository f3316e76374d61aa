/*
 * Lists the causes for one incident type from the local SQLite database and reports the pick to
 * the hosting page. The constructor fills the list and wires the events. A selection copies the
 * cause's name and id into SelectionResult and then raises SaveButtonEventHandler, so the host
 * reads the result inside that handler.
 */
using System;
using BELDENOR.Models;
using SQLite;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BELDENOR.Assets.CustomViews
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class GetCauseView : ContentView
	{
		public GetCauseView(string selectiondataSource)
		{
			
			InitializeComponent();

			TitleLabel.Text = "CAUSE TYPE";

            // An empty source skips the query. Any other value must convert to Int16, or Convert
            // throws before the list is filled.
            if (selectiondataSource != "")
            {
                using (SQLiteConnection conn = new SQLiteConnection(App.Databaselocation))
                {
					conn.Table<CauseDetails>();
                    // The question mark binds the converted id as a query parameter. The returned
                    // rows stay bound to the list after the connection is disposed.
                    var query = conn.Query<CauseDetails>("Select * from CauseDetails where INC_Typeid = ?", Convert.ToInt16(selectiondataSource));
					SelectionListView.ItemsSource = query; 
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
		/// <summary>
		/// The same instance is overwritten on every selection, so the host holds the latest pick
		/// only.
		/// </summary>
		public CarryResult SelectionResult = new BELDENOR.Models.CarryResult();

		void InputEntryOnItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
            CauseDetails cause = (CauseDetails)SelectionListView.SelectedItem;
            SelectionResult.NAME = cause.INC_Cause;
            SelectionResult.VALUE = cause.INC_Causeid.ToString();
            // The sender is this view and the args carry the selected item.
            SaveButtonEventHandler?.Invoke(this, e);
		}

        public EventHandler SaveButtonEventHandler { get; set; }

        public EventHandler CancelButtonEventHandler { get; set; }

		void CancelButton_Clicked(object sender, EventArgs e)
		{
			CancelButtonEventHandler?.Invoke(this, e);
		}


	}
}
