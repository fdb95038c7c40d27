using AlvaNex.DataObjects.Base;

namespace AlvaNex.DataObjects.PumpReplacement
{
    public class PumpReplacementProductDataObject : DataObjectBase
    {
        public string MarketKey { get; set; }

        /// <summary>
        /// Type of the old pump this product replaces.
        /// </summary>
        public string Type { get; set; }

        public long ProductId { get; set; }

        /// <summary>
        /// Comma-joined comment codes, e.g. "3,7".
        /// </summary>
        public string CommentCodes { get; set; }

        /// <summary>
        /// JSON list of connector code and number of pieces.
        /// </summary>
        public string ConnectorInformation { get; set; }
    }
}
