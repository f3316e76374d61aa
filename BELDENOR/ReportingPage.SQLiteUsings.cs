using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Geolocator;
using Plugin.Media;
using Plugin.Media.Abstractions;
using SQLite;
using BELDENOR.Models;

namespace BELDENOR
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportingPage : ContentPage

    {
    }
}
