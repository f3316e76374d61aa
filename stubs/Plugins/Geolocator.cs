// Stand-in for Plugin.Geolocator: the position is whatever the device side sets.
using System;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public Position(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
        public double Latitude { get; }
        public double Longitude { get; }
    }

    public class PositionEventArgs : EventArgs
    {
        public PositionEventArgs(Position position) { Position = position; }
        public Position Position { get; }
    }

    public class ListenerSettings { }

    public interface IGeolocator
    {
        double DesiredAccuracy { get; set; }
        bool IsGeolocationEnabled { get; }
        bool IsListening { get; }
        event EventHandler<PositionEventArgs> PositionChanged;
        Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false);
        Task<bool> StartListeningAsync(TimeSpan minimumTime, double minimumDistance, bool includeHeading = false, ListenerSettings listenerSettings = null);
    }
}

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        public static IGeolocator Current => Device;
        /// <summary>The device side of the geolocator: where the phone is, and whether location is on.</summary>
        public static DeviceGeolocator Device { get; } = new DeviceGeolocator();
    }

    public sealed class DeviceGeolocator : IGeolocator
    {
        Position position = new Position(0, 0);

        public double DesiredAccuracy { get; set; }
        public bool IsGeolocationEnabled { get; set; } = true;
        public bool IsListening { get; private set; }
        public event EventHandler<PositionEventArgs> PositionChanged;

        /// <summary>
        /// Returns the stored position at once, ignoring all three arguments; Plugin.Geolocator
        /// asks the device for a fix, which can time out or fail.
        /// </summary>
        public Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false)
            => Task.FromResult(position);

        /// <summary>
        /// minimumTime and minimumDistance are ignored here; Plugin.Geolocator uses them to limit
        /// how often updates arrive.
        /// </summary>
        public Task<bool> StartListeningAsync(TimeSpan minimumTime, double minimumDistance, bool includeHeading = false, ListenerSettings listenerSettings = null)
        {
            IsListening = true;
            return Task.FromResult(true);
        }

        /// <summary>The device moved: listeners hear of it.</summary>
        public void MoveTo(double latitude, double longitude)
        {
            position = new Position(latitude, longitude);
            if (IsListening) PositionChanged?.Invoke(this, new PositionEventArgs(position));
        }
    }
}
