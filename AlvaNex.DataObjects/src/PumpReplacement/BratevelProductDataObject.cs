/*
 * Stored row for one product, with the same fields as BratevelProductContract plus MarketKey,
 * which tags each row with its market.
 */
using AlvaNex.DataObjects.Base;

namespace AlvaNex.DataObjects.PumpReplacement
{
    public class BratevelProductDataObject : DataObjectBase
    {
        public string MarketKey { get; set; }

        public long ProductId { get; set; }

        public string Type { get; set; }

        public long Category { get; set; }

        public string Diameter { get; set; }

        public string Pressure { get; set; }

        public string Length { get; set; }

        public string Engine { get; set; }
    }
}
