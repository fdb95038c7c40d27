using System.IO;
using AlvaNex.Repositories.Abstractions;
using SQLite;
using Xamarin.Essentials;

namespace AlvaNex.Repositories
{
    /// <summary>
    /// Opens (or creates) the database file in the app's data folder; register as a singleton.
    /// </summary>
    public class SQLiteDatabase : IDatabaseConnection
    {
        public const string FileName = "alvanex.db3";

        public SQLiteDatabase()
        {
            Directory.CreateDirectory(FileSystem.AppDataDirectory);
            Connection = new SQLiteConnection(Path.Combine(FileSystem.AppDataDirectory, FileName));
        }

        public SQLiteConnection Connection { get; }
    }
}
