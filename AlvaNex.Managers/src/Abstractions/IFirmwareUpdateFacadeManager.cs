/*
 * Joins firmware lookup and file download behind one interface.
 */
namespace AlvaNex.Managers.Abstractions
{
    public interface IFirmwareUpdateFacadeManager : IFirmwareRequestManager, IFirmwareFileDownloadManager
    {
    }
}
