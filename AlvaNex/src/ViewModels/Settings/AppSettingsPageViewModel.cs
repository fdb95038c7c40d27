/*
 * Drives the app settings page: it shows when the pump replacement data was last updated, checks
 * for and applies data updates, and opens the device app settings or a developer options page.
 * OnNavigatedTo loads the last-modified time and three flags from settings, and OnBack writes two
 * of those flags back. Updating takes two steps: OnUpdate asks the sortiment manager whether data
 * newer than the stored time exists, then shows a confirm dialog whose right button runs
 * UpdatePumpReplacement, or an information dialog otherwise. A successful update stores the
 * current UTC time as the new last-modified value and refreshes the displayed text.
 */
using System;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Rg.Plugins.Popup.Contracts;
using Xamarin.CommunityToolkit.ObjectModel;
using AlvaNex.CustomControls;
using AlvaNex.Common.Utilities;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.Localization.Resources;
using AlvaNex.Managers;
using AlvaNex.Managers.Abstractions;

namespace AlvaNex.ViewModels.Settings
{
    public class AppSettingsPageViewModel : ViewModelBase
    {
        private readonly IPopupNavigation _popupNavigation;
        private readonly ISortimentManager _sortimentManager;
        private readonly IPumpReplacementUpdateManager _pumpReplacementUpdateManager;
        private readonly ISettingsManager _settingsManager;

        /// <summary>
        /// Text bound to the view, always produced by SetVersionLastModifiedDisplay.
        /// </summary>
        private string _versionLastModifiedDisplay;
        /// <summary>
        /// Dialog objects exposed as properties; each flow creates a new instance before pushing it
        /// as a popup.
        /// </summary>
        private DialogAlert _dialogAlert;
        private DialogAlertSingle _dialogAlertSingle;
        private DialogAlertMultipleContent _dialogAlertMultipleContent;

        public AppSettingsPageViewModel(
            INavigationService navigationService,
            INavigationHelperService navigationHelperService,
            IAppCenterCustomService appCenterService,
            IUserDialogs userDialogs,
            IEventAggregator eventAggregator,
            IPopupNavigation popupNavigation,
            ISortimentManager sortimentManager,
            IPumpReplacementUpdateManager pumpReplacementUpdateManager,
            ISettingsManager settingsManager)
            : base(
                  navigationService,
                  navigationHelperService,
                  appCenterService,
                  userDialogs,
                  eventAggregator)
        {
            _popupNavigation = popupNavigation;
            _sortimentManager = sortimentManager;
            _pumpReplacementUpdateManager = pumpReplacementUpdateManager;
            _settingsManager = settingsManager;

            BackCommand = new AsyncCommand(OnBack);
            UpdateCommand = new AsyncCommand(OnUpdate);
            NavigateToAppInfoCommand = new AsyncCommand(NavigateToAppInfo);
            NavigateToDeveloperOptionCommand = new AsyncCommand(NavigateToDeveloperOption);
        }

        public string VersionLastModifiedDisplay { get => _versionLastModifiedDisplay; set => SetProperty(ref _versionLastModifiedDisplay, value); }
        public DialogAlert DialogAlert { get => _dialogAlert; set => SetProperty(ref _dialogAlert, value); }
        public DialogAlertSingle DialogAlertSingle { get => _dialogAlertSingle; set => SetProperty(ref _dialogAlertSingle, value); }
        public DialogAlertMultipleContent DialogAlertMultipleContent { get => _dialogAlertMultipleContent; set => SetProperty(ref _dialogAlertMultipleContent, value); }
        public AsyncCommand BackCommand { get; }
        public AsyncCommand UpdateCommand { get; }
        public AsyncCommand NavigateToAppInfoCommand { get; }
        public AsyncCommand NavigateToDeveloperOptionCommand { get; }

        private async Task OnBack()
        {
            // Only demo mode and the e-shop flag are saved here; IsDeveloperOptionsEnabled is
            // loaded on arrival but not written by this page.
            _settingsManager.SetValue("IsDemoMode", IsDemoMode);
            _settingsManager.SetValue("IsEshopIntroduced", IsEshopIntroduced);
            await NavigationUtilities.GoBackAsync(NavigationService, null, null, false);
        }

