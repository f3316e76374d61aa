/*
 * Shows incident types read from the local SQLite database as a tappable list, and reports the
 * user's choice or cancellation to the host. The host assigns SaveButtonEventHandler and
 * CancelButtonEventHandler. SelectionResult holds the picked name and id by the time the save
 * handler runs.
 */
using System;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SQLite;
using BELDENOR.Models;

namespace BELDENOR.Assets.CustomViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GetIncidentView : ContentView
    {
        public CarryResult SelectionResult = new CarryResult();

        public EventHandler SaveButtonEventHandler { get; set; }
        public EventHandler CancelButtonEventHandler { get; set; }

        public GetIncidentView(String selectiondataSource)
        {
            InitializeComponent();

            TitleLabel.Text = "INCIDENT TYPE";
            // Any non-empty argument loads every TypeDetails row; the argument's content is not
            // otherwise used.
            if (selectiondataSource != "")
            {
                using (var db = new SQLiteConnection(App.Databaselocation))
                {
                    db.Table<TypeDetails>();
                    var query = "Select * from TypeDetails";
                    var types = db.Query<TypeDetails>(query);

                    SelectionListView.ItemsSource = types;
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

        /**
         *  Occurs when User Select item on list view; stores the selected value in
         *  SelectionResult and raises the save handler.
         */
        void InputEntryOnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // The cast relies on ItemsSource holding TypeDetails rows.
            var item = (TypeDetails)SelectionListView.SelectedItem;
            SelectionResult.NAME = item.INC_Type;
            // The numeric id is stored as text, since VALUE is assigned a string.
            SelectionResult.VALUE = item.INC_Typeid.ToString();

            // Selecting a row acts as saving, with no separate confirm step.
            SaveButtonEventHandler?.Invoke(this, e);
        }

        void CancelButton_Clicked(object sender, EventArgs e)
        {
            CancelButtonEventHandler?.Invoke(this, e);
        }
    }
}
