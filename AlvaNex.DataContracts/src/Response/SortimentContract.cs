using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace AlvaNex.DataContracts.Response
{
    /// <summary>
    /// Remote sortiment.json: the markets whose exchange files can be downloaded.
    /// </summary>
    public class SortimentContract
    {
        public List<SortimentMarketContract> Markets { get; set; }

        /// <summary>
        /// Taken from the HTTP Last-Modified header, not from the JSON.
        /// </summary>
        [JsonIgnore]
        public DateTimeOffset? LastModified { get; set; }
    }

    public class SortimentMarketContract
    {
        public string Key { get; set; }
    }
}
