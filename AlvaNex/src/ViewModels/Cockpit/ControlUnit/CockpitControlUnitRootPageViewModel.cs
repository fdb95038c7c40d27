/*
 * Drives a Bluetooth LE cockpit screen for a control unit. On navigation it takes its models from
 * the navigation parameters, asks the BLE manager to restart the connected device, and subscribes
 * to notifications on the device's read characteristic. Each notification's parameters are merged
 * into the initial parameter list and mapped onto the root model, which is then pushed to the
 * child overview and status view models. Connection events come from both the event aggregator and
 * the device status stream, and a shared semaphore serialises them. Navigating to configuration or
 * the log, and Destroy, first tear down the notification subscriptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using AlvaNex.Common.Enum;
using AlvaNex.Common.Enum.External;
using AlvaNex.Common.PageModels.Cockpit.ControlUnit;
using AlvaNex.Common.PageModels.InitialStartup;
using AlvaNex.Common.PageModels.Log.ControlUnit;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.CustomControls;
using AlvaNex.Entities;
using AlvaNex.Entities.External;
using AlvaNex.Events;
using AlvaNex.ItemModels;
using AlvaNex.Localization.Resources;
using AlvaNex.Managers.Abstractions;
using AlvaNex.Services;
using Plugin.BluetoothLE;
using Plugin.Messaging;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Rg.Plugins.Popup.Contracts;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace AlvaNex.ViewModels.Cockpit.ControlUnit
{
    /// <summary>
    /// Child pages register their view models through the public setters, so the child references
    /// can be null until those pages exist.
    /// </summary>
    public class CockpitControlUnitRootPageViewModel : ViewModelBase
    {
        private readonly IMessaging _messagingPlugin;
        private readonly IFileService _fileService;
        private readonly IBleManager _bleManager;
        private readonly ICockpitControlUnitManager _cockpitControlUnitManager;
        private readonly ILogControlUnitManager _logControlUnitManager;
        private readonly IDeviceInfoService _deviceInfoService;
        /// <summary>
        /// Holds every parameter received by notification, in arrival order and duplicates
        /// included. ViewLog formats this list. SetBleCharacteristic creates it only when it is
        /// null or empty.
        /// </summary>
        private List<ParameterTExternalEntity> _storedParameters;
        /// <summary>
        /// Supplied by navigation. ReadParameter updates matching entries in place by ControlUnit
        /// id, so this list holds the latest value, unit and scaling per id.
        /// </summary>
        private List<ParameterTExternalEntity> _initialParameters;
        /// <summary>
        /// Subscription to the read characteristic's notification stream. It is disposed before it
        /// is replaced and when notifications are torn down.
        /// </summary>
        private IDisposable _notifyDisposable;
        /// <summary>
        /// Subscription to the device's connection status stream. It feeds the same connection
        /// handlers as the aggregator events.
        /// </summary>
        private IDisposable _deviceStatusDisposable;
        /// <summary>
        /// Assigned only after notifications are fully enabled. Null means there is no active
        /// subscription for UnsubscribeFromCharacteristicNotifications to disable.
        /// </summary>
        private IGattCharacteristic _characteristic;
        private List<ParameterControlUnitCharacteristicExternalEntity> _parameterCharacteristicList;
        private bool _canExecuteCommand = true;

        /// <summary>
        /// Count of one. Both handlers acquire it with WaitAsync(0), so an event that arrives while
        /// the other handler runs is dropped rather than queued.
        /// </summary>
        private readonly SemaphoreSlim _connectionManagementThrottle = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Set before the device restart so the disconnect caused by the restart does not raise the
        /// lost-connection popup. It stays set until OnConnectionEstablished clears it.
        /// </summary>
        private bool _isIntentionallyReconnecting;
        /// <summary>
        /// Non-null while the lost-connection popup is shown. It is the guard that stops a second
        /// popup from being stacked.
        /// </summary>
        private DialogAlertSingle _lostConnectionAlertDialog;

        /// <summary>
        /// Tokens are kept so Destroy can remove exactly these subscriptions from the long-lived
        /// aggregator.
        /// </summary>
        private readonly SubscriptionToken _configureEventSubToken;
        private readonly SubscriptionToken _buttonSendEventSubToken;
        private readonly SubscriptionToken _connectionEstablishedSubToken;
        private readonly SubscriptionToken _connectionLostSubToken;

        public CockpitControlUnitRootPageViewModel(INavigationService navigationService,
                                                   INavigationHelperService navigationHelperService,
                                                   IAppCenterCustomService appCenterService,
                                                   IUserDialogs userDialogs,
                                                   IEventAggregator eventAggregator,
                                                   IMessaging messagingPlugin,
                                                   IFileService fileService,
                                                   IBleManager bleManager,
                                                   ICockpitControlUnitManager cockpitControlUnitManager,
                                                   ILogControlUnitManager logControlUnitManager,
                                                   IPopupNavigation popupNavigation,
                                                   Managers.ISettingsManager settingsManager,
                                                   IDeviceInfoService deviceInfoService) : base(navigationService, navigationHelperService, appCenterService, userDialogs, eventAggregator, settingsManager, popupNavigation)
        {
            _messagingPlugin = messagingPlugin;
            _fileService = fileService;
            _bleManager = bleManager;
            _cockpitControlUnitManager = cockpitControlUnitManager;
            _logControlUnitManager = logControlUnitManager;
            _deviceInfoService = deviceInfoService;

            // The aggregator invokes these async lambdas without awaiting them, so each handler
            // runs fire-and-forget.
            _configureEventSubToken = EventAggregator.GetEvent<CockpitControlUnitToGoConfigurationEvent>().Subscribe(async () => await OnConfigure());
            _buttonSendEventSubToken = EventAggregator.GetEvent<CockpitControlUnitButtonSendEvent>().Subscribe(async model => await OnButtonSend(model));

            // The device status stream in SetBleCharacteristic routes to the same two handlers,
            // which is why they share one semaphore.
            _connectionEstablishedSubToken = EventAggregator.GetEvent<ConnectionEstablishedEvent>().Subscribe(async () => await OnConnectionEstablished());
            _connectionLostSubToken = EventAggregator.GetEvent<ConnectionLostEvent>().Subscribe(async () => await OnConnectionLost());

            // With allowsMultipleExecutions false, a tap during a pending run is not executed.
            // ToggleMenuCommand keeps the default.
            ConfigureCommand = new AsyncCommand(OnConfigure, allowsMultipleExecutions: false);
            ShareCommand = new AsyncCommand(OnShare, allowsMultipleExecutions: false);
            ToggleMenuCommand = new AsyncCommand(OnToggleMenu);
            ViewLogCommand = new AsyncCommand(ViewLog, allowsMultipleExecutions: false);
        }

        #region -- Public Properties --

        /// <summary>
        /// These may be null, so ReadParameter checks them before pushing a new RootModel.
        /// </summary>
        public CockpitControlUnitOverviewPageViewModel CockpitControlUnitOverviewPageViewModel { get; private set; }
        public CockpitControlUnitStatusPageViewModel CockpitControlUnitStatusPageViewModel { get; private set; }
        public CockpitControlUnitSettingsPageViewModel CockpitControlUnitSettingsPageViewModel { get; private set; }

        public CockpitControlUnitRootModel RootModel { get; set; }

        public ControlUnitLogRootModel LogRootModel { get; set; }

		public List<ParameterTExternalEntity> StoredParameters
        {
            get => _storedParameters;
            set => SetProperty(ref _storedParameters, value);
        }

        public List<ParameterTExternalEntity> InitialParameters
        {
            get => _initialParameters;
            set => SetProperty(ref _initialParameters, value);
        }

        public bool CanExecuteCommand
        {
            get => _canExecuteCommand;
            set => SetProperty(ref _canExecuteCommand, value);
        }

        public List<ParameterControlUnitCharacteristicExternalEntity> ParameterCharacteristicList
        {
            get => _parameterCharacteristicList;
            set => SetProperty(ref _parameterCharacteristicList, value);
        }

		public AsyncCommand ConfigureCommand { get; }
		public AsyncCommand ShareCommand { get; }
		public AsyncCommand ToggleMenuCommand { get; }
		public AsyncCommand ViewLogCommand { get; }
        public DialogAlertSingle LostConnectionAlertDialog
        {
            get => _lostConnectionAlertDialog;
            set => SetProperty(ref _lostConnectionAlertDialog, value);
        }
        #endregion

        #region -- Private helpers --

        /// <summary>
        /// Builds a text report from the configuration and log content. It writes the report to a
        /// file and opens an email with the same text as body and the file as attachment. Devices
        /// that cannot send email get an alert instead.
        /// </summary>
        private async Task OnShare()
        {
            CanExecuteCommand = false;

            if (_messagingPlugin.EmailMessenger.CanSendEmail)
            {
                UserDialogs.ShowLoading(AppResources.Loading_Message_EmailRedirect);
                try
                {
                    // A null serial is replaced by an empty string. The subject and file name then
                    // start with the underscore.
                    RootModel.FactorySerialNumber = RootModel.FactorySerialNumber ?? string.Empty;
                    // One timestamp is captured so the subject and the file name carry the same
                    // 14-digit yyyyMMddHHmmss value.
                    var dateTimeNow = DateTime.Now;
                    var subject = $"{RootModel.FactorySerialNumber}_{dateTimeNow:yyyyMMddHHmmss}";
                    var fileName = $"{RootModel.FactorySerialNumber}_{dateTimeNow:yyyyMMddHHmmss}.txt";
                    var path = _fileService.GetFilePath(fileName);
                    // Both generators receive the same break: CRLF by default, LF on iOS.
                    var lineBreak = "\r\n";
                    if (_deviceInfoService.IsIos)
                    {
                        lineBreak = "\n";
                    }

					var configuration = _cockpitControlUnitManager.GenerateEmailContent(RootModel, lineBreak);
					StringBuilder log = _logControlUnitManager.GenerateEmailContent(LogRootModel, lineBreak);
					// The log text follows the configuration text after one extra break. The
					// combined text is used both for the file and for the body.
					configuration.Append(lineBreak);
					configuration.Append(log);
                    // The file is written before the message is built because the attachment
                    // refers to this path.
                    _fileService.WriteToAFile(path, configuration.ToString(), false);
                    var builder = new EmailMessageBuilder()
                                  .Subject(subject)
                                  .Body(configuration.ToString())
		                          .WithAttachment(path, "text/plain")
                                  .Build();

                    _messagingPlugin.EmailMessenger.SendEmail(builder);
                }
                catch (Exception e)
                {
                    // Loading is hidden before the alert so the error is not shown under the
                    // spinner.
                    UserDialogs.HideLoading();
                    await UserDialogs.AlertAsync(e.Message, null, AppResources.Alert_Message_Control_Close);
                    Console.WriteLine(e);
                }
                UserDialogs.HideLoading();
            }
            else
            {
                await UserDialogs.AlertAsync(AppResources.Alert_Message_FailedToCreateMail_Message, AppResources.Alert_Message_FailedToCreateMail_Title);
            }

            CanExecuteCommand = true;
        }

        /// <summary>
        /// Stops notifications before navigating, so the read characteristic no longer feeds this
        /// view model during configuration. The wizard model, initial parameters and
        /// characteristics are passed under the same keys that OnNavigatedTo reads back.
        /// </summary>
        private async Task OnConfigure()
        {
            CanExecuteCommand = false;
            await UnsubscribeFromCharacteristicNotifications();
            var wizardModel = _cockpitControlUnitManager.MapToConfigurationModel(RootModel);

            var parameters = new NavigationParameters();
            parameters.Add(nameof(InitialStartupWizardModel), wizardModel);
            parameters.Add(nameof(InitialParameters), InitialParameters);
            parameters.Add("ParameterCharacteristics", ParameterCharacteristicList);
            const string path = "InitialStartupForm1CustomerInfoPage";
            // Navigation is requested by publishing an event. CanExecuteCommand is restored right
            // after publishing, not when navigation completes.
            EventAggregator.GetEvent<MasterNavigationEvent>().Publish(new NavigationItemModel { NavigationPath = path, Parameters = parameters, IsModalNavigation = true });
            CanExecuteCommand = true;
        }

        /// <summary>
        /// Publishes the hamburger event. If publishing throws, the message is shown in an alert
        /// and written to the console.
        /// </summary>
        private async Task OnToggleMenu()
        {
            try
            {
                CanExecuteCommand = false;
                EventAggregator.GetEvent<HamburgerTappedEvent>().Publish();
                CanExecuteCommand = true;
            }
            catch (Exception ex)
            {
                await UserDialogs.AlertAsync(ex.Message, null, AppResources.Alert_Message_Control_Close);
                Console.WriteLine(ex);
            }
        }

		/// <summary>
		/// Stops notifications, then opens the log page modally. Each stored parameter becomes one
		/// line of the form id, colon, number, text. For example, ControlUnit 5 with Number 12 and
		/// Text "on" gives "5: 12 on".
		/// </summary>
		private async Task ViewLog()
        {
            CanExecuteCommand = false;
            await UnsubscribeFromCharacteristicNotifications();

            var logs = _storedParameters.Select(parameter => $"{parameter.ControlUnit}: {parameter.Value.Number} {parameter.Value.Text}").ToList();
            var parameters = new NavigationParameters();
            // The key matches ControlUnitLogRootModel.Logs, which the log page is expected to
            // read.
            parameters.Add(nameof(ControlUnitLogRootModel.Logs), logs);
            EventAggregator.GetEvent<MasterNavigationEvent>().Publish(new NavigationItemModel { NavigationPath = "CockpitControlUnitLogPage", Parameters = parameters, IsModalNavigation = true });
            CanExecuteCommand = true;
        }

        /// <summary>
        /// Sends one numeric value for one control-unit parameter. It returns silently when there
        /// is no connected device or no write characteristic.
        /// </summary>
        private async Task OnButtonSend(CockpitControlUnitButtonSendModel model)
        {
            var device = await _bleManager.GetConnectedDevice();
            if (device == null)
            {
                return;
            }
            var writeCharacteristic = await _bleManager.GetDeviceWriteCharacteristic(device);
            if (writeCharacteristic == null)
            {
                return;
            }
            // The payload holds exactly one parameter. IdCase is ControlUnit, the id comes from
            // model.ParameterId, and ValueCase is Number.
            var parameters = new ParametersTExternalEntity();
            parameters.Parameters.Add(new ParameterTExternalEntity()
            {
                IdCase = ExternalIdOneofCaseValue.ControlUnit,
                ControlUnit = model.ParameterId,
                Value = new ValueTExternalEntity
                {
                    Number = model.Value,
                    ValueCase = ExternalValueOneofCaseValue.Number
                }
            });
            await _bleManager.WriteCommand(parameters, writeCharacteristic, ExternalIdOneofCaseValue.ControlUnit);
        }

		#endregion

		public void SetCockpitControlUnitOverviewPageViewModel(CockpitControlUnitOverviewPageViewModel vm) => CockpitControlUnitOverviewPageViewModel = vm;
		public void SetCockpitControlUnitStatusPageViewModel(CockpitControlUnitStatusPageViewModel vm) => CockpitControlUnitStatusPageViewModel = vm;
		public void SetCockpitControlUnitSettingsPageViewModel(CockpitControlUnitSettingsPageViewModel vm) => CockpitControlUnitSettingsPageViewModel = vm;

		/// <summary>
		/// Runs for each notification on the read characteristic. It returns when the payload or
		/// RootModel is null. A batch in which any parameter lacks a Value is dropped whole and
		/// does not reach the history.
		/// </summary>
		private void ReadParameter(CharacteristicGattResult result)
        {
            if (result.Data == null || RootModel == null)
            {
                return;
            }

            System.BitConverter.ToString(result.Data);
            var parameters = _bleManager.GetInitializeParameters(result.Data);
            if (parameters.Any(x => x.Value == null))
            {
                return;
            }
            // Every accepted parameter goes into the history, including those with no match in
            // InitialParameters.
            _storedParameters.AddRange(parameters);
            foreach (var newParameter in parameters)
            {
                // Only parameters whose ControlUnit id already exists in InitialParameters are
                // merged. The others still reach the history and the model mapping.
                var storedParameter = InitialParameters.FirstOrDefault(x => x.ControlUnit == newParameter.ControlUnit);
                if (storedParameter == null)
                {
                    continue;
                }
                storedParameter.Value = newParameter.Value;
                // A notification may omit unit or scaling. The stored ones are kept unless new
                // ones arrive. For example, an incoming Unit of UnknownUnit leaves a stored unit
                // unchanged, while a new Scaling replaces the stored one.
                if (newParameter.Unit != ExternalUnitTValue.UnknownUnit)
                {
                    storedParameter.Unit = newParameter.Unit;
                }
                if (newParameter.Scaling != null)
                {
                    storedParameter.Scaling = newParameter.Scaling;
                }
                // Copying back makes the incoming parameter carry the merged unit and scaling into
                // the mapping. For example, an incoming UnknownUnit picks up the unit stored
                // earlier for that id.
                newParameter.Unit = storedParameter.Unit;
                newParameter.Scaling = storedParameter.Scaling;
            }
            // The second element of the returned tuple is discarded. RootModel is replaced and
            // then pushed to whichever child view models are registered.
            var (rootModel, _) = _cockpitControlUnitManager.MapParametersToModel(RootModel, parameters);
            RootModel = rootModel;
            CockpitControlUnitOverviewPageViewModel?.SetOverviewModelEvent(RootModel);
            if (CockpitControlUnitStatusPageViewModel != null)
            {
                CockpitControlUnitStatusPageViewModel.SetStatusModelEvent(RootModel);
            }
        }

        /// <summary>
        /// Tears down any current notification subscription, restarts the device through the BLE
        /// manager, and sets up fresh subscriptions on the new device's read characteristic.
        /// Returns true only when the new device reports Connected and a read characteristic is
        /// found. The loading dialog is hidden on both paths.
        /// </summary>
        public async Task<bool> SetBleCharacteristic()
        {
            await Task.Delay(100); // Short wait before changing dialog message in case of early fail

            UserDialogs.ShowLoading(AppResources.Alert_Message_Loading);
            var device = await _bleManager.GetConnectedDevice();
            // Old notifications are disabled only while the characteristic is still notifying and
            // a device is connected. _characteristic is cleared in either case.
            if (_characteristic != null && _characteristic.IsNotifying && device != null)
            {
                await _characteristic.DisableNotifications();
                _notifyDisposable?.Dispose();
            }
            _characteristic = null;
            _isIntentionallyReconnecting = true;
            var newDevice = await _bleManager.RestartTheDevice(device);

            await Task.Delay(200);
            if (newDevice != null && newDevice.Status == ConnectionStatus.Connected)
            {
                var characteristic = await _bleManager.GetDeviceReadCharacteristic(newDevice);
                if (characteristic != null)
                {
                    // A non-empty history from an earlier call is kept and appended to. A new list
                    // is created only when there is nothing to keep.
                    if (_storedParameters == null || !_storedParameters.Any())
                    {
                        _storedParameters = new List<ParameterTExternalEntity>();
                    }

                    _notifyDisposable?.Dispose();
                    // Errors on the notification stream are shown as an alert with the full
                    // exception text.
                    _notifyDisposable = characteristic.WhenNotificationReceived().Subscribe(ReadParameter, ex => UserDialogs.Alert(ex.ToString()));

                    _deviceStatusDisposable?.Dispose();
                    // Only Connected and Disconnected are handled. Other statuses are ignored.
                    _deviceStatusDisposable = newDevice.WhenStatusChanged().Subscribe(async (connectionStatus) =>
                    {
                        switch (connectionStatus)
                        {
                            case ConnectionStatus.Connected:
                                await OnConnectionEstablished();
                                break;
                            case ConnectionStatus.Disconnected:
                                await OnConnectionLost();
                                break;
                        }
                    });

                    // Notifications are enabled after both subscriptions are attached, so the
                    // first notifications already reach ReadParameter.
                    await characteristic.EnableNotifications();
                    UserDialogs.HideLoading();
                    // Assigned last, so _characteristic is non-null only after the whole setup has
                    // succeeded.
                    _characteristic = characteristic;
                    return true;
                }
            }
            UserDialogs.HideLoading();
            return false;
        }

        /// <summary>
        /// Clears the intentional-reconnect flag and removes any lost-connection popup. If the
        /// other handler holds the semaphore, this event is skipped. The release is in finally, so
        /// a failure during removal does not leave the semaphore held.
        /// </summary>
        private async Task OnConnectionEstablished()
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
        /// While an intentional reconnect is in progress, the disconnect is ignored and the
        /// semaphore is released at once. Otherwise it stops notifications and shows the
        /// lost-connection popup.
        /// </summary>
        private async Task OnConnectionLost()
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

            // The stored setting decides which message AlertUserOfLostConnection shows.
            IsManualDisconnect = SettingsManager.GetValue<bool>("IsBluetoothManualDisconnect");
            await UnsubscribeFromCharacteristicNotifications();
            await AlertUserOfLostConnection();

            _connectionManagementThrottle.Release();
        }

        /// <summary>
        /// Shows at most one lost-connection popup. The message depends on IsManualDisconnect. The
        /// OK button clears the reference and asks the menu to execute its Connect item.
        /// </summary>
        public async Task AlertUserOfLostConnection()
        {
            if (LostConnectionAlertDialog != null)
            {
                return;
            }

            var message = IsManualDisconnect ? AppResources.Alert_Message_BLE_ManualDisconnect : AppResources.Alert_MessageBody_BLE_LostConnection;

            LostConnectionAlertDialog = DialogAlertSingle.Create(AppResources.Alert_Message_OK, message, AppResources.Alert_MessageHeader_BLE_LostConnection);
            LostConnectionAlertDialog.ButtonCommand = new DelegateCommand(()  =>
            {
                // The reference is cleared before publishing, so a later connection loss can show
                // a new popup.
                LostConnectionAlertDialog = null;
                EventAggregator.GetEvent<HamburgerMenuItemExecuteEvent>().Publish(new HamburgerMenuModel
                {
                    Menu = HamburgerMenuValue.Connect
                });
            });

			await PopupNavigation.PushAsync(LostConnectionAlertDialog, false);
        }

        /// <summary>
        /// Removes the popup with animation and clears the reference. It does nothing when no popup
        /// is tracked.
        /// </summary>
        public async Task RemoveAlertForLostConnection()
        {
            if (LostConnectionAlertDialog != null)
            {
                await PopupNavigation.RemovePageAsync(LostConnectionAlertDialog, true);
                LostConnectionAlertDialog = null;
            }
        }

        /// <summary>
        /// Best-effort teardown. Notifications are disabled only while a device is connected. Both
        /// subscriptions are then disposed, and _characteristic is cleared in finally whatever
        /// happened. Later calls therefore skip the disable step.
        /// </summary>
        private async Task UnsubscribeFromCharacteristicNotifications()
        {
            try
            {
                if (_characteristic != null && _characteristic.IsNotifying)
                {
                    var device = await _bleManager.GetConnectedDevice();
                    // The characteristic state is checked again after the await, since a
                    // connection event can change it meanwhile.
                    if (_characteristic != null && _characteristic.IsNotifying && device != null && device.Status == ConnectionStatus.Connected)
                    {
                        await _characteristic.DisableNotifications();
                    }
                }
            }
            catch (Exception)
            {
                // Ignore errors coming out of CoreBluetooth, logouts, etc.
            }
            finally
            {
                try
                {
                    _notifyDisposable?.Dispose();
                    _notifyDisposable = null;
                    _deviceStatusDisposable?.Dispose();
                    _deviceStatusDisposable = null;
                }
                catch (Exception)
                {
                    // Ignore errors coming out of CoreBluetooth, logouts, etc.
                }
                _characteristic = null;
            }
        }

        #region -- Overrides --

        /// <summary>
        /// Loads the root model, initial parameters, characteristics and log model from the
        /// navigation parameters. Values that are absent leave the current ones in place, and
        /// RootModel is only replaced by a non-null value. If BLE setup fails, the user is alerted
        /// and sent to the home page without a modal.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Intentionally called and awaited before SetBleCharacteristic so it's ready before Notify subscribes to it
            if (parameters.ContainsKey(nameof(CockpitControlUnitRootModel)))
            {
                var rootModel = parameters.GetValue<CockpitControlUnitRootModel>(nameof(CockpitControlUnitRootModel));
                if (rootModel != null)
                {
                    RootModel = rootModel;
				}
            }
            if (parameters.ContainsKey(nameof(InitialParameters)))
            {
				InitialParameters = parameters.GetValue<List<ParameterTExternalEntity>>(nameof(InitialParameters));
			}
			// This key string must match the one OnConfigure passes, since it is not derived from
			// a name.
			if (parameters.ContainsKey("ParameterCharacteristics"))
            {
				ParameterCharacteristicList = parameters.GetValue<List<ParameterControlUnitCharacteristicExternalEntity>>("ParameterCharacteristics");
            }
            if (parameters.ContainsKey(nameof(ControlUnitLogRootModel)))
            {
				LogRootModel = parameters.GetValue<ControlUnitLogRootModel>(nameof(ControlUnitLogRootModel));
            }

            var setBleCharacteristicCompleted = await SetBleCharacteristic();
            if (!setBleCharacteristicCompleted)
            {
                await UserDialogs.AlertAsync(AppResources.Alert_Message_CantFetchData);
                EventAggregator.GetEvent<MasterNavigationEvent>().Publish(new NavigationItemModel { NavigationPath = "NavigationPage/HomePage", Parameters = new NavigationParameters(), IsModalNavigation = false });
            }
        }

        #endregion

        /// <summary>
        /// Stops notifications, drops the popup reference, and removes the four aggregator
        /// subscriptions made in the constructor using their saved tokens.
        /// </summary>
        public override async void Destroy()
        {
            await UnsubscribeFromCharacteristicNotifications();
            LostConnectionAlertDialog = null;
            EventAggregator.GetEvent<CockpitControlUnitToGoConfigurationEvent>().Unsubscribe(_configureEventSubToken);
            EventAggregator.GetEvent<CockpitControlUnitButtonSendEvent>().Unsubscribe(_buttonSendEventSubToken);
            EventAggregator.GetEvent<ConnectionEstablishedEvent>().Unsubscribe(_connectionEstablishedSubToken);
            EventAggregator.GetEvent<ConnectionLostEvent>().Unsubscribe(_connectionLostSubToken);
        }
    }
}