        private async Task OnUpdate()
        {
            UserDialogs.ShowLoading(AppResources.Alert_Message_Loading);

            // Any exception from HasUpdate counts as no connectivity, whatever its cause;
            // hasUpdate then stays false, so the else branch shows the no-internet text.
            var hasConnectivity = true;
            var lastModified = _sortimentManager.GetPumpReplacementLastModified();
            var hasUpdate = false;
            try
            {
                hasUpdate = await _sortimentManager.HasUpdate(lastModified);
            }
            catch
            {
                hasConnectivity = false;
            }

            // Placed after the try/catch so the loading indicator closes whether the check
            // succeeded or threw.
            UserDialogs.HideLoading();

            if (hasUpdate)
            {
                // The update runs only from the right button; the left button gets text but no
                // command here.
                DialogAlert = new DialogAlert
                {
                    LeftButtonText = AppResources.PumpReplacement_Update_Popup_Cancel,
                    RightButtonText = AppResources.PumpReplacement_Update_Popup_Update,
                    ContentText = AppResources.PumpReplacement_Update_Popup_NewUpdateAvailable,
                    Title = AppResources.PumpReplacement_Update_Popup_Title,
                    RightButtonCommand = new DelegateCommand(async () => { await UpdatePumpReplacement(); }),
                };

                await _popupNavigation.PushAsync(DialogAlert, false);
            }
            else
            {
                DialogAlertMultipleContent = new DialogAlertMultipleContent();

                // With connectivity and no update, two lines of text are shown; without
                // connectivity, only ContentText1 is filled.
                if (hasConnectivity)
                {
                    DialogAlertMultipleContent.ContentText1 = AppResources.PumpReplacement_Update_Popup_NoUpdateAvailable;
                    DialogAlertMultipleContent.ContentText2 = AppResources.PumpReplacement_Update_Popup_NoUpdateAvailable2;
                }
                else
                {
                    DialogAlertMultipleContent.ContentText1 = AppResources.PumpReplacement_Update_Popup_NoInternetConnection;
                }

                DialogAlertMultipleContent.Title = AppResources.PumpReplacement_Update_Popup_Title;
                DialogAlertMultipleContent.ButtonText = AppResources.PumpReplacement_Update_Popup_Okay;

                await _popupNavigation.PushAsync(DialogAlertMultipleContent, false);
            }
        }

        public async Task UpdatePumpReplacement()
        {
            UserDialogs.ShowLoading(AppResources.PumpReplacement_Update_Popup_Updating);

            // Assigned only inside the try; if Update throws, the finally still hides the loading
            // indicator and the exception leaves the method before any result dialog is built.
            bool result;
            try
            {
                result = await _pumpReplacementUpdateManager.Update();
            }
            finally
            {
                UserDialogs.HideLoading();
            }
            DialogAlertSingle = new DialogAlertSingle();

            if (result == true)
            {
                DialogAlertSingle.ContentText = AppResources.PumpReplacement_Update_Popup_UpdateSuccess;
                // The current UTC time is stored first and then read back, so the display shows
                // exactly the stored value through the same path OnNavigatedTo uses.
                _sortimentManager.SetPumpReplacementLastModified(DateTimeOffset.UtcNow);
                SetVersionLastModifiedDisplay(_sortimentManager.GetPumpReplacementLastModified());
            }
            else
            {
                DialogAlertSingle.ContentText = AppResources.PumpReplacement_Update_Popup_UpdateFailed;
            }

            DialogAlertSingle.Title = AppResources.PumpReplacement_Update_Popup_Title;
            DialogAlertSingle.ButtonText = AppResources.PumpReplacement_Update_Popup_Okay;

            await _popupNavigation.PushAsync(DialogAlertSingle, false);
        }

        /// <summary>
        /// A null value shows "-". Otherwise the time is converted to device local time and
        /// formatted as two-digit day, month, four-digit year, then a spaced dash and 24-hour hours
        /// and minutes.
        /// </summary>
        private void SetVersionLastModifiedDisplay(DateTimeOffset? lastModified)
        {
            if (lastModified.HasValue)
            {
                VersionLastModifiedDisplay = lastModified.Value.ToLocalTime().ToString("dd.MM.yyyy - HH:mm");
            }
            else
            {
                VersionLastModifiedDisplay = "-";
            }
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Recomputed on every arrival, including returning from the developer options page.
            SetVersionLastModifiedDisplay(_sortimentManager.GetPumpReplacementLastModified());
            IsDemoMode = _settingsManager.GetValue<bool>("IsDemoMode");
            IsEshopIntroduced = _settingsManager.GetValue<bool>("IsEshopIntroduced");
            IsDeveloperOptionsEnabled = _settingsManager.GetValue<bool>("IsDeveloperOptionsEnabled");
        }

        /// <summary>
        /// If opening the device settings throws, the message is shown in an alert and the
        /// exception is written to the console.
        /// </summary>
        private async Task NavigateToAppInfo()
        {
            try
            {
                _settingsManager.OpenAppSettings();
            }
            catch (Exception ex)
            {
                await UserDialogs.AlertAsync(ex.Message, null, AppResources.Alert_Message_Control_Close);
                System.Console.WriteLine(ex);
            }
        }

        private async Task NavigateToDeveloperOption()
        {
            await NavigationUtilities.NavigateAsync(NavigationService, "DeveloperOptionPage", null, null, false);
        }
    }
}
