/*
 * Code-behind for a Xamarin.Forms page whose layout comes from ReportingPage.xaml, compiled at
 * build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Media;
using Plugin.Media.Abstractions;

namespace BELDENOR
{
    [XamlFilePath("ReportingPage.xaml")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportingPage : ContentPage
    {
        public ReportingPage()
        {
            // Builds the XAML layout; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
