/*
 * SQLite-mapped record pairing an integer Version with MarketContent text, keyed by the inherited
 * Id.
 */
using AlvaNex.DataObjects.Base;

namespace AlvaNex.DataObjects.PumpReplacement
{
    public class SortimentDataObject : DataObjectBase
    {
        public int Version { get; set; }

        public string MarketContent { get; set; }
    }
}
