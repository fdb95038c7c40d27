/*
 * Contract for fetching a cloud branch's firmware metadata as text.
 */
namespace AlvaNex.CloudStorageServices.Abstractions
{
    public interface IFirmwareMetadataRequestService
    {
        System.Threading.Tasks.Task<string> GetFirmwareMetaDataAsync(string selectedCloudBranch);
    }
}
