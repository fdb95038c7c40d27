/*
 * Coordinates the home screen's start-up prompts: a terms (GTC) acceptance dialog, then a
 * pump-replacement update offer, plus a firmware update pass-through. ProcessAllUpdatesAsync
 * checks whether the terms are already confirmed. If they are not, only the GTC dialog is shown,
 * and accepting it confirms the terms and chains into the update offer. Otherwise the update offer
 * is shown directly. Choosing to update runs the replacement update behind a loading indicator,
 * records the time only on success, and then shows a result popup.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using AlvaNex.Localization.Resources;
using AlvaNex.Managers.Abstractions;
using AlvaNex.Services;
using AlvaNex.ViewModels.FirmwareUpdate;
using Rg.Plugins.Popup.Contracts;
using Xamarin.CommunityToolkit.ObjectModel;

namespace AlvaNex.ViewModels
{
    public class HomeViewModelUpdatesHandler : IHomeViewModelUpdatesHandler, IDisposable
    {
        private readonly IPumpReplacementUpdateManager _pumpReplacementUpdateManager;
        private readonly IBratevelGtcManager _bratevelGtcManager;
        private readonly IFirmwareUpdateHandler _firmwareUpdateHandler;
        private readonly IUserDialogs _dialogs;
        private readonly IPopupNavigation _popupNavigation;
        private readonly ISortimentManager _sortimentManager;
        private readonly ITaskRunner _taskRunner;

        /// <summary>
        /// Starts true so that the first Dispose(true) disposes the firmware handler and flips it
        /// to false, which makes any later Dispose(true) return early.
        /// </summary>
        private bool _disposing = true;

        public HomeViewModelUpdatesHandler(
            IBratevelGtcManager bratevelGtcManager,
            IFirmwareUpdateHandler firmwareUpdateHandler,
            IUserDialogs dialogs,
            IPopupNavigation popupNavigation,
            IPumpReplacementUpdateManager pumpReplacementUpdateManager,
            ISortimentManager sortimentManager,
            ITaskRunner taskRunner)
        {
            _bratevelGtcManager = bratevelGtcManager;
            _firmwareUpdateHandler = firmwareUpdateHandler;
            _dialogs = dialogs;
            _popupNavigation = popupNavigation;
            _pumpReplacementUpdateManager = pumpReplacementUpdateManager;
            _sortimentManager = sortimentManager;
            _taskRunner = taskRunner;
        }

        /// <summary>
        /// The confirmation state is read once here, before either dialog is shown, and passes
        /// hasGtc false so the update path gets its own loading pause.
        /// </summary>
        public virtual async Task ProcessAllUpdatesAsync(IHomePageViewModel viewModel, bool hasUpdate)
        {
            await HandlePumpReplacementUpdateDialogStrategyAsync(
                _bratevelGtcManager.HasGtcConfirmed(),
                () => ShowGtcDialogAsync(viewModel, hasUpdate),
                () => TryShowPumpReplacementUpdateDialogAsync(viewModel, hasUpdate, false)
            );
        }


        public async Task UpdateFirmware()
        {
            await _firmwareUpdateHandler.TryUpdateFirmwareAsync();
        }

        /// <summary>
        /// Runs exactly one of the two delegates: the GTC dialog when terms are unconfirmed,
        /// otherwise the update dialog; any exception from either propagates to the caller
        /// unchanged.
        /// </summary>
        internal static async Task HandlePumpReplacementUpdateDialogStrategyAsync(
            bool hasGtcConfirmed,
            Func<Task> showGtcDialogTask,
            Func<Task> showUpdateDialogTask)
        {
            try
            {
                if (!hasGtcConfirmed)
                {
                    await showGtcDialogTask();
                    return;
                }

                await showUpdateDialogTask();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Shows the loading indicator around a 2000 delay from the task runner, then a
        /// single-button popup carrying the current GTC link.
        /// </summary>
        protected virtual async Task ShowGtcDialogAsync(IHomePageViewModel viewModel, bool hasUpdate)
        {
            _dialogs.ShowLoading(AppResources.Alert_Message_Loading);
            await _taskRunner.Delay(2000);
            _dialogs.HideLoading();


            // Accepting confirms the terms first, so the next ProcessAllUpdatesAsync call takes
            // the update path, then offers the update with hasGtc true to skip a second loading
            // pause.
            var btnAlertAggreedCommand = new AsyncCommand(async () =>
            {
                _bratevelGtcManager.ConfirmGtc();
                await TryShowPumpReplacementUpdateDialogAsync(viewModel, hasUpdate, true);
            });
            var strUrl = _bratevelGtcManager.GetCurrentBratevelGtc().Link;

            await HomePageStaticFunctions.ShowDialogAlertSingleContentAsync(_popupNavigation, btnAlertAggreedCommand,
                AppResources.Alert_Message_GTC_Title, AppResources.Alert_Message_BLE_Permission_Accept, strUrl);
        }

        /// <summary>
        /// With hasUpdate false nothing is shown, even right after GTC acceptance. hasGtc true
        /// means the caller has just shown its own loading pause.
        /// </summary>
        internal async Task TryShowPumpReplacementUpdateDialogAsync(IHomePageViewModel viewModel, bool hasUpdate, bool hasGtc)
        {
            if (!hasUpdate)
            {
                return;
            }

            if (!hasGtc)
            {
                _dialogs.ShowLoading(AppResources.Alert_Message_Loading);
                await _taskRunner.Delay(2000);
                _dialogs.HideLoading();
            }

            // The update runs only if the user picks the update button of the two-button popup.
            var btnAlertUpdateCommand = new AsyncCommand(async () => { await UpdatePumpReplacementAsync(viewModel); });

            await HomePageStaticFunctions.ShowDialogAlertAsync(
                _popupNavigation,
                viewModel,
                btnAlertUpdateCommand,
                AppResources.PumpReplacement_Update_Popup_Title,
                AppResources.PumpReplacement_Update_Popup_NewUpdateAvailable,
                AppResources.PumpReplacement_Update_Popup_Cancel,
                AppResources.PumpReplacement_Update_Popup_Update
            );
        }

        /// <summary>
        /// Shows a progress indicator while the manager updates, stamps the sortiment's
        /// pump-replacement modification time on success, and reports success or failure in an OK
        /// popup.
        /// </summary>
        internal async Task UpdatePumpReplacementAsync(IHomePageViewModel viewModel)
        {
            _dialogs.ShowLoading(AppResources.PumpReplacement_Update_Popup_Updating);
            bool result;
            // The finally clause hides the indicator even when Update throws; in that case the
            // exception propagates and neither the timestamp nor the result popup happens.
            try
            {
                result = await _pumpReplacementUpdateManager.Update();
            }
            finally
            {
                _dialogs.HideLoading();
            }
            if (result)
            {
                // The timestamp is taken in UTC and only after a true result, so a failed update
                // leaves the previous value in place.
                _sortimentManager.SetPumpReplacementLastModified(DateTimeOffset.UtcNow);
            }

            var updateResultMessage = result
                ? AppResources.PumpReplacement_Update_Popup_UpdateSuccess
                : AppResources.PumpReplacement_Update_Popup_UpdateFailed;

            await HomePageStaticFunctions.ShowPumpReplacementUpdateDialogAlertAsync(
                _popupNavigation, viewModel,
                AppResources.PumpReplacement_Update_Popup_Title,
                updateResultMessage,
                AppResources.PumpReplacement_Update_Popup_Okay);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs only when the argument equals the current flag. The first Dispose(true) disposes
        /// the firmware handler when it implements IDisposable, while Dispose(false) and repeat
        /// calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing != _disposing)
            {
                return;
            }

            (_firmwareUpdateHandler as IDisposable)?.Dispose();
            _disposing = false;
        }
    }
}
