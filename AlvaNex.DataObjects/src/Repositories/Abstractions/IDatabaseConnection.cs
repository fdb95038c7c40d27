using SQLite;

namespace AlvaNex.Repositories.Abstractions
{
    /// <summary>
    /// The app's one SQLite connection, shared by all repositories.
    /// </summary>
    public interface IDatabaseConnection
    {
        SQLiteConnection Connection { get; }
    }
}
