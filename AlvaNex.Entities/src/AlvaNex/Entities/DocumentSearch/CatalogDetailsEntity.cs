/*
 * Holds the download link of one catalog as a single string.
 */
namespace AlvaNex.Entities.DocumentSearch
{
    public class CatalogDetailsEntity
    {
        public string CatalogDownloadUrl { get; set; }
    }
}
