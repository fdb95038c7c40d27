/*
 * Drives a live pump cockpit screen over Bluetooth LE. On navigation it takes the root model,
 * initial parameters, characteristic list and logs from the navigation parameters. Outside demo
 * mode it then restarts the connected device and subscribes to the device's read characteristic
 * notifications and status changes. Each notification is decoded into parameters, merged with the
 * initial parameters, mapped onto RootModel and pushed to the overview and status child view
 * models that were registered through the setters. Button-send events write one numeric parameter
 * back through the write characteristic, and configure requests stop notifications and open the
 * configuration wizard with the current state. The event subscriptions made in the constructor are
 * released in Destroy, which also sets a flag that OnNavigatedTo checks after its awaited device
 * restart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using AlvaNex.Common.Enum.External;
using AlvaNex.Common.PageModels.Cockpit.Pump;
using AlvaNex.Common.PageModels.Cockpit.Pump.ModulA;
using AlvaNex.Common.PageModels.Configuration.Pump.ModulA;
using AlvaNex.Common.PageModels.Log.Pump;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.CustomControls;
using AlvaNex.Entities.External;
using AlvaNex.Events;
using AlvaNex.ItemModels;
using AlvaNex.Managers;
using AlvaNex.Managers.Abstractions;
using AlvaNex.Services;
using AlvaNex.Views.Configuration.Pumps.ModulA;
using Plugin.BluetoothLE;
using Plugin.Messaging;
using Prism.Events;
using Prism.Navigation;
using Rg.Plugins.Popup.Contracts;
using ReactiveUI;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Plugin.DeviceInfo;
using Humanizer;

namespace AlvaNex.ViewModels.Cockpit.Pumps.ModulA
{
    public class CockpitPumpsModulARootPageViewModel : BaseCockpitPumpsRootPageViewModel
    {
        #region -- Private properties --

        /// <summary>
        /// Dependencies used directly by this class; all but the ModulA manager are also handed to
        /// the base constructor.
        /// </summary>
        private readonly IBleManager _bleManager;
        private readonly ICockpitPumpsModulAManager _cockpitPumpsModulAManager;
        private readonly IPopupNavigation _popupNavigation;
        private readonly ISettingsManager _settingsManager;

        /// <summary>
        /// Tokens from the constructor's event subscriptions, kept so Destroy can unsubscribe each
        /// handler once the page is gone.
        /// </summary>
        private readonly SubscriptionToken _configureEventSubToken;
        private readonly SubscriptionToken _buttonSendEventSubToken;
        private readonly SubscriptionToken _connectionEstablishedSubToken;
        private readonly SubscriptionToken _connectionLostSubToken;

        private List<ParameterTExternalEntity> _storedParameters;
        /// <summary>
        /// Log entries taken from the "Logs" navigation parameter and passed on unchanged to the
        /// configuration wizard.
        /// </summary>
        private List<LogEntryTExternalEntity> _logs;
        /// <summary>
        /// Set by Destroy and checked by OnNavigatedTo once SetBleCharacteristic returns.
        /// </summary>
        private bool _isDestroyed;

        #endregion


        #region -- Public properties --

        /// <summary>
        /// Child page view models registered through the setter methods; ReadParameter updates the
        /// overview and status ones only when they are non-null, and does not touch the settings
        /// one.
        /// </summary>
        public CockpitPumpsModulAOverviewPageViewModel CockpitPumpsModulAOverviewPageViewModel { get; private set; }
        public CockpitPumpsModulAStatusPageViewModel CockpitPumpsModulAStatusPageViewModel { get; private set; }
        public CockpitPumpsModulASettingsPageViewModel CockpitPumpsModulASettingsPageViewModel { get; private set; }

        /// <summary>
        /// Assigned through SetProperty so bindings are notified; replaced from navigation
        /// parameters and again on each accepted notification.
        /// </summary>
        public CockpitPumpsModulARootModel RootModel
        {
            set => SetProperty(ref _rootModel, value);
            get => _rootModel;
        }

        private CockpitPumpsModulARootModel _rootModel;


        /// <summary>
        /// Baseline parameter list from navigation; the parameters decoded from each notification
        /// are merged against it before mapping, and the same list is handed to the child view
        /// models and the configuration wizard.
        /// </summary>
        public List<ParameterTExternalEntity> InitialParameters
        {
            set => SetProperty(ref _initialParameters, value);
            get => _initialParameters;
        }

        private List<ParameterTExternalEntity> _initialParameters;


        /// <summary>
        /// Only passed through to the configuration wizard under the "ParameterCharacteristics"
        /// key.
        /// </summary>
        public List<ParameterPumpModulACharacteristicExternalEntity> ParameterCharacteristicList
        {
            set => SetProperty(ref _parameterCharacteristicList, value);
            get => _parameterCharacteristicList;
        }

        private List<ParameterPumpModulACharacteristicExternalEntity> _parameterCharacteristicList;


        public AsyncCommand ToggleMenuCommand { get; }
        public AsyncCommand ShareCommand { get; }
        /// <summary>
        /// Runs the same handler as the PumpConfigurationEvent subscription, so the button and the
        /// event open the wizard the same way.
        /// </summary>
        public AsyncCommand ConfigureCommand { get; }

        #endregion


        #region -- Constructor --

        public CockpitPumpsModulARootPageViewModel(INavigationService navigationService,
                                                   INavigationHelperService navigationHelperService,
                                                   IUserDialogs userDialogs,
                                                   IAppCenterCustomService appCenterService,
                                                   IEventAggregator eventAggregator,
                                                   IMessaging messagingPlugin,
                                                   IFileService fileService,
                                                   IBleManager bleManager,
                                                   ICockpitPumpsModulAManager cockpitPumpsModulAManager,
                                                   ILogPumpManager logPumpManager,
                                                   IPopupNavigation popupNavigation,
                                                   ISettingsManager settingsManager,
                                                   IDeviceInfoService deviceInfoService,
                                                   ICockpitManager cockpitManager)
            : base(navigationService,
                   navigationHelperService,
                   appCenterService,
                   userDialogs,
                   eventAggregator,
                   deviceInfoService,
                   cockpitManager,
                   popupNavigation,
                   settingsManager,
                   bleManager,
                   messagingPlugin,
                   fileService,
                   logPumpManager)
        {
            _bleManager = bleManager;
            _cockpitPumpsModulAManager = cockpitPumpsModulAManager;
            _popupNavigation = popupNavigation;
            _settingsManager = settingsManager;

            #region -- Subscription events --

            // The async lambdas become async void handlers, so Publish returns once each handler
            // reaches its first await rather than when it finishes.
            _configureEventSubToken = EventAggregator.GetEvent<PumpConfigurationEvent>().Subscribe(async () => await OnConfigure());
            _buttonSendEventSubToken = EventAggregator.GetEvent<CockpitPumpModulAButtonSendEvent>().Subscribe(async (model) => await OnButtonSend(model));
            _connectionEstablishedSubToken = EventAggregator.GetEvent<ConnectionEstablishedEvent>().Subscribe(async () => await OnConnectionEstablished());
            _connectionLostSubToken = EventAggregator.GetEvent<ConnectionLostEvent>().Subscribe(async () => await OnConnectionLost());

            #endregion


            #region -- Commands --

            ShareCommand = new AsyncCommand(OnShare);
            ToggleMenuCommand = new AsyncCommand(OnToggleMenu);
            ConfigureCommand = new AsyncCommand(OnConfigure);

            #endregion
        }

        #endregion


        #region -- Private helpers --
        /// <summary>
        /// Publishes the hamburger event with commands disabled; if publishing throws, the
        /// exception message is shown in an alert and written to the console.
        /// </summary>
        private async Task OnToggleMenu()
        {
            try
            {
                CanExecuteCommand = false;
                EventAggregator.GetEvent<HamburgerTappedEvent>().Publish();
                CanExecuteCommand = true;
            }
            catch (Exception e)
            {
                await UserDialogs.AlertAsync(e.Message, null, Localization.Resources.AppResources.Alert_Message_Control_Close);
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// Override used by the base class; the ModulA manager builds the content from the current
        /// RootModel, separating lines with the given newline string.
        /// </summary>
        protected override System.Text.StringBuilder GetCockpitPumpsGeneratedEmailContentStringBuilder(string newLine)
        {
            return _cockpitPumpsModulAManager.GenerateEmailContent(RootModel, newLine);
        }

        /// <summary>
        /// Replaces a null serial number with an empty string on RootModel itself before returning
        /// it, so callers never receive null; RootModel must already be set.
        /// </summary>
        protected override string GetAndSetRootModelSerialNumber()
        {
            RootModel.SerialNumber = RootModel.SerialNumber ?? string.Empty;
            return RootModel.SerialNumber;
        }

        /// <summary>
        /// Stops characteristic notifications first so that no ReadParameter update changes
        /// RootModel while the wizard is open. It then maps RootModel into a wizard model and asks
        /// the master page to open the first wizard form modally. The keys
        /// CockpitPumpsModulARootModel, InitialParameters, ParameterCharacteristics and Logs are
        /// the same keys that OnNavigatedTo reads.
        /// </summary>
        private async Task OnConfigure()
        {
            CanExecuteCommand = false;

            await UnsubscribeFromCharacteristicNotifications();

            var model = _cockpitPumpsModulAManager.MapToConfigurationModel(RootModel);

            var navigationParams = new NavigationParameters();
            navigationParams.Add("PumpConfigurationModulAWizardModel", model);
            navigationParams.Add("InitialParameters", InitialParameters);
            navigationParams.Add("ParameterCharacteristics", ParameterCharacteristicList);
            navigationParams.Add("CockpitPumpsModulARootModel", RootModel);
            navigationParams.Add("Logs", _logs);

            var navigationPath = nameof(PumpConfigurationModulAForm1Page);
            EventAggregator.GetEvent<MasterNavigationEvent>().Publish(new NavigationItemModel
            {
                NavigationPath = navigationPath,
                Parameters = navigationParams,
                IsModalNavigation = true
            });

            CanExecuteCommand = true;
        }

        /// <summary>
        /// Sends one ModulA parameter to the connected device, using the model's parameter id and
        /// its value cast to long as a Number value. When no device is connected or the device has
        /// no write characteristic, nothing is sent and nothing is reported.
        /// </summary>
        private async Task OnButtonSend(CockpitPumpModulAButtonSendModel model)
        {

            var connectedDevice = await _bleManager.GetConnectedDevice();
            if (connectedDevice != null)
            {
                var characteristic = await _bleManager.GetDeviceWriteCharacteristic(connectedDevice);
                if (characteristic != null)
                {
                    var parametersToSend = new ParametersTExternalEntity();
                    parametersToSend.Parameters.Add(new ParameterTExternalEntity
                    {
                        IdCase = ExternalIdOneofCaseValue.ModulA,
                        ModulA = model.ParameterId,
                        Value = new ValueTExternalEntity
                        {
                            Number = (long)model.Value,
                            ValueCase = ExternalValueOneofCaseValue.Number,
                        }
                    });
                    await _bleManager.WriteCommand(parametersToSend, characteristic, ExternalIdOneofCaseValue.ModulA);
                }
            }
        }

        /// <summary>
        /// Registers the overview child; until it is set, ReadParameter skips the overview updates.
        /// </summary>
        public void SetCockpitPumpsModulAOverviewPageViewModel(CockpitPumpsModulAOverviewPageViewModel vm)
        {
            CockpitPumpsModulAOverviewPageViewModel = vm;
        }

        /// <summary>
        /// Registers the status child; until it is set, ReadParameter skips the status updates.
        /// </summary>
        public void SetCockpitPumpsModulAStatusPageViewModel(CockpitPumpsModulAStatusPageViewModel vm)
        {
            CockpitPumpsModulAStatusPageViewModel = vm;
        }

        /// <summary>
        /// Stores the settings child; nothing shown here pushes updates to it.
        /// </summary>
        public void SetCockpitPumpsModulASettingsPageViewModel(CockpitPumpsModulASettingsPageViewModel vm)
        {
            CockpitPumpsModulASettingsPageViewModel = vm;
        }

        /// <summary>
        /// Handles each notification packet. Packets without data, or arriving before RootModel is
        /// set, are ignored. A packet is dropped entirely if any decoded parameter has a null
        /// Value, so a partial set never reaches the model. The remaining parameters are merged
        /// with InitialParameters and mapped onto RootModel, and only the first item of the mapping
        /// result is kept.
        /// </summary>
        private void ReadParameter(CharacteristicGattResult result)
        {
            if (result.Data == null || RootModel == null)
                return;

            var data = BitConverter.ToString(result.Data);

            var parameters = _bleManager.GetInitializeParameters(result.Data);
            if (parameters.Any(x => x.Value == null))
                return;

            var currentInitialParameters = InitialParameters;
            parameters = CockpitManager.MapInitialPumpParametersToNewParameters(parameters, currentInitialParameters);
            var mappedResult = _cockpitPumpsModulAManager.MapParametersToModel(RootModel, parameters);
            // Assigning RootModel raises change notification before the child view models receive
            // the new model.
            RootModel = mappedResult.Item1;

            if (CockpitPumpsModulAOverviewPageViewModel != null)
            {
                CockpitPumpsModulAOverviewPageViewModel.SetOverviewModelEvent(RootModel);
                CockpitPumpsModulAOverviewPageViewModel.SetParameterEvent(InitialParameters);
            }
            if (CockpitPumpsModulAStatusPageViewModel != null)
            {
                CockpitPumpsModulAStatusPageViewModel.SetStatusModelEvent(RootModel);
                CockpitPumpsModulAStatusPageViewModel.SetParameterEvent(InitialParameters);
            }
        }

        /// <summary>
        /// Rebinds the view model to a freshly restarted device. It tears down the old notification
        /// subscription, restarts the connected device, and subscribes to the restarted device's
        /// read characteristic. It returns false, with the loading dialog hidden, when the device
        /// does not come back connected or has no read characteristic. On success, Characteristic
        /// is set only after notifications are enabled.
        /// </summary>
        public async Task<bool> SetBleCharacteristic()
        {
            await Task.Delay(100);
            UserDialogs.ShowLoading(Localization.Resources.AppResources.Alert_Message_Loading);
            IsIntentionallyReconnecting = true;
            var device = await _bleManager.GetConnectedDevice();

            // Notifications are disabled on the device only while the old characteristic is still
            // notifying on a connected device; otherwise the old NotifyDisposable is still
            // released further down, before the new subscription is made.
            if (Characteristic != null && Characteristic.IsNotifying && device?.Status == ConnectionStatus.Connected)
            {
                await Characteristic.DisableNotifications();
                NotifyDisposable?.Dispose();
            }
            Characteristic = null;

            // The device found above is passed even when it is null; any result other than a
            // connected device ends the method with false.
            var reconnectedDevice = await _bleManager.RestartTheDevice(device);

            await Task.Delay(200);

            if (reconnectedDevice == null || reconnectedDevice.Status != ConnectionStatus.Connected)
            {
                UserDialogs.HideLoading();
                return false;
            }

            var characteristic = await _bleManager.GetDeviceReadCharacteristic(reconnectedDevice);
            if (characteristic == null)
            {
                UserDialogs.HideLoading();
                return false;
            }

            if (_storedParameters == null || !_storedParameters.Any())
            {
                _storedParameters = new List<ParameterTExternalEntity>();
            }

            // Disposing the previous subscription first keeps a single notification handler, so
            // ReadParameter is not called twice for the same packet.
            if (NotifyDisposable != null)
            {
                NotifyDisposable.Dispose();
                NotifyDisposable = null;
            }

            // Errors on the notification stream are shown as an alert containing the full
            // exception text.
            NotifyDisposable = characteristic.WhenNotificationReceived().Subscribe(ReadParameter, 
                ex => UserDialogs.Alert(ex.ToString()));

            if (DeviceStatusDisposable != null)
            {
                DeviceStatusDisposable.Dispose();
                DeviceStatusDisposable = null;
            }

            // Status changes of the restarted device go to the same handlers as the
            // ConnectionLostEvent and ConnectionEstablishedEvent subscriptions; any other status
            // is ignored.
            DeviceStatusDisposable = reconnectedDevice.WhenStatusChanged().Subscribe(async connectionStatus => {
                switch (connectionStatus)
                {
                    case ConnectionStatus.Disconnected:
                        await OnConnectionLost();
                        break;
                    case ConnectionStatus.Connected:
                        await OnConnectionEstablished();
                        break;
                }
            });

            // Notifications are enabled only after the subscription exists, so packets that arrive
            // as soon as notifying starts still reach ReadParameter.
            await characteristic.EnableNotifications(false);

            UserDialogs.HideLoading();
            Characteristic = characteristic;

            return true;
        }

        /// <summary>
        /// Shows at most one lost-connection popup at a time, since a non-null
        /// LostConnectionAlertDialog means one is already pending. The message depends on
        /// IsManualDisconnect. The button clears the field, so a later loss can alert again, and
        /// then publishes the Connect hamburger menu action.
        /// </summary>
        public override async Task AlertUserOfLostConnection()
        {
            if (LostConnectionAlertDialog != null)
                return;

            var message = IsManualDisconnect ?
                Localization.Resources.AppResources.Alert_Message_BLE_ManualDisconnect :
                Localization.Resources.AppResources.Alert_MessageBody_BLE_LostConnection;

            LostConnectionAlertDialog = DialogAlertSingle.Create(Localization.Resources.AppResources.Alert_Message_OK, message,
                Localization.Resources.AppResources.Alert_MessageHeader_BLE_LostConnection);
            LostConnectionAlertDialog.ButtonCommand = new Prism.Commands.DelegateCommand(() =>
            {
                LostConnectionAlertDialog = null;
                EventAggregator.GetEvent<HamburgerMenuItemExecuteEvent>().Publish(new HamburgerMenuModel
                {
                    Menu = Common.Enum.HamburgerMenuValue.Connect,
                    Parameters = null
                });
            });

            await _popupNavigation.PushAsync(LostConnectionAlertDialog, false);
        }

        #endregion


        #region -- Overrides --

        /// <summary>
        /// Each known key is read only when present, so a navigation without a key keeps the
        /// current value. A null root model is ignored, but the other values are assigned even when
        /// null. Outside demo mode it then rebinds the BLE characteristic. If that fails, the user
        /// is alerted and sent to the home page with non-modal navigation.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            if (parameters.ContainsKey("CockpitPumpsModulARootModel"))
            {
                var model = parameters.GetValue<CockpitPumpsModulARootModel>("CockpitPumpsModulARootModel");
                if (model != null)
                {
                    RootModel = model;
                }
            }

            if (parameters.ContainsKey("InitialParameters"))
            {
                InitialParameters = parameters.GetValue<List<ParameterTExternalEntity>>("InitialParameters");
            }

            if (parameters.ContainsKey("ParameterCharacteristics"))
            {
                ParameterCharacteristicList = parameters.GetValue<List<ParameterPumpModulACharacteristicExternalEntity>>("ParameterCharacteristics");
            }

            if (parameters.ContainsKey("PumpLogRootModel"))
            {
                var model = parameters.GetValue<PumpLogRootModel>("PumpLogRootModel");
                LogRootModel = model;
            }

            if (parameters.ContainsKey("Logs"))
            {
                _logs = parameters.GetValue<List<LogEntryTExternalEntity>>("Logs");
            }

            // Demo mode skips all BLE work and leaves the model exactly as it was passed in.
            IsDemoMode = _settingsManager.GetValue<bool>("IsDemoMode");
            if (IsDemoMode)
                return;

            var characteristicSet = await SetBleCharacteristic();
            // Destroy may have run while the device restarted: the subscriptions made since then
            // are released, and a page that is gone neither alerts nor navigates.
            if (_isDestroyed)
            {
                await UnsubscribeFromCharacteristicNotifications();
                return;
            }

            if (!characteristicSet)
            {
                await UserDialogs.AlertAsync(Localization.Resources.AppResources.Alert_Message_CantFetchData);
                EventAggregator.GetEvent<MasterNavigationEvent>().Publish(new NavigationItemModel
                {
                    NavigationPath = "NavigationPage/HomePage",
                    Parameters = new NavigationParameters(),
                    IsModalNavigation = false
                });
            }
        }

        /// <summary>
        /// Sets the flag first, so an OnNavigatedTo still awaiting SetBleCharacteristic cleans up
        /// after that call returns. It then releases the notifications, drops the alert reference
        /// and unsubscribes the four handlers added in the constructor.
        /// </summary>
        public async override void Destroy()
        {
            _isDestroyed = true;
            await UnsubscribeFromCharacteristicNotifications();

            LostConnectionAlertDialog = null;

            EventAggregator.GetEvent<PumpConfigurationEvent>().Unsubscribe(_configureEventSubToken);
            EventAggregator.GetEvent<CockpitPumpModulAButtonSendEvent>().Unsubscribe(_buttonSendEventSubToken);
            EventAggregator.GetEvent<ConnectionEstablishedEvent>().Unsubscribe(_connectionEstablishedSubToken);
            EventAggregator.GetEvent<ConnectionLostEvent>().Unsubscribe(_connectionLostSubToken);
        }

        #endregion
    }
}
