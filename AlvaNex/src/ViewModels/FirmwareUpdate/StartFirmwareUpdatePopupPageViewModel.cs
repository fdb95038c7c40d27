/*
 * Backs the middle popup of the update flow. Start opens FinishFirmwareUpdatePopupPage, and Cancel
 * sets IsUpdateCancelled and goes back one page instead of jumping to TalrovelMasterDetailPage as
 * FirmwareUpdatePopupViewModel does.
 */
using System.Threading.Tasks;
using AlvaNex.Common.Utilities;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.Managers;
using AlvaNex.Managers.Abstractions;
using AlvaNex.ViewModels.Abstractions;
using Prism.Navigation;
using Xamarin.CommunityToolkit.ObjectModel;

namespace AlvaNex.ViewModels.FirmwareUpdate
{
    public class StartFirmwareUpdatePopupPageViewModel : ViewModelBase
    {
        private readonly ISettingsManager _settingsManager;

        public StartFirmwareUpdatePopupPageViewModel(INavigationService navigationService,
            INavigationHelperService navigationHelperService, IAppCenterCustomService appCenterService,
            ISettingsManager settingsManager)
            : base(navigationService, navigationHelperService,
                appCenterService)
        {
            _settingsManager = settingsManager;
            StartCommand = new AsyncCommand(Start);
            CancelCommand = new AsyncCommand(Cancel);
        }

        private async Task Start()
        {
            await NavigationUtilities.NavigateAsync(NavigationService, "FinishFirmwareUpdatePopupPage", null, null, false);
        }

        private async Task Cancel()
        {
            // This is the same cancel flag the first popup writes, so declining at either step has
            // the same effect on FirmwareUpdateHandler's next check, which reads the flag and then
            // resets it.
            _settingsManager.SetValue("IsUpdateCancelled", true);

            await NavigationUtilities.GoBackAsync(NavigationService, null, null, false);
        }

        public AsyncCommand StartCommand { get; }
        public AsyncCommand CancelCommand { get; }
    }
}
