/*
 * Two image file operations: a rotation that returns a success flag, and reading a file's bytes.
 */
namespace AlvaNex.Services
{
    public interface IImageService
    {
        bool ProduceRotateImage(string directory, string filePath);

        byte[] ReadAllBytes(string filePath);
    }
}
