using System.Net.NetworkInformation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Maps;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Geolocator;
using Rg.Plugins.Popup.Services;
using Plugin.Permissions.Abstractions;
using Plugin.Permissions;
using Newtonsoft.Json;

namespace BELDENOR
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ReportingPage : ContentPage
	{
	}
}
