using AlvaNex.Common.Enum.External;

namespace AlvaNex.Entities.External
{
    /// <summary>
    /// One device log entry; the times are Unix seconds.
    /// </summary>
    public class LogEntryTExternalEntity
    {
        public uint LogId { get; set; }
        public ExternalLogTypeValue Type { get; set; }
        public uint TimeAppear { get; set; }
        public uint TimeDisappear { get; set; }
    }
}
