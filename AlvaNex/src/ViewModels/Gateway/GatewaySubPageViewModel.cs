/*
 * Runs the connection page for a gateway device chosen elsewhere: on arrival it reads the device
 * and the requesting page name from the navigation parameters, subscribes to the device's
 * connection status and starts a connection. When the status becomes Connected, a helper decides
 * whether the device is a Dismessa device; if so, the device goes to the Dismessa manager and a
 * Dismessa page item is published. Otherwise the device's GATT services are checked against the
 * services the BLE manager lists, and on a match the device parameters are read, mapped per
 * profile (ControlUnit, ModulA, VariA) and per requesting page (Configuration, Cockpit, Log),
 * published through GatewayParametersEvent, and the page goes back. A failed check, or Progress
 * reaching 1 before a connection is accepted, shows an alert and goes back. The status
 * subscription lives in DestroyWith, which Destroy and that Progress path dispose.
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
using AlvaNex.Common.PageModels.Cockpit.ControlUnit;
using AlvaNex.Common.PageModels.Cockpit.Pump.ModulA;
using AlvaNex.Common.PageModels.Cockpit.Pump.VariAE;
using AlvaNex.Common.PageModels.Configuration.Pump.ModulA;
using AlvaNex.Common.PageModels.Configuration.Pump.VariaE;
using AlvaNex.Common.PageModels.InitialStartup;
using AlvaNex.Common.PageModels.Log.ControlUnit;
using AlvaNex.Common.PageModels.Log.Pump;
using AlvaNex.Common.Utilities;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.Entities;
using AlvaNex.Entities.External;
using AlvaNex.Events;
using AlvaNex.ItemModels;
using AlvaNex.Localization.Resources;
using AlvaNex.Managers;
using AlvaNex.Managers.Abstractions;
using Plugin.BluetoothLE;
using Prism.Common;
using Prism.Events;
using Prism.Navigation;
using ReactiveUI;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace AlvaNex.ViewModels.Gateway
{
    /// <summary>
    /// View model behind the gateway connection page; its work starts in OnNavigatedTo and
    /// continues through the status callback, so nothing happens until the page is navigated to
    /// with a device.
    /// </summary>
    public class GatewaySubPageViewModel : ViewModelBase, IGatewaySubPageViewModel
    {
        /// <summary>
        /// Used here only to stop scanning, both on the Progress path and in Destroy.
        /// </summary>
        private readonly IAdapter _adapter;
        private readonly IBleManager _bleManager;
        private readonly IParameterDataCacheManager _parameterDataCacheManager;
        private readonly IGatewaySubPageManager _gatewaySubPageManager;
        private readonly ISettingsManager _settingsManager;
        /// <summary>
        /// Decides whether the connected device is a Dismessa device; its answer also sets
        /// IsConnected in IsDismessaDeviceAsync.
        /// </summary>
        private readonly IGatewaySubViewModelDismessaHelper _gatewaySubViewModelDismessaHelper;
        /// <summary>
        /// Receives the Dismessa device in NavigateToDismessaPageAsync; its subject is pushed false
        /// at construction and when a Dismessa check fails.
        /// </summary>
        private readonly IDismessaManager _dismessaManager;
        /// <summary>
        /// Guard for GoBackOnErrorAsync: while an error alert is open, a second error (for example
        /// Progress reaching 1 during a failed service check) neither shows another alert nor
        /// navigates back twice.
        /// </summary>
        private bool _isPopupShow;
        /// <summary>
        /// True while OnExit reads parameters from the device; DeviceConnectionStatusCallback
        /// ignores Connected events while it is set, so a status change during the read does not
        /// start a second device check.
        /// </summary>
        private bool _isAcquiringData = false;

        /// <summary>
        /// Holds the device status subscription made in OnNavigatedTo. Once disposed, a
        /// CompositeDisposable disposes anything added to it straight away, so a later subscription
        /// added here would end at once.
        /// </summary>
        private CompositeDisposable DestroyWith { get; } = new CompositeDisposable();

        /// <summary>
        /// Requesting page name taken from "PageNameParameter". OnExit switches on it, and the
        /// Dismessa path turns it into a NameRequest; when it stays empty, OnExit reads no
        /// parameters and only goes back.
        /// </summary>
        private string _pageNameParam = string.Empty;

        private GatewayDeviceItemModel _gateway;
        /// <summary>
        /// Selected gateway; OnNavigatedTo replaces it, and its Device is used for the status
        /// subscription, the connection and the GATT lookups.
        /// </summary>
        public GatewayDeviceItemModel Gateway
        {
            get => _gateway;
            set => SetProperty(ref _gateway, value);
        }

        private bool _isConnected;
        /// <summary>
        /// Set true by the service check or the Dismessa helper. The Progress setter reads it to
        /// tell a finished timeout from a finished connection.
        /// </summary>
        public bool IsConnected
        {
            get => _isConnected;
            set => SetProperty(ref _isConnected, value);
        }

        /// <summary>
        /// Starts at 1; nothing in this class changes it.
        /// </summary>
        private double _animatedProgress = 1;
        public double AnimatedProgress
        {
            get => _animatedProgress;
            set => SetProperty(ref _animatedProgress, value);
        }

        private double _progress;
        /// <summary>
        /// Progress of the connection animation. Reaching exactly 1 while IsConnected is still
        /// false counts as a failed connection.
        /// </summary>
        public double Progress
        {
            get => _progress;
            set
            {
                // double.Equals against 1 is exact, so only a value of precisely 1.0 triggers
                // this; 0.999 does not.
                if (value.Equals(1) && !IsConnected)
                {
                    // Dispatched, so the setter returns at once and SetProperty below stores the
                    // value before this block runs. Disposing the subscription first stops status
                    // events from the cancelled connection reaching
                    // DeviceConnectionStatusCallback; stopping the scan and the error alert with
                    // go-back follow.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        DestroyWith?.Dispose();
                        _adapter.StopScan();
                        await GoBackOnErrorAsync(AppResources.ConnectToGateway_Connection_Failed);
                    });
                }

                SetProperty(ref _progress, value);
            }
        }

        /// <summary>
        /// Starts at 20000 and drops to 300 once a device is accepted, in CheckDeviceIfAllowed or
        /// NavigateToDismessaPageAsync.
        /// </summary>
        private double _animationLength = 20 * 1000;
        public double AnimationLength
        {
            get => _animationLength;
            set => SetProperty(ref _animationLength, value);
        }

        /// <summary>
        /// Run from OnNavigatedTo without being awaited; any result arrives through the status
        /// subscription.
        /// </summary>
        public AsyncCommand ConnectToDeviceCommand { get; private set; }
        /// <summary>
        /// Run from CheckDeviceIfAllowed after a successful check; it reads parameters and goes
        /// back.
        /// </summary>
        public AsyncCommand ExitCommand { get; private set; }

        public GatewaySubPageViewModel(
            INavigationService navigationService,
            INavigationHelperService navigationHelperService,
            IAppCenterCustomService appCenterService,
            IUserDialogs userDialogs,
            IEventAggregator eventAggregator,
            IAdapter adapter,
            IBleManager bleManager,
            IParameterDataCacheManager parameterDataCacheManager,
            IGatewaySubPageManager gatewaySubPageManager,
            ISettingsManager settingsManager,
            IGatewaySubViewModelDismessaHelper gatewaySubViewModelDismessaHelper,
            IDismessaManager dismessaManager)
            : base(navigationService,
                  navigationHelperService,
                  appCenterService,
                  userDialogs,
                  eventAggregator)
        {
            _adapter = adapter;
            _bleManager = bleManager;
            _parameterDataCacheManager = parameterDataCacheManager;
            _gatewaySubPageManager = gatewaySubPageManager;
            _settingsManager = settingsManager;
            _gatewaySubViewModelDismessaHelper = gatewaySubViewModelDismessaHelper;
            _dismessaManager = dismessaManager;

            // Commands are created before any navigation, so OnNavigatedTo can run
            // ConnectToDeviceCommand right away.
            ConnectToDeviceCommand = new AsyncCommand(OnConnectToDevice);
            ExitCommand = new AsyncCommand(OnExit);

            // Each new instance publishes false first, so Dismessa subscribers start from "not
            // connected" until NavigateToDismessaPageAsync hands over a device.
            _dismessaManager.DismessaIsConnectedSubject.OnNext(false);
        }

        /// <summary>
        /// Starts a connection only from the Disconnected state; in Connecting or Connected it does
        /// nothing and relies on the status stream. Any exception, including one from a null
        /// Gateway.Device, becomes an alert with the exception message, and the command itself
        /// completes normally.
        /// </summary>
        private async Task OnConnectToDevice()
        {
            try
            {
                AppCenterService.TrackEvent($"GatewaySubPage - ExecuteConnectToDeviceCommand");

                if (Gateway.Device.Status == ConnectionStatus.Disconnected)
                {
                    // Returns without waiting for the link; the Connected status reaches
                    // DeviceConnectionStatusCallback through the subscription made in
                    // OnNavigatedTo.
                    _bleManager.ConnectToDevice(Gateway.Device);

                    // Both flags are written only after ConnectToDevice returned without throwing,
                    // so a throwing call leaves the stored settings as they were.
                    _settingsManager.SetValue("IsBluetoothManualDisconnect", false);
                    _settingsManager.SetValue("IsDismessaDeviceConnected", true);
                }
            }
            catch (Exception e)
            {
                await UserDialogs.AlertAsync(e.Message, okText: AppResources.Alert_Message_Control_Close);
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// Reads parameters for the requesting page, lets the matching helper publish a navigation
        /// item, then goes back carrying "ShouldExitConnection". The helpers catch their own
        /// errors, so the go-back still runs after a failed read.
        /// </summary>
        private async Task OnExit()
        {
            AppCenterService.TrackEvent($"GatewaySubPage - ExecuteExitCommand");

            var parameters = new NavigationParameters
            {
                {
                    "ShouldExitConnection", string.Empty
                }
            };

            // Set before any device read so Connected events arriving during the read are ignored
            // by DeviceConnectionStatusCallback.
            _isAcquiringData = true;

            if (!string.IsNullOrEmpty(_pageNameParam))
            {
                // Case-sensitive string match: "cockpit" in lower case falls to the default
                // branch.
                switch (_pageNameParam)
                {
                    case "Configuration":
                        {
                            await ConfigurationNavigationAsync();
                        }
                        break;
                    case "Cockpit":
                        {
                            await CockpitNavigationAsync();
                        }
                        break;
                    case "Log":
                        {
                            await LogNavigationAsync();
                        }
                        break;

                    // Any other non-empty name only fills the parameter cache; no navigation item
                    // is published.
                    default:
                        {
                            UserDialogs.ShowLoading(AppResources.Alert_Message_Loading);

                            // Read errors go to the callback as an alert, and the returned tuple
                            // is ignored here.
                            await _parameterDataCacheManager.GetAndCacheParameters(restartDevice: false,
                                (ex) => UserDialogs.Alert(ex.ToString()));

                            UserDialogs.HideLoading();
                        }
                        break;
                }
            }

            // Cleared before the go-back, so Connected events after this point are handled again.
            _isAcquiringData = false;
            // Result may be null; only a non-null, unsuccessful result is turned into an exception
            // thrown from the command.
            var result = await NavigationUtilities.GoBackAsync(NavigationService, parameters, null, false);
            if (result != null && !result.Success)
            {
                throw result.Exception;
            }
        }

        /// <summary>
        /// Walks the services listed by the BLE manager in order and stops at the first one whose
        /// "Notification" characteristic UUID matches a characteristic found on the device, marking
        /// IsConnected. A service that throws during lookup sets IsConnected false and the loop
        /// moves on. With no match, an error alert goes back; with a match, ExitCommand runs after
        /// a pause.
        /// </summary>
        async Task CheckDeviceIfAllowed()
        {
            AppCenterService.TrackEvent($"GatewaySubPage - CheckDeviceIfAllowed");
            var services = _bleManager.GetAvailableServices();
            foreach (var service in services)
            {
                // Parsed outside the try, so a malformed service UUID is not caught by the catch
                // below.
                var serviceUuid = Guid.Parse(service.Uuid);
                try
                {
                    // Null when the device does not expose this service; that service is then
                    // skipped without changing IsConnected.
                    var gattService = await Gateway.Device.GetKnownService(serviceUuid);
                    if (gattService != null)
                    {
                        var characteristic = await gattService.DiscoverCharacteristics();
                        // Only the first characteristic entry with Role "Notification" is
                        // compared; a service without one can never set IsConnected.
                        var entity = service.Characteristics.FirstOrDefault(x => x.Role == "Notification");

                        if (entity != null)
                        {
                            var uuid = characteristic.Uuid;
                            // The device UUID is formatted with hyphens and upper-cased, so the
                            // stored entry must use the same form: a discovered
                            // 0000abcd-0000-1000-8000-00805f9b34fb matches only
                            // "0000ABCD-0000-1000-8000-00805F9B34FB", not a lower-case entry.
                            if (uuid.ToString().ToUpper() == entity.Uuid)
                            {
                                IsConnected = true;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    IsConnected = false;
                }

                if (IsConnected)
                {
                    AppCenterService.TrackEvent($"GatewaySubPage - CheckDeviceIfAllowed", new Dictionary<string, string> { { "IsConnected", "true" } });
                    // A shorter animation length lets the progress animation finish soon after the
                    // match.
                    AnimationLength = 300;
                    break;
                }
            }

            if (!IsConnected)
            {
                // Reached when every listed service failed, was absent or did not match; this
                // alert also cancels the connection.
                await GoBackOnErrorAsync(AppResources.Alert_Message_BLE_NotCompatible);
            }
            else
            {
                // A 2000 ms pause before reading parameters and leaving.
                await Task.Delay(2000);
                AppCenterService.TrackEvent($"GatewaySubPage - CheckDeviceIfAllowed", new Dictionary<string, string> { { "IsConnected", "true" } });
                // Not awaited, so this method returns while OnExit still reads parameters;
                // _isAcquiringData keeps status events from starting another check meanwhile.
                ExitCommand?.ExecuteAsync();
            }
        }

        /// <summary>
        /// Cancels the device connection before showing the alert, and goes back only after the
        /// user dismisses it. The flag is reset only after the go-back finishes, so errors raised
        /// in the meantime are dropped.
        /// </summary>
        async Task GoBackOnErrorAsync(string errorMessage)
        {
            AppCenterService.TrackEvent($"GatewaySubPage - GoBackOnErrorAsync", new Dictionary<string, string> { { "errorMessage", errorMessage } });
            if (!_isPopupShow)
            {
                _isPopupShow = true;
                Gateway.Device.CancelConnection();
                await UserDialogs.AlertAsync(errorMessage);
                await NavigationUtilities.GoBackAsync(NavigationService, null, null, false);
                _isPopupShow = false;
            }
        }

        /// <summary>
        /// Reads the parameter tuple (Item1 communication info, Item2 parameters, Item3 logs) and,
        /// by profile, builds a setup wizard model published as a modal navigation item. Item1 and
        /// Item2 must be non-null; Item3 may be null and is passed on as is. A profile matching no
        /// branch publishes nothing. Exceptions are sent to error tracking and not rethrown, and
        /// the finally block hides the loading dialog on every path.
        /// </summary>
        async Task ConfigurationNavigationAsync()
        {
            try
            {
                UserDialogs.ShowLoading(AppResources.Alert_Message_Loading);

                var parameterDataCache = await _parameterDataCacheManager.GetAndCacheParameters(restartDevice: false,
                    (ex) => UserDialogs.Alert(ex.ToString()));

                if (parameterDataCache != null && parameterDataCache.Item1 != null && parameterDataCache.Item2 != null)
                {
                    var initCommunication = parameterDataCache.Item1;
                    var initParameters = parameterDataCache.Item2;
                    var initLogs = parameterDataCache.Item3;

                    if (initCommunication != null)
                    {
                        var parameters = new NavigationParameters();

                        if (initCommunication.ProfileId == ExternalComProfileValue.ControlUnit)
                        {
                            var wizardModel = new InitialStartupWizardModel();
                            // The mapper returns the filled model as Item1 and the parameter
                            // characteristics as Item2; both are passed on in the parameters.
                            var modelResult = _gatewaySubPageManager.MapParametersToInitialStartupWizardModel(wizardModel, initParameters);

                            // The connected device's Uuid is stamped on the wizard model so the
                            // next page knows which device it is configuring.
                            var device = await _bleManager.GetConnectedDevice();
                            wizardModel = modelResult.Item1;
                            wizardModel.SelectedDeviceUuid = device.Uuid;

                            var logRootModel = new ControlUnitLogRootModel();
                            logRootModel = _gatewaySubPageManager.MapParametersToControlUnitLogRootModel(logRootModel, initLogs);

                            parameters.Add("ControlUnitLogRootModel", logRootModel);
                            parameters.Add("InitialStartupWizardModel", wizardModel);
                            parameters.Add("ParameterCharacteristics", modelResult.Item2);
                            parameters.Add("InitialParameters", initParameters);
                            var initialStartupForm1CustomerInfoPageModel = new NavigationItemModel
                            {
                                NavigationPath = "InitialStartupForm1CustomerInfoPage",
                                Parameters = parameters,
                                IsModalNavigation = true
                            };
                            // Only publishes the navigation item; this method does no navigation
                            // itself, and the go-back happens later in OnExit.
                            EventAggregator.GetEvent<GatewayParametersEvent>().Publish(initialStartupForm1CustomerInfoPageModel);

                            UserDialogs.HideLoading();
                        }
                        else if (initCommunication.ProfileId == ExternalComProfileValue.ModulA)
                        {
                            var wizardModel = new PumpConfigurationModulAWizardModel();
                            var modelResult = _gatewaySubPageManager.MapParametersToPumpConfigurationModulAWizardModel(wizardModel, initParameters);

                            var device = await _bleManager.GetConnectedDevice();
                            wizardModel = modelResult.Item1;
                            wizardModel.SelectedDeviceUuid = device.Uuid;

                            var cockpitPumpModulARootModel = new CockpitPumpsModulARootModel();
                            // A cockpit model is mapped alongside the wizard and passed on with
                            // it; only Item1 of that mapping is kept.
                            cockpitPumpModulARootModel = _gatewaySubPageManager.MapParametersToCockpitPumpsModulARootModel(cockpitPumpModulARootModel, initParameters).Item1;

                            parameters.Add("PumpConfigurationModulAWizardModel", wizardModel);
                            parameters.Add("ParameterCharacteristics", modelResult.Item2);
                            parameters.Add("InitialParameters", initParameters);
                            parameters.Add("Logs", initLogs);
                            parameters.Add("CockpitPumpsModulARootModel", cockpitPumpModulARootModel);
                            var pumpConfigurationModulAForm1PageModel = new NavigationItemModel
                            {
                                NavigationPath = "PumpConfigurationModulAForm1Page",
                                Parameters = parameters,
                                IsModalNavigation = true
                            };
                            EventAggregator.GetEvent<GatewayParametersEvent>().Publish(pumpConfigurationModulAForm1PageModel);

                            UserDialogs.HideLoading();
                        }
                        else if (initCommunication.ProfileId == ExternalComProfileValue.VariA)
                        {
                            var wizardModel = new PumpConfigurationVariAWizardModel();
                            var modelResult = _gatewaySubPageManager.MapParametersToPumpConfigurationVariAWizardModel(wizardModel, initParameters);

                            var device = await _bleManager.GetConnectedDevice();
                            wizardModel = modelResult.Item1;
                            wizardModel.SelectedDeviceUuid = device.Uuid;

                            var cockpitPumpVariAERootModel = new CockpitPumpsVariAERootModel();
                            cockpitPumpVariAERootModel = _gatewaySubPageManager.MapParametersToCockpitPumpsVariAERootModel(cockpitPumpVariAERootModel, initParameters).Item1;

                            parameters.Add("PumpConfigurationVariAWizardModel", wizardModel);
                            parameters.Add("ParameterCharacteristics", modelResult.Item2);
                            parameters.Add("InitialParameters", initParameters);
                            parameters.Add("Logs", initLogs);
                            parameters.Add("CockpitPumpsVariAERootModel", cockpitPumpVariAERootModel);
                            var pumpConfigurationVariAForm1PageModel = new NavigationItemModel
                            {
                                NavigationPath = "PumpConfigurationVariAForm1Page",
                                Parameters = parameters,
                                IsModalNavigation = true
                            };
                            EventAggregator.GetEvent<GatewayParametersEvent>().Publish(pumpConfigurationVariAForm1PageModel);

                            UserDialogs.HideLoading();
                        }
                    }
                    else
                    {
                        UserDialogs.HideLoading();
                        await UserDialogs.AlertAsync(AppResources.Alert_Message_CantGetParameters, okText: AppResources.Alert_Message_BLE_Permission_Ok);
                    }
                }
            }
            catch (Exception ex)
            {
                var properties = new Dictionary<string, string>
                {
                    {"exception", ex.Message},
                    {"viewModel", "GatewaySubPageViewModel" },
                    {"method", "GatewaySubPageNavigation" }
                };
                AppCenterService.TrackError(new Exception(ex.Message), properties);
            }
            finally
            {
                UserDialogs.HideLoading();
            }
        }

        /// <summary>
        /// Same read as ConfigurationNavigationAsync, but each profile gets a cockpit root model
        /// plus a log root model, published as a non-modal NavigationPage path. Errors are tracked
        /// with method name "CockpitNavigation", and the loading dialog is hidden in finally.
        /// </summary>
        async Task CockpitNavigationAsync()
        {
            try
            {
                UserDialogs.ShowLoading(AppResources.Alert_Message_Loading);

                var parameterDataCache = await _parameterDataCacheManager.GetAndCacheParameters(restartDevice: false,
                    (ex) => UserDialogs.Alert(ex.ToString()));

                if (parameterDataCache != null && parameterDataCache.Item1 != null && parameterDataCache.Item2 != null)
                {
                    var initCommunication = parameterDataCache.Item1;
                    var initParameters = parameterDataCache.Item2;
                    var initLogs = parameterDataCache.Item3;

                    if (initCommunication != null)
                    {
                        var parameters = new NavigationParameters();

                        if (initCommunication.ProfileId == ExternalComProfileValue.ControlUnit)
                        {
                            // ParameterCharacteristics is taken from this mapping's Item2, not
                            // from a wizard mapping.
                            var _rootModel = new CockpitControlUnitRootModel();
                            var rootModelResult = _gatewaySubPageManager.MapParametersToCockpitControlUnitRootModel(_rootModel, initParameters);

                            var logRootModel = new ControlUnitLogRootModel();
                            logRootModel = _gatewaySubPageManager.MapParametersToControlUnitLogRootModel(logRootModel, initLogs);

                            var rootModel = rootModelResult.Item1;

                            var device = await _bleManager.GetConnectedDevice();
                            rootModel.SelectedDeviceUuid = device.Uuid;

                            parameters.Add("CockpitControlUnitRootModel", rootModel);
                            parameters.Add("InitialParameters", initParameters);
                            parameters.Add("ParameterCharacteristics", rootModelResult.Item2);
                            parameters.Add("ControlUnitLogRootModel", logRootModel);
                            parameters.Add("Logs", initLogs);
                            var controlUnitLogRootModel = new NavigationItemModel
                            {
                                NavigationPath = "NavigationPage/CockpitControlUnitRootPage",
                                Parameters = parameters,
                                IsModalNavigation = false
                            };
                            EventAggregator.GetEvent<GatewayParametersEvent>().Publish(controlUnitLogRootModel);

                            UserDialogs.HideLoading();
                        }
                        else if (initCommunication.ProfileId == ExternalComProfileValue.ModulA)
                        {
                            var _rootModel = new CockpitPumpsModulARootModel();
                            var rootModelResult = _gatewaySubPageManager.MapParametersToCockpitPumpsModulARootModel(_rootModel, initParameters);

                            var rootModel = rootModelResult.Item1;

                            var logRootModel = new PumpLogRootModel();
                            logRootModel = _gatewaySubPageManager.MapParametersToPumpLogRootModel(logRootModel, initLogs);
                            // The pump log model gets the profile so the log page can tell a
                            // ModulA pump from a VariA pump.
                            logRootModel.ProfileId = initCommunication.ProfileId;

                            // Awaited after both mappings, so a failure here leaves nothing
                            // published.
                            var device = await _bleManager.GetConnectedDevice();
                            rootModel.SelectedDeviceUuid = device.Uuid;

                            parameters.Add("CockpitPumpsModulARootModel", rootModel);
                            parameters.Add("InitialParameters", initParameters);
                            parameters.Add("ParameterCharacteristics", rootModelResult.Item2);
                            parameters.Add("PumpLogRootModel", logRootModel);
                            parameters.Add("Logs", initLogs);
                            var cockpitPumpsModulARootModel = new NavigationItemModel
                            {
                                NavigationPath = "NavigationPage/CockpitPumpsModulARootPage",
                                Parameters = parameters,
                                IsModalNavigation = false
                            };
                            EventAggregator.GetEvent<GatewayParametersEvent>().Publish(cockpitPumpsModulARootModel);

                            UserDialogs.HideLoading();
                        }
                        else if (initCommunication.ProfileId == ExternalComProfileValue.VariA)
                        {
                            var _rootModel = new CockpitPumpsVariAERootModel();
                            var rootModelResult = _gatewaySubPageManager.MapParametersToCockpitPumpsVariAERootModel(_rootModel, initParameters);

                            var rootModel = rootModelResult.Item1;

                            var logRootModel = new PumpLogRootModel();
                            logRootModel = _gatewaySubPageManager.MapParametersToPumpLogRootModel(logRootModel, initLogs);
                            logRootModel.ProfileId = initCommunication.ProfileId;

                            var device = await _bleManager.GetConnectedDevice();
                            rootModel.SelectedDeviceUuid = device.Uuid;

                            parameters.Add("CockpitPumpsVariAERootModel", rootModel);
                            parameters.Add("InitialParameters", initParameters);
                            parameters.Add("ParameterCharacteristics", rootModelResult.Item2);
                            parameters.Add("PumpLogRootModel", logRootModel);
                            parameters.Add("Logs", initLogs);
                            var cockpitPumpsVariAERootModel = new NavigationItemModel
                            {
                                NavigationPath = "NavigationPage/CockpitPumpsVariAERootPage",
                                Parameters = parameters,
                                IsModalNavigation = false
                            };
                            EventAggregator.GetEvent<GatewayParametersEvent>().Publish(cockpitPumpsVariAERootModel);

                            UserDialogs.HideLoading();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var properties = new Dictionary<string, string>
                {
                    {"exception", ex.Message},
                    {"viewModel", "GatewaySubPageViewModel" },
                    {"method", "CockpitNavigation" }
                };
                AppCenterService.TrackError(new Exception(ex.Message), properties);
            }
            finally
            {
                UserDialogs.HideLoading();
            }
        }

        /// <summary>
        /// Like CockpitNavigationAsync, but opens a log page. ControlUnit gets the same parameter
        /// set as its cockpit page under ControlUnitLogRootPage, while ModulA and VariA share
        /// PumpLogRootPage and differ only in which cockpit model key is added.
        /// </summary>
        async Task LogNavigationAsync()
        {
            try
            {
                UserDialogs.ShowLoading(AppResources.Alert_Message_Loading);

                var parameterDataCache = await _parameterDataCacheManager.GetAndCacheParameters(restartDevice: false,
                    (ex) => UserDialogs.Alert(ex.ToString()));

                if (parameterDataCache != null && parameterDataCache.Item1 != null && parameterDataCache.Item2 != null)
                {
                    var initCommunication = parameterDataCache.Item1;
                    var initParameters = parameterDataCache.Item2;
                    var initLogs = parameterDataCache.Item3;

                    if (initCommunication != null)
                    {
                        var parameters = new NavigationParameters();

                        if (initCommunication.ProfileId == ExternalComProfileValue.ControlUnit)
                        {
                            var _rootModel = new CockpitControlUnitRootModel();
                            var rootModelResult = _gatewaySubPageManager.MapParametersToCockpitControlUnitRootModel(_rootModel, initParameters);

                            var logRootModel = new ControlUnitLogRootModel();
                            logRootModel = _gatewaySubPageManager.MapParametersToControlUnitLogRootModel(logRootModel, initLogs);

                            var rootModel = rootModelResult.Item1;

                            var device = await _bleManager.GetConnectedDevice();
                            rootModel.SelectedDeviceUuid = device.Uuid;

                            parameters.Add("CockpitControlUnitRootModel", rootModel);
                            parameters.Add("InitialParameters", initParameters);
                            parameters.Add("ParameterCharacteristics", rootModelResult.Item2);
                            parameters.Add("ControlUnitLogRootModel", logRootModel);
                            parameters.Add("Logs", initLogs);
                            var cockpitControlUnitLogRootModel = new NavigationItemModel
                            {
                                NavigationPath = "NavigationPage/ControlUnitLogRootPage",
                                Parameters = parameters,
                                IsModalNavigation = false
                            };
                            EventAggregator.GetEvent<GatewayParametersEvent>().Publish(cockpitControlUnitLogRootModel);

                            UserDialogs.HideLoading();
                        }
                        else if (initCommunication.ProfileId == ExternalComProfileValue.ModulA
                            || initCommunication.ProfileId == ExternalComProfileValue.VariA)
                        {
                            var logRootModel = new PumpLogRootModel();
                            logRootModel = _gatewaySubPageManager.MapParametersToPumpLogRootModel(logRootModel, initLogs);
                            logRootModel.ProfileId = initCommunication.ProfileId;

                            var device = await _bleManager.GetConnectedDevice();
                            // Here the device Uuid is stamped on the log model instead of a
                            // cockpit model.
                            logRootModel.SelectedDeviceUuid = device.Uuid;

                            parameters.Add("PumpLogRootModel", logRootModel);
                            parameters.Add("Logs", initLogs);
                            parameters.Add("InitialParameters", initParameters);

                            // Picks the cockpit model key by profile; ParameterCharacteristics
                            // comes from whichever mapping ran, so exactly one of the two keys is
                            // present.
                            if (logRootModel.ProfileId == ExternalComProfileValue.ModulA)
                            {
                                var _rootModel = new CockpitPumpsModulARootModel();
                                var rootModelResult = _gatewaySubPageManager.MapParametersToCockpitPumpsModulARootModel(_rootModel, initParameters);

                                parameters.Add("CockpitPumpsModulARootModel", rootModelResult.Item1);
                                parameters.Add("ParameterCharacteristics", rootModelResult.Item2);
                            }
                            else if (logRootModel.ProfileId == ExternalComProfileValue.VariA)
                            {
                                var _rootModel = new CockpitPumpsVariAERootModel();
                                var rootModelResult = _gatewaySubPageManager.MapParametersToCockpitPumpsVariAERootModel(_rootModel, initParameters);

                                parameters.Add("CockpitPumpsVariAERootModel", rootModelResult.Item1);
                                parameters.Add("ParameterCharacteristics", rootModelResult.Item2);
                            }

                            var pumpLogRootModel = new NavigationItemModel
                            {
                                NavigationPath = "NavigationPage/PumpLogRootPage",
                                Parameters = parameters,
                                IsModalNavigation = false
                            };
                            EventAggregator.GetEvent<GatewayParametersEvent>().Publish(pumpLogRootModel);

                            UserDialogs.HideLoading();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var properties = new Dictionary<string, string>
                {
                    {"exception", ex.Message},
                    {"viewModel", "GatewaySubPageViewModel" },
                    {"method", "LogNavigation" }
                };
                AppCenterService.TrackError(new Exception(ex.Message), properties);
            }
            finally
            {
                UserDialogs.HideLoading();
            }
        }

        /// <summary>
        /// Keeps the default Gateway unless "SelectedGatewayDevice" is passed, stores the
        /// requesting page name, subscribes to status changes and only then starts the connection,
        /// so a Connected event after the connect call is not missed.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            AppCenterService.TrackEvent($"GatewaySubPage - OnNavigatedTo");

            base.OnNavigatedTo(parameters);

            Gateway = new GatewayDeviceItemModel();

            if (parameters.ContainsKey("SelectedGatewayDevice"))
            {
                Gateway = parameters.GetValue<GatewayDeviceItemModel>("SelectedGatewayDevice");
            }

            if (parameters.ContainsKey("PageNameParameter"))
            {
                _pageNameParam = parameters.GetValue<string>("PageNameParameter");
            }

            // Status events are observed on the main scheduler, and the subscription is tied to
            // DestroyWith so Destroy or the Progress timeout ends it.
            Gateway.Device
                .WhenStatusChanged()
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(async status =>
                {
                    await DeviceConnectionStatusCallback(status);
                })
                .DisposeWith(DestroyWith);

            // Not awaited; OnNavigatedTo returns as soon as the connection has been started.
            ConnectToDeviceCommand?.ExecuteAsync();
        }

        /// <summary>
        /// Acts only on Connected, and only while no parameter read is running; the other statuses
        /// are ignored. On Connected it checks for a Dismessa device first and falls back to the
        /// service check.
        /// </summary>
        async Task DeviceConnectionStatusCallback(ConnectionStatus status)
        {
            AppCenterService.TrackEvent($"GatewaySubPage - DeviceConnectionStatusCallback", new Dictionary<string, string> { { "status", status.ToString() } });
            switch (status)
            {
                case ConnectionStatus.Connected:
                    if (!_isAcquiringData)
                    {
                        // Run on the main thread, because the checks raise property changes and
                        // show dialogs.
                        await Xamarin.Essentials.MainThread.InvokeOnMainThreadAsync(async () =>
                        {
                            await DeviceAwareConnectionCheckAsync(
                                dismessaCheckFunc: () => IsDismessaDeviceAsync(Gateway.Device),
                                checkOtherDeviceFunc: CheckDeviceIfAllowed);
                        });
                    }

                    break;
                case ConnectionStatus.Disconnected:
                    break;
                case ConnectionStatus.Disconnecting:
                    break;
                case ConnectionStatus.Connecting:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Copies the helper's answer into IsConnected, so a false answer also resets IsConnected
        /// to false before CheckDeviceIfAllowed runs.
        /// </summary>
        internal async Task<bool> IsDismessaDeviceAsync(IDevice device)
        {
            var result = await _gatewaySubViewModelDismessaHelper.IsDismessaDeviceAsync(device);
            IsConnected = result;
            return result;
        }

        /// <summary>
        /// Runs the Dismessa check first; the second check runs only when the first returns false,
        /// so a Dismessa device never goes through the service UUID check.
        /// </summary>
        internal async Task DeviceAwareConnectionCheckAsync(Func<Task<bool>> dismessaCheckFunc, Func<Task> checkOtherDeviceFunc)
        {
            if (await dismessaCheckFunc())
            {
                await NavigateToDismessaPageAsync();
            }
            else
            {
                await checkOtherDeviceFunc();
            }
        }

        /// <summary>
        /// Called after IsDismessaDeviceAsync returned true, which has already set IsConnected, so
        /// through that path the guard below passes; it stops overrides or other callers that
        /// arrive while not connected.
        /// </summary>
        protected virtual async Task NavigateToDismessaPageAsync()
        {
            if (!IsConnected)
            {
                _dismessaManager.DismessaIsConnectedSubject.OnNext(false);
                await GoBackOnErrorAsync(AppResources.Alert_Message_BLE_NotCompatible);
                return;
            }

            // Shortens the animation, waits 2000 ms and shows a three-second toast before handing
            // the device over.
            AnimationLength = 300;
            await Task.Delay(2000);
            UserDialogs.Toast("Dismessa Device connected", TimeSpan.FromSeconds(3));

            var goBackParameters = new NavigationParameters
            {
                { "ShouldExitConnection", string.Empty }
            };

            // The flag is cleared again before the awaits below, so Connected events during the
            // hand-over and go-back are handled.
            _isAcquiringData = true;

            var gatewayParam = CreateDismessaGatewayNavigationItemModel(_pageNameParam);

            _isAcquiringData = false;

            // The device is handed to the manager before the event is published, so subscribers
            // reacting to the Dismessa item can already reach it.
            await _dismessaManager.SetDismessaDeviceAsync(Gateway.Device);
            EventAggregator.GetEvent<GatewayParametersEvent>().Publish(gatewayParam);

            // Goes back with "ShouldExitConnection" as OnExit does; a non-null, failed result is
            // rethrown.
            var result = await NavigationUtilities.GoBackAsync(NavigationService, goBackParameters, null, false);
            if (result != null && !result.Success)
            {
                throw result.Exception;
            }
        }

        /// <summary>
        /// Builds the non-modal Dismessa page item whose only parameter is the NameRequest chosen
        /// by BuildGatewayDismessaParameters.
        /// </summary>
        internal static NavigationItemModel CreateDismessaGatewayNavigationItemModel(string paramByNameRequest)
        {
            return new NavigationItemModel
            {
                NavigationPath = "NavigationPage/DismessaPage",
                Parameters = BuildGatewayDismessaParameters(paramByNameRequest),
                IsModalNavigation = false
            };
        }

        /// <summary>
        /// Turns the requesting page name into one of two NameRequest values. Empty, null,
        /// "Cockpit" and "Log" give "Cockpit"; anything else gives "Configuration". The match is
        /// ordinal and case-sensitive, so "log" gives "Configuration".
        /// </summary>
        internal static INavigationParameters BuildGatewayDismessaParameters(string paramByNameRequest)
        {
            var parameters = new NavigationParameters();

            if (string.IsNullOrEmpty(paramByNameRequest) || string.Equals(paramByNameRequest, "Cockpit", StringComparison.Ordinal) || string.Equals(paramByNameRequest, "Log", StringComparison.Ordinal))
            {
                parameters.Add("NameRequest", "Cockpit");
            }
            else
            {
                parameters.Add("NameRequest", "Configuration");
            }

            return parameters;
        }

        /// <summary>
        /// Ends the status subscription and the scan when the page is destroyed; it does not cancel
        /// the device connection.
        /// </summary>
        public override void Destroy()
        {
            AppCenterService.TrackEvent($"GatewaySubPage - Destroy");

            base.Destroy();
            DestroyWith?.Dispose();
            _adapter.StopScan();
        }
    }
}
