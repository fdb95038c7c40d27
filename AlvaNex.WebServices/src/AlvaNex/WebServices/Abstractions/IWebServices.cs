/*
 * Contracts for the remote services the app calls: the product range, pump replacements per market
 * key, document search, link and catalog lookup, and text recognition on image bytes. Only
 * ReadTextOnImage accepts a cancellation token, so callers of the other methods have no token to
 * cancel them with.
 */
using System.Threading;
using System.Threading.Tasks;
using AlvaNex.DataContracts.Response;

namespace AlvaNex.WebServices.Abstractions
{
    public interface ISortimentWebService
    {
        Task<SortimentContract> GetSortiment();
    }

    public interface IPumpReplacementWebService
    {
        Task<PumpReplacementRootContract> GetExchange(string marketKey);
    }

    public interface IDocumentsWebService
    {
        /// <summary>
        /// Returns a SearchContentByTypeRootContract, a SearchPagesByCatalogRootContract or null.
        /// </summary>
        Task<object> Search(string searchQuery, string filterLang, string lang, string filterCountry);

        Task<string> GetLink(string pdfLink);

        Task<CatalogDetailsContract> GetCatalogDetails(string portal, string catalog);
    }

    public interface IOcrWebService
    {
        Task<OcrObjectRootResponseContract> ReadTextOnImage(byte[] byteData, CancellationToken cancellationToken);
    }
}
