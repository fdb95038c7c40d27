using System;
using System.Collections.Generic;

namespace AlvaNex.LocalData.Models
{
    public class SortimentLocalData
    {
        public int Version { get; set; }

        public List<SortimentMarketLocalData> Markets { get; set; }
    }

    public class SortimentMarketLocalData
    {
        public string Key { get; set; }

        public MarketLinkLocalData MarketLink { get; set; }
    }

    /// <summary>
    /// Product page template per language: $1 is the product id, $2 the page kind.
    /// </summary>
    public class MarketLinkLocalData
    {
        public Uri De { get; set; }

        public Uri Fr { get; set; }

        public Uri It { get; set; }

        public Uri En { get; set; }

        public Uri Nl { get; set; }
    }
}
