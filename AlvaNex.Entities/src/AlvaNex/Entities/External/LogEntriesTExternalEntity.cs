/*
 * Wraps a list of device log entries; the list starts empty rather than null.
 */
using System.Collections.Generic;

namespace AlvaNex.Entities.External
{
    public class LogEntriesTExternalEntity
    {
        public List<LogEntryTExternalEntity> LogEntries { get; set; } = new List<LogEntryTExternalEntity>();
    }
}
