/*
 * Builds paths inside the app's data directory and writes text to a file, either replacing its
 * content or adding to the end.
 */
using System.IO;
using AlvaNex.Common.Utilities.Abstractions;
using Xamarin.Essentials;

namespace AlvaNex.Common.Utilities
{
    public class FileService : IFileService
    {
        public string GetFilePath(string fileName)
        {
            return Path.Combine(FileSystem.AppDataDirectory, fileName);
        }

        public void WriteToAFile(string filePath, string content, bool append = false)
        {
            // Both calls create the file if it is missing; appending keeps the existing text.
            if (append)
            {
                File.AppendAllText(filePath, content);
            }
            else
            {
                File.WriteAllText(filePath, content);
            }
        }
    }
}
