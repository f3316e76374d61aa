using Xamarin.Forms;

namespace BELDENOR.Assets.CustomViews
{
    // Busy view shown in a pop-up while the app waits for the server.
    public class Activityindicator : ContentView
    {
        /// <summary>
        /// The spinner runs from construction, and nothing in this class stops it.
        /// </summary>
        public Activityindicator()
        {
            Content = new StackLayout
            {
                Children =
                {
                    new ActivityIndicator { IsRunning = true, Color = Color.White },
                    new Label { Text = "Please Wait...", TextColor = Color.White, HorizontalTextAlignment = TextAlignment.Center }
                }
            };
        }
    }
}
