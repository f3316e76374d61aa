/*
 * Constructs the reporting page; the constructor only loads its XAML layout, which is compiled at
 * build time.
 */
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Geolocator;
using Plugin.Media;
using BELDENOR.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BELDENOR
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportingPage : ContentPage
    {
		public ReportingPage()
        {
            // Creates the controls declared in XAML, so later page code can use them.
            InitializeComponent();

		}
	}
}
