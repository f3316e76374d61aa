using BELDENOR.ViewModel;
using Plugin.Geolocator;
using Xamarin.Forms;
using Plugin.Media;
using Xamarin.Forms.Xaml;

namespace BELDENOR
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportingPage : ContentPage
    {
    }
}
