/*
 * Stored row for one replacement type of a market; product links are kept in separate rows.
 */
using AlvaNex.DataObjects.Base;

namespace AlvaNex.DataObjects.PumpReplacement
{
    public class PumpReplacementDataObject : DataObjectBase
    {
        public string MarketKey { get; set; }

        public string Type { get; set; }

        public string Diameter { get; set; }

        public string Pressure { get; set; }

        public string Length { get; set; }

        public string Engine { get; set; }
    }
}
