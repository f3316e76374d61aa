/*
 * Builds the row layout for an outage summary list: a single-row, five-column grid of bold,
 * white-backed, centred labels, each bound to one property of the row's data. A nested holder type
 * pairs an outage with its list of trips.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BELDENOR.Assets.CustomObjects;
using Rg.Plugins.Popup.Extensions;

namespace BELDENOR
{
	public partial class ReportingPage : ContentPage
	{
		public class OutgageListView
		{
			public Outage Outgage { get; set; }

			public List<Trip> Trips { get; set; }
		}

		private sealed class OutageSummaryCellTemplate
		{
			/// <summary>
			/// Returns a new ViewCell on each call, so every row gets its own grid and labels.
			/// </summary>
			internal object LoadDataTemplate()
			{
				Grid grid = new Grid
				{
					ColumnDefinitions =
					{
						new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
						new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
						new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
						new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
						new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
					},
					RowDefinitions =
					{
						new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
					}
				};

				// Array order sets column order: INC_PLANT goes to column 0 and CLOSED to column
				// 4. The five equal star columns give each label a fifth of the width.
				string[] paths = { "INC_PLANT", "REPORTED", "PENDING", "ACTION", "CLOSED" };
				for (int column = 0; column < paths.Length; column++)
				{
					grid.Children.Add(CreateSummaryLabel(paths[column]), column, 0);
				}

				return new ViewCell { View = grid };
			}

			private static Label CreateSummaryLabel(string path)
			{
				Label label = new Label
				{
					FontFamily = "Sansation-Bold.ttf#Sansation-Bold",
					TextColor = (Color)Application.Current.Resources["deepbluecolor"],
					FontAttributes = FontAttributes.Bold,
					FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
					BackgroundColor = Color.White,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center
				};
				// The text is bound by property name against each cell's binding context rather
				// than set once, so it follows whatever item the row shows.
				label.SetBinding(Label.TextProperty, path);
				return label;
			}
		}
	}
}
