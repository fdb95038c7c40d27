/*
 * Same shape as SearchPagesByCatalogRootContract: named catalog groups, each with its matching
 * pages, plus the filters.
 */
using System.Collections.Generic;

namespace AlvaNex.Entities.DocumentSearch
{
    /// <summary>
    /// Search answer listing matching pages, grouped by catalog.
    /// </summary>
    public class SearchPagesByCatalogRootEntity
    {
        public List<SearchPagesByCatalogGroupEntity> Groups { get; set; }
        public List<SearchFilterEntity> Filters { get; set; }
    }

    public class SearchPagesByCatalogGroupEntity
    {
        public string Name { get; set; }
        public string MediumUrl { get; set; }
        public string DownloadUrl { get; set; }
        /// <summary>
        /// Matching pages of this catalog; the whole catalog's link is DownloadUrl.
        /// </summary>
        public List<SearchPageEntity> Pages { get; set; }
    }

    public class SearchPageEntity
    {
        public string PageName { get; set; }
        public string MediumUrl { get; set; }
        /// <summary>
        /// The page is held as a number; PageName is its display text.
        /// </summary>
        public long PagePage { get; set; }
    }
}
