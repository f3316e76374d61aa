using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BELDENOR.Models;
using BELDENOR.Services;
using Plugin.Geolocator;
using Plugin.Permissions.Abstractions;
using Plugin.Permissions;
using Plugin.Media.Abstractions;
using Plugin.Media;
using PopupPages;
using System.Net.Http;
using Newtonsoft.Json;

namespace BELDENOR
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportingPage : ContentPage
    {
    }
}
