/*
 * A XAML-backed view that forwards clicks on its save, cancel and second cancel buttons to handler
 * properties set by its host. Each handler receives the view itself as sender rather than the
 * button.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BELDENOR.Assets.CustomObjects;



namespace BELDENOR.Assets.CustomViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GetCamGallery : ContentView
    {
        public EventHandler SaveButtonEventHandler { get; set; }
        public EventHandler CancelButtonEventHandler { get; set; }
        public EventHandler NewCancelButtonEventHandler { get; set; }
        public string SelectionResult { get; set; }
        public GetCamGallery(string titleText)
        {
            // InitializeComponent must run first because it creates the buttons that the next
            // lines subscribe to.
            InitializeComponent();
            SaveButton.Clicked += SaveButton_Clicked;
            CancelButton.Clicked += CancelButton_Clicked;
            NewCancelButton.Clicked += NewCancelButton_Clicked;
        }
        private void SaveButton_Clicked(object sender, EventArgs e)
        {
            // The null-conditional call means a click does nothing if no handler has been
            // assigned.
            SaveButtonEventHandler?.Invoke(this, e);
        }
        private void CancelButton_Clicked(object sender, EventArgs e)
        {
            CancelButtonEventHandler?.Invoke(this, e);
        }
        private void NewCancelButton_Clicked(object sender, EventArgs e)
        {
            NewCancelButtonEventHandler?.Invoke(this, e);
        }
    }
}
