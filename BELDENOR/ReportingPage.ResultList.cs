/*
 * Shows records in a list whose rows are built in code: each row is a single-row, five-column grid
 * of bold, centred labels bound by property name to the item it displays. The constructor installs
 * the row builder as the list's item template. Each time the page appears, it starts the busy
 * indicator and calls LoadRecords, so loading runs on every appearance, not just the first.
 */
using Plugin.Geolocator;
using BELDENOR.Assets.CustomObjects;
using BELDENOR.Assets.DataAccess;
using BELDENOR.Assets.InstantModalPopUp;
using BELDENOR.Assets.LocalDataOperation;
using BELDENOR.Assets.ServerData;
using BELDENOR.PageModelIncidentEntry;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BELDENOR
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ReportingPage : ContentPage
	{
		public ReportingPage()
		{
			InitializeComponent();

			// A DataTemplate built from a factory calls LoadDataTemplate for each cell it creates,
			// so every row gets its own grid and labels instead of sharing controls.
			resultList.ItemTemplate = new DataTemplate(LoadDataTemplate);
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// The indicator is switched on before LoadRecords is called, so it is already running
			// when that call starts.
			BusyIndicator.IsRunning = true;
			LoadRecords();
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();

		}


		/// <summary>
		/// Builds one star row and five equal star columns, so each label takes a fifth of the row
		/// width; in a 400-unit-wide list each column is 80 units.
		/// </summary>
		private object LoadDataTemplate()
		{
			ViewCell cell = new ViewCell();

			Grid grid = new Grid {};

			// Columns Definitions
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

			// Rows Definitions
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });


			// The colour is read through the Resources indexer, not a dynamic resource, so it is
			// fixed when the cell is built, and "deepbluecolor" must resolve to a Color before any
			// row is created.
			Label levelLbl = new Label
			{
				FontFamily = "Sansation-Bold.ttf#Sansation-Bold",
				TextColor = (Color)Resources["deepbluecolor"],
				FontAttributes = FontAttributes.Bold,
				FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
				BackgroundColor = Color.White,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			// Binding paths are plain property names resolved against each row's BindingContext;
			// if an item lacks a property, the label stays empty and no exception is thrown.
			levelLbl.SetBinding(Label.TextProperty, "INC_PLANT");
			Grid.SetRow(levelLbl, 0);
			Grid.SetColumn(levelLbl, 0);
			grid.Children.Add(levelLbl);

			Label incomenumberLbl = new Label
			{
				FontFamily = "Sansation-Bold.ttf#Sansation-Bold",
				TextColor = (Color)Resources["deepbluecolor"],
				FontAttributes = FontAttributes.Bold,
				FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
				BackgroundColor = Color.White,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			incomenumberLbl.SetBinding(Label.TextProperty, "REPORTED");
			Grid.SetRow(incomenumberLbl, 0);
			Grid.SetColumn(incomenumberLbl, 1);
			grid.Children.Add(incomenumberLbl);

			Label statusLbl = new Label
			{
				FontFamily = "Sansation-Bold.ttf#Sansation-Bold",
				TextColor = (Color)Resources["deepbluecolor"],
				FontAttributes = FontAttributes.Bold,
				FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
				BackgroundColor = Color.White,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			statusLbl.SetBinding(Label.TextProperty, "PENDING");
			Grid.SetRow(statusLbl, 0);
			Grid.SetColumn(statusLbl, 2);
			grid.Children.Add(statusLbl);

			Label actionLbl = new Label
			{
				FontFamily = "Sansation-Bold.ttf#Sansation-Bold",
				TextColor = (Color)Resources["deepbluecolor"],
				FontAttributes = FontAttributes.Bold,
				FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
				BackgroundColor = Color.White,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			actionLbl.SetBinding(Label.TextProperty, "ACTION");
			// Row and column are attached properties read at layout, so setting them in either
			// order before adding the label gives the same placement.
			Grid.SetColumn(actionLbl, 3);
			Grid.SetRow(actionLbl, 0);
			grid.Children.Add(actionLbl);

			Label donebutton = new Label
			{
				FontFamily = "Sansation-Bold.ttf#Sansation-Bold",
				TextColor = (Color)Resources["deepbluecolor"],
				FontAttributes = FontAttributes.Bold,
				FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
				BackgroundColor = Color.White,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			donebutton.SetBinding(Label.TextProperty, "CLOSED");
			Grid.SetColumn(donebutton, 4);
			Grid.SetRow(donebutton, 0);
			grid.Children.Add(donebutton);

			// The factory must return object, so the finished ViewCell is returned with the grid
			// as its only view.
			cell.View = grid;
			return cell;
		}
	}
}
