using AlvaNex.Common.Enum.External;

namespace AlvaNex.Entities.External
{
    /// <summary>
    /// First frame a device sends; its profile tells which kind of device answered.
    /// </summary>
    public class InitCommunicationTExternalEntity
    {
        public ExternalComProfileValue ProfileId { get; set; }
    }
}
