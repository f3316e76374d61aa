namespace BELDENOR {
	[global::Xamarin.Forms.Xaml.XamlFilePathAttribute("ReportingPage.xaml")]
	[global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class ReportingPage : global::Xamarin.Forms.ContentPage {
	}
}
