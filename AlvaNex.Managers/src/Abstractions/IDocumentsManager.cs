/*
 * Document search contract: results and filters come back grouped by string key, and separate
 * calls resolve a PDF link and load one catalog's details.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AlvaNex.Entities.DocumentSearch;

namespace AlvaNex.Managers.Abstractions
{
    public interface IDocumentsManager
    {
        Task<Tuple<List<Grouping<string, SearchResultItemEntity>>, List<Grouping<string, SearchFilterEntity>>>> Search(string searchQuery, string filterLang, string lang, string filterCountry);

        Task<string> GetLink(string pdfLink);

        Task<CatalogDetailsEntity> GetCatalogDetails(string portal, string catalog);
    }
}
