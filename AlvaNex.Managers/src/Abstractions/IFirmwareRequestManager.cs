/*
 * Fetches the firmware description for the chosen cloud branch.
 */
using System.Threading.Tasks;
using AlvaNex.Entities;

namespace AlvaNex.Managers.Abstractions
{
    public interface IFirmwareRequestManager
    {
        Task<IFirmwareInfoEntity> GetFirmwareEntityAsync(string selectedCloudBranch);
    }
}
