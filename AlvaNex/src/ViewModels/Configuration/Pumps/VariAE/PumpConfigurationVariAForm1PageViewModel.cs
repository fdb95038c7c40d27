/*
 * Runs the first step of a pump configuration wizard. The step shows the pump's control type,
 * operating mode, nominal value, pump number, key lock and clock, and writes each value the user
 * edits straight to the pump over Bluetooth LE. Navigation parameters supply the wizard model, the
 * initial parameters, the characteristics, the logs and the cockpit model, and InitializeModel
 * then fills the bound properties and reconnects to the device. While the page is connected,
 * parameter notifications are buffered, decoded and merged into InitialParameters and the wizard
 * model, and the view is refilled under IsInitializing so that this refresh is not mistaken for
 * user edits. Setters mark changes through ParameterValueChanged and fire SaveToPumpCommand with
 * the parameter id, and connection events show or remove a lost-connection popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using AlvaNex.Common;
using AlvaNex.Common.Enum.External;
using AlvaNex.Common.Enum.Pumps;
using AlvaNex.Common.PageModels.Cockpit.Pump.VariAE;
using AlvaNex.Common.PageModels.Configuration.Pump.VariaE;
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
using Humanizer;
using Plugin.BluetoothLE;
using Prism.Events;
using Prism.Navigation;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace AlvaNex.ViewModels.Configuration.Pumps.VariAE
{
    /// <summary>
    /// Implements IChainModalViewModel so that a modal chain can close this page through
    /// CloseAsync. The constructor puts this instance at the bottom of a new ModalChainStack, which
    /// is handed on to later wizard pages.
    /// </summary>
    public class PumpConfigurationVariAForm1PageViewModel : ViewModelBase, IChainModalViewModel
    {
        private readonly IEnumProvider _enumHelper;
        private readonly IKeyboardHelper _keyboardHelper;
        private readonly IUnixTimestampService _unixTimestampService;
        private readonly IConfigurationPumpVariAManager _configurationPumpVariAManager;
        private readonly IBleManager _bleManager;
        private readonly ILogPumpManager _logPumpManager;
        private readonly ISettingsManager _settingsManager;
        /// <summary>
        /// Reconnect sets this to true before it restarts the device, and only
        /// OnConnectionEstablished clears it. While it is set, OnConnectionLost shows no popup, so
        /// the disconnect caused by a deliberate restart stays silent.
        /// </summary>
        private bool _isIntentionallyReconnecting;
        private readonly ModalChainStack _configModalStack;

        /// <summary>
        /// Has one permit, and both connection handlers take it with a zero timeout. An event that
        /// arrives while another one is being handled is dropped, not queued.
        /// </summary>
        private readonly SemaphoreSlim _connectionManagementThrottle = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Both subscriptions are replaced on each successful HandleDeviceConnection and disposed
        /// in Destroy.
        /// </summary>
        private IDisposable _notifyDisposable;
        private IDisposable _deviceStatusDisposable;
        /// <summary>
        /// Lock object for ReadParameters. It makes the IsUpdating check and the swap of
        /// BleParameterBufferData one step.
        /// </summary>
        private readonly object _bufferGate = new object();

        /// <summary>
        /// Set only from the "Logs" navigation parameter. OnNextButton maps it into a
        /// PumpLogRootModel for the next page; if the key was never passed, it stays null and is
        /// handed to the mapper as null.
        /// </summary>
        private List<LogEntryTExternalEntity> _logs;
        /// <summary>
        /// Starts as true. While it is true, the NominalValue and KeyboardLock setters and SetTime
        /// skip their writes, and ValidateParameterValueChanged leaves IsParameterChanged as it is.
        /// </summary>
        public bool IsInitializing { get; set; } = true;
        private string _wizardTitle = AppResources.PumpConfiguration_ModulA_Title;
        private int _wizardStepNumber = 1;
        private string _wizardFooterLeftLabel = AppResources.InitialStartup_Wizard_Cancel;
        private string _wizardFooterRightLabel = AppResources.InitialStartup_Wizard_Next;
        private string _wizardErrorMessage;
        private bool _wizardErrorMessageVisibility;
        private string _helpResourceKey = "PumpConfiguration.Form1.Help";
        private List<ParameterPumpVariACharacteristicExternalEntity> _parameterCharacteristicList;
        private PumpConfigurationVariAWizardModel _wizardModel;
        private List<ParameterTExternalEntity> _initialParameters;
        private string _selectedControlType;
        private List<string> _controlTypeList;
        private string _selectedTypeofOperation;
        private List<string> _typeofOperationList;
        /// <summary>
        /// Both pickers start from a fixed Unix timestamp converted to device local time.
        /// InitializeParameters replaces them with WizardModel.Time.
        /// </summary>
        private TimeSpan _variATimePicker = DateTimeOffset.FromUnixTimeSeconds(1549276713).LocalDateTime.TimeOfDay;
        private DateTime _variADatePicker = DateTimeOffset.FromUnixTimeSeconds(1549276713).LocalDateTime.Date;
        private List<string> _pumpNumberList;
        private bool _keyboardLock;
        /// <summary>
        /// Starting as true keeps the signal-origin error off until SetSignalOriginCondition has
        /// evaluated the model.
        /// </summary>
        private bool _signalOriginIsPump = true;
        private bool _isSetPointEnabled;
        /// <summary>
        /// Default slider setup is 0 to 100 in steps of 0.1, with 85 selected and a unit of meters.
        /// SetMaxValuesToDefault restores value, maximum and minimum, but not the step.
        /// </summary>
        private string _nominalValueUnit = AppResources.WizardForm_UnitsInMeters;
        private double _nominalValueMax = 100;
        private double _nominalValueMin;
        private double _nominalValueStep = 0.1;
        private double _nominalValue = 85;
        private string _selectedPumpNumber;
        private bool _selectedControlTypeHasError;
        private bool _selectedTypeofOperationHasError;
        private bool _selectedPumpNumberHasError;
        private DialogAlertSingle _lostConnectionAlertDialog;
        private DialogAlert _dialogAlert;

        public PumpConfigurationVariAForm1PageViewModel(
            INavigationService navigationService,
            INavigationHelperService navigationHelperService,
            IAppCenterCustomService appCenterService,
            IUserDialogs userDialogs,
            IEventAggregator eventAggregator,
            IEnumProvider enumHelper,
            IPopupNavigation popupNavigation,
            IKeyboardHelper keyboardHelper,
            IUnixTimestampService unixTimestampService,
            IBleManager bleManager,
            IConfigurationPumpVariAManager configurationPumpVariAManager,
            ILogPumpManager logPumpManager,
            ISettingsManager settingsManager)
            : base(navigationService, navigationHelperService, appCenterService, userDialogs, eventAggregator, popupNavigation, bleManager)

        {
            _enumHelper = enumHelper;
            _keyboardHelper = keyboardHelper;
            _unixTimestampService = unixTimestampService;
            _configurationPumpVariAManager = configurationPumpVariAManager;
            _bleManager = bleManager;
            _logPumpManager = logPumpManager;
            _settingsManager = settingsManager;
            // This stack travels forward under "ChainModalStack". The lost-connection popup closes
            // whichever page is on top of it.
            _configModalStack = new ModalChainStack().ChainPush(this);

            #region Commands
            // The close button and the left footer button both only open the confirmation popup.
            // With allowsMultipleExecutions set to false, a second tap is ignored while the first
            // is still running.
            WizardCloseCommand = new AsyncCommand(OnWizardClose, allowsMultipleExecutions: false);
            WizardLeftButtonCommand = new AsyncCommand(OnWizardClose, allowsMultipleExecutions: false);
            WizardRightButtonCommand = new AsyncCommand(OnNextButton, allowsMultipleExecutions: false);
            // Setters pass an ExternalPumpVariAParameterIdValue boxed as object, and
            // HandleLoadingOnWriteSuccess casts it back. The setters call ExecuteAsync without
            // awaiting it.
            SaveToPumpCommand = new AsyncCommand<object>(async parameterId => await OnSaveToPump(parameterId), allowsMultipleExecutions: false);

            // These app-wide subscriptions are removed in Destroy. The handlers are async void and
            // are guarded by _connectionManagementThrottle.
            EventAggregator.GetEvent<ConnectionEstablishedEvent>().Subscribe(OnConnectionEstablished);
            EventAggregator.GetEvent<ConnectionLostEvent>().Subscribe(OnConnectionLost);
            #endregion
        }

        #region -- Overrides --

        /// <summary>
        /// Leaving the page happens only through the popup's right button, which runs
        /// CloseWizardPage. This method itself only hides the keyboard and pushes the dialog.
        /// </summary>
        private async Task OnWizardClose()
        {
            _keyboardHelper.HideKeyboard();
            DialogAlert = new DialogAlert
            {
                LeftButtonText = AppResources.PumpConfiguration_Wizard_Popup_Close_Back,
                RightButtonText = AppResources.PumpConfiguration_Wizard_Popup_Close_Confirm,
                ContentText = AppResources.InitialStartup_Wizard_Popup_Close_Content,
                Title = AppResources.PumpConfiguration_Wizard_Popup_Close_Title,
                RightButtonCommand = new AsyncCommand(CloseWizardPage, allowsMultipleExecutions: false)
            };
            await PopupNavigation.PushAsync(DialogAlert, false);
        }

        /// <summary>
        /// Does nothing while WizardModel is null. ShouldAcquireNewData is switched off first, so
        /// notifications that arrive while the page is leaving are dropped by ReadParameters, and
        /// saves stop at their first guard.
        /// </summary>
        private async Task OnNextButton()
        {
            _keyboardHelper.HideKeyboard();
            if (WizardModel != null)
            {
                ShouldAcquireNewData = false;
                UserDialogs.ShowLoading(AppResources.Alert_Message_Loading);
                // Yields to the UI loop for 100 ms after ShowLoading, before the synchronous log
                // mapping runs.
                await Task.Delay(100);
                //prepare pump logs
                var logsRootModel = new PumpLogRootModel();
                logsRootModel = _logPumpManager.MapParametersToWizardModel(logsRootModel, _logs);

                WizardErrorMessage = string.Empty;
                WizardErrorMessageVisibility = false;
                // Hands the live WizardModel, characteristics, cockpit model, mapped logs and the
                // modal chain to the second page. The key names match the ones this page reads in
                // OnNavigatedTo.
                var parameters = new NavigationParameters
                {
                    { "PumpConfigurationVariAWizardModel", WizardModel },
                    { "ParameterCharacteristics", ParameterCharacteristicList },
                    { "CockpitPumpsVariAERootModel", CockpitPumpsRootModel },
                    { "PumpLogRootModel", logsRootModel },
                    { "ChainModalStack", _configModalStack }
                };
                UserDialogs.HideLoading();
                await NavigationUtilities.NavigateAsync(NavigationService, "PumpConfigurationVariAForm2SystemDescriptionPage", parameters, null, false);
            }
        }

        /// <summary>
        /// Returns silently when acquisition is off (until HandleDeviceConnection has subscribed,
        /// and after Next or close), when no id is given, or when nothing has changed. The loading
        /// dialog appears only after these guards, so an early return leaves no spinner. A
        /// disconnected device gets one reconnect attempt. If the device is still not Connected
        /// after that, nothing is written and no message is shown.
        /// </summary>
        private async Task OnSaveToPump(object parameterId)
        {
            if (!ShouldAcquireNewData)
                return;
            if (parameterId == null)
                return;
            if (!WizardModel.IsParameterChanged)
                return;
            UserDialogs.ShowLoading(AppResources.Alert_Message_Loading);
            var connectedDevice = await _bleManager.GetConnectedDevice();

            if (connectedDevice != null && connectedDevice.Status == ConnectionStatus.Disconnected)
            {
                connectedDevice = await Reconnect(WizardModel.SelectedDeviceUuid);
            }
            if (connectedDevice != null && connectedDevice.Status == ConnectionStatus.Connected)
            {
                await HandleLoadingOnWriteSuccess(connectedDevice, WizardModel, parameterId);
            }

            UserDialogs.HideLoading();
        }

        /// <summary>
        /// Wraps each list in a ParametersTExternalEntity and writes the batches in order, stopping
        /// at the first failed write. For example, with three batches where the second fails, only
        /// the first reaches the pump, the third is never sent, and the result is false. An empty
        /// sequence returns true.
        /// </summary>
        private async Task<bool> CheckIfWriteSuccess(IEnumerable<List<ParameterTExternalEntity>> parametersList, IGattCharacteristic characteristic)
        {
            var parametersListmapper = parametersList.Select(parameters => new ParametersTExternalEntity
            {
                Parameters = parameters
            });
            foreach (var parameter in parametersListmapper)
            {
                var isWriteSuccess = await _bleManager.WriteCommand(parameter, characteristic, ExternalIdOneofCaseValue.VariA);
                if (!isWriteSuccess)
                    return false;
            }
            return true;
        }
        /// <summary>
        /// If no write characteristic is found, nothing is written and no alert is shown;
        /// OnSaveToPump still hides the loading dialog afterwards. The manager receives a copy of
        /// ParameterCharacteristicList, so changes it makes to that list do not reach the property.
        /// </summary>
        private async Task HandleLoadingOnWriteSuccess(IDevice connectedDevice, PumpConfigurationVariAWizardModel wizardModel, object parameterId)
        {
            var paramId = (ExternalPumpVariAParameterIdValue)parameterId;
            var characteristic = await _bleManager.GetDeviceWriteCharacteristic(connectedDevice);
            if (characteristic != null)
            {
                var parameterCharacteristicList = new List<ParameterPumpVariACharacteristicExternalEntity>(ParameterCharacteristicList);
                var parametersList = _configurationPumpVariAManager.MapWizardModelToParameters(wizardModel, parameterCharacteristicList, paramId);
                var isWriteSuccess = await CheckIfWriteSuccess(parametersList, characteristic);
                if (isWriteSuccess)
                {
                    UserDialogs.HideLoading();
                    // Only a successful write clears the flag, so later save calls stop at the
                    // IsParameterChanged guard until the user edits again. After a failed write
                    // the flag stays set.
                    WizardModel.IsParameterChanged = false;
                }
                else
                {
                    UserDialogs.HideLoading();
                    await UserDialogs.AlertAsync(AppResources.Alert_Message_BLE_CannotWriteData);
                }
            }
        }

        /// <summary>
        /// Shared by the close confirmation, the "ShouldExitWizard" parameter and CloseAsync.
        /// Acquisition stops first, so the NominalValue reset in SetMaxValuesToDefault cannot start
        /// a write. InitialParameters is returned to the previous page only when it holds entries.
        /// </summary>
        private async Task CloseWizardPage()
        {
            ShouldAcquireNewData = false;
            _keyboardHelper.HideKeyboard();
            SetMaxValuesToDefault();
            var parameters = new NavigationParameters();
            if (InitialParameters != null && InitialParameters.Any())
                parameters.Add("InitialParameters", InitialParameters);
            await NavigationUtilities.GoBackAsync(NavigationService, parameters, null, false);
        }

        /// <summary>
        /// Returns null if the device is unknown, or if HandleDeviceConnection times out. A device
        /// that is still not Connected after the restart is returned in that state, and callers
        /// then skip it. _isIntentionallyReconnecting stays true after this method returns, until a
        /// connection-established event clears it.
        /// </summary>
        private async Task<IDevice> Reconnect(Guid selectedDeviceUuid)
        {
            var result = await _bleManager.GetKnownDevice(selectedDeviceUuid);
            if (result == null)
                return null;
            _isIntentionallyReconnecting = true;
            var newDevice = result;
            if (newDevice.Status == ConnectionStatus.Disconnected)
            {
                // The restart is awaited (blocking on it would hold the main thread the restart's
                // continuation needs). After that, 2 s are given for the link to settle before its
                // status is checked.
                newDevice = await _bleManager.RestartTheDevice(result);
                await Task.Delay(2000);
            }

            if (newDevice != null && newDevice.Status == ConnectionStatus.Connected)
                newDevice = await HandleDeviceConnection(newDevice);

            result = newDevice;
            return result;
        }

        /// <summary>
        /// Replaces the notification and status subscriptions, enables notifications, and then
        /// waits for 50 handled notifications. It polls every 100 ms for at most 50 polls, which is
        /// about 5 s. For example, if only 30 notifications are processed in that time, the method
        /// returns null. Without a read characteristic, it cancels the connection and returns the
        /// device unchanged.
        /// </summary>
        private async Task<IDevice> HandleDeviceConnection(IDevice newDevice)
        {
            var readCharacteristic = await _bleManager.GetDeviceReadCharacteristic(newDevice);
            if (readCharacteristic != null)
            {
                var parameterCtr = 0;
                // Acquisition is off while the subscriptions are swapped, and the buffer starts
                // empty, so bytes from an earlier connection are not merged.
                ShouldAcquireNewData = false;
                BleParameterBufferData = new List<byte[]>();
                _notifyDisposable?.Dispose();
                // parameterCtr counts a notification only after ReadParameters has finished with
                // it, so the wait loop counts notifications that have been read, not just
                // received.
                _notifyDisposable = readCharacteristic.WhenNotificationReceived().Subscribe(async result =>
                {
                    await ReadParameters(result);
                    parameterCtr++;
                }, ex => { });
                _deviceStatusDisposable?.Dispose();
                // This device's own status changes go to the same handlers as the app-wide events,
                // so both sources share the throttle.
                _deviceStatusDisposable = newDevice.WhenStatusChanged().Subscribe(connectionStatus =>
                {
                    switch (connectionStatus)
                    {
                        case ConnectionStatus.Disconnected:
                            OnConnectionLost();
                            break;
                        case ConnectionStatus.Connected:
                            OnConnectionEstablished();
                            break;
                    }
                });
                // Acquisition is switched back on before notifications are enabled, so the first
                // notifications are buffered instead of dropped.
                ShouldAcquireNewData = true;
                if (!readCharacteristic.IsNotifying)
                {
                    await readCharacteristic.EnableNotifications(false);
                }
                var reConnectCounter = 0;
                while (parameterCtr < 50)
                {
                    await Task.Delay(100);
                    ++reConnectCounter;
                    if (reConnectCounter >= 50)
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
        /// Clears the deliberate-reconnect flag and removes the lost-connection popup. The finally
        /// block returns the permit even if removing the popup throws.
        /// </summary>
        private async void OnConnectionEstablished()
        {
            if (!await _connectionManagementThrottle.WaitAsync(0))
            {
                return;
            }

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

        /// <summary>
        /// Returns the permit on both paths. A loss during a deliberate reconnect shows nothing.
        /// </summary>
        private async void OnConnectionLost()
        {
            if (!await _connectionManagementThrottle.WaitAsync(0))
            {
                return;
            }

            if (_isIntentionallyReconnecting)
            {
                _connectionManagementThrottle.Release();
                return;
            }

            await AlertUserOfLostConnection();

            _connectionManagementThrottle.Release();
        }

        /// <summary>
        /// Only one popup exists at a time: a second loss while the first popup is up changes
        /// nothing. Any loading dialog is hidden before the popup is pushed. Its OK button clears
        /// the field and closes the top entry of the modal chain, which for this page is
        /// CloseWizardPage.
        /// </summary>
        private async Task AlertUserOfLostConnection()
        {
            if (LostConnectionAlertDialog != null)
            {
                return;
            }

            UserDialogs.HideLoading();

            LostConnectionAlertDialog = new DialogAlertSingle()
            {
                ButtonText = AppResources.Alert_Message_OK,
                ContentText = AppResources.Alert_MessageBody_BLE_LostConnection,
                Title = AppResources.Alert_MessageHeader_BLE_LostConnection,
                ButtonCommand = new AsyncCommand(async () =>
                {
                    LostConnectionAlertDialog = null;
                    await _configModalStack.Peek().CloseAsync();
                })
            };

            await PopupNavigation.PushAsync(LostConnectionAlertDialog, false);
        }

        private async Task RemoveAlertForLostConnection()
        {
            // The popup is removed and the field cleared only while the popup is still on the
            // popup stack. When the user has already pressed OK, the field is already null.
            if (LostConnectionAlertDialog != null &&
                PopupNavigation.PopupStack.Any(x => x == LostConnectionAlertDialog))
            {
                await PopupNavigation.RemovePageAsync(LostConnectionAlertDialog);
                LostConnectionAlertDialog = null;
            }
        }

        /// <summary>
        /// Notifications are buffered, not decoded one by one. The first notification after
        /// ShouldAcquireNewData is set only stores its bytes. A later notification that finds the
        /// buffer non-empty takes it with its own bytes and resets it before the await, so bytes that arrive during
        /// decoding go into a fresh list. IsUpdating stops a second decode from running at the
        /// same time; notifications and the decode's continuation run on different threads, so
        /// the check and the buffer swap are done under one lock.
        /// </summary>
        public async Task ReadParameters(CharacteristicGattResult result)
        {
            if (ShouldAcquireNewData)
            {
                List<byte[]> initializeParameterBufferData = null;
                lock (_bufferGate)
                {
                    if (!IsUpdating && BleParameterBufferData.Any())
                    {
                        IsUpdating = true;
                        initializeParameterBufferData = BleParameterBufferData;
                        if (result?.Data != null)
                        {
                            initializeParameterBufferData.Add(result.Data);
                        }
                        BleParameterBufferData = new List<byte[]>();
                    }
                    else if (result?.Data != null)
                    {
                        BleParameterBufferData.Add(result.Data);
                    }
                }
                // Decoding runs outside the lock. Each buffered packet is decoded by
                // GetInitializeParameters, and the results are joined into one list before
                // merging.
                if (initializeParameterBufferData != null)
                {
                    var parameters = new List<ParameterTExternalEntity>();
                    foreach (var bufferData in initializeParameterBufferData)
                    {
                        parameters.AddRange(_bleManager.GetInitializeParameters(bufferData));
                    }
                    await MapInitialParametersToNewParameters(parameters);
                    IsUpdating = false;
                }
                // Drains bytes that arrived during a decode. For example, packet A arrives alone
                // and is buffered; B arrives and [A, B] is decoded; C arrives meanwhile and is
                // buffered. After the decode, this null-result call takes [C] and decodes it.
                if (!IsUpdating && BleParameterBufferData.Any())
                {
                    await ReadParameters(null);
                }
            }
        }

        /// <summary>
        /// Copies each decoded value onto the entry with the same id in InitialParameters. Unit and
        /// scaling are overwritten only when the pump sent them, and are then copied back. For
        /// example, a decoded NominalValue with UnknownUnit and no scaling takes the stored unit
        /// and scaling, so the wizard mapping sees complete entries. Ids with no stored entry are
        /// passed on unchanged.
        /// </summary>
        private async Task MapInitialParametersToNewParameters(List<ParameterTExternalEntity> parameters)
        {
            foreach (var newParameter in parameters)
            {
                var initParam = InitialParameters.FirstOrDefault(x => x.VariA == newParameter.VariA);
                if (initParam != null)
                {
                    initParam.Value = newParameter.Value;
                    if (newParameter.Unit != ExternalUnitTValue.UnknownUnit)
                        initParam.Unit = newParameter.Unit;
                    if (newParameter.Scaling != null)
                        initParam.Scaling = newParameter.Scaling;
                    newParameter.Unit = initParam.Unit;
                    newParameter.Scaling = initParam.Scaling;
                }
            }
            // Only a batch that holds one of the seven ids shown on this page refreshes the wizard
            // model and the view. Any other batch only updates InitialParameters.
            if (parameters.Any(x => x.VariA == ExternalPumpVariAParameterIdValue.ControlType ||
            x.VariA == ExternalPumpVariAParameterIdValue.NominalValue ||
            x.VariA == ExternalPumpVariAParameterIdValue.TypeOfOperation ||
            x.VariA == ExternalPumpVariAParameterIdValue.Time ||
            x.VariA == ExternalPumpVariAParameterIdValue.SignalOrigin ||
            x.VariA == ExternalPumpVariAParameterIdValue.KeyLock ||
            x.VariA == ExternalPumpVariAParameterIdValue.PumpNumber))
            {
                var updatedWizardModel = _configurationPumpVariAManager.MapParametersToWizardModel(WizardModel, parameters).Item1;
                WizardModel = updatedWizardModel;
                HandleParameterValues(parameters);
                // The view is refilled with IsInitializing set, so setters neither mark changes
                // nor write back. The 1 s delay keeps the flag set for setter calls that follow
                // soon after the refresh.
                IsInitializing = true;
                InitializeParameters();
                await Task.Delay(1000);
                IsInitializing = false;
            }
        }

        /// <summary>
        /// Recomputes the slider range when a nominal value or control type arrives. Then, only if
        /// a nominal value arrived, the stored nominal entry has scaling and the mode is not
        /// ConstantSpeed, it replaces the mapped value with the raw Number times 0.1. For example,
        /// a Number of 425 gives 42.5.
        /// </summary>
        private void HandleParameterValues(IReadOnlyCollection<ParameterTExternalEntity> parameters)
        {
            if (parameters.Any(x => x.VariA == ExternalPumpVariAParameterIdValue.NominalValue || x.VariA == ExternalPumpVariAParameterIdValue.ControlType))
            {
                SetMinimumMaximumValue();
            }

            if (parameters.All(x => x.VariA != ExternalPumpVariAParameterIdValue.NominalValue) || InitialNominalParameterValue?.Scaling == null)
                return;
            var speedOrPressureParam = parameters.FirstOrDefault(x => x.VariA == ExternalPumpVariAParameterIdValue.NominalValue);
            if (speedOrPressureParam?.Value != null && WizardModel.ControlType != PumpControlTypeValue.ConstantSpeed)
                WizardModel.NominalValue = speedOrPressureParam.Value.Number * 0.1;
        }

        /// <summary>
        /// Picker items are Humanizer texts of the enum values, and the setters turn them back with
        /// DehumanizeTo, so each text must round-trip. Pump numbers are the strings "1" to "64".
        /// </summary>
        private void PopulateList()
        {

            ControlTypeList = _enumHelper.PopulateList<PumpControlTypeValue>().Select(x => x.Humanize()).ToList();
            TypeofOperationList = _enumHelper.PopulateList<PumpTypeOfOperationValue>().Select(x => x.Humanize()).ToList();

            PumpNumberList = new List<string>();
            Xamarin.Forms.Internals.EnumerableExtensions.ForEach(Enumerable.Range(1, 64), pumpNumber =>
            {
                PumpNumberList.Add(pumpNumber.ToString());
            });
        }

        /// <summary>
        /// Null or empty picker values are ignored. The save is not awaited, and it writes only if
        /// the setter's ParameterValueChanged call has just marked a change.
        /// </summary>
        private void SetControlType(string value)
        {
            if (WizardModel != null && !string.IsNullOrEmpty(value))
            {
                WizardModel.ControlType = value.DehumanizeTo<PumpControlTypeValue>();
                SaveToPumpCommand?.ExecuteAsync(ExternalPumpVariAParameterIdValue.ControlType);
            }
        }

        /// <summary>
        /// After the save starts, the signal-origin rules are evaluated again, because the
        /// operating mode decides IsSetPointEnabled.
        /// </summary>
        private void SetTypeOfOperation(string value)
        {
            if (WizardModel != null && !string.IsNullOrEmpty(value))
            {
                WizardModel.TypeOfOperation = value.DehumanizeTo<PumpTypeOfOperationValue>();
                SaveToPumpCommand?.ExecuteAsync(ExternalPumpVariAParameterIdValue.TypeOfOperation);
                SetSignalOriginCondition();
            }
        }

        /// <summary>
        /// Derives the error state. If the origin is Pump and the mode is Normal, the set point is
        /// enabled and no error shows. If the origin is Pump and the mode is anything else, the set
        /// point is disabled with the SetPoint message. If the origin is not Pump, the SignalOrigin
        /// message shows.
        /// </summary>
        private void SetSignalOriginCondition()
        {
            if (WizardModel != null)
            {
                SignalOrigiIsPump = WizardModel.SignalOrigin == PumpSignalOriginValue.Pump;
                IsSetPointEnabled = WizardModel.SignalOrigin == PumpSignalOriginValue.Pump && WizardModel.TypeOfOperation == PumpTypeOfOperationValue.Normal;
                // A pending change survives only while the pump is the signal origin. Otherwise
                // the flag is cleared, and the next SaveToPumpCommand returns at its guard.
                WizardModel.IsParameterChanged = WizardModel.SignalOrigin == PumpSignalOriginValue.Pump && WizardModel.IsParameterChanged;
                WizardErrorMessageVisibility = !SignalOrigiIsPump || !IsSetPointEnabled;
                // The fields behind the message are marked: both pickers when the pump is not the
                // signal origin, the operating mode when it keeps the set point locked.
                SelectedControlTypeHasError = !SignalOrigiIsPump;
                SelectedTypeofOperationHasError = !IsSetPointEnabled;
                if (!SignalOrigiIsPump)
                {
                    WizardErrorMessage = SignalOrigiIsPump ? string.Empty : AppResources.PumpConfiguration_Error_Message_SignalOrigin;
                    return;
                }

                // When neither branch sets a message, the old text is kept, but the visibility
                // flag set above hides it.
                if (!IsSetPointEnabled)
                {
                    WizardErrorMessage = IsSetPointEnabled ? string.Empty : AppResources.PumpConfiguration_Error_Message_SetPoint;
                }
            }
        }

        /// <summary>
        /// Maps the switch to KeysLocked or KeysNotLocked and starts a save for the KeyLock id.
        /// </summary>
        private void SetKeyLock(bool value)
        {
            if (WizardModel != null)
            {
                WizardModel.KeyLock = value ? PumpKeyLockValue.KeysLocked : PumpKeyLockValue.KeysNotLocked;
                SaveToPumpCommand?.ExecuteAsync(ExternalPumpVariAParameterIdValue.KeyLock);
            }
        }

        /// <summary>
        /// Skipped while initializing, so the pickers filled by InitializeParameters cause no
        /// write. The picker's date part plus its time of day forms a local DateTime, which is
        /// converted to Unix seconds.
        /// </summary>
        private void SetTime()
        {
            if (WizardModel != null && !IsInitializing)
            {
                var variESetTime = _unixTimestampService.ConvertToUnix(VariADatePicker.Date + VariATimePicker);
                WizardModel.Time = variESetTime;
                SaveToPumpCommand?.ExecuteAsync(ExternalPumpVariAParameterIdValue.Time);
            }
        }

        /// <summary>
        /// Convert.ToInt32 turns a null string into 0 and throws FormatException for text that is
        /// not numeric.
        /// </summary>
        private void SetPumpNumber(string value)
        {
            if (WizardModel != null)
            {
                WizardModel.PumpNumber = Convert.ToInt32(value);
                SaveToPumpCommand?.ExecuteAsync(ExternalPumpVariAParameterIdValue.PumpNumber);
            }
        }

        /// <summary>
        /// Marks a change only when both values are non-null and not equal. For example, the first
        /// selection, made while the previous value is still null, marks nothing. Boxed values are
        /// compared with Equals, so a bool changing from false to true counts as a change.
        /// </summary>
        public void ParameterValueChanged(object parameterValue, object defaultValue)
        {
            if (parameterValue != null && defaultValue != null && !parameterValue.Equals(defaultValue))
            {
                ValidateParameterValueChanged();
            }
        }

        /// <summary>
        /// Only sets the flag. A successful write and SetSignalOriginCondition are the only places
        /// that clear it.
        /// </summary>
        private void ValidateParameterValueChanged()
        {
            if (!IsInitializing)
                WizardModel.IsParameterChanged = true;
        }

        /// <summary>
        /// Reads the nominal entry from InitialParameters. When that entry has scaling, it sets the
        /// range and takes the unit text from the enum provider, falling back to meters;
        /// ConstantSpeed always shows percent. Without scaling, the current unit is kept unless the
        /// mode is ConstantSpeed.
        /// </summary>
        private void SetMinimumMaximumValue()
        {
            if (WizardModel == null)
                return;
            var nominalValueParam = InitialParameters.FirstOrDefault(x => x.VariA == ExternalPumpVariAParameterIdValue.NominalValue);
            var scaling = nominalValueParam?.Scaling;
            if (scaling != null)
            {
                SetMinMaxNominalValueParameters(nominalValueParam);
                var unit = _enumHelper.GetWizardUnitText(nominalValueParam.Unit);
                if (string.IsNullOrEmpty(unit))
                {
                    unit = AppResources.WizardForm_UnitsInMeters;
                }
                NominalValueUnit = WizardModel.ControlType == PumpControlTypeValue.ConstantSpeed ? AppResources.WizardForm_UnitsInPercent : unit;
                return;
            }

            NominalValueUnit = WizardModel.ControlType == PumpControlTypeValue.ConstantSpeed
                ? AppResources.WizardForm_UnitsInPercent
                : NominalValueUnit;
        }

        /// <summary>
        /// Bounds are the raw Min and Max times the step rounded to 5 decimals. For example, Step
        /// 0.1, Max 1000 and Min 0 give 0 to 100 in steps of 0.1. The maximum is computed before
        /// the step fallback: a step of 0 makes the maximum 0, and the maximum is then recomputed
        /// as the stored entry's Max times the fallback step.
        /// </summary>
        private void SetMinMaxNominalValueParameters(ParameterTExternalEntity nominalValueParam)
        {
            var nominalValueStepParam = Math.Round(nominalValueParam.Scaling.Step, 5);
            var nominalValueMaxParam = nominalValueParam.Scaling.Max * nominalValueStepParam;
            var nominalValueMinParam = nominalValueParam.Scaling.Min * nominalValueStepParam;

            if (double.IsNaN(nominalValueStepParam) || nominalValueStepParam == 0)
            {
                if (InitialNominalParameterValue != null)
                {
                    nominalValueStepParam = Math.Round(InitialNominalParameterValue.Scaling.Step, 5);
                }
            }

            if (double.IsNaN(nominalValueMaxParam) || nominalValueMaxParam == 0)
            {
                if (InitialNominalParameterValue != null)
                {
                    nominalValueMaxParam = InitialNominalParameterValue.Scaling.Max * nominalValueStepParam;
                }
            }

            // Percent units or ConstantSpeed fix the range at 0 to 100. Otherwise the maximum
            // changes only when the scaled maximum is above the scaled minimum.
            if (nominalValueParam.Unit == ExternalUnitTValue.Percent || WizardModel.ControlType == PumpControlTypeValue.ConstantSpeed)
            {
                NominalValueMin = 0;
                NominalValueMax = 100;
            }
            else
            {
                if (nominalValueMaxParam > nominalValueMinParam)
                {
                    if (nominalValueMaxParam > NominalValueMin)
                    {
                        NominalValueMax = nominalValueMaxParam;
                    }
                    else
                    {
                        NominalValueMin = nominalValueMinParam;
                        NominalValueMax = nominalValueMaxParam;
                    }
                }
            }
            // These two assignments run in every case, so NominalValueMin always ends at the
            // scaled minimum, even after the 0 set for percent.
            NominalValueMin = nominalValueMinParam;
            NominalValueStep = nominalValueStepParam;
        }

        /// <summary>
        /// A value above the maximum is treated as raw and multiplied by the rounded step; other
        /// values are returned unchanged. For example, 425 with a maximum of 100 and a step of 0.1
        /// gives 42.5, while 80 stays 80.
        /// </summary>
        private double AdjustWizardModelValue(double wizardModelValue, double valueMax, double step)
        {
            var diffCalculation = Math.Abs(wizardModelValue - valueMax) * 100 / valueMax;
            if (diffCalculation > 0 && wizardModelValue > valueMax)
            {
                wizardModelValue *= Math.Round(step, 5);
            }
            return wizardModelValue;
        }

        /// <summary>
        /// Pushes the model into the bound properties, and callers set IsInitializing around it.
        /// The Selected setters still call SetControlType, SetTypeOfOperation and SetPumpNumber,
        /// which fire SaveToPumpCommand; those saves stop at the IsParameterChanged guard unless a
        /// change is already pending.
        /// </summary>
        private void InitializeParameters()
        {
            SetSignalOriginCondition();
            if (WizardModel != null)
            {
                SelectedControlType = WizardModel.ControlType.Humanize();
                SelectedTypeofOperation = WizardModel.TypeOfOperation.Humanize();
                SelectedPumpNumber = WizardModel.PumpNumber.ToString();
                if (InitialNominalParameterValue != null)
                    if (InitialNominalParameterValue.Scaling != null)
                        WizardModel.NominalValue = AdjustWizardModelValue(WizardModel.NominalValue, NominalValueMax, InitialNominalParameterValue.Scaling.Step);
                // The slider value is capped at the maximum while the model keeps its own value.
                // For example, with no scaling, a model value of 120 shows as 100 and the model
                // stays at 120.
                NominalValue = WizardModel.NominalValue > NominalValueMax ? NominalValueMax : WizardModel.NominalValue;
                KeyboardLock = WizardModel.KeyLock == PumpKeyLockValue.KeysLocked;
                // WizardModel.Time is in Unix seconds and is shown in device local time, split
                // into a time-of-day part and a date part.
                VariATimePicker = DateTimeOffset.FromUnixTimeSeconds(WizardModel.Time).LocalDateTime.TimeOfDay;
                VariADatePicker = DateTimeOffset.FromUnixTimeSeconds(WizardModel.Time).LocalDateTime.Date;
            }
        }


        #endregion

        #region -- Public properties --

        /// <summary>
        /// Received through navigation and passed to the next page unchanged.
        /// </summary>
        public CockpitPumpsVariAERootModel CockpitPumpsRootModel { get; set; }

        public PumpConfigurationVariAWizardModel WizardModel
        {
            get { return _wizardModel; }
            set { SetProperty(ref _wizardModel, value); }
        }

        public List<ParameterTExternalEntity> InitialParameters
        {
            get { return _initialParameters; }
            set { SetProperty(ref _initialParameters, value); }
        }

        /// <summary>
        /// Points to the same object as the NominalValue entry in InitialParameters, so the
        /// in-place updates made by MapInitialParametersToNewParameters keep it current.
        /// </summary>
        public ParameterTExternalEntity InitialNominalParameterValue { get; set; }

        public string WizardTitle
        {
            get { return _wizardTitle; }
            set { SetProperty(ref _wizardTitle, value); }
        }

        public int WizardStepNumber
        {
            get { return _wizardStepNumber; }
            set { SetProperty(ref _wizardStepNumber, value); }
        }

        public string WizardFooterLeftLabel
        {
            get { return _wizardFooterLeftLabel; }
            set { SetProperty(ref _wizardFooterLeftLabel, value); }
        }

        public string WizardFooterRightLabel
        {
            get { return _wizardFooterRightLabel; }
            set { SetProperty(ref _wizardFooterRightLabel, value); }
        }

        public string WizardErrorMessage
        {
            get { return _wizardErrorMessage; }
            set { SetProperty(ref _wizardErrorMessage, value); }
        }

        public bool WizardErrorMessageVisibility
        {
            get { return _wizardErrorMessageVisibility; }
            set { SetProperty(ref _wizardErrorMessageVisibility, value); }
        }

        public TimeSpan VariATimePicker
        {
            get => _variATimePicker;
            set
            {
                // Only differences in hours or minutes mark a change, so a change in seconds alone
                // does not. SetTime still runs on every assignment.
                if ((!VariATimePicker.Hours.Equals(value.Hours)) || (!VariATimePicker.Minutes.Equals(value.Minutes)))
                {
                    ValidateParameterValueChanged();
                }
                SetProperty(ref _variATimePicker, value);
                SetTime();
            }
        }

        public DateTime VariADatePicker
        {
            get => _variADatePicker;
            set
            {
                // A change in year, month or day marks a parameter change. SetTime then rebuilds
                // the Unix time from both pickers.
                if ((!VariADatePicker.Month.Equals(value.Month)) || (!VariADatePicker.Day.Equals(value.Day)) || (!VariADatePicker.Year.Equals(value.Year)))
                {
                    ValidateParameterValueChanged();
                }
                SetProperty(ref _variADatePicker, value);
                SetTime();
            }
        }

        public string SelectedControlType
        {
            get => _selectedControlType;
            set
            {
                // The comparison needs the old value, so it must run before SetProperty stores the
                // new one. If the two steps were swapped, both values would be equal and no change
                // would ever be marked.
                ParameterValueChanged(value, SelectedControlType);
                SetControlType(value);
                SetProperty(ref _selectedControlType, value);
            }
        }

        public List<string> ControlTypeList
        {
            get => _controlTypeList;
            set { SetProperty(ref _controlTypeList, value); }
        }

        public string SelectedTypeofOperation
        {
            get => _selectedTypeofOperation;
            set
            {
                ParameterValueChanged(value, SelectedTypeofOperation);
                SetTypeOfOperation(value);
                SetProperty(ref _selectedTypeofOperation, value);
            }
        }

        public List<string> TypeofOperationList
        {
            get => _typeofOperationList;
            set { SetProperty(ref _typeofOperationList, value); }
        }

        public string SelectedPumpNumber
        {
            get => _selectedPumpNumber;
            set
            {
                ParameterValueChanged(value, SelectedPumpNumber);
                SetPumpNumber(value);
                SetProperty(ref _selectedPumpNumber, value);
                // A number outside the list (1 to 64) cannot be picked, so the field is marked.
                SelectedPumpNumberHasError = PumpNumberList?.Contains(value) == false;
            }
        }

        public bool SelectedControlTypeHasError
        {
            get => _selectedControlTypeHasError;
            set => SetProperty(ref _selectedControlTypeHasError, value);
        }

        public bool SelectedTypeofOperationHasError
        {
            get => _selectedTypeofOperationHasError;
            set => SetProperty(ref _selectedTypeofOperationHasError, value);
        }

        public bool SelectedPumpNumberHasError
        {
            get => _selectedPumpNumberHasError;
            set => SetProperty(ref _selectedPumpNumberHasError, value);
        }

        public List<string> PumpNumberList
        {
            get => _pumpNumberList;
            set => SetProperty(ref _pumpNumberList, value);
        }

        public bool KeyboardLock
        {
            get => _keyboardLock;
            set
            {
                // During initialization the value is only stored. Otherwise the change is marked
                // first, and then the lock state is written to the pump.
                if (WizardModel != null && !IsInitializing)
                {
                    ParameterValueChanged(value, KeyboardLock);
                    SetKeyLock(value);
                }
                SetProperty(ref _keyboardLock, value);
            }
        }

        public bool SignalOrigiIsPump
        {
            get => _signalOriginIsPump;
            set => SetProperty(ref _signalOriginIsPump, value);
        }

        public bool IsSetPointEnabled
        {
            get => _isSetPointEnabled;
            set => SetProperty(ref _isSetPointEnabled, value);
        }

        public string NominalValueUnit
        {
            get => _nominalValueUnit;
            set => SetProperty(ref _nominalValueUnit, value);
        }

        public double NominalValueMax
        {
            get => _nominalValueMax;
            set => SetProperty(ref _nominalValueMax, value);
        }

        public double NominalValueMin
        {
            get => _nominalValueMin;
            set => SetProperty(ref _nominalValueMin, value);
        }

        public double NominalValueStep
        {
            get => _nominalValueStep;
            set => SetProperty(ref _nominalValueStep, value);
        }

        public double NominalValue
        {
            get => _nominalValue;
            set
            {
                // Outside initialization this marks the change, copies the value into the model
                // and starts a save for NominalValue. During initialization only the bound value
                // changes.
                if (WizardModel != null && !IsInitializing)
                {
                    ParameterValueChanged(value, NominalValue);
                    WizardModel.NominalValue = value;
                    SaveToPumpCommand?.ExecuteAsync(ExternalPumpVariAParameterIdValue.NominalValue);
                }
                SetProperty(ref _nominalValue, value);
            }
        }

        /// <summary>
        /// Gates both ReadParameters and OnSaveToPump. HandleDeviceConnection switches it on;
        /// OnNextButton and CloseWizardPage switch it off.
        /// </summary>
        public bool ShouldAcquireNewData { get; set; }
        /// <summary>
        /// True while a buffer taken by ReadParameters is being decoded and merged. Packets
        /// arriving in that time are buffered.
        /// </summary>
        public bool IsUpdating { get; set; }
        /// <summary>
        /// Replaced with a new list rather than cleared, so a list taken for decoding is never
        /// changed by later packets.
        /// </summary>
        public List<byte[]> BleParameterBufferData { get; set; }

        public DialogAlertSingle LostConnectionAlertDialog
        {
            get => _lostConnectionAlertDialog;
            set { SetProperty(ref _lostConnectionAlertDialog, value); }
        }

        public DialogAlert DialogAlert
        {
            get => _dialogAlert;
            set => SetProperty(ref _dialogAlert, value);
        }

        public string HelpResourceKey
        {
            get => _helpResourceKey;
            set => SetProperty(ref _helpResourceKey, value);
        }

        public List<ParameterPumpVariACharacteristicExternalEntity> ParameterCharacteristicList
        {
            get => _parameterCharacteristicList;
            set => SetProperty(ref _parameterCharacteristicList, value);
        }

        #endregion

        #region -- Public Commands --
        public AsyncCommand WizardCloseCommand { get; }

        public AsyncCommand WizardLeftButtonCommand { get; }

        public AsyncCommand WizardRightButtonCommand { get; }

        public AsyncCommand<object> SaveToPumpCommand { get; }
        #endregion
        #region -- Public Methods --

        /// <summary>
        /// The fields are filled and the range is set under IsInitializing, and then the reconnect
        /// runs behind a loading dialog. Its device result is discarded. The flag is cleared only
        /// after the reconnect, including the wait for parameter notifications.
        /// </summary>
        public async Task InitializeModel(PumpConfigurationVariAWizardModel model)
        {
            IsInitializing = true;
            WizardModel = model;
            InitializeParameters();
            SetMinimumMaximumValue();
            await Task.Delay(200);
            UserDialogs.ShowLoading(AppResources.Alert_Message_Loading);
            await Task.Delay(200);
            await Task.WhenAll(Reconnect(WizardModel.SelectedDeviceUuid));
            UserDialogs.HideLoading();
            IsInitializing = false;
        }

        private void SetMaxValuesToDefault()
        {
            // Goes through the NominalValue setter. Its save stops at once, because
            // CloseWizardPage has already switched acquisition off.
            NominalValue = 85;
            NominalValueMax = 100;
            NominalValueMin = 0;
        }
        #endregion

        #region -- Navigation --
        /// <summary>
        /// The order matters: InitialParameters is read before the wizard model, so that
        /// SetMinimumMaximumValue inside InitializeModel sees the nominal scaling.
        /// "ShouldExitWizard" starts the close but does not stop the remaining keys from being
        /// processed. IsDemoMode is read only after InitializeModel has finished.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters.ContainsKey("ShouldExitWizard"))
            {
                await CloseWizardPage();
            }
            if (parameters.ContainsKey("InitialParameters"))
            {
                InitialParameters = parameters.GetValue<List<ParameterTExternalEntity>>("InitialParameters");
                InitialNominalParameterValue = InitialParameters.FirstOrDefault(x => x.VariA == ExternalPumpVariAParameterIdValue.NominalValue);
                SetMinimumMaximumValue();
            }

            if (parameters.ContainsKey("ParameterCharacteristics"))
                ParameterCharacteristicList = parameters.GetValue<List<ParameterPumpVariACharacteristicExternalEntity>>("ParameterCharacteristics");

            if (parameters.ContainsKey("Logs"))
                _logs = parameters.GetValue<List<LogEntryTExternalEntity>>("Logs");

            if (parameters.ContainsKey("CockpitPumpsVariAERootModel"))
                CockpitPumpsRootModel = parameters.GetValue<CockpitPumpsVariAERootModel>("CockpitPumpsVariAERootModel");

            if (parameters.ContainsKey("PumpConfigurationVariAWizardModel"))
            {
                PopulateList();
                var model = parameters.GetValue<PumpConfigurationVariAWizardModel>("PumpConfigurationVariAWizardModel");
                await InitializeModel(model);
            }

            IsDemoMode = _settingsManager.GetValue<bool>($"{nameof(IsDemoMode)}");
        }

        #endregion
        #region IChainModalChainViewModel
        /// <summary>
        /// Called through the modal chain, for example from the lost-connection popup's OK button.
        /// </summary>
        public async Task CloseAsync()
        {
            await CloseWizardPage();
        }
        #endregion
        #region -- IDestructible implementation --
        /// <summary>
        /// Disposes the device subscriptions and unsubscribes the app-wide events, so the
        /// connection handlers no longer run for this page.
        /// </summary>
        public override void Destroy()
        {
            base.Destroy();
            LostConnectionAlertDialog = null;

            _notifyDisposable?.Dispose();
            _notifyDisposable = null;

            _deviceStatusDisposable?.Dispose();
            _deviceStatusDisposable = null;

            EventAggregator.GetEvent<ConnectionEstablishedEvent>().Unsubscribe(OnConnectionEstablished);
            EventAggregator.GetEvent<ConnectionLostEvent>().Unsubscribe(OnConnectionLost);
        }
        #endregion
    }
}
