/*
 * Declares instance state on the reporting page: two doubles and a cancellation source, kept as
 * fields so every method of the page can read them.
 */
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BELDENOR._Models;
using Newtonsoft.Json;
using SQLite;
using XF.Material.Forms.UI.Dialogs;
using Plugin.Media.Abstractions;
using Plugin.Media;
using Plugin.Permissions.Abstractions;
using Plugin.Permissions;
using System.Threading;
using Plugin.Geolocator;
using XF.Material.Forms.UI.Dialogs.Configurations;
using XF.Material.Forms.UI;

namespace BELDENOR
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportingPage : ContentPage
    {
        /// <summary>
        /// Both start at 0 until assigned, so an unset pair reads the same as the point 0,0.
        /// </summary>
        double lat, longi;
        /// <summary>
        /// Is null until assigned, so code that uses it has to check for null first.
        /// </summary>
        CancellationTokenSource cts;
    }
}
