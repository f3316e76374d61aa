using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Rg.Plugins.Popup.Events;
using Rg.Plugins.Popup.Extensions;
using BELDENOR.Helpers;
using Xamarin.Forms;

namespace BELDENOR
{
    public partial class ReportingPage : ContentPage
    {
    }
}
