// Stand-in for Xamarin.Forms.Maps: a map holds its pins and region; the platform side lists them.
using System.Collections.Generic;

namespace Xamarin.Forms.Maps
{
    public struct Position
    {
        public Position(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
        public double Latitude { get; }
        public double Longitude { get; }
    }

    public enum PinType { Generic, Place, SavedPin, SearchResult }

    public class Pin : Element
    {
        public string Label { get; set; }
        public string Address { get; set; }
        public Position Position { get; set; }
        public PinType Type { get; set; }
    }

    public struct Distance
    {
        Distance(double meters) { Meters = meters; }
        public double Meters { get; }
        public static Distance FromKilometers(double kilometers) => new Distance(kilometers * 1000);
    }

    public sealed class MapSpan
    {
        public MapSpan(Position center, double latitudeDegrees, double longitudeDegrees) { Center = center; LatitudeDegrees = latitudeDegrees; LongitudeDegrees = longitudeDegrees; }
        public Position Center { get; }
        public double LatitudeDegrees { get; }
        public double LongitudeDegrees { get; }
        public static MapSpan FromCenterAndRadius(Position center, Distance radius)
            => new MapSpan(center, radius.Meters / 111320.0 * 2, radius.Meters / 111320.0 * 2);
    }

    public class Map : View
    {
        public IList<Pin> Pins { get; } = new List<Pin>();
        public MapSpan VisibleRegion { get; private set; }
        /// <summary>
        /// Here the visible region is set at once to the span asked for, while in Xamarin.Forms the
        /// platform renderer updates VisibleRegion after the move.
        /// </summary>
        public void MoveToRegion(MapSpan mapSpan) => VisibleRegion = mapSpan;
    }
}
