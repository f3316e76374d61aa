using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BELDENOR
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ReportingPage : ContentPage
    {
	}
}
