/*
 * Runs the VariAE pump cockpit root page. Navigation parameters supply the model, the initial
 * parameters, the characteristics and the logs. SetBleCharacteristic then restarts the connected
 * BLE device and subscribes to its read characteristic. Each notification goes through
 * ReadParameter, which decodes it, merges it with InitialParameters, maps it onto RootModel and
 * pushes the result to the overview and status child view models registered through the setters.
 * Configure, button-send and connection events come in through the event aggregator and through
 * the device status stream. Destroy removes the four aggregator subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Text;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using AlvaNex.Common.Enum.External;
using AlvaNex.CustomControls;
using AlvaNex.Entities.External;
using AlvaNex.Events;
using AlvaNex.ItemModels;
using AlvaNex.Localization.Resources;
using AlvaNex.Managers.Abstractions;
using Plugin.BluetoothLE;
using Plugin.Messaging;
using Rg.Plugins.Popup.Contracts;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace AlvaNex.ViewModels.Cockpit.Pumps.VariAE
{
    using Common.PageModels.Cockpit.Pump;
    using Common.PageModels.Cockpit.Pump.VariAE;
    using Common.PageModels.Configuration.Pump.VariaE;
    using Common.PageModels.Log.Pump;
    using Common.Utilities.Abstractions;
    using System.Reactive.Subjects;

    /// <summary>
    /// Owns the BLE read session for one VariAE cockpit visit, while the child page view models
    /// only receive the values that ReadParameter produces.
    /// </summary>
    public class CockpitPumpsVariAERootPageViewModel : BaseCockpitPumpsRootPageViewModel
    {
        #region Private Variables
        private readonly IBleManager _bleManager;
        private readonly ICockpitPumpsVariAeManager _cockpitPumpsVariAEManager;
        private readonly IPopupNavigation _popupNavigation;
        private readonly SubscriptionToken _configureEventSubToken;
        private readonly SubscriptionToken _buttonSendEventSubToken;
        private readonly SubscriptionToken _connectionEstablishedSubToken;
        private readonly SubscriptionToken _connectionLostSubToken;
        /// <summary>
        /// Only touched in SetBleCharacteristic, where a null or empty list is replaced by a new
        /// empty list and a non-empty one is kept as it is.
        /// </summary>
        private List<ParameterTExternalEntity> _storedParameters;
        /// <summary>
        /// Received under the "Logs" navigation key and handed on unchanged to the configuration
        /// page.
        /// </summary>
        private List<LogEntryTExternalEntity> _logs;
        #endregion

        #region -- Public Properties --

        /// <summary>
        /// Stays null until SetCockpitPumpsVariAEOverviewPageViewModel is called, and ReadParameter
        /// uses ?. on it, so updates that arrive before then never reach this child.
        /// </summary>
        public CockpitPumpsVariAEOverviewPageViewModel CockpitPumpsVariAEOverviewPageViewModel { get; private set; }

        public CockpitPumpsVariAEStatusPageViewModel CockpitPumpsVariAEStatusPageViewModel { get; private set; }

        public CockpitPumpsVariAESettingsPageViewModel CockpitPumpsVariAESettingsPageViewModel { get; private set; }

        private CockpitPumpsVariAERootModel _rootModel;
        public CockpitPumpsVariAERootModel RootModel
        {
            get => _rootModel;
            set => SetProperty(ref _rootModel, value);
        }

        /// <summary>
        /// Used in ReadParameter as the previous parameter set for each merge, sent to both child
        /// view models, and forwarded to the configuration page.
        /// </summary>
        private List<ParameterTExternalEntity> _initialParameters;
        public List<ParameterTExternalEntity> InitialParameters
        {
            get => _initialParameters;
            set => SetProperty(ref _initialParameters, value);
        }

        /// <summary>
        /// Only filled from navigation and forwarded to the configuration page under the same
        /// "ParameterCharacteristics" key.
        /// </summary>
        private List<ParameterPumpVariACharacteristicExternalEntity> _parameterCharacteristicList;
        public List<ParameterPumpVariACharacteristicExternalEntity> ParameterCharacteristicList
        {
            get => _parameterCharacteristicList;
            set => SetProperty(ref _parameterCharacteristicList, value);
        }

        /// <summary>
        /// With allowsMultipleExecutions set to false, a command cannot start again while its
        /// previous run is still going.
        /// </summary>
        public AsyncCommand ConfigureCommand { get; }
        public AsyncCommand ShareCommand { get; }
        public AsyncCommand ToggleMenuCommand { get; }
        #endregion

        #region --- Overrides ---
        /// <summary>
        /// The e-mail body is built entirely by the manager from the current RootModel and the line
        /// separator that is passed in.
        /// </summary>
        protected override StringBuilder GetCockpitPumpsGeneratedEmailContentStringBuilder(string newLine) =>
            _cockpitPumpsVariAEManager.GenerateEmailContent(RootModel, newLine);

        /// <summary>
        /// Writes back into RootModel, so after this call SerialNumber is never null, for example a
        /// null value becomes "". RootModel itself must already be set.
        /// </summary>
        protected override string GetAndSetRootModelSerialNumber()
        {
            RootModel.SerialNumber = RootModel.SerialNumber ?? string.Empty;
            return RootModel.SerialNumber;
        }
        #endregion

        /// <summary>
        /// Each handler is an async lambda that becomes a fire-and-forget delegate, so the
        /// publisher does not wait for OnConfigure, OnButtonSend or the connection handlers to
        /// finish. The returned tokens are kept so that Destroy can unsubscribe exactly these
        /// handlers.
        /// </summary>
        public CockpitPumpsVariAERootPageViewModel(INavigationService navigationService,
                                                   INavigationHelperService navigationHelperService,
                                                   IAppCenterCustomService appCenterService,
                                                   IUserDialogs userDialogs,
                                                   Prism.Events.IEventAggregator eventAggregator,
                                                   IMessaging messagingPlugin,
                                                   IFileService fileService,
                                                   IBleManager bleManager,
                                                   ICockpitPumpsVariAeManager cockpitPumpsVariAEManager,
                                                   ILogPumpManager logPumpManager,
                                                   Rg.Plugins.Popup.Contracts.IPopupNavigation popupNavigation,
                                                   Managers.ISettingsManager settingsManager,
                                                   Services.IDeviceInfoService deviceInfoService,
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
            _cockpitPumpsVariAEManager = cockpitPumpsVariAEManager;
            _popupNavigation = popupNavigation;

            _configureEventSubToken = EventAggregator.GetEvent<PumpConfigurationEvent>().Subscribe(async () =>
            {
                await OnConfigure();
            });
            _buttonSendEventSubToken = EventAggregator.GetEvent<CockpitPumpVariAEButtonSendEvent>().Subscribe(async model =>
            {
                await OnButtonSend(model);
            });
            _connectionEstablishedSubToken = EventAggregator.GetEvent<ConnectionEstablishedEvent>().Subscribe(async () =>
            {
                await OnConnectionEstablished();
            });
            _connectionLostSubToken = EventAggregator.GetEvent<ConnectionLostEvent>().Subscribe(async () =>
            {
                await OnConnectionLost();
            });

            // ConfigureCommand and PumpConfigurationEvent both run the same OnConfigure.
            ConfigureCommand = new AsyncCommand(async () => await OnConfigure(), allowsMultipleExecutions: false);
            ShareCommand = new AsyncCommand(async () => await OnShare(), allowsMultipleExecutions: false);
            ToggleMenuCommand = new AsyncCommand(async () => await OnToggleMenu(), allowsMultipleExecutions: false);
        }

        /// <summary>
        /// Handles one BLE notification. It returns early when the packet has no data or RootModel
        /// is not set yet. If any decoded parameter has a null Value, the whole packet is dropped,
        /// so a partial read never overwrites the model. Otherwise the packet is merged with
        /// InitialParameters and mapped onto RootModel, and both children receive the new RootModel
        /// together with InitialParameters rather than the merged list.
        /// </summary>
        public void ReadParameter(CharacteristicGattResult result)
        {
            //Byte array returned
            if (result.Data == null || RootModel == null) return;

            var array = BitConverter.ToString(result.Data);
            var parameters = _bleManager.GetInitializeParameters(result.Data);
            if (parameters.Any(x => x.Value == null)) return;

            var prevParam = this.InitialParameters;
            parameters = CockpitManager.MapInitialPumpParametersToNewParameters(parameters, prevParam);
            var converted = _cockpitPumpsVariAEManager.MapParametersToModel(RootModel, parameters);
            // Only the first item of the tuple returned by the mapper is used, and assigning it
            // through the setter raises a property change.
            RootModel = converted.Item1;

            this.CockpitPumpsVariAEOverviewPageViewModel?.SetOverviewModelEvent(RootModel);
            this.CockpitPumpsVariAEOverviewPageViewModel?.SetParameterEvent(this.InitialParameters);

            this.CockpitPumpsVariAEStatusPageViewModel?.SetStatusModelEvent(RootModel);
            this.CockpitPumpsVariAEStatusPageViewModel?.SetParameterEvent(this.InitialParameters);
        }

        /// <summary>
        /// Returns true only when the device came back connected after the restart and exposes a
        /// read characteristic. Every path out of this method hides the loading dialog it shows.
        /// </summary>
        private async Task<bool> SetBleCharacteristic()
        {
            await Task.Delay(100);
            UserDialogs.ShowLoading(AppResources.Alert_Message_Loading);

            var device = await _bleManager.GetConnectedDevice();

            // Notifications on the old characteristic are turned off only while the device is
            // still connected, but the reference is cleared in every case.
            if (Characteristic != null && Characteristic.IsNotifying && device != null && device.Status == ConnectionStatus.Connected)
            {
                await Characteristic.DisableNotifications();
                NotifyDisposable?.Dispose();
            }
            Characteristic = null;

            // Set before RestartTheDevice is called. The flag belongs to the base class and is not
            // reset anywhere in this method.
            IsIntentionallyReconnecting = true;
            var deviceRestart = await _bleManager.RestartTheDevice(device);
            await Task.Delay(200);
            if (deviceRestart != null && deviceRestart.Status == ConnectionStatus.Connected)
            {
                var characteristicDevice = await _bleManager.GetDeviceReadCharacteristic(deviceRestart);

                // The type pattern also fails when GetDeviceReadCharacteristic returns null, so a
                // missing characteristic ends with false as well.
                if (characteristicDevice is not IGattCharacteristic characteristic)
                {
                    characteristicDevice = null;
                    UserDialogs.HideLoading();
                    return false;
                }

                _storedParameters = _storedParameters != null && _storedParameters.Any() 
                    ? _storedParameters 
                    : new List<ParameterTExternalEntity>();

                // Any earlier subscription is disposed first. Otherwise both the old and the new
                // subscription would feed ReadParameter and every packet would be applied twice.
                NotifyDisposable?.Dispose();
                NotifyDisposable = characteristicDevice.WhenNotificationReceived().Subscribe(result =>
                    {
                        ReadParameter(result);
                    }, OnException);

                DeviceStatusDisposable?.Dispose();
                // Only Disconnected and Connected are acted on, and any other status is ignored.
                // These are the same handlers that the ConnectionLostEvent and
                // ConnectionEstablishedEvent subscriptions call.
                DeviceStatusDisposable = deviceRestart.WhenStatusChanged().Subscribe(async connectionStatus =>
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
                });

                // Notifications are switched on only after both subscriptions exist, so the first
                // packet already has a subscriber.
                await characteristic.EnableNotifications();

                UserDialogs.HideLoading();
                // Characteristic is assigned only on success. After a failed attempt it stays null
                // from the reset above.
                this.Characteristic = characteristic;
                return true;
            }
            else
            {
                UserDialogs.HideLoading();
                return false;
            }
        }

        /// <summary>
        /// This triggers when connection is lost. This will show a popup telling the user they have lost connection
        /// </summary>
        /// <returns></returns>
        public override async Task AlertUserOfLostConnection()
        {
            // Only one lost-connection popup can exist at a time. The field is cleared again by
            // the final button command and by Destroy.
            if (LostConnectionAlertDialog != null) return;
            // IsManualDisconnect decides whether the popup shows the manual-disconnect text or the
            // lost-connection text.
            var contentText = this.IsManualDisconnect ? AppResources.Alert_Message_BLE_ManualDisconnect : AppResources.Alert_MessageBody_BLE_LostConnection;
            LostConnectionAlertDialog = DialogAlertSingle.Create(
                AppResources.Alert_Message_OK,
                contentText,
                AppResources.Alert_MessageHeader_BLE_LostConnection
                );

            LostConnectionAlertDialog.ButtonCommand = new DelegateCommand(() =>
            {
                LostConnectionAlertDialog = new DialogAlertSingle();
            });

            LostConnectionAlertDialog.ButtonText = AppResources.Alert_Message_OK;
            LostConnectionAlertDialog.Title = AppResources.Alert_MessageHeader_BLE_LostConnection;
            // This command replaces the earlier assignment. It clears the dialog field so a later
            // loss of connection can show a new popup, then publishes a Home menu navigation.
            // Exceptions from the publish are shown to the user and rethrown.
            LostConnectionAlertDialog.ButtonCommand = new AsyncCommand(async () =>
            {
                this.LostConnectionAlertDialog = null;
                this.EventAggregator.GetEvent<HamburgerMenuItemExecuteEvent>().Publish(new HamburgerMenuModel
                {
                    Menu = Common.Enum.HamburgerMenuValue.Home,
                    Parameters = null
                });
                
                try
                {
                    this.LostConnectionAlertDialog = null;
                    this.EventAggregator.GetEvent<HamburgerMenuItemExecuteEvent>().Publish(new HamburgerMenuModel
                    {
                        Menu = Common.Enum.HamburgerMenuValue.Home,
                        Parameters = null
                    });
                }
                catch (Exception ex)
                {
                    await UserDialogs.AlertAsync(ex.Message, null, AppResources.Alert_Message_Control_Close);
                    Console.WriteLine(ex);
                    throw;
                }
            });
            // The second argument of PushAsync turns off the popup animation.
            await _popupNavigation.PushAsync(LostConnectionAlertDialog, false);
        }

        #region --- Implement Lifecycle Events ---
        /// <summary>
        /// Each navigation key is optional, and a missing key leaves its property unchanged. A null
        /// RootModel from the parameters is ignored, but a present key with a null value does set
        /// InitialParameters, ParameterCharacteristicList or the logs to null. After that the BLE
        /// session is set up, and if that fails the user is alerted and sent to the home page.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            //Check if data passed
            if (parameters.ContainsKey("CockpitPumpsVariAERootModel"))
            {
                var result = parameters.GetValue<CockpitPumpsVariAERootModel>("CockpitPumpsVariAERootModel");
                if (result != null)
                {
                    RootModel = result;
                }
            }

            if (parameters.ContainsKey("InitialParameters"))
            {
                InitialParameters = parameters.GetValue<List<ParameterTExternalEntity>>("InitialParameters");
            }

            if (parameters.ContainsKey("ParameterCharacteristics"))
            {
                ParameterCharacteristicList = parameters.GetValue<List<ParameterPumpVariACharacteristicExternalEntity>>("ParameterCharacteristics");
            }
            if (parameters.ContainsKey("PumpLogRootModel"))
            {
                var pumpLogRootModel = parameters.GetValue<PumpLogRootModel>("PumpLogRootModel");
                this.LogRootModel = pumpLogRootModel;
            }

            if (parameters.ContainsKey("Logs"))
            {
                this._logs = parameters.GetValue<List<LogEntryTExternalEntity>>("Logs");
            }

            #region Characteristic subscription

            //Subscribed to Notifiy on this page
            var characteristicSet = await SetBleCharacteristic();
            if (!characteristicSet)
            {
                if (UserDialogs != null)
                {
                    await UserDialogs.AlertAsync(AppResources.Alert_Message_CantFetchData);
                }
                EventAggregator.GetEvent<MasterNavigationEvent>().Publish(new NavigationItemModel
                {
                    NavigationPath = "NavigationPage/HomePage",
                    Parameters = new NavigationParameters(),
                    IsModalNavigation = false
                });
                return;
            }
            #endregion       
        }

        /// <summary>
        /// Called when the page is destroyed
        /// </summary>
        /// <returns></returns>
        public override async void Destroy()
        {
            // Remove connection subscriptions
            await UnsubscribeFromCharacteristicNotifications();

            // Clearing the field means a popup that is still open no longer blocks
            // AlertUserOfLostConnection.
            LostConnectionAlertDialog = null;

            // These unsubscriptions run only after the awaited notification teardown has finished,
            // so events published in the meantime still reach this view model.
            EventAggregator.GetEvent<PumpConfigurationEvent>().Unsubscribe(_configureEventSubToken);
            EventAggregator.GetEvent<CockpitPumpVariAEButtonSendEvent>().Unsubscribe(_buttonSendEventSubToken);
            EventAggregator.GetEvent<ConnectionEstablishedEvent>().Unsubscribe(_connectionEstablishedSubToken);
            EventAggregator.GetEvent<ConnectionLostEvent>().Unsubscribe(_connectionLostSubToken);
        }
        #endregion

        #region --- Private Helpers ---

        /// <summary>
        /// Stops characteristic notifications before leaving, then opens the configuration wizard
        /// modally. nameof(InitialParameters) and nameof(CockpitPumpsVariAERootModel) produce the
        /// same key strings that OnNavigatedTo reads. CanExecuteCommand is false while this runs.
        /// </summary>
        private async Task OnConfigure()
        {
            CanExecuteCommand = false;
            await UnsubscribeFromCharacteristicNotifications();

            var data = _cockpitPumpsVariAEManager.MapToConfigurationModel(RootModel);
            var navParams = new NavigationParameters();
            navParams.Add(nameof(PumpConfigurationVariAWizardModel), data);
            navParams.Add(nameof(InitialParameters), this.InitialParameters);
            navParams.Add("ParameterCharacteristics", this.ParameterCharacteristicList);
            navParams.Add(nameof(CockpitPumpsVariAERootModel), this.RootModel);
            navParams.Add("Logs", this._logs);
            var navigationPath = "PumpConfigurationVariAForm1Page";
            this.EventAggregator.GetEvent<MasterNavigationEvent>().Publish(new NavigationItemModel
            {
                NavigationPath = navigationPath,
                Parameters = navParams,
                IsModalNavigation = true
            });
            CanExecuteCommand = true;
        }

        /// <summary>
        /// Sends one VariA parameter, identified by model.ParameterId, as a Number value. If there
        /// is no connected device or no write characteristic, nothing is sent and no message is
        /// shown. The explicit cast to long drops any fractional part when Value is a floating
        /// type, so 12.9 would be sent as 12.
        /// </summary>
        public async Task OnButtonSend(CockpitPumpVariAEButtonSendModel model)
        {
            var device = await _bleManager.GetConnectedDevice();
            if (device != null)
            {
                var characteristic = await _bleManager.GetDeviceWriteCharacteristic(device);
                if (characteristic != null)
                {
                    var parameters = new ParametersTExternalEntity();
                    parameters.Parameters.Add(new ParameterTExternalEntity
                    {
                        IdCase = ExternalIdOneofCaseValue.VariA,
                        VariA = model.ParameterId,
                        Value = new ValueTExternalEntity
                        {
                            Number = (long)model.Value,
                            ValueCase = ExternalValueOneofCaseValue.Number
                        }
                    });

                    await _bleManager.WriteCommand(parameters, characteristic, ExternalIdOneofCaseValue.VariA);
                }
            }
        }

        /// <summary>
        /// Only publishes HamburgerTappedEvent, and any exception from the publish is shown in an
        /// alert and written to the console.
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
                await UserDialogs.AlertAsync(e.Message, null, AppResources.Alert_Message_Control_Close);
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// ReadParameter pushes its model and parameter updates to the view model set here, and
        /// passing null stops those updates.
        /// </summary>
        public void SetCockpitPumpsVariAEOverviewPageViewModel(CockpitPumpsVariAEOverviewPageViewModel vm)
        {
            this.CockpitPumpsVariAEOverviewPageViewModel = vm;
        }

        /// <summary>
        /// Like the overview child, this view model receives RootModel and InitialParameters from
        /// every accepted notification.
        /// </summary>
        public void SetCockpitPumpsVariAEStatusPageViewModel(CockpitPumpsVariAEStatusPageViewModel vm)
        {
            this.CockpitPumpsVariAEStatusPageViewModel = vm;
        }
        
        /// <summary>
        /// Only stored. ReadParameter never sends updates to the settings view model.
        /// </summary>
        public void SetCockpitPumpsVariAESettingsPageViewModel(CockpitPumpsVariAESettingsPageViewModel vm)
        {
            this.CockpitPumpsVariAESettingsPageViewModel = vm;
        }

        /// <summary>
        /// Error callback for the notification stream, which shows the full exception text, stack
        /// trace included, in an alert.
        /// </summary>
        private void OnException(Exception ex)
        {
            UserDialogs.Alert(ex.ToString());
        }
        #endregion
    }
}
