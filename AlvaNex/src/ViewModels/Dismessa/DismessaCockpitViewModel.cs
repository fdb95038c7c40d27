/*
 * Drives a cockpit screen for one device. It reads the device's records into one item model and
 * keeps a second model as the editable set of settings. Only the settings whose values differ
 * between the two are sent back. A full read pages through every RecordId, applies the results to
 * the device item, then copies each setting into the edit copy, so right after it every saved flag
 * is true. SetModifiedParameters compares the two models field by field, and those flags both
 * choose which records GetChangedRecordList sends and drive the section indicators. While the page
 * is shown, a timer polls four status records and redraws the water level bars; saving and pump
 * toggling stop the timer, send, re-read everything and start it again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.CustomControls;
using AlvaNex.ItemModels;
using AlvaNex.Localization.Resources;
using AlvaNex.Managers;
using Google.Protobuf.Collections;
using Prism.Navigation;
using Rg.Plugins.Popup.Contracts;
using Xamarin.CommunityToolkit.ObjectModel;
using Timer = System.Timers.Timer;
using AlvaNex.Services;
using AlvaNex.Common.Enum.Dismessa;

namespace AlvaNex.ViewModels.Dismessa
{
    /// <summary>
    /// Relies on ViewModelBase for IsBusy, SetProperty and RaisePropertyChanged. The injected timer
    /// is shared state that the navigation overrides, DisplaySavePopup and TogglePump each start or
    /// stop, so a new path that talks to the device should stop it before sending and start it
    /// afterwards as they do.
    /// </summary>
    public class DismessaCockpitViewModel : ViewModelBase, IDismessaCockpitViewModel
    {
        private readonly IUserDialogs _dialogs;
        private readonly IDismessaDeviceModel _dismessaDeviceModel;

        private readonly IDismessaPageViewModel _dismessaPageViewModel;
        private readonly IPopupNavigation _popupNavigation;
        private readonly ITimer _timer;

        /// <summary>
        /// Four bars of the water level meter, always set together by SetWaterLevelMeterValue so
        /// that bar n is on when WaterLevelRange is between n and 4.
        /// </summary>
        private bool _isWaterLevel4;
        private bool _isWaterLevel3;
        private bool _isWaterLevel2;
        private bool _isWaterLevel1;
        /// <summary>
        /// Saved flags initialised to true mean no pending change until SetModifiedParameters first
        /// compares the two models.
        /// </summary>
        private bool _isPressureSensorResolutionSaved = true;
        /// <summary>
        /// Device-side state: UpdateRecord fills it from each record read, and it is the baseline
        /// the copy is compared against.
        /// </summary>
        private DismessaDeviceItemModel _dismessaDeviceItem;
        /// <summary>
        /// Edit copy: NavigateToConfigurationDetail passes this instance as a navigation parameter,
        /// and GetChangedRecordList takes outgoing records from its DismessaRecords.
        /// </summary>
        private DismessaDeviceItemModel _dismessaDeviceItemCopy;
        private DialogAlertWithImage _dialogAlertWithImage;
        private bool _isSensorTypeSaved = true;
        private bool _isPump1ModeSaved = true;
        private bool _isPump2ModeModeSaved = true;
        private bool _isButtonLockSaved = true;
        private bool _isPump1DelayTimeSaved = true;
        private bool _isPump2DelayTimeSaved = true;
        private bool _isRelay1Saved = true;
        private bool _isRelay2Saved = true;
        private bool _isRelay3Saved = true;
        private bool _isRelay4Saved = true;
        /// <summary>
        /// Unlike the flags above, these four start false, so IsReadyToAddFloatSensor reads false
        /// until SetModifiedParameters first runs on OnNavigatedTo or after a full read.
        /// </summary>
        private bool _isSensorThresholdPositionLowSaved;
        private bool _isSensorThresholdPosition1Saved;
        private bool _isSensorThresholdPosition2Saved;
        private bool _isSensorThresholdPositionHighSaved;
        /// <summary>
        /// Set while a pump toggle is in flight; TogglePump clears both at the end whichever pump
        /// was tapped.
        /// </summary>
        private bool _isPump1Busy;
        private bool _isPump2Busy;
        /// <summary>
        /// Created lazily by the command getters below.
        /// </summary>
        private AsyncCommand _sendDummyDataCommand;
        private AsyncCommand _receiveDummyDataCommand;

        public DismessaCockpitViewModel(
            INavigationService navigationService,
            INavigationHelperService navigationHelperService,
            IAppCenterCustomService appCenterService,
            IUserDialogs dialogs,
            IDismessaDeviceModel dismessaDeviceModel,
            IDismessaPageViewModel dismessaPageViewModel,
            IPopupNavigation popupNavigation,
            ITimer timer) : base
            (navigationService, navigationHelperService, appCenterService)
        {
            _dialogs = dialogs;

            // Both models start empty so bindings and the flag comparisons have instances before
            // the first read completes.
            _dismessaDeviceItem = new DismessaDeviceItemModel();

            _dismessaDeviceModel = dismessaDeviceModel;
            _dismessaPageViewModel = dismessaPageViewModel;
            _popupNavigation = popupNavigation;
            _timer = timer;
            // Status poll period; polling runs only between the Start and Stop calls in the
            // navigation overrides, DisplaySavePopup and TogglePump, never from the constructor or
            // Initialize.
            _timer.Interval = 5000;
            _timer.Elapsed += Timer_Elapsed;

            _dismessaDeviceItemCopy = new DismessaDeviceItemModel();

            // The string parameter is a configuration parameter name for the first command, and
            // "P1" or any other value meaning pump 2 for the third.
            NavigateToConfigurationDetailCommand = new AsyncCommand<string>(NavigateToConfigurationDetail);
            SaveCommand = new AsyncCommand(Save);
            TogglePumpCommand = new AsyncCommand<string>(TogglePump);
        }


        #region Properties
        /// <summary>
        /// Bound flags for the level meter; SetWaterLevelMeterValue is the only writer in this
        /// class.
        /// </summary>
        public bool IsWaterLevel4
        {
            get => _isWaterLevel4;
            set => SetProperty(ref _isWaterLevel4, value);
        }

        public bool IsWaterLevel3
        {
            get => _isWaterLevel3;
            set => SetProperty(ref _isWaterLevel3, value);
        }

        public bool IsWaterLevel2
        {
            get => _isWaterLevel2;
            set => SetProperty(ref _isWaterLevel2, value);
        }

        public bool IsWaterLevel1
        {
            get => _isWaterLevel1;
            set => SetProperty(ref _isWaterLevel1, value);
        }

        public DismessaDeviceItemModel DismessaDeviceItem
        {
            get => _dismessaDeviceItem;
            set => SetProperty(ref _dismessaDeviceItem, value);
        }

        public DismessaDeviceItemModel DismessaDeviceItemCopy
        {
            get => _dismessaDeviceItemCopy;
            set => SetProperty(ref _dismessaDeviceItemCopy, value);
        }

        public DialogAlertWithImage DialogAlertWithImage
        {
            get => _dialogAlertWithImage;
            set => SetProperty(ref _dialogAlertWithImage, value);
        }

        /// <summary>
        /// Each ...Saved property is true when the matching setting in the device item equals the
        /// one in the copy; false marks a pending edit that the next send will include.
        /// </summary>
        public bool IsPressureSensorResolutionSaved
        {
            get => _isPressureSensorResolutionSaved;
            set => SetProperty(ref _isPressureSensorResolutionSaved, value);
        }

        public bool IsSensorTypeSaved
        {
            get => _isSensorTypeSaved;
            set => SetProperty(ref _isSensorTypeSaved, value);
        }

        public bool IsPump1ModeSaved
        {
            get => _isPump1ModeSaved;
            set => SetProperty(ref _isPump1ModeSaved, value);
        }

        public bool IsPump2ModeSaved
        {
            get => _isPump2ModeModeSaved;
            set => SetProperty(ref _isPump2ModeModeSaved, value);
        }

        public bool IsButtonLockSaved
        {
            get => _isButtonLockSaved;
            set => SetProperty(ref _isButtonLockSaved, value);
        }

        public bool IsPump1DelayTimeSaved
        {
            get => _isPump1DelayTimeSaved;
            set => SetProperty(ref _isPump1DelayTimeSaved, value);
        }

        public bool IsPump2DelayTimeSaved
        {
            get => _isPump2DelayTimeSaved;
            set => SetProperty(ref _isPump2DelayTimeSaved, value);
        }

        public bool IsRelay1Saved
        {
            get => _isRelay1Saved;
            set => SetProperty(ref _isRelay1Saved, value);
        }

        public bool IsRelay2Saved
        {
            get => _isRelay2Saved;
            set => SetProperty(ref _isRelay2Saved, value);
        }

        public bool IsRelay3Saved
        {
            get => _isRelay3Saved;
            set => SetProperty(ref _isRelay3Saved, value);
        }

        public bool IsRelay4Saved
        {
            get => _isRelay4Saved;
            set => SetProperty(ref _isRelay4Saved, value);
        }

        public bool IsSensorThresholdPositionLowSaved
        {
            get => _isSensorThresholdPositionLowSaved;
            set => SetProperty(ref _isSensorThresholdPositionLowSaved, value);
        }

        public bool IsSensorThresholdPosition1Saved
        {
            get => _isSensorThresholdPosition1Saved;
            set => SetProperty(ref _isSensorThresholdPosition1Saved, value);
        }

        public bool IsSensorThresholdPosition2Saved
        {
            get => _isSensorThresholdPosition2Saved;
            set => SetProperty(ref _isSensorThresholdPosition2Saved, value);
        }

        public bool IsSensorThresholdPositionHighSaved
        {
            get => _isSensorThresholdPositionHighSaved;
            set => SetProperty(ref _isSensorThresholdPositionHighSaved, value);
        }

        /// <summary>
        /// A section of the configuration tab has nothing left to send once all its settings are
        /// saved; it then shows the disabled add icon.
        /// </summary>
        public bool IsReadyToAddPressureSensor => IsPressureSensorResolutionSaved;

        /// <summary>
        /// True only when all four threshold positions match the device values.
        /// </summary>
        public bool IsReadyToAddFloatSensor => IsSensorThresholdPositionLowSaved && IsSensorThresholdPosition1Saved &&
                                               IsSensorThresholdPosition2Saved && IsSensorThresholdPositionHighSaved;

        public bool IsReadyToAddPumpsDelay => IsPump1DelayTimeSaved && IsPump2DelayTimeSaved;

        /// <summary>
        /// True only when all four relay configurations match the device values.
        /// </summary>
        public bool IsReadyToAddRelaysConfig => IsRelay1Saved && IsRelay2Saved && IsRelay3Saved && IsRelay4Saved;

        /// <summary>
        /// Busy flags let the view show progress on the tapped pump while TogglePump sends and
        /// re-reads.
        /// </summary>
        public bool IsPump1Busy
        {
            get => _isPump1Busy;
            set => SetProperty(ref _isPump1Busy, value);
        }

        public bool IsPump2Busy
        {
            get => _isPump2Busy;
            set => SetProperty(ref _isPump2Busy, value);
        }
        #endregion
        #region Override Methods
        /// <summary>
        /// Being async void, this returns at the first await and the caller cannot wait for the
        /// read, so the page can appear before data arrives; FetchAllRecords already catches its
        /// own exceptions.
        /// </summary>
        public override async void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            await FetchAllRecords();
        }

        /// <summary>
        /// Stops polling whenever Prism reports navigation away from this page.
        /// </summary>
        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            _timer.Stop();
        }

        /// <summary>
        /// Recomputes the flags before polling restarts, so any change made to the copy while
        /// another page was shown appears as pending.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            SetModifiedParameters();
            _timer.Start();
        }
        #endregion 

        #region Commands
        public AsyncCommand<string> NavigateToConfigurationDetailCommand { get; }
        public AsyncCommand SaveCommand { get; }
        public AsyncCommand<string> TogglePumpCommand { get; } 

        /// <summary>
        /// allowsMultipleExecutions lets a new send start while an earlier one is still running.
        /// </summary>
        public virtual ICommand SendDummyDataCommand =>
            _sendDummyDataCommand ??= new AsyncCommand(SendSettingRecords, allowsMultipleExecutions: true);

        /// <summary>
        /// Same lazy pattern; canExecute is always true and multiple concurrent reads are allowed.
        /// </summary>
        public virtual ICommand ReceiveDummyDataCommand =>
            _receiveDummyDataCommand ??= new AsyncCommand(() => FetchAllRecords(), _ => true,
                allowsMultipleExecutions: true);
        #endregion 

        #region Private Methods
        /// <summary>
        /// Recomputes the flags first so the list reflects the copy as it is now, then stamps the
        /// current Unix time in seconds into the copy and puts the UtcTime record first. Each
        /// further record is added only when its flag is false, in a fixed order from sensor type
        /// to the thresholds, so with nothing edited the list holds just the time record.
        /// </summary>
        private List<Record> GetChangedRecordList()
        {
            SetModifiedParameters();

            // The cast to uint keeps the low 32 bits of the 64-bit seconds value.
            DismessaDeviceItemCopy.UtcTime = (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            // Get Changed value record
            var changedRecords = new List<Record>
                { new(DismessaDeviceItemCopy.DismessaRecords[RecordId.UtcTime]) };

            if (!IsSensorTypeSaved)
            {
                changedRecords.Add(new Record(DismessaDeviceItemCopy.DismessaRecords[RecordId.SensorType]));
            }

            if (!IsPressureSensorResolutionSaved)
            {
                changedRecords.Add(
                    new Record(DismessaDeviceItemCopy.DismessaRecords[RecordId.PressureSensorResolution]));
            }

            if (!IsPump1ModeSaved)
            {
                changedRecords.Add(new Record(DismessaDeviceItemCopy.DismessaRecords[RecordId.Pump1AutoMode]));
            }

            if (!IsPump2ModeSaved)
            {
                changedRecords.Add(new Record(DismessaDeviceItemCopy.DismessaRecords[RecordId.Pump2AutoMode]));
            }

            if (!IsButtonLockSaved)
            {
                changedRecords.Add(new Record(DismessaDeviceItemCopy.DismessaRecords[RecordId.ButtonLock]));
            }

            if (!IsPump1DelayTimeSaved)
            {
                changedRecords.Add(new Record(DismessaDeviceItemCopy.DismessaRecords[RecordId.Pump1DelayTime]));
            }

            if (!IsPump2DelayTimeSaved)
            {
                changedRecords.Add(new Record(DismessaDeviceItemCopy.DismessaRecords[RecordId.Pump2DelayTime]));
            }

            if (!IsRelay1Saved)
            {
                changedRecords.Add(new Record(DismessaDeviceItemCopy.DismessaRecords[RecordId.Relay1Config]));
            }

            if (!IsRelay2Saved)
            {
                changedRecords.Add(new Record(DismessaDeviceItemCopy.DismessaRecords[RecordId.Relay2Config]));
            }

            if (!IsRelay3Saved)
            {
                changedRecords.Add(new Record(DismessaDeviceItemCopy.DismessaRecords[RecordId.Relay3Config]));
            }

            if (!IsRelay4Saved)
            {
                changedRecords.Add(new Record(DismessaDeviceItemCopy.DismessaRecords[RecordId.Relay4Config]));
            }

            // Threshold records come last; Save checks their order with
            // IsSensorThresholdPositionValid before sending, while TogglePump sends them without
            // that check.
            if (!IsSensorThresholdPositionLowSaved)
            {
                changedRecords.Add(new Record(
                    DismessaDeviceItemCopy.DismessaRecords[RecordId.SensorThresholdPositionLow]));
            }

            if (!IsSensorThresholdPosition1Saved)
            {
                changedRecords.Add(new Record(
                    DismessaDeviceItemCopy.DismessaRecords[RecordId.SensorThresholdPosition1]));
            }

            if (!IsSensorThresholdPosition2Saved)
            {
                changedRecords.Add(new Record(
                    DismessaDeviceItemCopy.DismessaRecords[RecordId.SensorThresholdPosition2]));
            }

            if (!IsSensorThresholdPositionHighSaved)
            {
                changedRecords.Add(new Record(
                    DismessaDeviceItemCopy.DismessaRecords[RecordId.SensorThresholdPositionHigh]));
            }

            return changedRecords;
        }

        /// <summary>
        /// Shared by Save, TogglePump and SendDummyDataCommand. Any exception, including one while
        /// building the list, ends in a synchronous alert and is not rethrown, so callers go on to
        /// their full read.
        /// </summary>
        private async Task SendSettingRecords()
        {
            try
            {
                var changedRecords = GetChangedRecordList();
               await _dismessaDeviceModel.SendDummyDataAsync(changedRecords);
            }
            catch (Exception e)
            {
                _dialogs.Alert("Dummy data is not successfully sent.");
            }
        }
        /// <summary>
        /// Runs on each timer tick: one call reads only the four status ids, applies them to the
        /// device item and redraws the meter. The copy is untouched, so pending edits survive
        /// polling.
        /// </summary>
        private async Task FetchChangingRecords()
        {
            try
            {
                var priorityReceivingRecords = new List<RecordId> { RecordId.SystemStatus,
                    RecordId.WaterLevelRange, RecordId.Pump1Status, RecordId.Pump2Status };

                var priorityRecords = await _dismessaDeviceModel.ReadDummyDataAsync(priorityReceivingRecords);
                UpdateRecords(priorityRecords);
                SetWaterLevelMeterValue();
            }
            catch (Exception e)
            {
                _dialogs.Alert("Dummy belirli parametreler çekilemedi.");
            }
        }
        /// <summary>
        /// Records are applied in the order read; if an id appears twice, the later record is
        /// applied last.
        /// </summary>
        private void UpdateRecords(RepeatedField<Record> records)
        {
            foreach (var record in records)
            {
                DismessaDeviceItem.UpdateRecord(record);
            }
        }
        /// <summary>
        /// Reads every RecordId in pages, applies all results, redraws the meter, overwrites the
        /// copy's settings with the device values and recomputes the flags. IsBusy covers the whole
        /// read and is cleared in finally whether or not it succeeded.
        /// </summary>
        private async Task FetchAllRecords()
        {
            try
            {
                IsBusy = true;
                // Every value of RecordId is requested, including the status ids the poll also
                // reads.
                var allRecords = ((RecordId[])Enum.GetValues(typeof(RecordId))).ToList();

                var records = new RepeatedField<Record>();

                int index = 0;
                while (index < allRecords.Count)
                {
                    const int PAGE_SIZE = 10;
                    // The last page is cut to the ids left. With 23 ids: index 0 and index 10 each
                    // read 10; at index 20, 30 >= 23 so count is 3; index then becomes 30 and the
                    // loop ends.
                    var count = (index + PAGE_SIZE) >= allRecords.Count ? (allRecords.Count - index) : PAGE_SIZE;
                    var recordsPage = allRecords.GetRange(index, count);
                    records.AddRange(await _dismessaDeviceModel.ReadDummyDataAsync(recordsPage));
                    index += PAGE_SIZE;
                }

                // Records are applied only after every page has arrived, so a failure on any page
                // leaves both models and the flags as they were.
                UpdateRecords(records);

                SetWaterLevelMeterValue();

                // Overwrites each setting in the copy with the device value, discarding unsent
                // edits; this is what makes every flag true after a successful read.
                DismessaDeviceItemCopy.SensorType = DismessaDeviceItem.SensorType;
                DismessaDeviceItemCopy.PressureSensorResolution = DismessaDeviceItem.PressureSensorResolution;
                DismessaDeviceItemCopy.Pump1AutoMode = DismessaDeviceItem.Pump1AutoMode;
                DismessaDeviceItemCopy.Pump2AutoMode = DismessaDeviceItem.Pump2AutoMode;
                DismessaDeviceItemCopy.ButtonLock = DismessaDeviceItem.ButtonLock;
                DismessaDeviceItemCopy.Pump1DelayTime = DismessaDeviceItem.Pump1DelayTime;
                DismessaDeviceItemCopy.Pump2DelayTime = DismessaDeviceItem.Pump2DelayTime;
                DismessaDeviceItemCopy.Relay1Config = DismessaDeviceItem.Relay1Config;
                DismessaDeviceItemCopy.Relay2Config = DismessaDeviceItem.Relay2Config;
                DismessaDeviceItemCopy.Relay3Config = DismessaDeviceItem.Relay3Config;
                DismessaDeviceItemCopy.Relay4Config = DismessaDeviceItem.Relay4Config;
                DismessaDeviceItemCopy.SensorThresholdPositionLow = DismessaDeviceItem.SensorThresholdPositionLow;
                DismessaDeviceItemCopy.SensorThresholdPosition1 = DismessaDeviceItem.SensorThresholdPosition1;
                DismessaDeviceItemCopy.SensorThresholdPosition2 = DismessaDeviceItem.SensorThresholdPosition2;
                DismessaDeviceItemCopy.SensorThresholdPositionHigh = DismessaDeviceItem.SensorThresholdPositionHigh;

                SetModifiedParameters();
            }
            catch (Exception e)
            {
                _dialogs.Alert("Could not fetch all records.");
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Bars fill cumulatively: WaterLevelRange 3 lights bars 1 to 3 and clears bar 4, while 0,
        /// 5 or any other value outside 1 to 4 clears all four.
        /// </summary>
        private void SetWaterLevelMeterValue()
        {
            switch (DismessaDeviceItem.WaterLevelRange)
            {
                case 1:
                    IsWaterLevel1 = true;
                    IsWaterLevel2 = false;
                    IsWaterLevel3 = false;
                    IsWaterLevel4 = false;
                    break;
                case 2:
                    IsWaterLevel1 = true;
                    IsWaterLevel2 = true;
                    IsWaterLevel3 = false;
                    IsWaterLevel4 = false;
                    break;
                case 3:
                    IsWaterLevel1 = true;
                    IsWaterLevel2 = true;
                    IsWaterLevel3 = true;
                    IsWaterLevel4 = false;
                    break;
                case 4:
                    IsWaterLevel1 = true;
                    IsWaterLevel2 = true;
                    IsWaterLevel3 = true;
                    IsWaterLevel4 = true;
                    break;
                default:
                    IsWaterLevel1 = false;
                    IsWaterLevel2 = false;
                    IsWaterLevel3 = false;
                    IsWaterLevel4 = false;
                    break;
            }
        }
        /// <summary>
        /// Records which parameter was chosen on the copy itself, passes the copy under the key
        /// "DismessaDeviceItemModel" (nameof yields the bare type name), and navigates through the
        /// page view model's NavigateCommand.
        /// </summary>
        private async Task NavigateToConfigurationDetail(string selectedConfigurationParameter)
        {
            var navigationItemModel = new NavigationItemModel();

            DismessaDeviceItemCopy.SelectedConfigurationParameter = selectedConfigurationParameter;

            navigationItemModel.Parameters.Add(nameof(DismessaDeviceItemModel), DismessaDeviceItemCopy);
            navigationItemModel.NavigationPath = "DismessaConfigurationDetailPage";

            await _dismessaPageViewModel.NavigateCommand.ExecuteAsync(navigationItemModel);
        }

        /// <summary>
        /// Validation reads the copy's thresholds; when it fails, the alert is awaited, nothing is
        /// sent, and the timer keeps running.
        /// </summary>
        private async Task Save()
        {            
            if (!IsSensorThresholdPositionValid())
            {
                await _dialogs.AlertAsync("Pressure Sensor Trigger Level is not valid");
                return;
            }

            await DisplaySavePopup();
        }

        private async Task DisplaySavePopup()
        {
            try
            {
                DialogAlertWithImage = new DialogAlertWithImage
                {
                    Title = AppResources.DismessaCockpitViewModel_DisplaySavePopup_Sending_Parameter_to_eControl_Title,
                    ContentText =
                        AppResources.DismessaCockpitViewModel_DisplaySavePopup_Parameter_Sent_ContentText,
                    ImageSourceText = AppResources.Alert_Message_Bratevel_Logo_Blue
                };

                // Polling is stopped before the popup appears so no status read overlaps the send
                // and the full read.
                _timer.Stop();
                await _popupNavigation.PushAsync(DialogAlertWithImage, false);

                // SendSettingRecords and FetchAllRecords catch their own errors, so a failed send
                // still reaches the re-read and the popup is still removed.
                await SendSettingRecords();

                await FetchAllRecords();

                // Keeps the popup on screen for about two seconds after the read finishes.
                await Task.Delay(2000);

                await _popupNavigation.RemovePageAsync(DialogAlertWithImage, false);
                _timer.Start();
            }
            catch (Exception exception)
            {
                // Reached by failures outside the two inner calls, such as pushing or removing the
                // popup; this path does not restart the timer, so polling stays off until the next
                // OnNavigatedTo.
                Console.WriteLine(exception);
                _dialogs.Alert(exception.Message);
            }
        }

        /// <summary>
        /// FetchChangingRecords catches its own exceptions, so none escape this async void handler.
        /// </summary>
        private async void Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            await FetchChangingRecords();
        }

        /// <summary>
        /// Sets each flag by comparing one setting field of the device item with the copy. It then
        /// raises change notifications for the four section properties because they are computed
        /// and get none from SetProperty.
        /// </summary>
        private void SetModifiedParameters()
        {
            IsSensorTypeSaved = DismessaDeviceItem.SensorType == DismessaDeviceItemCopy.SensorType;
            IsPressureSensorResolutionSaved = DismessaDeviceItem.PressureSensorResolution ==
                                              DismessaDeviceItemCopy.PressureSensorResolution;
            IsPump1ModeSaved = DismessaDeviceItem.Pump1AutoMode == DismessaDeviceItemCopy.Pump1AutoMode;
            IsPump2ModeSaved = DismessaDeviceItem.Pump2AutoMode == DismessaDeviceItemCopy.Pump2AutoMode;
            IsButtonLockSaved = DismessaDeviceItem.ButtonLock == DismessaDeviceItemCopy.ButtonLock;
            IsPump1DelayTimeSaved = DismessaDeviceItem.Pump1DelayTime == DismessaDeviceItemCopy.Pump1DelayTime;
            IsPump2DelayTimeSaved = DismessaDeviceItem.Pump2DelayTime == DismessaDeviceItemCopy.Pump2DelayTime;
            IsRelay1Saved = DismessaDeviceItem.Relay1Config == DismessaDeviceItemCopy.Relay1Config;
            IsRelay2Saved = DismessaDeviceItem.Relay2Config == DismessaDeviceItemCopy.Relay2Config;
            IsRelay3Saved = DismessaDeviceItem.Relay3Config == DismessaDeviceItemCopy.Relay3Config;
            IsRelay4Saved = DismessaDeviceItem.Relay4Config == DismessaDeviceItemCopy.Relay4Config;
            IsSensorThresholdPositionLowSaved = DismessaDeviceItem.SensorThresholdPositionLow ==
                                                DismessaDeviceItemCopy.SensorThresholdPositionLow;
            IsSensorThresholdPosition1Saved = DismessaDeviceItem.SensorThresholdPosition1 ==
                                              DismessaDeviceItemCopy.SensorThresholdPosition1;
            IsSensorThresholdPosition2Saved = DismessaDeviceItem.SensorThresholdPosition2 ==
                                              DismessaDeviceItemCopy.SensorThresholdPosition2;
            IsSensorThresholdPositionHighSaved = DismessaDeviceItem.SensorThresholdPositionHigh ==
                                                 DismessaDeviceItemCopy.SensorThresholdPositionHigh;
            RaisePropertyChanged(nameof(IsReadyToAddPressureSensor));
            RaisePropertyChanged(nameof(IsReadyToAddFloatSensor));
            RaisePropertyChanged(nameof(IsReadyToAddPumpsDelay));
            RaisePropertyChanged(nameof(IsReadyToAddRelaysConfig));
        }
        /// <summary>
        /// Checks that the copy's thresholds rise from Low through the positions to High, and that
        /// High fits within the pressure sensor resolution; equal neighbours are allowed.
        /// </summary>
        private bool IsSensorThresholdPositionValid()
        {
            if (DismessaDeviceItemCopy.SensorThresholdPositionLow > DismessaDeviceItemCopy.SensorThresholdPosition1)
            {
                return false;
            }

            // With PumpSupport 2 (read from the device item, not the copy) Position1 is checked
            // against Position2; for any other value it is checked against High instead.
            if (DismessaDeviceItem.PumpSupport == 2)
            {
                if (DismessaDeviceItemCopy.SensorThresholdPosition1 > DismessaDeviceItemCopy.SensorThresholdPosition2)
                {
                    return false;
                }
            }
            else
            {
                if (DismessaDeviceItemCopy.SensorThresholdPosition1 > DismessaDeviceItemCopy.SensorThresholdPositionHigh)
                {
                    return false;
                }
            }

            // Applied for every PumpSupport value, so Position2 must stay at or below High even
            // when Position1 was not compared with it.
            if (DismessaDeviceItemCopy.SensorThresholdPosition2 > DismessaDeviceItemCopy.SensorThresholdPositionHigh)
            {
                return false;
            }

            // High may equal the resolution but not exceed it. Example: Low 10, Position1 20,
            // Position2 30, High 40 with resolution 50 passes; High 60 fails here.
            return DismessaDeviceItemCopy.SensorThresholdPositionHigh <= DismessaDeviceItemCopy.PressureSensorResolution;
        }
        /// <summary>
        /// Any tappedPump other than "P1" toggles pump 2. Because SendSettingRecords recomputes the
        /// flags against the copy, any other pending edits in the copy are sent along with the
        /// toggled mode.
        /// </summary>
        private async Task TogglePump(string tappedPump)
        {
            // Polling stays off for the whole send and re-read.
            _timer.Stop();

            if (tappedPump == "P1")
            {
                IsPump1Busy = true;
                // The new mode is the inverse of the device-reported value, not of the copy; the
                // full read after sending brings that value up to date for the next tap. Any
                // non-zero mode becomes 0 and 0 becomes 1.
                DismessaDeviceItemCopy.Pump1AutoMode = (uint)(DismessaDeviceItem.Pump1AutoMode == 0 ? 1 : 0);
            }
            else
            {
                IsPump2Busy = true;
                DismessaDeviceItemCopy.Pump2AutoMode = (uint)(DismessaDeviceItem.Pump2AutoMode == 0 ? 1 : 0);
            }

            await SendSettingRecords();
            // As after Save, the full read brings the item and the copy in line with the device.
            await FetchAllRecords();
            // The two awaited calls catch their own exceptions, so both flags are cleared and the
            // timer restarted after either outcome.
            IsPump1Busy = false;
            IsPump2Busy = false;


            _timer.Start();
        }
        #endregion
    }
}
