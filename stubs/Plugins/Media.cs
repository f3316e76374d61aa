// Stand-in for Plugin.Media: the camera and the gallery both hand back a blank placeholder image file.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize { Small, Medium, Large, Full }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }
        public int CompressionQuality { get; set; } = 100;
        public int MaxWidthHeight { get; set; }
    }

    public class StoreCameraMediaOptions : PickMediaOptions
    {
        public string Directory { get; set; }
        public string Name { get; set; }
        public bool AllowCropping { get; set; }
        public bool SaveToAlbum { get; set; }
    }

    public sealed class MediaFile : IDisposable
    {
        bool disposed;
        readonly string path;
        public MediaFile(string path) { this.path = path; }
        public string Path => disposed ? throw new ObjectDisposedException(nameof(MediaFile)) : path;
        public Stream GetStream() => File.OpenRead(Path);
        public void Dispose() => disposed = true;
    }

    public interface IMedia
    {
        Task<bool> Initialize();
        bool IsCameraAvailable { get; }
        bool IsTakePhotoSupported { get; }
        bool IsPickPhotoSupported { get; }
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new DeviceMedia();
    }

    /// <summary>The device side: a camera and a gallery that yield a blank 1x1 PNG.</summary>
    public sealed class DeviceMedia : IMedia
    {
        static readonly byte[] BlankPng = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg==");
        static readonly string Folder = Path.Combine(Path.GetTempPath(), "beldenor-media");

        public bool IsCameraAvailable { get; set; } = true;
        public bool IsTakePhotoSupported => true;
        public bool IsPickPhotoSupported => true;

        public Task<bool> Initialize() => Task.FromResult(true);

        /// <summary>
        /// Never returns null, unlike Plugin.Media, which returns null when the user cancels; size,
        /// quality and cropping options are ignored here.
        /// </summary>
        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
            => Task.FromResult(Save(options.Directory ?? "", options.Name ?? "photo.jpg"));

        /// <summary>
        /// Ignores the options and never returns null, unlike Plugin.Media on cancel.
        /// </summary>
        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null) => Task.FromResult(Save("", "gallery.png"));

        // Writes the image as the named file in the directory: the phone's picture storage takes no name with any of "*/:<>?\|.
        static MediaFile Save(string directory, string name)
        {
            if (name.IndexOfAny("\"*/:<>?\\|".ToCharArray()) >= 0) throw new IOException("Invalid file name: " + name);
            var folder = Path.Combine(Folder, directory);
            Directory.CreateDirectory(folder);
            var path = Path.Combine(folder, Guid.NewGuid().ToString("N") + "-" + name);
            File.WriteAllBytes(path, BlankPng);
            return new MediaFile(path);
        }
    }
}
