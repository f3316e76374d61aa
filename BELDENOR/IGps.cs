namespace BELDENOR
{
    // Platform check before a photo: makes sure the device's location is on.
    public interface IGps
    {
        /// <summary>
        /// Resolved through DependencyService; Get returns null when no platform registers an
        /// implementation.
        /// </summary>
        void View();
    }
}
