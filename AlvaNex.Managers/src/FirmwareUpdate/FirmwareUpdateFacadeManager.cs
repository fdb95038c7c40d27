/*
 * Facade that exposes both firmware steps, fetching the metadata entity and downloading its files.
 * It forwards each call unchanged to the injected request and download managers.
 * DownloadFilesAsync needs a firmware entity, which GetFirmwareEntityAsync supplies.
 */
using System.Threading.Tasks;
using AlvaNex.Entities;
using AlvaNex.Managers.Abstractions;

namespace AlvaNex.Managers.FirmwareUpdate
{
    /// <summary>
    /// Also implements both step interfaces, so it can stand in wherever either manager alone is
    /// expected.
    /// </summary>
    public class FirmwareUpdateFacadeManager : IFirmwareUpdateFacadeManager, IFirmwareRequestManager, IFirmwareFileDownloadManager
    {
        private readonly IFirmwareRequestManager _firmwareRequestManager;
        private readonly IFirmwareFileDownloadManager _firmwareFileDownloadManager;
        
        public FirmwareUpdateFacadeManager(IFirmwareRequestManager firmwareRequestManager,
                                           IFirmwareFileDownloadManager firmwareFileDownloadManager)
        {
            _firmwareRequestManager = firmwareRequestManager;
            _firmwareFileDownloadManager = firmwareFileDownloadManager;
        }

        public virtual async Task<IFirmwareInfoEntity> GetFirmwareEntityAsync(string selectedCloudBranch)
        {
            return await _firmwareRequestManager.GetFirmwareEntityAsync(selectedCloudBranch);
        }
        
        public virtual async Task DownloadFilesAsync(IFirmwareInfoEntity firmwareEntity, string selectedCloudBranch)
        {
            await _firmwareFileDownloadManager.DownloadFilesAsync(firmwareEntity, selectedCloudBranch);
        }
    }
}
