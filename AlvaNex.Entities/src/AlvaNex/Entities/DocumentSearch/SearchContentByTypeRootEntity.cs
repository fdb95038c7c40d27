/*
 * Same shape as SearchContentByTypeRootContract: groups of whole catalogs plus the filters that
 * apply.
 */
using System.Collections.Generic;

namespace AlvaNex.Entities.DocumentSearch
{
    /// <summary>
    /// Search answer listing whole documents, grouped by type.
    /// </summary>
    public class SearchContentByTypeRootEntity
    {
        public List<SearchContentByTypeGroupEntity> Groups { get; set; }
        public List<SearchFilterEntity> Filters { get; set; }
    }

    public class SearchContentByTypeGroupEntity
    {
        /// <summary>
        /// A group has no name; each catalog carries its own TypeName.
        /// </summary>
        public List<SearchCatalogEntity> Catalogs { get; set; }
    }

    public class SearchCatalogEntity
    {
        /// <summary>
        /// Names the document type the catalog belongs to.
        /// </summary>
        public string TypeName { get; set; }
        public string Name { get; set; }
        public string MediumUrl { get; set; }
        public string DownloadUrl { get; set; }
    }
}
