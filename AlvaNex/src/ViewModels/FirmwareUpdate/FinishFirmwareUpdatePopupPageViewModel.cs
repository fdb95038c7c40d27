/*
 * Backs the last firmware-update popup. Arriving on the page runs Update, which raises IsUpdating,
 * waits ten seconds, writes a fixed version string into the inherited FirmwareVersion property and
 * then lowers IsUpdating. Close saves that value under the FirmwareVersion settings key and
 * returns to TalrovelMasterDetailPage; FirmwareUpdateHandler.IsValidUpdate reads the same key.
 */
using System;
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
    public class FinishFirmwareUpdatePopupPageViewModel : ViewModelBase
    {
        private readonly ISettingsManager _settingsManager;
        private bool _isUpdating;

        public FinishFirmwareUpdatePopupPageViewModel(
            INavigationService navigationService,
            INavigationHelperService navigationHelperService,
            IAppCenterCustomService appCenterService,
            ISettingsManager settingsManager)
            : base(navigationService, navigationHelperService,
                appCenterService)
        {
            _settingsManager = settingsManager;
            CloseCommand = new AsyncCommand(Close);
            UpdateCommand = new AsyncCommand(Update);
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Running Update from navigation starts the wait as soon as the popup appears;
            // UpdateCommand runs the same method again on demand.
            await Update();
        }

        public bool IsUpdating
        {
            get => _isUpdating;
            set => SetProperty(ref _isUpdating, value);
        }

        public AsyncCommand CloseCommand { get; }
        public AsyncCommand UpdateCommand { get; }

        private async Task Update()
        {
            IsUpdating = true;
            await Task.Delay(10000);
            FirmwareVersion = "1.1.0";
            IsUpdating = false;
        }

        private async Task Close()
        {
            // Close should follow Update: before it finishes, FirmwareVersion holds whatever the
            // base class had, and that value is what gets stored. Once a non-empty value is saved,
            // IsValidUpdate in FirmwareUpdateHandler returns false.
            _settingsManager.SetValue("FirmwareVersion", FirmwareVersion);
            await NavigationUtilities.NavigateAsync(NavigationService, "TalrovelMasterDetailPage", null, null, false);
        }
    }
}
