/*
 * Builds the row layout for a list on the reporting page: one cell whose five equal columns each
 * show a centred, bold label bound by name to a property of the row's data item. Bindings resolve
 * against the cell's binding context, so the method defines only layout and paths, and the list
 * supplies each row's item.
 */
using Xamarin.Forms;

namespace BELDENOR
{
    public partial class ReportingPage : ContentPage
    {
        /// <summary>
        /// Returns a fresh cell with new controls on every call, so each row gets its own grid and
        /// labels rather than sharing views between rows.
        /// </summary>
        private ViewCell LoadDataTemplate()
        {
            // All five columns have a weight of 1 star, so they split the width evenly; a
            // 500-unit-wide row gives each column 100 units.
            Grid grid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)},
                    new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)},
                    new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)},
                    new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)}, 
                    new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)}
                },
                RowDefinitions =
                {
                    new RowDefinition {Height = new GridLength(1, GridUnitType.Star)}
                }
            };
            // Every label uses the same style; the colour is read from application resources under
            // "deepbluecolor" and cast, so that key must hold a Color.
            Label PlantLbl = new Label { TextColor = (Color)App.Current.Resources["deepbluecolor"], FontFamily = "Sansation-Bold.ttf#Sansation-Bold", FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)), FontAttributes = FontAttributes.Bold, BackgroundColor = Color.White, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
            PlantLbl.SetBinding(Label.TextProperty, new Binding("INC_PLANT"));
            // Children.Add takes column then row; the labels fill columns 0 to 4 of the single row
            // in the order INC_PLANT, REPORTED, PENDING, ACTION, CLOSED.
            grid.Children.Add(PlantLbl, 0, 0);

            Label RepLbl = new Label { TextColor = (Color)App.Current.Resources["deepbluecolor"], FontFamily = "Sansation-Bold.ttf#Sansation-Bold", FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)), FontAttributes = FontAttributes.Bold, BackgroundColor = Color.White, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
            RepLbl.SetBinding(Label.TextProperty, new Binding("REPORTED"));
            grid.Children.Add(RepLbl, 1, 0);

            Label PendLbl = new Label { TextColor = (Color)App.Current.Resources["deepbluecolor"], FontFamily = "Sansation-Bold.ttf#Sansation-Bold", FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)), FontAttributes = FontAttributes.Bold, BackgroundColor = Color.White, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
            PendLbl.SetBinding(Label.TextProperty, new Binding("PENDING"));
            grid.Children.Add(PendLbl, 2, 0);

            Label ActionLbl = new Label { TextColor = (Color)App.Current.Resources["deepbluecolor"], FontFamily = "Sansation-Bold.ttf#Sansation-Bold", FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)), FontAttributes = FontAttributes.Bold, BackgroundColor = Color.White, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
            ActionLbl.SetBinding(Label.TextProperty, new Binding("ACTION"));
            grid.Children.Add(ActionLbl, 3, 0);

            Label CloLbl = new Label { TextColor = (Color)App.Current.Resources["deepbluecolor"], FontFamily = "Sansation-Bold.ttf#Sansation-Bold", FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)), FontAttributes = FontAttributes.Bold, BackgroundColor = Color.White, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
            CloLbl.SetBinding(Label.TextProperty, new Binding("CLOSED"));
            grid.Children.Add(CloLbl, 4, 0);

            // The grid becomes the cell's only view.
            return new ViewCell
            {
                View = grid
            };
        }
    }
}
