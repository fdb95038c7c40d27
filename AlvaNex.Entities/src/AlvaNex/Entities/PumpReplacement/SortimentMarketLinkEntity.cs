using System;

namespace AlvaNex.Entities.PumpReplacement
{
    /// <summary>
    /// Product link template of a market, one per language.
    /// </summary>
    public class SortimentMarketLinkEntity
    {
        public Uri De { get; set; }
        public Uri Fr { get; set; }
        public Uri It { get; set; }
        public Uri En { get; set; }
        public Uri Nl { get; set; }
    }
}
