/*
 * Builds in code the cell template for the reporting page's list: a one-row, five-column grid of
 * bound labels wrapped in a ViewCell. Every label shares the same bold, centred, micro-size
 * styling, with a deep blue text colour looked up first in the page's resources and then in the
 * application's.
 */
using BELDENOR.Assets.Classes;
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
        }

        // Row of the report list: one cell per plant with its incident counts.
        private ViewCell LoadReportRowTemplate()
        {
            Grid grid = new Grid();
            // Five equal star columns, one per bound field, so each takes a fifth of the row
            // width.
            for (int i = 0; i < 5; i++)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            }
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            // Each column index must match the label's position; the paths resolve against each
            // row's binding context.
            grid.Children.Add(CreateReportLabel("INC_PLANT", 0));
            grid.Children.Add(CreateReportLabel("REPORTED", 1));
            grid.Children.Add(CreateReportLabel("PENDING", 2));
            grid.Children.Add(CreateReportLabel("ACTION", 3));
            grid.Children.Add(CreateReportLabel("CLOSED", 4));

            ViewCell cell = new ViewCell();
            cell.View = grid;
            return cell;
        }

        private Label CreateReportLabel(string bindingPath, int column)
        {
            Label label = new Label
            {
                FontFamily = "Sansation-Bold.ttf#Sansation-Bold",
                TextColor = GetDeepBlueColor(),
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                BackgroundColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            label.SetBinding(Label.TextProperty, new Binding(bindingPath));
            Grid.SetRow(label, 0);
            Grid.SetColumn(label, column);
            return label;
        }

        private Color GetDeepBlueColor()
        {
            object value;
            // Page resources are checked first, so a page-level value overrides the app-wide one;
            // the fallback indexer throws if the key is missing there too.
            if (Resources != null && Resources.TryGetValue("deepbluecolor", out value))
                return (Color)value;
            return (Color)Application.Current.Resources["deepbluecolor"];
        }
    }
}
