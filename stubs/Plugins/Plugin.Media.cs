// Stand-in for Plugin.Media (Xam.Plugin.Media): the photo picker and camera hand back the picture file named by CALMEVAN_PHOTO.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize
    {
        Small,
        Medium,
        Large
    }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }
        public bool RotateImage { get; set; }
    }

    public class StoreCameraMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }
        public bool RotateImage { get; set; }
    }

    public class MediaFile : IDisposable
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public Stream GetStream() => File.OpenRead(Path);

        // Holds nothing open: each stream from GetStream is its caller's to dispose.
        public void Dispose()
        {
        }
    }
}

namespace Plugin.Media
{
    public class MediaImplementation
    {
        public bool IsPickPhotoSupported => true;

        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options) => Task.FromResult(ChosenPhoto());

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => Task.FromResult(ChosenPhoto());

        // No photo named means the person cancelled the picker or the camera.
        static MediaFile ChosenPhoto()
        {
            var path = Environment.GetEnvironmentVariable("CALMEVAN_PHOTO");
            return string.IsNullOrEmpty(path) ? null : new MediaFile(path);
        }
    }

    public static class CrossMedia
    {
        public static MediaImplementation Current { get; } = new MediaImplementation();
    }
}
