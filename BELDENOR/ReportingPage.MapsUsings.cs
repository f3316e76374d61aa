using Xamarin.Forms;
using System.Net.Http;
using Newtonsoft.Json; // For JSON Parsing
using Xamarin.Forms.Maps; //for the maps stuffs
using Xamarin.Forms.Xaml; //for the xaml stuffs :>
using Plugin.Geolocator;
using Plugin.Media;
using Plugin.Media.Abstractions;

namespace BELDENOR
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportingPage : ContentPage
    {
    }
}
