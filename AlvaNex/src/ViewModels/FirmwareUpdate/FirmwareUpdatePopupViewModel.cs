/*
 * Backs the first firmware-update popup. Start moves on to StartFirmwareUpdatePopupPage, and
 * Cancel records the refusal under IsUpdateCancelled before leaving for TalrovelMasterDetailPage.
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
    public class FirmwareUpdatePopupViewModel : ViewModelBase
    {
        private readonly ISettingsManager _settingsManager;

        public FirmwareUpdatePopupViewModel(INavigationService navigationService, INavigationHelperService navigationHelperService,
            IAppCenterCustomService appCenterService, ISettingsManager settingsManager)
            : base(navigationService, navigationHelperService, appCenterService)
        {
            CancelCommand = new AsyncCommand(Cancel);
            StartCommand = new AsyncCommand(Start);
            _settingsManager = settingsManager;
        }

        private async Task Start()
        {
            await NavigationUtilities.NavigateAsync(NavigationService, "StartFirmwareUpdatePopupPage", null, null, false);
        }

        private async Task Cancel()
        {
            // While this flag is true, FirmwareUpdateHandler skips the prompt for a newer version.
            // When the versions are equal, it shows the prompt once more. It clears the flag after
            // either check.
            _settingsManager.SetValue("IsUpdateCancelled", true);

            await NavigationUtilities.NavigateAsync(NavigationService, "TalrovelMasterDetailPage", null, null, false);
        }

        public AsyncCommand CancelCommand { get; }
        public AsyncCommand StartCommand { get; }
    }
}
