namespace AlvaNex.Entities.DocumentSearch
{
    /// <summary>
    /// One hit of the document search; Key is the group it is listed under, PageNumber 0 means
    /// the whole document.
    /// </summary>
    public class SearchResultItemEntity
    {
        public string Key { get; set; }
        public string Name { get; set; }
        public string PreviewImage { get; set; }
        public string DocumentLink { get; set; }
        public long PageNumber { get; set; }
    }
}
