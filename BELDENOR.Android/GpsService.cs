using Android.Content;
using Plugin.CurrentActivity;
using Plugin.Geolocator;
using Xamarin.Forms;

[assembly: Dependency(typeof(BELDENOR.Droid.GpsService))]
namespace BELDENOR.Droid
{
    // Before a photo: when location is off, opens the phone's location settings.
    public class GpsService : IGps
    {
        /// <summary>
        /// Only acts when location is off: it opens the system location settings screen and returns
        /// without waiting for the user.
        /// </summary>
        public void View()
        {
            if (!CrossGeolocator.Current.IsGeolocationEnabled)
            {
                CrossCurrentActivity.Current.Activity.StartActivity(new Intent(Android.Provider.Settings.ActionLocationSourceSettings));
            }
        }
    }
}
