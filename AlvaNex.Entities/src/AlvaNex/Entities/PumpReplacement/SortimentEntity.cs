/*
 * Sortiment read from bundled or stored data: a version number and its markets.
 */
using System.Collections.Generic;

namespace AlvaNex.Entities.PumpReplacement
{
    public class SortimentEntity
    {
        public int Version { get; set; }
        public List<SortimentMarketEntity> Markets { get; set; }
    }
}
