/*
 * Runs the first form of a pump configuration wizard. It shows a Bluetooth-connected pump's
 * control type, type of operation, pump number, key lock, clock, nominal value and power limit,
 * and writes edits back to the pump. Navigation parameters supply the wizard model and the pump's
 * initial parameters. The view model then reconnects, listens for notifications on the read
 * characteristic, and merges each decoded parameter frame into InitialParameters and WizardModel.
 * Edits in property setters go through SaveToPumpCommand into OnSaveToPump, which runs one write
 * at a time, reconnects if needed and sends the mapped parameters over the write characteristic.
 * IsInitializing stops programmatic refreshes from counting as edits, and ShouldAcquireNewData
 * gates reading and writing until a connection is set up; connection events raise or remove a
 * lost-connection alert.
 */
using AlvaNex.Common.Enum.Pumps;
using AlvaNex.Common.PageModels.Cockpit.Pump.ModulA;
using AlvaNex.Common.PageModels.Configuration.Pump.ModulA;
using AlvaNex.Common.PageModels.Log.Pump;
using AlvaNex.Common.Utilities;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.CustomControls;
using AlvaNex.Entities.External;
using AlvaNex.Events;
using AlvaNex.Localization.Resources;
using AlvaNex.Managers;
using AlvaNex.Managers.Abstractions;
using AlvaNex.Providers;
using AlvaNex.Views.Configuration.Pumps.ModulA;
using Humanizer;
using Plugin.BluetoothLE;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using AlvaNex.Common.Enum.External;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace AlvaNex.ViewModels.Configuration.Pumps.ModulA
{
    public class PumpConfigurationModulAForm1PageViewModel : ViewModelBase, IChainModalViewModel
    {
        private readonly IEnumProvider _enumHelper;
        private readonly IKeyboardHelper _keyboardHelper;
        private readonly IConfigurationPumpModulAManager _configurationPumpModulAManager;
        private readonly IBleManager _bleManager;
        private readonly ICockpitPumpsModulAManager _cockpitPumpsModulAManager;
        private readonly ILogPumpManager _logPumpManager;
        private readonly ISettingsManager _settingsManager;

        /// <summary>
        /// Set while Reconnect restarts the device and cleared by OnConnectionEstablished; while it
        /// is set, OnConnectionLost shows no alert, so the disconnects that a restart causes do not
        /// look like a lost link.
        /// </summary>
        private bool _isIntentionallyReconnecting;
        /// <summary>
        /// Held by whichever connection handler is running; the handlers try it with a zero
        /// timeout, so an event that arrives while another is being handled is dropped rather than
        /// queued.
        /// </summary>
        private readonly SemaphoreSlim _connectionManagementThrottle = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Makes OnSaveToPump calls run one at a time, so several setters firing SaveToPumpCommand
        /// in a row do not interleave their reconnects and writes.
        /// </summary>
        private readonly SemaphoreSlim _saveActionThrottle = new SemaphoreSlim(1, 1);
        readonly SubscriptionToken _connectionEstablishedSubToken;
        readonly SubscriptionToken _connectionLostSubToken;
        private readonly ModalChainStack _configModalStack;
        /// <summary>
        /// Notification frames waiting to be decoded by ReadParameters; HandleConnectionStatus
        /// replaces it with an empty list on every reconnect.
        /// </summary>
        private List<byte[]> _bleParameterBufferData;
        /// <summary>
        /// While true, setters that react to changes neither mark the model as changed nor write to
        /// the pump, because InitializeParameters is copying pump values into them rather than the
        /// user editing.
        /// </summary>
        private bool _isInitializing = false;
        private bool _isUpdating = false;
        private DialogAlertSingle _lostConnectionAlertDialog;
        /// <summary>
        /// Subscription to the read characteristic's notifications; it is disposed and replaced on
        /// each reconnect so only one subscription feeds ReadParameters.
        /// </summary>
        private IDisposable _notifyDisposable;
        private IDisposable _deviceStatusDisposable;
        /// <summary>
        /// Log entries received under the "Logs" navigation key; they stay null when that key is
        /// absent and are mapped into the log model handed to the next page.
        /// </summary>
        private List<LogEntryTExternalEntity> _logs;

        public PumpConfigurationModulAForm1PageViewModel(
            INavigationService navigationService,
            INavigationHelperService navigationHelperService,
            IAppCenterCustomService appCenterService,
            Acr.UserDialogs.IUserDialogs userDialogs,
            IEventAggregator eventAggregator,
            IEnumProvider enumHelper,
            IPopupNavigation popupNavigation,
            IKeyboardHelper keyboardHelper,
            IBleManager bleManager,
            IConfigurationPumpModulAManager configurationPumpModulAManager,
            ICockpitPumpsModulAManager cockpitPumpsModulAManager,
            ILogPumpManager logPumpManager,
            ISettingsManager settingsManager
            ) : base(
                navigationService,
                navigationHelperService,
                appCenterService,
                userDialogs,
                eventAggregator,
                popupNavigation,
                bleManager
            )
        {
            this._enumHelper = enumHelper;
            this._keyboardHelper = keyboardHelper;
            _configurationPumpModulAManager = configurationPumpModulAManager;
            _bleManager = bleManager;
            _cockpitPumpsModulAManager = cockpitPumpsModulAManager;
            this._logPumpManager = logPumpManager;
            this._settingsManager = settingsManager;

            // The chain starts with this view model and is handed to the next page, and the
            // lost-connection dialog closes whatever is on top of it.
            _configModalStack = new ModalChainStack()
                .ChainPush(this);

            this.WizardCloseCommand = new AsyncCommand(OnWizardClose);
            // The left footer button and the close button both open the same confirmation dialog
            // instead of leaving at once.
            this.WizardLeftButtonCommand = new AsyncCommand(OnWizardClose);
            this.WizardRightButtonCommand = new AsyncCommand(OnNextButton);
            // Edits fired through the command always show the loading indicator; SetControlType
            // and SetTypeOfOperation call OnSaveToPump directly with false because they manage the
            // indicator themselves.
            this.SaveToPumpCommand = new AsyncCommand<object>(async (parameterId) =>
            {
                await OnSaveToPump(parameterId, true);
            });

            // The tokens are kept so Destroy can unsubscribe; these aggregator events go to the
            // same handlers as the device's own status changes.
            _connectionEstablishedSubToken = EventAggregator.GetEvent<ConnectionEstablishedEvent>().Subscribe(
                async () =>
                {
                    await OnConnectionEstablished();
                });

            _connectionLostSubToken = EventAggregator.GetEvent<ConnectionLostEvent>().Subscribe(
                async () =>
                {
                    await OnConnectionLost();
                });
        }

        public List<byte[]> BleParameterBufferData { get => _bleParameterBufferData; set => SetProperty(ref _bleParameterBufferData, value); }

        public bool IsInitializing { get => _isInitializing; set => SetProperty(ref _isInitializing, value); }
        public bool IsUpdating { get => _isUpdating; set => SetProperty(ref _isUpdating, value); }
        public DialogAlertSingle LostConnectionAlertDialog
        {
            get => _lostConnectionAlertDialog;
            set => SetProperty(ref _lostConnectionAlertDialog, value);
        }

        public CockpitPumpsModulARootModel CockpitPumpsRootModel { get; set; }

        public ParameterTExternalEntity InitialNominalParameterValue { get; set; }
        public ParameterTExternalEntity InitialPowerLimitParameterValue { get; set; }
        /// <summary>
        /// Gate for both ReadParameters and OnSaveToPump. HandleConnectionStatus sets it true only
        /// after the notification and status subscriptions are in place, and leaving the page
        /// through the next button or closing sets it false.
        /// </summary>
        public bool ShouldAcquireNewData { get; set; }

        private string _wizardTitle = AppResources.PumpConfiguration_ModulA_Title;
        public string WizardTitle
        {
            get => _wizardTitle;
            set => SetProperty(ref _wizardTitle, value);
        }

        private int _wizardStepNumber = 1;
        public int WizardStepNumber
        {
            get => _wizardStepNumber;
            set => SetProperty(ref _wizardStepNumber, value);
        }

        private string _wizardFooterLeftLabel = AppResources.InitialStartup_Wizard_Cancel;
        public string WizardFooterLeftLabel
        {
            get => _wizardFooterLeftLabel;
            set => SetProperty(ref _wizardFooterLeftLabel, value);
        }

        private string _wizardFooterRightLabel = AppResources.InitialStartup_Wizard_Next;
        public string WizardFooterRightLabel
        {
            get => _wizardFooterRightLabel;
            set => SetProperty(ref _wizardFooterRightLabel, value);
        }

        private string _wizardErrorMessage;
        public string WizardErrorMessage
        {
            get => _wizardErrorMessage;
            set => SetProperty(ref _wizardErrorMessage, value);
        }

        private bool _wizardErrorMessageVisibility;
        public bool WizardErrorMessageVisibility
        {
            get => _wizardErrorMessageVisibility;
            set => SetProperty(ref _wizardErrorMessageVisibility, value);
        }

        private string _helpResourceKey = "PumpConfiguration.Form1.Help";
        public string HelpResourceKey
        {
            get => _helpResourceKey;
            set => SetProperty(ref _helpResourceKey, value);
        }

        private PumpConfigurationModulAWizardModel _wizardModel;
        public PumpConfigurationModulAWizardModel WizardModel
        {
            get => _wizardModel;
            set => SetProperty(ref _wizardModel, value);
        }

        private List<ParameterTExternalEntity> _initialParameters;
        public List<ParameterTExternalEntity> InitialParameters { get => _initialParameters; set => SetProperty(ref _initialParameters, value); }
        private List<ParameterPumpModulACharacteristicExternalEntity> _parameterCharacteristicList;
        public List<ParameterPumpModulACharacteristicExternalEntity> ParameterCharacteristicList { get => _parameterCharacteristicList; set => SetProperty(ref _parameterCharacteristicList, value); }

        /// <summary>
        /// Starts from a fixed Unix timestamp converted to local time until InitializeParameters
        /// loads the pump's clock.
        /// </summary>
        private TimeSpan _modulATimePicker = DateTimeOffset.FromUnixTimeSeconds(1549276713).LocalDateTime.TimeOfDay;
        public TimeSpan ModulATimePicker
        {
            get => _modulATimePicker;
            set
            {
                // Only a change in hours or minutes marks the model as changed, so a picker value
                // that differs only in seconds is not treated as a user edit.
                if (!ModulATimePicker.Hours.Equals(value.Hours) || !ModulATimePicker.Minutes.Equals(value.Minutes))
                    ValidateParameterValueChanged();

                // SetTime runs only when the stored value actually changes, which is the usual
                // SetProperty rule.
                SetProperty(ref _modulATimePicker, value, SetTime);
            }
        }

        private DateTime _modulADatePicker = DateTimeOffset.FromUnixTimeSeconds(1549276713).LocalDateTime.Date;
        public DateTime ModulADatePicker
        {
            get => _modulADatePicker;
            set
            {
                // Compares month, day and year, because the time of day plays no part in the date
                // picker's value.
                if (!ModulADatePicker.Month.Equals(value.Month) || !ModulADatePicker.Day.Equals(value.Day) || !ModulADatePicker.Year.Equals(value.Year))
                    ValidateParameterValueChanged();

                SetProperty(ref _modulADatePicker, value, SetTime);
            }
        }

        private string _selectedControlType;
        public string SelectedControlType
        {
            get => _selectedControlType;
            set => SetProperty(ref _selectedControlType, value, OnSelectedControlTypeChanged);
        }

        /// <summary>
        /// Async void is required because SetProperty takes a plain callback; an exception thrown
        /// after the first await cannot reach the setter.
        /// </summary>
        private async void OnSelectedControlTypeChanged()
        {
            await SetControlTypeChanged();
        }

        private async Task SetControlTypeChanged()
        {
            // Marks the change first, then writes the new control type; the write waits several
            // seconds inside SetControlType.
            ValidateParameterValueChanged();
            await SetControlType(SelectedControlType);
        }

        private List<string> _controlTypeList;
        public List<string> ControlTypeList
        {
            get => _controlTypeList;
            set => SetProperty(ref _controlTypeList, value);
        }

        private string _selectedTypeofOperation;
        public string SelectedTypeofOperation
        {
            get => _selectedTypeofOperation;
            // The async lambda becomes an async void callback, so the setter returns before
            // SetTypeOfOperation has waited and written.
            set => SetProperty(ref _selectedTypeofOperation, value, async () =>
            {
                await SetTypeOfOperationChagned();
            });
        }

        private async Task SetTypeOfOperationChagned()
        {
            ValidateParameterValueChanged();
            await SetTypeOfOperation(SelectedTypeofOperation);
        }

        private List<string> _typeofOperationList;
        public List<string> TypeofOperationList
        {
            get => _typeofOperationList;
            set => SetProperty(ref _typeofOperationList, value);
        }

        private List<string> _pumpNumberList;
        public List<string> PumpNumberList
        {
            get => _pumpNumberList;
            set => SetProperty(ref _pumpNumberList, value);
        }

        private bool _keyboardLock;
        public bool KeyboardLock
        {
            get => _keyboardLock;
            set => SetProperty(ref _keyboardLock, value, () => SetKeyLockChanged(value));
        }

        private void SetKeyLockChanged(bool value)
        {
            // Skipped before a model is loaded and while InitializeParameters sets the switch from
            // the pump's value, so loading never writes the key lock back.
            if (WizardModel != null && !IsInitializing)
            {
                ValidateParameterValueChanged();
                SetKeyLock(value);
            }
        }

        /// <summary>
        /// Starts true so no signal-origin error shows before the first model is loaded.
        /// </summary>
        private bool _signalOriginIsPump = true;

        public bool SignalOrigiIsPump
        {
            get => _signalOriginIsPump;
            set => SetProperty(ref _signalOriginIsPump, value);
        }

        private bool _isSetPointEnabled;

        public bool IsSetPointEnabled
        {
            get => _isSetPointEnabled;
            set => SetProperty(ref _isSetPointEnabled, value);
        }

        private string _nominalValueUnit = AppResources.WizardForm_UnitsInMeters;

        public string NominalValueUnit
        {
            get => _nominalValueUnit;
            set => SetProperty(ref _nominalValueUnit, value);
        }

        private double _nominalValueMax = 100.0;

        public double NominalValueMax
        {
            get => _nominalValueMax;
            set => SetProperty(ref _nominalValueMax, value);
        }

        private double _nominalValueMin;

        public double NominalValueMin
        {
            get => _nominalValueMin;
            set => SetProperty(ref _nominalValueMin, value);
        }

        private double _nominalValueStep = 0.1;

        public double NominalValueStep
        {
            get => _nominalValueStep;
            set => SetProperty(ref _nominalValueStep, value);
        }

        private double _nominalValue = 85;

        public double NominalValue
        {
            get => _nominalValue;
            // The callback runs only when the value changes; during initialization it only updates
            // the field.
            set => SetProperty(ref _nominalValue, value, () => SetNominalValueChanged(value));
        }

        private void SetNominalValueChanged(double value)
        {
            // Besides storing the slider value in the model, this fires a write without awaiting
            // it; OnSaveToPump still returns early if no connection has been set up.
            if (WizardModel != null && !IsInitializing)
            {
                ValidateParameterValueChanged();
                WizardModel.NominalValue = value;
                // ExecuteAsync is not awaited, so the setter returns while the write is still
                // queued on the save semaphore.
                SaveToPumpCommand?.ExecuteAsync(ExternalPumpModulAParameterIdValue.NominalValue);
            }
        }

        private string _powerLimitUnit = AppResources.WizardForm_UnitsInm3h;

        public string PowerLimitUnit
        {
            get => _powerLimitUnit;
            set => SetProperty(ref _powerLimitUnit, value);
        }

        private double _powerLimitMaxValue = 120.0;

        public double PowerLimitMaxValue
        {
            get => _powerLimitMaxValue;
            set => SetProperty(ref _powerLimitMaxValue, value);
        }

        private double _powerLimitMinValue;

        public double PowerLimitMinValue
        {
            get => _powerLimitMinValue;
            set => SetProperty(ref _powerLimitMinValue, value);
        }

        private double _powerLimitStep = 0.1;

        public double PowerLimitStep
        {
            get => _powerLimitStep;
            set => SetProperty(ref _powerLimitStep, value);
        }

        private double _powerLimit = 105;

        public double PowerLimit
        {
            get => _powerLimit;
            // Works like NominalValue: an edit outside initialization stores the value as
            // PowerLimitMax and fires a write without awaiting it.
            set => SetProperty(ref _powerLimit, value, () => SetPowerLimitChanged(value));
        }

        private void SetPowerLimitChanged(double value)
        {
            if (WizardModel != null && !IsInitializing)
            {
                ValidateParameterValueChanged();
                WizardModel.PowerLimitMax = value;
                SaveToPumpCommand?.ExecuteAsync(ExternalPumpModulAParameterIdValue.PowerLimitMax);
            }
        }

        private string _selectedPumpNumber;
        public string SelectedPumpNumber
        {
            get => _selectedPumpNumber;
            // Unlike the nominal value and the power limit, this callback is not guarded by
            // IsInitializing, so InitializeParameters setting a different pump number also goes to
            // SetPumpNumber.
            set => SetProperty(ref _selectedPumpNumber, value, () => SetSelectedPumpNumberChanged(value));
        }

        private void SetSelectedPumpNumberChanged(string value)
        {
            ValidateParameterValueChanged();
            SetPumpNumber(value);
        }

        private bool _isPowerLimitEnabled;
        public bool IsPowerLimitEnabled
        {
            get => _isPowerLimitEnabled;
            set => SetProperty(ref _isPowerLimitEnabled, value);
        }

        private DialogAlert _dialogAlert;
        public DialogAlert DialogAlert
        {
            get => _dialogAlert;
            set => SetProperty(ref _dialogAlert, value);
        }

        public AsyncCommand WizardCloseCommand { get; }

        public AsyncCommand WizardLeftButtonCommand { get; }

        public AsyncCommand WizardRightButtonCommand { get; }

        public AsyncCommand<object> SaveToPumpCommand { get; }

        /// <summary>
        /// Asks before leaving; only the dialog's right button closes the wizard, through
        /// CloseWizardPage.
        /// </summary>
        private async Task OnWizardClose()
        {
            this._keyboardHelper.HideKeyboard();

            this.DialogAlert = new DialogAlert
            {
                LeftButtonText = AppResources.PumpConfiguration_Wizard_Popup_Close_Back,
                RightButtonText = AppResources.PumpConfiguration_Wizard_Popup_Close_Confirm,
                ContentText = AppResources.InitialStartup_Wizard_Popup_Close_Content,
                Title = AppResources.PumpConfiguration_Wizard_Popup_Close_Title,
                RightButtonCommand = new DelegateCommand(async () =>
                {
                    await CloseWizardPage();
                })
            };

            await PopupNavigation.PushAsync(DialogAlert, false);
        }

        private async Task OnNextButton()
        {
            _keyboardHelper.HideKeyboard();
            if (WizardModel != null)
            {
                // Stops notifications from being decoded and stops edits from being written while
                // the next page is in front.
                ShouldAcquireNewData = false;
                this.UserDialogs.ShowLoading(AppResources.Alert_Message_Loading);
                await Task.Delay(100);

                var pumpLogRootModel = new PumpLogRootModel();
                // The mapping uses the log entries received on arrival, which are null if no
                // "Logs" key was passed.
                pumpLogRootModel = _logPumpManager.MapParametersToWizardModel(pumpLogRootModel, _logs);

                WizardErrorMessage = string.Empty;
                WizardErrorMessageVisibility = false;

                // The next page gets the live WizardModel and the same chain stack, so edits and
                // closing the chain carry over.
                var parametersForTheNextPage = new NavigationParameters
                {
                    { "PumpConfigurationModulAWizardModel", WizardModel },
                    { "ParameterCharacteristics", ParameterCharacteristicList },
                    { "CockpitPumpsModulARootModel",  CockpitPumpsRootModel },
                    { "PumpLogRootModel", pumpLogRootModel },
                    { "ChainModalStack", _configModalStack },
                };
                this.UserDialogs.HideLoading();

                await NavigationUtilities.NavigateAsync(NavigationService, nameof(PumpConfigurationModulAForm2SystemDescriptionPage), parametersForTheNextPage);
            }
        }

        private async Task OnSaveToPump(object parameterId, bool showLoading = true)
        {
            // Both checks come before the semaphore is taken, so a rejected call never waits and
            // never marks the model as changed.
            if (!ShouldAcquireNewData)
            {
                return;
            }

            if (parameterId == null)
            {
                return;
            }

            try
            {
                await _saveActionThrottle.WaitAsync();
                // Set on the live model before copying, so the copy sent to the pump also carries
                // the changed flag.
                this.WizardModel.IsParameterChanged = true;

                // The copy is taken once the semaphore is held, so edits made to WizardModel
                // during the reconnect and write awaits do not reach this write.
                var clonedWizardModel = new PumpConfigurationModulAWizardModel
                {
                    ContactName = WizardModel.ContactName,
                    ControlType = WizardModel.ControlType,
                    EmailAddress = WizardModel.EmailAddress,
                    GroupName = WizardModel.GroupName,
                    IsParameterChanged = WizardModel.IsParameterChanged,
                    KeyLock = WizardModel.KeyLock,
                    NominalValue = WizardModel.NominalValue,
                    Phone = WizardModel.Phone,
                    PowerLimit = WizardModel.PowerLimit,
                    PowerLimitMax = WizardModel.PowerLimitMax,
                    PumpNumber = WizardModel.PumpNumber,
                    Remarks = WizardModel.Remarks,
                    SelectedDeviceUuid = WizardModel.SelectedDeviceUuid,
                    SignalOrigin = WizardModel.SignalOrigin,
                    SystemAddress = WizardModel.SystemAddress,
                    Time = WizardModel.Time,
                    SystemName = WizardModel.SystemName,
                    TypeOfOperation = WizardModel.TypeOfOperation
                };

                if (showLoading)
                {
                    this.UserDialogs.ShowLoading(AppResources.Alert_Message_Loading);
                }

                var connectedDevice = await _bleManager.GetConnectedDevice();

                // A missing or disconnected device gets one reconnect attempt. Reconnect returns
                // null when the device is unknown or the parameter wait times out, and then the
                // write is skipped.
                if (connectedDevice == null || connectedDevice.Status == ConnectionStatus.Disconnected)
                {
                    connectedDevice = await Reconnect(clonedWizardModel.SelectedDeviceUuid);
                }

                if (connectedDevice != null && connectedDevice.Status == ConnectionStatus.Connected)
                {
                    // The helper returns false only after it has already hidden the indicator and
                    // shown an error, so the hide step below does not run twice.
                    showLoading = await HandleLoadingOnWriteSuccess(connectedDevice, clonedWizardModel, parameterId, showLoading);
                }

                if (showLoading)
                {
                    this.UserDialogs.HideLoading();
                }
            }
            finally
            {
                _saveActionThrottle.Release();
            }
        }

        private async Task<bool> HandleLoadingOnWriteSuccess(
            IDevice connectedDevice,
            PumpConfigurationModulAWizardModel wizardModel,
            object parameterId,
            bool showLoading)
        {
            // The cast assumes every caller passes an ExternalPumpModulAParameterIdValue, which
            // all calls in this class do.
            var paramId = (ExternalPumpModulAParameterIdValue)parameterId;

            var characteristic = await _bleManager.GetDeviceWriteCharacteristic(connectedDevice);

            if (characteristic == null)
            {
                // With no write characteristic nothing is written and no error is shown; true
                // tells the caller to hide the indicator.
                return true;
            }

            // The manager maps into a copy of the characteristic list, so
            // ParameterCharacteristicList is never changed by a write.
            var newParams = new List<ParameterPumpModulACharacteristicExternalEntity>(this.ParameterCharacteristicList);

            var mappedParameters = _configurationPumpModulAManager.MapWizardModelToParameters(wizardModel, newParams, paramId);

            var result = true;

            // Each mapped parameter group is sent as its own command, in order, and the loop stops
            // at the first failed write so later groups are not sent.
            foreach (var param in mappedParameters.Select((parameters) => new ParametersTExternalEntity { Parameters = parameters }))
            {
                result = await _bleManager.WriteCommand(param, characteristic, Common.Enum.External.ExternalIdOneofCaseValue.ModulA);
                if (!result)
                {
                    break;
                }
            }

            if (result)
            {
                return true;
            }

            if (showLoading)
            {
                this.UserDialogs.HideLoading();
            }

            // Only a failed write reaches this alert, and it returns false so OnSaveToPump does
            // not hide the indicator again.
            await this.UserDialogs.AlertAsync(AppResources.Alert_Message_BLE_CannotWriteData, null, null);
            return false;
        }

        private async Task CloseWizardPage()
        {
            // Cleared first, so the default values that SetMaxValuesToDefault assigns through the
            // setters are not written to the pump.
            this.ShouldAcquireNewData = false;
            this._keyboardHelper.HideKeyboard();
            SetMaxValuesToDefault();

            var parameters = new NavigationParameters();

            // InitialParameters has been updated in place by incoming notifications, so the
            // cockpit model rebuilt here carries the latest pump values back to the previous page.
            // With no parameters, the page goes back with empty navigation parameters.
            if (this.InitialParameters != null && this.InitialParameters.Any())
            {
                var model = new CockpitPumpsModulARootModel();
                var mapParameters = _cockpitPumpsModulAManager.MapParametersToModel(model, this.InitialParameters);

                this.CockpitPumpsRootModel = mapParameters.Item1;

                parameters.Add("CockpitPumpsModulARootModel", this.CockpitPumpsRootModel);
                parameters.Add("InitialParameters", this.InitialParameters);
            }

            await NavigationUtilities.GoBackAsync(NavigationService, parameters);
        }

        private async Task<IDevice> Reconnect(Guid selectedDeviceUuid)
        {
            // Returns null for an unknown device; callers treat null as "not connected" and skip
            // the write or the load.
            var oldDevice = await _bleManager.GetKnownDevice(selectedDeviceUuid);

            if (oldDevice == null)
            {
                return null;
            }

            _isIntentionallyReconnecting = true;

            var newDevice = oldDevice;
            if (newDevice.Status == ConnectionStatus.Disconnected)
            {
                // A disconnected device is restarted and given a fixed two seconds before its
                // status is checked.
                newDevice = await _bleManager.RestartTheDevice(oldDevice);
                await Task.Delay(2000);
            }

            // A device that is still not connected is returned as is; callers check its status
            // before using it.
            if (newDevice == null || newDevice.Status != ConnectionStatus.Connected)
            {
                return newDevice;
            }

            var characteristic = await _bleManager.GetDeviceReadCharacteristic(newDevice);

            // The result is null if the device does not deliver enough parameter notifications in
            // time, so a reconnect counts as done only once the parameters have been read.
            newDevice = await HandleConnectionStatus(characteristic, newDevice);

            return newDevice;
        }

        /// <summary>
        /// With a read characteristic, it replaces both subscriptions and waits for the parameter
        /// dump. Without one, it cancels the connection and returns the device.
        /// </summary>
        private async Task<IDevice> HandleConnectionStatus(IGattCharacteristic characteristic, IDevice newDevice)
        {
            if (characteristic != null)
            {
                var parameterCtr = 0;

                // Reading is switched off while the buffer is replaced, so no notification lands
                // in the list being discarded.
                this.ShouldAcquireNewData = false;
                this.BleParameterBufferData = new List<byte[]>();

                _notifyDisposable?.Dispose();
                _notifyDisposable = characteristic
                    .WhenNotificationReceived()
                    .Subscribe(async result =>
                    {
                        await ReadParameters(result);
                        // Counted only after ReadParameters has finished handling the
                        // notification, so the wait below measures handled frames.
                        parameterCtr++;
                    }, ex =>
                    {
                    });

                _deviceStatusDisposable?.Dispose();
                _deviceStatusDisposable = newDevice
                    .WhenStatusChanged()
                    .Subscribe(OnDeviceStatusChanged);

                // Reading is switched on before notifications are enabled, so the first frames are
                // not thrown away by the guard in ReadParameters.
                this.ShouldAcquireNewData = true;

                if (!characteristic.IsNotifying)
                {
                    await characteristic.EnableNotifications();
                }

                var waitCounter = 0;
                // Waits for 50 handled notifications, checking every 100 ms and giving up after 50
                // checks, about five seconds; on timeout the device is reported as null.
                while (parameterCtr < 50)
                {
                    await Task.Delay(100);
                    waitCounter++;
                    if (waitCounter >= 50)
                    {
                        newDevice = null;
                        break;
                    }
                }
            }
            else
            {
                newDevice.CancelConnection();
            }

            return newDevice;
        }

        /// <summary>
        /// Device status changes go to the same handlers as the aggregator's connection events; any
        /// other status is ignored.
        /// </summary>
        async void OnDeviceStatusChanged(ConnectionStatus connectionStatus)
        {
            switch (connectionStatus)
            {
                case ConnectionStatus.Disconnected:
                    await OnConnectionLost();
                    break;
                case ConnectionStatus.Connected:
                    await OnConnectionEstablished();
                    break;
            }
        }

        private async Task OnConnectionEstablished()
        {
            // A zero timeout makes this non-blocking: if another connection handler holds the
            // semaphore, this event is dropped.
            if (!await _connectionManagementThrottle.WaitAsync(0))
            {
                return;
            }

            // A completed connection ends the reconnect window, so later disconnects raise the
            // alert again.
            _isIntentionallyReconnecting = false;

            try
            {
                await RemoveAlertForLostConnection();
            }
            finally
            {
                _connectionManagementThrottle.Release();
            }
        }

        private async Task OnConnectionLost()
        {
            if (!await _connectionManagementThrottle.WaitAsync(0))
            {
                return;
            }

            // Disconnects caused by Reconnect restarting the device are swallowed here.
            if (_isIntentionallyReconnecting)
            {
                _connectionManagementThrottle.Release();
                return;
            }

            await AlertUserOfLostConnection();

            _connectionManagementThrottle.Release();
        }

        private async Task AlertUserOfLostConnection()
        {
            // At most one lost-connection dialog is kept; while one is set, further losses add
            // nothing.
            if (this.LostConnectionAlertDialog != null)
            {
                return;
            }

            // Hides any loading indicator first so the dialog is not covered by it.
            this.UserDialogs.HideLoading();

            this.LostConnectionAlertDialog = new DialogAlertSingle
            {
                ButtonText = AppResources.Alert_Message_OK,
                ContentText = AppResources.Alert_MessageBody_BLE_LostConnection,
                Title = AppResources.Alert_MessageHeader_BLE_LostConnection,
                ButtonCommand = new DelegateCommand(async () =>
                {
                    // The field is cleared before closing so a later loss can raise a new dialog.
                    this.LostConnectionAlertDialog = null;
                    // Closes whichever chain member is on top of the shared chain stack; this view
                    // model is at the bottom and is closed through CloseAsync.
                    await this._configModalStack.Peek().CloseAsync();
                })
            };

            await PopupNavigation.PushAsync(this.LostConnectionAlertDialog, false);
        }

        private async Task RemoveAlertForLostConnection()
        {
            // Removes the dialog only if it is still on the popup stack; a dialog already
            // dismissed by its button has cleared the field itself.
            if (this.LostConnectionAlertDialog != null && this.PopupNavigation.PopupStack.Any(x => x == this.LostConnectionAlertDialog))
            {
                await this.PopupNavigation.RemovePageAsync(this.LostConnectionAlertDialog);
                this.LostConnectionAlertDialog = null;
            }
        }

        /// <summary>
        /// Handles one notification from the read characteristic. Frames are gathered in
        /// BleParameterBufferData and decoded in batches so that frames arriving while a batch is
        /// being mapped are not decoded on top of it. A notification that arrives while the buffer
        /// is empty or a batch is running only stores its frame; the next one to find frames
        /// waiting and no batch running decodes them with its own. Nothing is read while ShouldAcquireNewData is
        /// false.
        /// </summary>
        public async Task ReadParameters(CharacteristicGattResult result)
        {
            // Example: the first frame finds the buffer empty, so it is only stored below; the
            // check at the end then finds it waiting and calls again with null to decode it at
            // once.
            if (!this.ShouldAcquireNewData)
            {
                return;
            }

            if (!IsUpdating && BleParameterBufferData.Any())
            {
                IsUpdating = true;
                // The local list copies the waiting frames. The field is swapped for an empty list
                // before decoding, so frames arriving during the await collect in the new list.
                var _bleParameterBufferData = new List<byte[]>(BleParameterBufferData);
                if (result?.Data != null)
                {
                    _bleParameterBufferData.Add(result.Data);
                }
                BleParameterBufferData = new List<byte[]>();

                var parameters = new List<ParameterTExternalEntity>();
                foreach (var item in _bleParameterBufferData)
                {
                    parameters.AddRange(_bleManager.GetInitializeParameters(item));
                }

                // IsUpdating stays true across this await, including its one-second initialization
                // delay, so notifications arriving meanwhile are only buffered.
                await MapInitialParametersToNewParameters(parameters);

                IsUpdating = false;
            }
            else if (result?.Data != null)
            {
                var frameBuffer = result.Data;
                BleParameterBufferData.Add(frameBuffer);
            }

            if (!IsUpdating && BleParameterBufferData.Any())
            {
                // Passing null decodes only the frames that arrived during the batch without
                // adding one, so they are not held until the next notification.
                await ReadParameters(null);
            }
        }

        private async Task MapInitialParametersToNewParameters(List<ParameterTExternalEntity> parameters)
        {
            foreach (var newParameter in parameters)
            {
                // Parameters are matched by their ModulA id, and a frame for an id that
                // InitialParameters lacks is not stored there.
                var param = InitialParameters.FirstOrDefault(x => x.ModulA == newParameter.ModulA);
                if (param != null)
                {
                    param.Value = newParameter.Value;

                    // A frame without a unit or scaling keeps the ones already known, and the
                    // merged unit and scaling are copied back so the wizard mapping sees complete
                    // parameters.
                    if (newParameter.Unit != ExternalUnitTValue.UnknownUnit)
                    {
                        param.Unit = newParameter.Unit;
                    }

                    if (newParameter.Scaling != null)
                    {
                        param.Scaling = newParameter.Scaling;
                    }

                    newParameter.Unit = param.Unit;
                    newParameter.Scaling = param.Scaling;
                }
            }

            // The wizard model is remapped only when the batch holds one of these seven ids; a
            // batch of other ids, PowerLimitMax among them, updates InitialParameters only.
            if (parameters.Any(x => x.ModulA == ExternalPumpModulAParameterIdValue.ControlType
            || x.ModulA == ExternalPumpModulAParameterIdValue.TypeOfOperation
            || x.ModulA == ExternalPumpModulAParameterIdValue.SignalOrigin
            || x.ModulA == ExternalPumpModulAParameterIdValue.Time
            || x.ModulA == ExternalPumpModulAParameterIdValue.NominalValue
            || x.ModulA == ExternalPumpModulAParameterIdValue.KeyLock
            || x.ModulA == ExternalPumpModulAParameterIdValue.PumpNumber))
            {
                var mapParameters = _configurationPumpModulAManager.MapParametersToWizardModel(WizardModel, parameters);

                this.WizardModel = mapParameters.Item1;

                UpdateWizardModelValues(parameters);

                // IsInitializing covers InitializeParameters and a further second, so handlers
                // that the setters trigger in that time do not count as edits.
                this.IsInitializing = true;
                InitializeParameters();
                await Task.Delay(1000);
                this.IsInitializing = false;
            }
        }

        private void UpdateWizardModelValues(IReadOnlyCollection<ParameterTExternalEntity> parameters)
        {
            // Overrides the manager's mapping for the nominal value: the raw number is multiplied
            // by 0.1, so 250 becomes 25.0. This is skipped under ConstantSpeed control or when the
            // initial nominal parameter has no scaling.
            if (parameters.Any(x => x.ModulA == ExternalPumpModulAParameterIdValue.NominalValue))
            {
                if (InitialNominalParameterValue?.Scaling != null)
                {
                    var nominalValueParameter = parameters.FirstOrDefault(x => x.ModulA == ExternalPumpModulAParameterIdValue.NominalValue);
                    if (nominalValueParameter?.Value != null && WizardModel.ControlType != PumpControlTypeValue.ConstantSpeed)
                    {
                        WizardModel.NominalValue = nominalValueParameter.Value.Number * 0.1;
                    }
                }
            }

            // Needs both a PowerLimitMax entry in the batch and a known initial scaling; otherwise
            // the mapped power limit is left unchanged.
            if (parameters.All(x => x.ModulA != ExternalPumpModulAParameterIdValue.PowerLimitMax) || InitialPowerLimitParameterValue?.Scaling == null)
            {
                return;
            }

            var powerLimitMaxParameter = parameters.FirstOrDefault(x => x.ModulA == ExternalPumpModulAParameterIdValue.PowerLimitMax);
            if (powerLimitMaxParameter?.Value is null)
            {
                return;
            }

            var parameterSetValue = powerLimitMaxParameter.Value.Number;
            // The raw number is multiplied by the initial step rounded to five decimals; for
            // example raw 1050 with step 0.1 gives 105.
            WizardModel.PowerLimitMax = parameterSetValue * Math.Round(InitialPowerLimitParameterValue.Scaling.Step, 5);
        }

        private void PopulateList()
        {
            // The lists hold humanized enum names, and SetControlType and SetTypeOfOperation
            // dehumanize the chosen string back, so the two conversions must match.
            ControlTypeList = _enumHelper
                .PopulateList<PumpControlTypeValue>()
                .Select(x => x.Humanize())
                .ToList();

            TypeofOperationList = _enumHelper
                .PopulateList<PumpTypeOfOperationValue>()
                .Select(x => x.Humanize())
                .ToList();

            PumpNumberList = new List<string>();
            // Pump numbers 1 to 64 as strings; SetPumpNumber parses the chosen one back with
            // Convert.ToInt32.
            Enumerable.Range(1, 64).ForEach(x =>
            {
                PumpNumberList.Add(x.ToString());
            });
        }

        private async Task SetControlType(string value)
        {
            // The model is updated at once, but the write waits. OnSaveToPump is called with false
            // because this method shows and hides the loading indicator itself.
            this.WizardModel.ControlType = value.DehumanizeTo<PumpControlTypeValue>();

            this.UserDialogs.ShowLoading(AppResources.Alert_Message_Loading);

            // Give the devices time to process the change before committing to the data.
            await Task.Delay(5000);
            await OnSaveToPump(ExternalPumpModulAParameterIdValue.ControlType, false);

            // Called after the write, so the set-point and error state reflect the new control
            // type.
            this.SetSignalOriginCondition();
            this.UserDialogs.HideLoading();
        }

        private async Task SetTypeOfOperation(string value)
        {
            // Works like SetControlType: the model changes at once, then after the delay the write
            // runs without its own indicator.
            this.WizardModel.TypeOfOperation = value.DehumanizeTo<PumpTypeOfOperationValue>();

            this.UserDialogs.ShowLoading(AppResources.Alert_Message_Loading);

            // Give the devices time to process the change before committing to the data.
            await Task.Delay(5000);
            await OnSaveToPump(ExternalPumpModulAParameterIdValue.TypeOfOperation, false);

            this.SetSignalOriginCondition();
            this.UserDialogs.HideLoading();
        }

        private void SetSignalOriginCondition()
        {
            if (WizardModel != null)
            {
                // The set point can only be edited when the pump is the signal origin and the
                // operation is Normal; if the pump is not the signal origin, the change flag is
                // cleared.
                this.SignalOrigiIsPump = WizardModel.SignalOrigin == PumpSignalOriginValue.Pump;
                this.IsSetPointEnabled = (WizardModel.SignalOrigin == PumpSignalOriginValue.Pump && WizardModel.TypeOfOperation == PumpTypeOfOperationValue.Normal);
                this.WizardModel.IsParameterChanged = WizardModel.SignalOrigin == PumpSignalOriginValue.Pump && WizardModel.IsParameterChanged;

                // The error shows if either condition fails; the signal-origin message takes
                // priority over the set-point one.
                this.WizardErrorMessageVisibility = !this.SignalOrigiIsPump || !this.IsSetPointEnabled;

                if (!SignalOrigiIsPump)
                {
                    WizardErrorMessage = SignalOrigiIsPump ? string.Empty : AppResources.PumpConfiguration_Error_Message_SignalOrigin;
                }
                else if (!IsSetPointEnabled)
                {
                    WizardErrorMessage = IsSetPointEnabled ? string.Empty : AppResources.PumpConfiguration_Error_Message_SetPoint;
                }
            }
        }

        private void SetKeyLock(bool value)
        {
            if (WizardModel != null)
            {
                // The switch maps to the two key-lock values, and the write is fired without being
                // awaited.
                this.WizardModel.KeyLock = value ? PumpKeyLockValue.KeysLocked : PumpKeyLockValue.KeysNotLocked;
                SaveToPumpCommand?.ExecuteAsync(ExternalPumpModulAParameterIdValue.KeyLock);
            }
        }

        private void SetTime()
        {
            if (WizardModel != null && !IsInitializing)
            {
                // The date and time pickers are joined into one local DateTime before the manager
                // turns it into Unix time for the pump.
                var newTime = _configurationPumpModulAManager.ConvertToUnix(this.ModulADatePicker.Date + this.ModulATimePicker);
                this.WizardModel.Time = newTime;
                SaveToPumpCommand?.ExecuteAsync(ExternalPumpModulAParameterIdValue.Time);
            }
        }

        private void SetPumpNumber(string value)
        {
            if (WizardModel != null)
            {
                // Convert.ToInt32 expects a numeric string such as those PopulateList builds.
                this.WizardModel.PumpNumber = Convert.ToInt32(value);
                SaveToPumpCommand?.ExecuteAsync(ExternalPumpModulAParameterIdValue.PumpNumber);
            }
        }

        private void SetPowerLimitEnabledCondition()
        {
            if (WizardModel != null)
            {
                IsPowerLimitEnabled = WizardModel.PowerLimit == PumpPowerLimitValue.PowerLimitOn;
                // OR-ed with the current visibility so an error already raised by
                // SetSignalOriginCondition stays visible; it must therefore run after that method.
                this.WizardErrorMessageVisibility = this.WizardErrorMessageVisibility || !IsPowerLimitEnabled;

                if (!IsPowerLimitEnabled)
                {
                    // When the power limit is off, this message replaces any signal-origin or
                    // set-point message set before.
                    WizardErrorMessage = AppResources.PumpConfiguration_Error_Message_PowerLimitEnabled;
                }
            }
        }

        private void ValidateParameterValueChanged()
        {
            // The only path that marks the model as changed outside OnSaveToPump; it is skipped
            // during initialization so loading never counts as an edit.
            if (!IsInitializing)
            {
                WizardModel.IsParameterChanged = true;
            }
        }

        private void SetMinimumMaximumValue()
        {
            if (WizardModel != null)
            {
                // Slider bounds come from the scaling of the nominal-value entry in
                // InitialParameters. Without scaling, only the unit is adjusted, and ConstantSpeed
                // control always shows percent.
                var nominalValueParam = this.InitialParameters.FirstOrDefault(x => x.ModulA == ExternalPumpModulAParameterIdValue.NominalValue);
                if (nominalValueParam?.Scaling != null)
                {
                    SetMinMaxNominalValueParameters(nominalValueParam);

                    // Falls back to meters when the unit has no wizard text.
                    var wizardUnitText = _enumHelper.GetWizardUnitText(nominalValueParam.Unit);
                    if (string.IsNullOrEmpty(wizardUnitText))
                    {
                        wizardUnitText = AppResources.WizardForm_UnitsInMeters;
                    }
                    NominalValueUnit = this.WizardModel.ControlType == PumpControlTypeValue.ConstantSpeed ? AppResources.WizardForm_UnitsInPercent : wizardUnitText;
                }
                else
                {
                    NominalValueUnit = this.WizardModel.ControlType == PumpControlTypeValue.ConstantSpeed ? AppResources.WizardForm_UnitsInPercent : this.NominalValueUnit;
                }
            }

            if (WizardModel == null)
            {
                return;
            }

            // The power-limit bounds are set whenever a model exists, even if the nominal value
            // had no scaling.
            var powerLimitParam = this.InitialParameters.FirstOrDefault(x => x.ModulA == ExternalPumpModulAParameterIdValue.PowerLimitMax);
            SetMinMaxPowerLimitValueParameters(powerLimitParam);
        }

        private void SetMinMaxPowerLimitValueParameters(ParameterTExternalEntity powerLimitParam)
        {
            if (powerLimitParam?.Scaling is null)
            {
                return;
            }

            // Example: Scaling.Step 0.1 and Scaling.Max 1200 give a maximum of 120, so raw device
            // numbers become display units.
            var powerLimitStep = Math.Round(powerLimitParam.Scaling.Step, 5);

            // A zero or NaN step falls back to the step of the power-limit parameter received on
            // arrival.
            if (double.IsNaN(powerLimitStep) || powerLimitStep == 0)
            {
                if (this.InitialPowerLimitParameterValue != null)
                {
                    powerLimitStep = Math.Round(this.InitialPowerLimitParameterValue.Scaling.Step, 5);
                }
            }

            var powerLimitMaxValue = powerLimitParam.Scaling.Max * powerLimitStep;
            var powerLimitMinValue = powerLimitParam.Scaling.Min * powerLimitStep;

            if (double.IsNaN(powerLimitMaxValue) || powerLimitMaxValue == 0)
            {
                if (this.InitialPowerLimitParameterValue != null)
                {
                    powerLimitMaxValue = this.InitialPowerLimitParameterValue.Scaling.Max * powerLimitStep;
                }
            }
            // The new maximum is compared with the current minimum property rather than the new
            // one, so it is not set below the existing lower bound.
            if (powerLimitMaxValue > powerLimitMinValue)
            {
                if (powerLimitMaxValue > PowerLimitMinValue)
                {
                    PowerLimitMaxValue = powerLimitMaxValue;
                }
                else
                {
                    PowerLimitMinValue = powerLimitMinValue;
                    PowerLimitMaxValue = powerLimitMaxValue;
                }
            }

            // The minimum and the step are always taken from this parameter, whatever the maximum
            // branch did.
            this.PowerLimitMinValue = powerLimitMinValue;
            this.PowerLimitStep = powerLimitStep;

            var wizardUnitText = _enumHelper.GetWizardUnitText(powerLimitParam.Unit);
            // Keeps the current unit text when the parameter's unit has no wizard text.
            this.PowerLimitUnit = string.IsNullOrEmpty(wizardUnitText) ? this.PowerLimitUnit : wizardUnitText;
        }

        private void SetMinMaxNominalValueParameters(ParameterTExternalEntity nominalValueParam)
        {
            // The scaled bounds use the step read from this parameter. The fallback step from the
            // initial parameter feeds only the fallback maximum and NominalValueStep.
            var nominalValueStep = Math.Round(nominalValueParam.Scaling.Step, 5);
            var nominalValueMaxValue = nominalValueParam.Scaling.Max * nominalValueStep;
            var nominalValueMinValue = nominalValueParam.Scaling.Min * nominalValueStep;

            if (double.IsNaN(nominalValueStep) || nominalValueStep == 0)
            {
                if (this.InitialNominalParameterValue != null)
                {
                    nominalValueStep = Math.Round(this.InitialNominalParameterValue.Scaling.Step, 5);
                }
            }

            if (double.IsNaN(nominalValueMaxValue) || nominalValueMaxValue == 0)
            {
                if (this.InitialNominalParameterValue != null)
                {
                    nominalValueMaxValue = this.InitialNominalParameterValue.Scaling.Max * nominalValueStep;
                }
            }

            // Percent units and ConstantSpeed control use a fixed maximum of 100; the minimum is
            // then replaced by the scaled minimum below in every case.
            if (nominalValueParam.Unit == ExternalUnitTValue.Percent || WizardModel.ControlType == PumpControlTypeValue.ConstantSpeed)
            {
                NominalValueMin = 0;
                NominalValueMax = 100;
            }
            else if (nominalValueMaxValue > nominalValueMinValue)
            {
                if (nominalValueMaxValue > NominalValueMin)
                {
                    NominalValueMax = nominalValueMaxValue;
                }
                else
                {
                    NominalValueMin = nominalValueMinValue;
                    NominalValueMax = nominalValueMaxValue;
                }
            }

            NominalValueMin = nominalValueMinValue;
            NominalValueStep = nominalValueStep;
        }

        private double AdjustWizardModelValue(double wizardModelValue, double valueMax, double step)
        {
            // A value above the maximum is taken to be a raw device number and is scaled by the
            // rounded step. For example 850 with maximum 100 and step 0.1 becomes 85, while 85
            // stays as it is.
            if (Math.Abs(wizardModelValue - valueMax) * 100d / valueMax > 0d && wizardModelValue > valueMax)
            {
                wizardModelValue *= Math.Round(step, 5);
            }

            return wizardModelValue;
        }

        private void InitializeParameters()
        {
            // Error state is worked out first; SetPowerLimitEnabledCondition must follow because
            // it only adds to the visibility set here.
            SetSignalOriginCondition();
            this.WizardModel.IsParameterChanged = this.WizardModel.SignalOrigin == PumpSignalOriginValue.Pump && this.WizardModel.IsParameterChanged;
            SetPowerLimitEnabledCondition();

            if (WizardModel != null)
            {
                // Setting these pickers runs their change callbacks, which write to the pump. The
                // control type and type of operation writes run after a delay, and they run only
                // when the value differs from the current selection.
                SelectedControlType = WizardModel.ControlType.Humanize();
                SelectedTypeofOperation = WizardModel.TypeOfOperation.Humanize();
                SelectedPumpNumber = WizardModel.PumpNumber.ToString();

                if (this.InitialNominalParameterValue != null)
                {
                    if (this.InitialNominalParameterValue.Scaling != null)
                    {
                        this.WizardModel.NominalValue = this.AdjustWizardModelValue(this.WizardModel.NominalValue, this.NominalValueMax, this.InitialNominalParameterValue.Scaling.Step);
                    }
                }

                // After scaling, the value is capped at the slider maximum, so the slider never
                // gets a value beyond its range.
                NominalValue = WizardModel.NominalValue > NominalValueMax ? NominalValueMax : WizardModel.NominalValue;

                if (this.InitialPowerLimitParameterValue != null)
                {
                    if (this.InitialPowerLimitParameterValue.Scaling != null)
                    {
                        this.WizardModel.PowerLimitMax = this.AdjustWizardModelValue(this.WizardModel.PowerLimitMax, this.PowerLimitMaxValue, this.InitialPowerLimitParameterValue.Scaling.Step);
                    }
                }

                // Same scale-then-cap step as the nominal value, using the power-limit maximum.
                PowerLimit = WizardModel.PowerLimitMax > PowerLimitMaxValue ? PowerLimitMaxValue : WizardModel.PowerLimitMax;

                KeyboardLock = WizardModel.KeyLock == PumpKeyLockValue.KeysLocked;

                // Both pickers are filled from the same Unix time converted to local time;
                // IsInitializing must be set here so their SetTime callbacks do not write the time
                // back.
                ModulATimePicker = DateTimeOffset.FromUnixTimeSeconds(WizardModel.Time).LocalDateTime.TimeOfDay;
                ModulADatePicker = DateTimeOffset.FromUnixTimeSeconds(WizardModel.Time).LocalDateTime.Date;
            }
        }

        private async Task InitializeModel(PumpConfigurationModulAWizardModel model)
        {
            // Stays set for the whole load, including the reconnect, so no value loaded from the
            // pump counts as an edit.
            IsInitializing = true;
            WizardModel = model;

            InitializeParameters();
            // Bounds are set after InitializeParameters has already capped the values, so the
            // first cap uses the bounds set before the model arrived.
            SetMinimumMaximumValue();

            // Demo mode skips Bluetooth entirely, so ShouldAcquireNewData stays false and edits
            // are never written.
            if (this.IsDemoMode == false)
            {
                await Task.Delay(200);
                UserDialogs.ShowLoading(AppResources.Alert_Message_Loading);
                await Task.Delay(200);

                // With a single task, WhenAll just awaits the reconnect; the device it returns is
                // not used here.
                await Task.WhenAll(Reconnect(WizardModel.SelectedDeviceUuid));
                UserDialogs.HideLoading();
            }

            IsInitializing = false;
        }

        private void SetMaxValuesToDefault()
        {
            // Restores the field defaults. The setters still run, but ShouldAcquireNewData is
            // already false in CloseWizardPage, so these values are not written.
            NominalValue = 85;
            NominalValueMax = 100;
            NominalValueMin = 0;
            PowerLimit = 105;
            PowerLimitMaxValue = 120;
            PowerLimitMinValue = 0;
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            // Demo mode is read before anything else because InitializeModel uses it to decide
            // whether to connect.
            IsDemoMode = _settingsManager.GetValue<bool>("IsDemoMode");
            base.OnNavigatedTo(parameters);

            // Closing does not end this method; the remaining keys are still processed after the
            // page has gone back.
            if (parameters.ContainsKey("ShouldExitWizard"))
            {
                await CloseWizardPage();
            }

            if (parameters.ContainsKey("InitialParameters"))
            {
                // Read before the wizard model, because the scaling fallbacks and InitializeModel
                // use these parameters; on first arrival WizardModel is still null, so
                // SetMinimumMaximumValue changes nothing yet.
                this.InitialParameters = parameters.GetValue<List<ParameterTExternalEntity>>("InitialParameters");
                InitialNominalParameterValue = this.InitialParameters.FirstOrDefault(x => x.ModulA == ExternalPumpModulAParameterIdValue.NominalValue);
                InitialPowerLimitParameterValue = this.InitialParameters.FirstOrDefault(x => x.ModulA == ExternalPumpModulAParameterIdValue.PowerLimitMax);
                SetMinimumMaximumValue();
            }

            if (parameters.ContainsKey("ParameterCharacteristics"))
            {
                ParameterCharacteristicList = parameters.GetValue<List<ParameterPumpModulACharacteristicExternalEntity>>("ParameterCharacteristics");
            }

            if (parameters.ContainsKey("Logs"))
            {
                _logs = parameters.GetValue<List<LogEntryTExternalEntity>>("Logs");
            }

            if (parameters.ContainsKey("CockpitPumpsModulARootModel"))
            {
                this.CockpitPumpsRootModel = parameters.GetValue<CockpitPumpsModulARootModel>("CockpitPumpsModulARootModel");
            }

            if (parameters.ContainsKey("PumpConfigurationModulAWizardModel"))
            {
                // Load wizard model then connect.
                PopulateList();
                var wizardModel = parameters.GetValue<PumpConfigurationModulAWizardModel>("PumpConfigurationModulAWizardModel");
                // Awaited inside async void, so an exception from loading or reconnecting cannot
                // reach the navigation caller.
                await InitializeModel(wizardModel);
            }
        }

        public async Task CloseAsync()
        {
            // Entry point for the modal chain; it takes the same path as the confirmed close
            // dialog.
            await CloseWizardPage();
        }

        public override void Destroy()
        {
            base.Destroy();

            LostConnectionAlertDialog = null;
            // Disposing both subscriptions and removing both event handlers stops notifications
            // and connection events from reaching this view model after it is destroyed.
            _notifyDisposable?.Dispose();
            _notifyDisposable = null;
            _deviceStatusDisposable?.Dispose();
            _deviceStatusDisposable = null;
            EventAggregator.GetEvent<ConnectionEstablishedEvent>().Unsubscribe(_connectionEstablishedSubToken);
            EventAggregator.GetEvent<ConnectionLostEvent>().Unsubscribe(_connectionLostSubToken);
        }
    }
}
