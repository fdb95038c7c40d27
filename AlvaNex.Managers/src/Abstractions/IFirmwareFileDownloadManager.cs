using System.Threading.Tasks;
using AlvaNex.Entities;

namespace AlvaNex.Managers.Abstractions
{
    public interface IFirmwareFileDownloadManager
    {
        /// <summary>
        /// Downloads every file of the entity into the cache folder and checks the zip's SHA-256.
        /// </summary>
        Task DownloadFilesAsync(IFirmwareInfoEntity firmwareEntity, string selectedCloudBranch);
    }
}
