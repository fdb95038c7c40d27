/*
 * Processes start-up updates for a home page view model and starts a firmware update.
 */
using System.Threading.Tasks;

namespace AlvaNex.ViewModels
{
    public interface IHomeViewModelUpdatesHandler
    {
        Task ProcessAllUpdatesAsync(IHomePageViewModel viewModel, bool hasUpdate);

        Task UpdateFirmware();
    }
}
