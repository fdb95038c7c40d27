/*
 * Checks the cloud for newer firmware and drives the download and the prompt.
 * TryUpdateFirmwareAsync arms timers that push connectivity flags into the _mustUpdate subject.
 * Each true value is handled on the main thread by HandleFirmwareUpdatingAsync. That method
 * fetches the cloud entity for the stored CloudBranch, rebuilds the local info from the saved
 * FirmwareJsonInfo JSON and compares the two. It downloads when the cloud side is newer or nothing
 * is stored, saves the cloud entity as the new local info and may then show the update popup. The
 * IsUpdateCancelled and FirmwareVersion settings keys are shared with the popup view models.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Acr.UserDialogs;
using AlvaNex.Common.Exceptions;
using AlvaNex.DataObjects;
using AlvaNex.Entities;
using AlvaNex.Localization.Resources;
using AlvaNex.Managers;
using AlvaNex.Managers.Abstractions;
using AlvaNex.ViewModels.Abstractions;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Contracts;
using Xamarin.Essentials;
using Xamarin.Essentials.Interfaces;
using Xamarin.Forms;

namespace AlvaNex.ViewModels.FirmwareUpdate
{
    public class FirmwareUpdateHandler : ViewModelBase, IFirmwareUpdateHandler, IDisposable
    {
        private readonly IUserDialogs _dialogs;
        private readonly IConnectivity _connectivity;
        private readonly IFirmwareUpdateFacadeManager _firmwareUpdateFacadeManager;
        private readonly IFirmwareInfoDataFactory _firmwareInfoDataFactory;
        private readonly IFirmwareInfoComparison _firmwareInfoComparison;
        private readonly ISettingsManager _settingsManager;
        private readonly IPopupNavigation _popupNavigation;
        private readonly IMainThread _mainThread;
        /// <summary>
        /// Every timer tick and every immediate request passes through this subject; false values
        /// are pushed too, but OnNextUpdate ignores them.
        /// </summary>
        private readonly ISubject<bool> _mustUpdate = new Subject<bool>();
        private readonly IDisposable _disposableMustUpdate;

        /// <summary>
        /// Defaults to Device.StartTimer, whose callback keeps repeating while it returns true.
        /// Because this and the next delegate are settable, they can be replaced within the
        /// assembly.
        /// </summary>
        internal Action<TimeSpan, Func<bool>> StartTimer { get; set; } = Device.StartTimer;

        internal Action<bool, Action, Action> NetworkAwareFirmwareUpdatingAction { get; set; } =
            (isInternetConnected, mustImmediateUpdateAction, mustUpdateTimelyAction) =>
            {
                if (isInternetConnected)
                    mustImmediateUpdateAction();
                else
                    mustUpdateTimelyAction();
            };

        public FirmwareUpdateHandler(IFirmwareUpdateFacadeManager firmwareUpdateFacadeManager,
            IFirmwareInfoDataFactory firmwareInfoDataFactory, IFirmwareInfoComparison firmwareInfoComparison,
            IFirmwareUpdateHandlerEssentials essentials)
        {
            _dialogs = essentials.Dialogs;
            _connectivity = essentials.Connectivity;
            _settingsManager = essentials.SettingsManager;
            _popupNavigation = essentials.PopupNavigation;
            _mainThread = essentials.MainThread;
            _firmwareUpdateFacadeManager = firmwareUpdateFacadeManager;
            _firmwareInfoDataFactory = firmwareInfoDataFactory;
            _firmwareInfoComparison = firmwareInfoComparison;
            // The subscription lasts until Dispose; after that, values still pushed by running
            // timers reach no handler.
            _disposableMustUpdate = _mustUpdate.Subscribe(OnNextUpdate);
        }

        internal void OnNextUpdate(bool mustUpdate)
        {
            // HandleFirmwareUpdatingAsync shows dialogs, so the work is handed to the main thread.
            if (mustUpdate)
                _mainThread.InvokeOnMainThreadAsync(async () => { await HandleFirmwareUpdatingAsync(); });
        }

        protected bool IsInternetConnected => _connectivity.NetworkAccess == NetworkAccess.Internet;

        public virtual async Task TryUpdateFirmwareAsync()
        {
            // When connected, the check runs at once. When offline, a timer polls every five
            // minutes, and the callback returns false to stop polling on the first tick that finds
            // internet, which is also the tick that triggers the check.
            NetworkAwareFirmwareUpdatingAction.Invoke(IsInternetConnected, //InternetConnectedAction
                () => { _mustUpdate.OnNext(true); }, //MustImmediateUpdateAction
                () => //MustUpdateTimelyAction
                {
                    StartTimer.Invoke(TimeSpan.FromMinutes(5), () =>
                    {
                        _mustUpdate.OnNext(IsInternetConnected);
                        return !IsInternetConnected; //Cancels timer once connection is established.
                    });
                });

            // This timer is armed regardless of the branch above and never stops, so a check is
            // attempted on each daily tick while online. Calling this method again arms another
            // set of timers.
            StartTimer.Invoke(TimeSpan.FromDays(1), () =>
            {
                _mustUpdate.OnNext(IsInternetConnected);
                return true;
            });

            await Task.CompletedTask;
        }

        internal async Task HandleFirmwareUpdatingAsync()
        {
            try
            {
                // Hiding first clears any loader already on screen before a fresh one appears.
                _dialogs.HideLoading();
                _dialogs.ShowLoading(string.Empty);

                var (firmwareEntity, localFirmwareFileData) = await GetComparableFirmwareInfosAsync();

                var comparisonResultType =
                    await _firmwareInfoComparison.CompareFirmwareInfosAsync(firmwareEntity, localFirmwareFileData);

                await TryDownloadFilesAsync(comparisonResultType, firmwareEntity);

                _dialogs.HideLoading();

                // This is saved only after TryDownloadFilesAsync returns. If the download throws,
                // the old local info stays, and the next check still sees the cloud version as
                // newer. Once it is saved, a repeat check with no change in the cloud yields
                // CloudAndLocalStoredVersionsAreTheSame.
                _settingsManager.SetValue("FirmwareJsonInfo", JsonConvert.SerializeObject(firmwareEntity));

                await TryShowFirmwareUpdateDialogAsync(comparisonResultType);
            }
            catch (CloudServiceRequestException cloudServiceRequestException)
            {
                //No internet connectivity...
                _dialogs.HideLoading();

                await _dialogs.AlertAsync(AppResources.Firmware_CloudServiceRequest_Error);
            }
            catch (DownloadedFileIOException downloadedWriteFirmwareException)
            {
                //Writing issue with downloaded files...
                _dialogs.HideLoading();

                await _dialogs.AlertAsync(AppResources.Firmware_DownloadedWriteFirmware_Error);
            }
            catch (FirmwareFileIntegrityException downloadedFirmwareIntegrityException)
            {
                //Downloaded files have integrity issues...
                _dialogs.HideLoading();

                await _dialogs.AlertAsync(AppResources.Firmware_DownloadedFirmwareIntegrity_Error);
            }
            catch (Exception unknownException)
            {
                // This also catches the ArgumentOutOfRangeException that the switch statements
                // throw for an unlisted result; every catch hides the loader before alerting.
                _dialogs.HideLoading();

                await _dialogs.AlertAsync(AppResources.Firmware_Unknown_Error);
            }
        }

        protected virtual async Task<(IFirmwareInfoEntity firmwareEntity, IFirmwareInfoData firmwareData)>
            GetComparableFirmwareInfosAsync()
        {
            // The branch is stored in the inherited SelectedCloudBranch, and the facade fetches
            // the entity for that branch.
            SelectedCloudBranch = _settingsManager.GetValue<string>("CloudBranch");
            var firmwareEntity = await _firmwareUpdateFacadeManager.GetFirmwareEntityAsync(SelectedCloudBranch);
            var firmwareData = GetCurrentFirmwareFileData();
            return (firmwareEntity, firmwareData);
        }

        internal IFirmwareInfoData GetCurrentFirmwareFileData()
        {
            // FirmwareJsonInfo holds the cloud entity saved by the previous successful check, so
            // the local side is the version last seen in the cloud. When nothing is saved, the
            // factory-made object is returned as it is.
            var firmwareJsonInfo = _settingsManager.GetValue<string>("FirmwareJsonInfo");
            var firmwareInfoData = _firmwareInfoDataFactory.Factory();

            if (string.IsNullOrEmpty(firmwareJsonInfo))
                return firmwareInfoData;

            // PopulateObject copies the JSON onto the factory-made object, so the entity and data
            // types must share property names, above all Info.Version, for the comparison to see
            // the stored version.
            JsonConvert.PopulateObject(firmwareJsonInfo, firmwareInfoData);

            return firmwareInfoData;
        }

        internal async Task TryDownloadFilesAsync(FirmwareComparisonResultType comparisonResultType,
            IFirmwareInfoEntity firmwareEntity)
        {
            switch (comparisonResultType)
            {
                // Downloads only when the cloud is newer or nothing is stored locally, then shows
                // the entity's FlatFileNames in a toast for five seconds.
                case FirmwareComparisonResultType.CloudVersionIsLatest:
                case FirmwareComparisonResultType.NoLocalStoredVersion:
                    SelectedCloudBranch = _settingsManager.GetValue<string>("CloudBranch");
                    await _firmwareUpdateFacadeManager.DownloadFilesAsync(firmwareEntity,
                        SelectedCloudBranch);

                    _dialogs.Toast($"{AppResources.Firmware_FileDownloaded_Toast}: {firmwareEntity.FlatFileNames}",
                        TimeSpan.FromSeconds(5));
                    break;

                case FirmwareComparisonResultType.NoCloudVersion:
                case FirmwareComparisonResultType.CloudAndLocalStoredVersionsAreTheSame:
                case FirmwareComparisonResultType.CloudVersionIsOld:
                    break;

                default:
                    // Any value not listed here ends up as the unknown-error alert in
                    // HandleFirmwareUpdatingAsync.
                    throw new ArgumentOutOfRangeException(nameof(comparisonResultType), comparisonResultType, null);
            }
        }

        internal async Task TryShowFirmwareUpdateDialogAsync(FirmwareComparisonResultType comparisonResultType)
        {
            switch (comparisonResultType)
            {
                // Example: cloud is newer, IsUpdateCancelled is false and no FirmwareVersion is
                // saved, so the popup shows and the flag is then set to false. If the user had
                // cancelled, no popup shows, but the flag is still cleared, so the next check can
                // prompt again.
                case FirmwareComparisonResultType.CloudVersionIsLatest:
                case FirmwareComparisonResultType.NoLocalStoredVersion:
                {
                    await RequestFirmWareUpdateConditionallyAsync(
                        IsValidUpdate(), //checks for cancelled update flag.
                        () => HomePageStaticFunctions.ShowFirmwareUpdateDialogAsync(_popupNavigation),
                        () => { _settingsManager.SetValue("IsUpdateCancelled", false); }
                        //Always resets cancelled flag state...
                    );
                    break;
                }
                // With equal versions, the popup appears only when the user cancelled last time.
                // The flag is then cleared, so one cancel yields at most one repeat prompt for an
                // unchanged version.
                case FirmwareComparisonResultType.CloudAndLocalStoredVersionsAreTheSame:
                {
                    await RequestFirmWareUpdateConditionallyAsync(
                        _settingsManager.GetValue<bool>("IsUpdateCancelled"),
                        //checks for cancelled update flag.
                        () => HomePageStaticFunctions.ShowFirmwareUpdateDialogAsync(_popupNavigation),
                        () => { _settingsManager.SetValue("IsUpdateCancelled", false); }
                        //Always resets cancelled flag state...
                    );

                    break;
                }

                case FirmwareComparisonResultType.NoCloudVersion:
                case FirmwareComparisonResultType.CloudVersionIsOld:
                    break;

                default:
                    throw new ArgumentOutOfRangeException(nameof(comparisonResultType), comparisonResultType, null);
            }
        }

        /// <summary>
        /// The final action runs after the awaited prompt task whether or not the condition held,
        /// so the flag reset happens on every call.
        /// </summary>
        internal static async Task RequestFirmWareUpdateConditionallyAsync(bool condition, //isCancelledFlag
            Func<Task> promptDialogTask, //FirmwareDownload Dialog
            Action finalAction = null)
        {
            if (condition)
                await promptDialogTask();

            finalAction?.Invoke();
        }

        internal bool IsValidUpdate()
        {
            var isUpdateCancelled = _settingsManager.GetValue<bool>("IsUpdateCancelled");
            var settingsFirmwareVersion = _settingsManager.GetValue<string>("FirmwareVersion");

            // Returns true only when no cancel is pending and
            // FinishFirmwareUpdatePopupPageViewModel has stored no FirmwareVersion. After a
            // version is stored, the newer and no-local branches never prompt.
            return !isUpdateCancelled && string.IsNullOrEmpty(settingsFirmwareVersion);
        }

        #region Dispose

        /// <summary>
        /// True means the subscription still needs releasing; Dispose flips it so that repeated
        /// calls do nothing.
        /// </summary>
        private bool _disposing = true;

        public virtual void Dispose()
        {
            if (!_disposing)
                return;

            _disposableMustUpdate?.Dispose();
            _disposing = false;
        }

        #endregion
    }
}
