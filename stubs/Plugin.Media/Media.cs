// Stand-in for Plugin.Media (the phone's camera): a photo exists only if the host put an image in front of the camera.
using System.IO;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Plugin.Media.Abstractions
{
    public enum CameraDevice
    {
        Rear
    }

    public enum PhotoSize
    {
        Medium
    }

    public class StoreCameraMediaOptions
    {
        public CameraDevice DefaultCamera { get; set; }

        public string Directory { get; set; }

        public string Name { get; set; }

        public bool RotateImage { get; set; }

        public PhotoSize PhotoSize { get; set; }
    }

    public class MediaFile
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }

    public interface IMedia
    {
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
    }
}

namespace Plugin.Media
{
    using Plugin.Media.Abstractions;

    public class MediaImplementation : IMedia
    {
        /// <summary>Image file the camera sees; null means the user cancels the camera.</summary>
        public string CameraImage { get; set; }

        /// <summary>Stores a copy of the camera image as Pictures/Directory/Name under the app's data folder.</summary>
        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            if (CameraImage == null)
            {
                return Task.FromResult<MediaFile>(null);
            }

            var folder = Path.Combine(FileSystem.AppDataDirectory, "Pictures", options.Directory ?? string.Empty);
            Directory.CreateDirectory(folder);
            var path = Path.Combine(folder, options.Name ?? Path.GetFileName(CameraImage));
            File.Copy(CameraImage, path, true);
            return Task.FromResult(new MediaFile(path));
        }
    }
}
