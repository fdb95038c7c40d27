/*
 * Reads the sortiment and its version from the bundled resource or the database, saves markets,
 * and returns one market by key. It also keeps the pump-replacement last-modified time, which
 * HasUpdate takes as its input.
 */
using System;
using System.Threading.Tasks;
using AlvaNex.Entities.PumpReplacement;

namespace AlvaNex.Managers.Abstractions
{
    public interface ISortimentManager
    {
        SortimentEntity GetSortimentFromAssemblyResource();

        int GetSortimentVersionFromAssemblyResource();

        int GetSortimentVersionFromDB();

        void SaveSortimentsToDB();

        SortimentMarketEntity GetSortimentMarketsFromDB(string marketKey);

        DateTimeOffset? GetPumpReplacementLastModified();

        void SetPumpReplacementLastModified(DateTimeOffset lastModified);

        Task<bool> HasUpdate(DateTimeOffset? lastModified);
    }
}
