namespace AlvaNex.Entities.DocumentSearch
{
    /// <summary>
    /// A search filter (or a typed search term, where Id equals Name); Group is the filter group
    /// it is listed under.
    /// </summary>
    public class SearchFilterEntity
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Group { get; set; }
        public string DisplayText => Name;
    }
}
