/*
 * Shows a fixed list of severity numbers 1 to 5 and reports the user's choice to a parent view
 * through two handler properties. Picking a row stores its number in SelectionResult and then
 * raises SaveButtonEventHandler, while the cancel button only raises CancelButtonEventHandler.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BELDENOR.Assets.CustomViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GetSeverityView
    {
        /// <summary>
        /// Set by the parent before the user picks a row, otherwise selection fills SelectionResult
        /// but notifies no one.
        /// </summary>
        public EventHandler SaveButtonEventHandler { get; set; }
        public EventHandler CancelButtonEventHandler { get; set; }


        /// <summary>
        /// Rewritten on every selection with NAME and VALUE both set to the same digit string, for
        /// example "3".
        /// </summary>
        public Models.CarryResult SelectionResult = new Models.CarryResult();



        public GetSeverityView(string selectiondataSource)
        {
            InitializeComponent();

            TitleLabel.Text = "CATEGORY TYPE";
            CancelButton.Text = "CANCEL";
            ValidationLabel.Text = "VALIDATE";

            SelectionListView.ItemsSource = FillSelectionListView();

            CancelButton.Clicked += CancelButton_Clicked;
            // Picking a row is itself the save action; no separate confirm button is wired here.
            SelectionListView.ItemSelected += InputEntryOnItemSelected;
            
        }

        public class numbers
        {
            public string Numbering
            {
                get;
                set;
            }
        }

        public List<numbers> FillSelectionListView()
        {
            var severities = new List<numbers>()
            {
                new numbers()
                {
                    Numbering = "1"
                },
                new numbers()
                {
                    Numbering = "2"
                },
                new numbers()
                {
                    Numbering = "3"
                },
                new numbers()
                {
                    Numbering = "4"
                },
                new numbers()
                {
                    Numbering = "5"
                }
            };
            return severities;
        }

        void InputEntryOnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
           
            var severity = (numbers)SelectionListView.SelectedItem;
          
            SelectionResult.NAME = severity.Numbering;
            SelectionResult.VALUE = severity.Numbering;

            //pass this selection to the Parent View
            SaveButtonEventHandler?.Invoke(this, e);
        }

        void CancelButton_Clicked(object sender, EventArgs e)
        {
            // SelectionResult is left untouched, so it still holds the last pick or stays empty.
            CancelButtonEventHandler?.Invoke(this, e);
        }
    }
}
