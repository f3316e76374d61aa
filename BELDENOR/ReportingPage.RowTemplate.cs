using Xamarin.Forms;

namespace BELDENOR
{
    public partial class ReportingPage : ContentPage
    {
        private ViewCell LoadDataTemplate()
        {
            Grid gh = new Grid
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
            Label TypeLbl = new Label { TextColor = (Color)App.Current.Resources["deepbluecolor"], FontFamily = "Sansation-Bold.ttf#Sansation-Bold", FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)), FontAttributes = FontAttributes.Bold, BackgroundColor = Color.White, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
            TypeLbl.SetBinding(Label.TextProperty, new Binding("INC_PLANT"));
            gh.Children.Add(TypeLbl, 0, 0);

            Label RepLbl = new Label { TextColor = (Color)App.Current.Resources["deepbluecolor"], FontFamily = "Sansation-Bold.ttf#Sansation-Bold", FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)), FontAttributes = FontAttributes.Bold, BackgroundColor = Color.White, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
            RepLbl.SetBinding(Label.TextProperty, new Binding("REPORTED"));
            gh.Children.Add(RepLbl, 1, 0);

            Label PendLbl = new Label { TextColor = (Color)App.Current.Resources["deepbluecolor"], FontFamily = "Sansation-Bold.ttf#Sansation-Bold", FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)), FontAttributes = FontAttributes.Bold, BackgroundColor = Color.White, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
            PendLbl.SetBinding(Label.TextProperty, new Binding("PENDING"));
            gh.Children.Add(PendLbl, 2, 0);

            Label ActionLbl = new Label { TextColor = (Color)App.Current.Resources["deepbluecolor"], FontFamily = "Sansation-Bold.ttf#Sansation-Bold", FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)), FontAttributes = FontAttributes.Bold, BackgroundColor = Color.White, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
            ActionLbl.SetBinding(Label.TextProperty, new Binding("ACTION"));
            gh.Children.Add(ActionLbl, 3, 0);

            Label CloLbl = new Label { TextColor = (Color)App.Current.Resources["deepbluecolor"], FontFamily = "Sansation-Bold.ttf#Sansation-Bold", FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)), FontAttributes = FontAttributes.Bold, BackgroundColor = Color.White, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
            CloLbl.SetBinding(Label.TextProperty, new Binding("CLOSED"));
            gh.Children.Add(CloLbl, 4, 0);

            return new ViewCell
            {
                View = gh
            };
        }
    }
}
