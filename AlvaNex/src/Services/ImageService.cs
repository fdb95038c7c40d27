/*
 * Loads an image file, saves a copy rotated by 90 degrees as scanOcrRotate90.jpg in the given
 * directory, and reads files back as raw bytes.
 */
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using SixLabors.ImageSharp.Processing;
using System.IO;

namespace AlvaNex.Services
{
    public class ImageService : IImageService
    {
        public bool ProduceRotateImage(string directory, string filePath)
        {
            var img = Image.Load<Rgba32>(filePath);
            var rotatePath = directory + "/scanOcrRotate90.jpg";

            // Any earlier rotated copy is deleted first, so the final File.Exists check reports on
            // this save and not on a stale file.
            if (File.Exists(rotatePath))
            {
                File.Delete(rotatePath);
            }

            img.Mutate(x => x.Rotate(RotateMode.Rotate90));
            img.Save(rotatePath);

            return File.Exists(rotatePath);
        }

        public byte[] ReadAllBytes(string filePath)
        {
            return File.ReadAllBytes(filePath);
        }
    }
}
