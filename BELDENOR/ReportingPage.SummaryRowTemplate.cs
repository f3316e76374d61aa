/*
 * Builds the item template for the reporting page's summary list. The template's factory creates a
 * new menu item, grid and five labels for each cell. Each label comes from CreateSummaryLabel,
 * which binds its text to one property of the row's data and takes its text color from
 * GetDeepBlueColor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BELDENOR;
using BELDENOR.CustomUtilities;
using BELDENOR.Assets.CustomObjects;
using Newtonsoft.Json.Linq;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System.Runtime.CompilerServices;
namespace BELDENOR
{
    public partial class ReportingPage : ContentPage
    {
        // Row layout of the summary list: five equally wide count columns and a reject action.
        private DataTemplate CreateSummaryRowTemplate()
        {
            // Views are built inside the factory, so each cell gets its own menu item, grid and
            // labels rather than shared instances.
            return new DataTemplate(() =>
            {
                var rejectItem = new MenuItem
                {
                    Text = "Reject",
                    IsDestructive = true,
                    StyleId = "Deletedrafts"
                };

                var grid = new Grid();
                for (int column = 0; column < 5; column++)
                {
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                }
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

                // Only column 0 has a left margin; the others use 0, so neighbouring cells are two
                // units apart, not four, and the outer edges match.
                grid.Children.Add(CreateSummaryLabel("TOTAL", 0, new Thickness(2, 2, 2, 2)));
                grid.Children.Add(CreateSummaryLabel("REPORTED", 1, new Thickness(0, 2, 2, 2)));
                grid.Children.Add(CreateSummaryLabel("PENDING", 2, new Thickness(0, 2, 2, 2)));
                grid.Children.Add(CreateSummaryLabel("ACTION", 3, new Thickness(0, 2, 2, 2)));
                grid.Children.Add(CreateSummaryLabel("CLOSED", 4, new Thickness(0, 2, 2, 2)));

                var cell = new ViewCell();
                cell.ContextActions.Add(rejectItem);
                cell.View = grid;
                return cell;
            });
        }

        /// <summary>
        /// path is a binding path read from the cell's BindingContext; for example, "PENDING" shows
        /// that property of the row item.
        /// </summary>
        private Label CreateSummaryLabel(string path, int column, Thickness margin)
        {
            var label = new Label
            {
                Margin = margin,
                FontFamily = "Sansation-Bold.ttf#Sansation-Bold",
                TextColor = GetDeepBlueColor(),
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                BackgroundColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            label.SetBinding(Label.TextProperty, path);
            Grid.SetRow(label, 0);
            Grid.SetColumn(label, column);
            return label;
        }

        private Color GetDeepBlueColor()
        {
            object color;
            // The page's own resources are checked first, so a page-level "deepbluecolor" takes
            // precedence over the application-wide one.
            if (Resources != null && Resources.TryGetValue("deepbluecolor", out color))
            {
                return (Color)color;
            }
            // The lookup result is cast to Color.
            return (Color)Application.Current.Resources["deepbluecolor"];
        }
}
}
