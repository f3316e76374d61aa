/*
 * Builds the list-row template for the plant summary, where each row is a grid of five
 * equal-width, centered labels bound to the item's INC_PLANT, REPORTED, PENDING, ACTION and CLOSED
 * values, each label made by CreateSummaryLabel.
 */
using BELDENOR.Assets.CustomObjects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BELDENOR
{
	public partial class ReportingPage : ContentPage
	{
		private static DataTemplate CreatePlantSummaryTemplate ()
		{
			// The factory lambda runs for each cell created, so every row gets its own grid and
			// labels.
			return new DataTemplate (() =>
			{
				var grid = new Grid ();
				for (int column = 0; column < 5; column++)
				{
					// Star width 1 on all five columns gives each a fifth of the row.
					grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });
				}
				grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1, GridUnitType.Star) });

				// Arguments after the view are column index, then row index.
				grid.Children.Add (CreateSummaryLabel ("INC_PLANT"), 0, 0);
				grid.Children.Add (CreateSummaryLabel ("REPORTED"), 1, 0);
				grid.Children.Add (CreateSummaryLabel ("PENDING"), 2, 0);
				grid.Children.Add (CreateSummaryLabel ("ACTION"), 3, 0);
				grid.Children.Add (CreateSummaryLabel ("CLOSED"), 4, 0);

				return new ViewCell { View = grid };
			});
		}

		private static Label CreateSummaryLabel (string path)
		{
			var label = new Label
			{
				FontFamily = "Sansation-Bold.ttf#Sansation-Bold",
				FontAttributes = FontAttributes.Bold,
				FontSize = Device.GetNamedSize (NamedSize.Micro, typeof (Label)),
				BackgroundColor = Color.White,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			label.SetBinding (Label.TextProperty, path);
			// A dynamic resource lets the text color follow later changes to "deepbluecolor".
			label.SetDynamicResource (Label.TextColorProperty, "deepbluecolor");
			return label;
		}
	}
}
