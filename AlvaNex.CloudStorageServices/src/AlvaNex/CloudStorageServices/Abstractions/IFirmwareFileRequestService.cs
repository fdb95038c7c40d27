/*
 * Contract for fetching a firmware file's raw bytes from a named cloud branch.
 */
using System.Threading.Tasks;

namespace AlvaNex.CloudStorageServices.Abstractions
{
    public interface IFirmwareFileRequestService
    {
        System.Threading.Tasks.Task<byte[]> GetFileAsync(string fileName, string selectedCloudBranch);
    }
}
