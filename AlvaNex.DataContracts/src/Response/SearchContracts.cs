/*
 * Two answer shapes of the document search, plus a catalog detail. One shape lists whole catalogs
 * in groups; the other lists named catalog groups with their matching pages. Both roots carry the
 * filters that apply and share SearchFilterContract. Each level has its own MediumUrl preview, and
 * catalog-level entries add a DownloadUrl.
 */
using System.Collections.Generic;

namespace AlvaNex.DataContracts.Response
{
    /// <summary>
    /// Document search answer of kind CONTENT_BY_TYPE: whole documents grouped by type.
    /// </summary>
    public class SearchContentByTypeRootContract
    {
        public List<SearchContentByTypeGroupContract> Groups { get; set; }
        public List<SearchFilterContract> Filters { get; set; }
    }

    public class SearchContentByTypeGroupContract
    {
        /// <summary>
        /// The group only wraps a list of catalogs and has no name of its own, unlike
        /// SearchPagesByCatalogGroupContract.
        /// </summary>
        public List<SearchCatalogContract> Catalogs { get; set; }
    }

    public class SearchCatalogContract
    {
        public string TypeName { get; set; }
        public string Name { get; set; }
        public string MediumUrl { get; set; }
        public string DownloadUrl { get; set; }
    }

    /// <summary>
    /// Document search answer of kind CONTENT: matching pages grouped by catalog.
    /// </summary>
    public class SearchPagesByCatalogRootContract
    {
        public List<SearchPagesByCatalogGroupContract> Groups { get; set; }
        public List<SearchFilterContract> Filters { get; set; }
    }

    public class SearchPagesByCatalogGroupContract
    {
        public string Name { get; set; }
        public string MediumUrl { get; set; }
        public string DownloadUrl { get; set; }
        /// <summary>
        /// Pages of this catalog that matched; the catalog's own link is in DownloadUrl above.
        /// </summary>
        public List<SearchPageContract> Pages { get; set; }
    }

    public class SearchPageContract
    {
        public string PageName { get; set; }
        public string MediumUrl { get; set; }
        /// <summary>
        /// The page is given as a number here; its display text is in PageName.
        /// </summary>
        public long PagePage { get; set; }
    }

    public class SearchFilterContract
    {
        /// <summary>
        /// Id and Name are both strings, so a filter can be matched by either one.
        /// </summary>
        public string Id { get; set; }
        public string Name { get; set; }
        public string Group { get; set; }
    }

    /// <summary>
    /// Holds a single value: the link from which one catalog can be fetched.
    /// </summary>
    public class CatalogDetailsContract
    {
        public string CatalogDownloadUrl { get; set; }
    }
}
