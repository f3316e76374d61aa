/*
 * Map page that reloads each time it appears. It clears the pins, asks the server for incident
 * coordinates by the logged-in user's ID and role, and adds a pin for each incident. Coordinates
 * arrive as text and are parsed with the invariant culture, so a dot is the decimal sign.
 */
using System;
using System.Globalization;
using BELDENOR.Models;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace BELDENOR
{
    // View Map Nearby: a pin for each incident that has a position.
    public class IncidentViewPage : ContentPage
    {
        readonly Map map = new Map();

        public IncidentViewPage()
        {
            Title = "Incidents Nearby";
            Content = map;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                map.Pins.Clear();
                foreach (var incident in await GETMAPCoordinates.GetJsonData(App.EMPID, App.Role))
                {
                    var position = new Position(Convert.ToDouble(incident.INC_LAT, CultureInfo.InvariantCulture), Convert.ToDouble(incident.INC_LONG, CultureInfo.InvariantCulture));
                    map.Pins.Add(new Pin { Label = incident.INC_OPEN_HEADER, Address = incident.INC_ID, Position = position });
                    // The map recentres on each pin in turn, so it ends on a 1 km region around
                    // the last incident.
                    map.MoveToRegion(MapSpan.FromCenterAndRadius(position, Distance.FromKilometers(1)));
                }
            }
            catch (Exception)
            {
                await DisplayAlert("Error", "Not able to retrive Data from Server Now !", "Okay");
            }
        }
    }
}
