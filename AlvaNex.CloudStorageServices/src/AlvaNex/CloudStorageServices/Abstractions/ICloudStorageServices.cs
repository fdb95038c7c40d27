namespace AlvaNex.CloudStorageServices.Abstractions
{
    /// <summary>
    /// Both firmware requests behind one type.
    /// </summary>
    public interface ICloudStorageServices : IFirmwareMetadataRequestService, IFirmwareFileRequestService
    {
    }
}
