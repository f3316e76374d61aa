/*
 * Status pop-up body for one incident. The constructor starts loading the status from the server
 * and binds the first record returned. The cancel button's click is passed on to whatever handler
 * the owner has set.
 */
using System;
using System.Linq;
using BELDENOR.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BELDENOR.Assets.CustomViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class INCSTATUSView : ContentView
    {
        public EventHandler CancelButtonEventHandler { get; set; }

        public INCSTATUSView(string incidentId)
        {
            InitializeComponent();
            CancelButton.Clicked += CancelButton_Clicked;
            LoadStatus(incidentId);
        }

        /// <summary>
        /// The constructor does not wait for this load, so the bindings stay empty until the call
        /// ends; an empty list binds null.
        /// </summary>
        private async void LoadStatus(string incidentId)
        {
            try
            {
                BindingContext = (await GetINCStatus.GetJsonData(incidentId)).FirstOrDefault();
            }
            catch (Exception)
            {
                BindingContext = null;
                await Application.Current.MainPage.DisplayAlert("Error", "Not able to retrive Data from Server Now !", "Okay");
            }
        }

        private void CancelButton_Clicked(object sender, EventArgs e)
        {
            CancelButtonEventHandler?.Invoke(this, e);
        }
    }
}
