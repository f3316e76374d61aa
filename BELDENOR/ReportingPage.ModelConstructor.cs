/*
 * Constructs the reporting page; its single step loads the page's XAML-defined layout.
 */
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using BELDENOR.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BELDENOR
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ReportingPage : ContentPage
	{
		     
        public ReportingPage ()
		{
			// Must run first, or fields for XAML-named controls remain null.
			InitializeComponent ();
		}
    }
}
