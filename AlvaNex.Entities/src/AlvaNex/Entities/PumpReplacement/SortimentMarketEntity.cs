namespace AlvaNex.Entities.PumpReplacement
{
    /// <summary>
    /// A market of the sortiment and its product link templates ($1 = product id, $2 = page kind).
    /// </summary>
    public class SortimentMarketEntity
    {
        public string Key { get; set; }
        public SortimentMarketLinkEntity MarketLink { get; set; }
    }
}
