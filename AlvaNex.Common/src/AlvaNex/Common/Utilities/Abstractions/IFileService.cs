namespace AlvaNex.Common.Utilities.Abstractions
{
    public interface IFileService
    {
        /// <summary>
        /// Full path of a file of that name in the app's data folder.
        /// </summary>
        string GetFilePath(string fileName);

        void WriteToAFile(string filePath, string content, bool append = false);
    }
}
