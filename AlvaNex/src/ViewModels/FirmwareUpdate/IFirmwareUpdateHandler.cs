/*
 * A single asynchronous entry point that attempts a firmware update.
 */
using System.Threading.Tasks;

namespace AlvaNex.ViewModels.FirmwareUpdate
{
    public interface IFirmwareUpdateHandler
    {
        Task TryUpdateFirmwareAsync();
    }
}
