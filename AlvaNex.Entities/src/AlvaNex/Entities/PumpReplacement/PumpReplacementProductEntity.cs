namespace AlvaNex.Entities.PumpReplacement
{
    /// <summary>
    /// A product fitting an old pump type. CommentCodes is comma separated ("3,7") and
    /// ConnectorInformation holds the connector list as JSON.
    /// </summary>
    public class PumpReplacementProductEntity
    {
        public string MarketKey { get; set; }
        public long ProductId { get; set; }
        public string CommentCodes { get; set; }
        public string ConnectorInformation { get; set; }
    }
}
