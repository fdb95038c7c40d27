/*
 * Scans for nearby gateways over Bluetooth LE, then after a fixed time opens the list page with
 * what it found. On arrival it asks to power the adapter on if needed, checks Android Bluetooth
 * permission and whether a device is already connected, then subscribes to adapter status. A
 * PoweredOn status runs ScanCommand. A scan drops old subscriptions, checks location on Android,
 * then starts a one-shot timer and an Rx scan that delivers one-second batches on the main thread.
 * Batches are mapped, filtered and appended to Devices. When the timer fires, scanning stops,
 * Devices is sent forward and every subscription is disposed.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using Rg.Plugins.Popup.Extensions;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using Prism.Navigation;
using Acr.UserDialogs;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.ItemModels;
using AlvaNex.Managers.Abstractions;
using AlvaNex.Services;
using AlvaNex.Views.Gateway;
using AlvaNex.Localization.Resources;
using AlvaNex.Common.Utilities;
using Plugin.Permissions.Abstractions;
using ReactiveUI;

namespace AlvaNex.ViewModels.Gateway
{
    public class ConnectToGatewayPageViewModel : ViewModelBase
    {
        #region -- Private services --
        private readonly IAsyncDelayer _asyncDelayer;
        private readonly Plugin.BluetoothLE.IAdapter _adapter;
        private readonly IBleManager _bleManager;
        private readonly ICrossService _crossService;
        private readonly IBluetoothPermissionService _bluetoothPermissionService;
        private readonly IOperatingSystemInformationService _operatingSystemInformationService;
        private readonly IDeviceInfoService _deviceInfoService;
        #endregion

        #region -- Private field --
        /// <summary>
        /// Handles for the scan stream, the one-shot timer and the adapter-status stream.
        /// DisposeSubscription disposes all three and sets each to null.
        /// </summary>
        private IDisposable _scan;
        private IDisposable _timer;
        private IDisposable _connectionStatus;
        private bool _isBlePermissionsSet;
        private int _scanTime;
        private string _devicePlatform;
        /// <summary>
        /// Set by OnScan and ScanDevices and cleared by StopScanning. OnScan's guard and
        /// TimerElapsedCallback's navigation check both depend on it.
        /// </summary>
        private bool _isScanning;
        private string _pageNameParam = string.Empty;
        #endregion

        #region -- Public properties --
        /// <summary>
        /// Holds the result of the most recent SetupBlePermissions call made by OnScan.
        /// </summary>
        public bool IsBlePermissionsSet 
        { 
            get => _isBlePermissionsSet; 
            set => SetProperty(ref _isBlePermissionsSet, value);
        }


        /// <summary>
        /// Scan length in seconds, set by StartTimer: 7 on Android and 5 on other platforms.
        /// </summary>
        public int ScanTime { get => _scanTime; set => SetProperty(ref _scanTime, value); }


        public string DevicePlatform { get => _devicePlatform; set => SetProperty(ref _devicePlatform, value); }


        public bool IsScanning { get => _isScanning; set => SetProperty(ref _isScanning, value); }


        private List<GatewayDeviceItemModel> _devices;
        public List<GatewayDeviceItemModel> Devices
        {
            get => _devices;
            set => SetProperty(ref _devices, value);
        }


        private GatewayDeviceItemModel _selectedDevice;
        public GatewayDeviceItemModel SelectedDevice
        {
            get => _selectedDevice;
            set => SetProperty(ref _selectedDevice, value);
        }
        #endregion

        #region -- ICommand --
        public AsyncCommand ScanCommand { get; private set; }
        #endregion

        #region -- Constructor --
        public ConnectToGatewayPageViewModel(INavigationService navigationService,
                                             INavigationHelperService navigationHelperService,
                                             IAppCenterCustomService appCenterService,
                                             IUserDialogs userDialogs,
                                             IAsyncDelayer asyncDelayer,
                                             Plugin.BluetoothLE.IAdapter adapter,
                                             IBleManager bleManager,
                                             ICrossService crossService,
                                             IBluetoothPermissionService bluetoothPermissionService,
                                             IOperatingSystemInformationService operatingSystemInformationService,
                                             IDeviceInfoService deviceInfoService) : base(navigationService, navigationHelperService, appCenterService, userDialogs)
        {
            _asyncDelayer = asyncDelayer;
            _adapter = adapter;
            _bleManager = bleManager;
            _crossService = crossService;
            _bluetoothPermissionService = bluetoothPermissionService;
            _operatingSystemInformationService = operatingSystemInformationService;
            _deviceInfoService = deviceInfoService;

            // Only one scan command run is allowed at a time. OnScan also checks IsScanning
            // itself.
            ScanCommand = new AsyncCommand(OnScan, allowsMultipleExecutions: false);
        }
        #endregion

        #region -- Overrides --
        public async override void OnNavigatedTo(INavigationParameters parameters)
        {
            // Set first because the permission setup and timer length later compare it with
            // "Android".
            DevicePlatform = Device.RuntimePlatform;
            base.OnNavigatedTo(parameters);

            AppCenterService.TrackEvent("ConnectToGatewayPage - OnNavigatedTo");

            // The exit flag is the one a later page's Back sends. When it arrives, this page goes
            // back as well instead of scanning.
            if (parameters.ContainsKey(NavigationConstants.ShouldExitConnection))
            {
                await CloseConnectionPage();
                return;
            }

            if (parameters.ContainsKey(NavigationConstants.PageNameParameter))
            {
                _pageNameParam = parameters.GetValue<string>(NavigationConstants.PageNameParameter);
            }

            bool shouldProceed = true;

            // A powered-off adapter can be switched on only where the platform allows it.
            // Otherwise the user is sent to settings and the page closes.
            if (_adapter.Status != Plugin.BluetoothLE.AdapterStatus.PoweredOn)
            {
                AppCenterService.TrackEvent("ConnectToGatewayPage - OnNavigatedTo", new Dictionary<string, string>() { { "Behavior", "Adapter Status: Off" } });

                if (_adapter.CanControlAdapterState())
                {
                    bool confirmConnect = await UserDialogs.ConfirmAsync(new ConfirmConfig
                    {
                        OkText = AppResources.Alert_Message_BLE_Permission_Accept,
                        CancelText = AppResources.Alert_Message_BLE_Permission_Deny,
                        Message = AppResources.Alert_Message_BLE_Permission
                    });

                    if (confirmConnect)
                    {
                        AppCenterService.TrackEvent("ConnectToGatewayPage - OnNavigatedTo", new Dictionary<string, string>() { { "Behavior", "SetAdapterState" } });

                        // The adapter is switched on without waiting for it. The status
                        // subscription made below is what later starts the scan on PoweredOn.
                        _adapter.SetAdapterState(true);
                    }

                    // A declined prompt leaves the adapter off and leads to CloseConnectionPage
                    // below.
                    shouldProceed = confirmConnect;
                }
                else
                {
                    shouldProceed = false;
                    await UserDialogs.AlertAsync(new AlertConfig() { OkText = AppResources.Alert_Message_BLE_Permission_Ok, Message = AppResources.Alert_Message_BLE_Permission_OpenSetting });
                }
            }

            if (shouldProceed)
            {
                // Devices starts empty so that MapScanResultsToItemModel can search it.
                // ScanDevices resets it again for each scan.
                Devices = new List<GatewayDeviceItemModel>();
                await SubscribeConnectionStatus();
            }
            else
            {
                await CloseConnectionPage();
            }
        }

        /// <summary>
        /// Runs when the page is destroyed and disposes the scan, timer and status subscriptions.
        /// </summary>
        public override void Destroy()
        {
            AppCenterService.TrackEvent("ConnectToGatewayPage - Destroy");
            DisposeSubscription();
        }
        #endregion

        #region -- ICommand Async action --
        public async Task OnScan()
        {
            // Runs only while the adapter is on and no scan is marked active. Repeated PoweredOn
            // events therefore do not start a second scan.
            if (_adapter.Status == Plugin.BluetoothLE.AdapterStatus.PoweredOn && !IsScanning)
            {
                // Set before the awaits below so that the guard turns away a status event arriving
                // during a permission prompt. StopScanning may clear it, and ScanDevices sets it
                // again.
                IsScanning = true;
                AppCenterService.TrackEvent("ConnectToGatewayPage - ExecuteScanCommand");

                // DisposeSubscription also drops the adapter-status subscription. Once a scan
                // starts, later PoweredOn changes no longer trigger ScanCommand.
                DisposeSubscription();
                StopScanning();

                IsBlePermissionsSet = await SetupBlePermissions();
                if (!IsBlePermissionsSet)
                {
                    await CloseConnectionPage();
                    return;
                }

                // The timer starts before scanning, so the scan window is measured from this
                // point.
                StartTimer();
                ScanDevices();
            }
        }
        #endregion

        #region -- Private helpers --
        private async Task<bool> CheckGeolocation()
        {
            // Location counts as enabled only if the geolocator is available, it is turned on, and
            // the Location permission is granted. The permission query runs only when the first
            // two hold.
            bool isEnabled = _crossService.GetGeoLocatorAvailability() && _crossService.GetGeoLocatorStatus();

            if (isEnabled)
            {
                isEnabled = await _crossService.GetCrossPermissionsStatusAsync(Permission.Location) == PermissionStatus.Granted;
            }

            return isEnabled;
        }

        private async Task<bool> SetupBlePermissions()
        {
            // Non-Android platforms skip the location checks entirely.
            if (DevicePlatform != "Android")
            {
                return true;
            }

            if (await CheckGeolocation())
            {
                return true;
            }

            return await GetPermissionStatus();
        }

        /// <summary>
        /// Loops until location permission is granted and services are on. A denied request ends
        /// the loop with a false result. If GPS is off, the user is asked once
        /// and the answer decides the result.
        /// </summary>
        private async Task<bool> GetPermissionStatus()
        {
            do
            {
                if (!_crossService.GetGeoLocatorAvailability() || !_crossService.GetGeoLocatorStatus())
                {
                    bool isConfirmed = await UserDialogs.ConfirmAsync(AppResources.ConnectToGateway_GPS_Needed, okText: AppResources.Alert_Message_Proceed, cancelText: AppResources.Alert_Message_Cancel);

                    // The permission request runs whatever the user answered, and its result is
                    // discarded.
                    await _crossService.RequestCrossPermissionsAsync(Permission.Location);
                    return isConfirmed;
                }

                if (await _crossService.GetCrossPermissionsStatusAsync(Permission.Location) != PermissionStatus.Granted)
                {
                    var response = await _crossService.RequestCrossPermissionsAsync(Permission.Location);

                    // The response is indexed by Permission.Location. Any status other than
                    // Granted ends the loop with false.
                    if (response[Permission.Location] != PermissionStatus.Granted)
                    {
                        return false;
                    }
                }

                // Repeats the CheckGeolocation test after a grant. If it still fails, the loop
                // starts over from the services check.
                bool isEnabled = _crossService.GetGeoLocatorAvailability() && _crossService.GetGeoLocatorStatus();

                if (isEnabled)
                {
                    isEnabled = await _crossService.GetCrossPermissionsStatusAsync(Permission.Location) == PermissionStatus.Granted;
                }

                if (isEnabled)
                {
                    break;
                }
            }
            while (true);

            return true;
        }

        private void StartTimer()
        {
            AppCenterService.TrackEvent("ConnectToGatewayPage - StartTimer");

            ScanTime = 5;
            if (DevicePlatform == "Android")
            {
                ScanTime = 7;
            }

            // Observable.Timer emits a single value after ScanTime seconds. Merge(3) allows up to
            // three concurrent callbacks, but only one ever runs here.
            _timer = Observable.Timer(TimeSpan.FromSeconds(ScanTime))
                        .Select(_ => Observable.FromAsync(async ct =>
                        {
                            await TimerElapsedCallback();
                        }))
                        .Merge(3)
                        .Subscribe();
        }

        public async Task TimerElapsedCallback()
        {
            // Waits through the injected delayer before stopping the scan.
            await _asyncDelayer.Delay(10);
            StopScanning();

            // Navigation happens only if StopScanning cleared IsScanning, which it does only when
            // the adapter still reported scanning.
            if (!IsScanning)
            {
                NavigateToGatewayListPage();
            }
        }

        private void StopScanning()
        {
            AppCenterService.TrackEvent("ConnectToGatewayPage - StopScanning");

            // IsScanning is cleared only when the adapter itself is scanning.
            if (_adapter.IsScanning)
            {
                _adapter.StopScan();
                IsScanning = false;
            }
        }

        private void DisposeSubscription()
        {
            AppCenterService.TrackEvent("ConnectToGatewayPage - DisposeSubscription");

            _scan?.Dispose();
            _scan = null;

            _timer?.Dispose();
            _timer = null;

            _connectionStatus?.Dispose();
            _connectionStatus = null;
        }

        /// <summary>
        /// Starts a scan only if the adapter is idle. Devices is reset, so each scan begins with an
        /// empty list.
        /// </summary>
        private void ScanDevices()
        {
            AppCenterService.TrackEvent("ConnectToGatewayPage - ScanDevices");

            if (!_adapter.IsScanning)
            {
                Devices = new List<GatewayDeviceItemModel>();
                IsScanning = true;

                // Only the count of available services is logged. The scan below is not filtered
                // by these services.
                List<Entities.BleServiceEntity> serviceEntities = _bleManager.GetAvailableServices();
                AppCenterService.TrackEvent("ConnectToGatewayPage - ScanDevices", new Dictionary<string, string>() { { "Behavior", $"BLE Available Services Count: {serviceEntities.Count}" } });

                // Buffer emits a list every second, which may be empty. Results are handled on the
                // main thread, and stream errors are shown in a raw alert.
                _scan = _adapter.Scan()
                         .Buffer(TimeSpan.FromSeconds(1))
                         .ObserveOn(RxApp.MainThreadScheduler)
                         .Subscribe(results => ScanResultCallback(results),
                         err => UserDialogs.Alert(err.ToString(), "ERROR"));
            }
        }

        /// <summary>
        /// Called once per one-second batch. Empty batches leave Devices untouched.
        /// </summary>
        public void ScanResultCallback(IList<Plugin.BluetoothLE.IScanResult> results)
        {
            if (!results.Any())
            {
                return;
            }

            // Mapping updates already-known devices in place and returns only the new ones, which
            // are then filtered by IsBratevelDevice.
            List<GatewayDeviceItemModel> newItemModels = MapScanResultsToItemModel(results.ToList());
            newItemModels = newItemModels.Where(x => x.IsBratevelDevice).ToList();

            if (newItemModels.Any())
            {
                // Each non-empty batch adds its new gateways to Devices, and the list holds only
                // gateways matching IsBratevelDevice.
                Devices = new List<GatewayDeviceItemModel>(Devices.Concat(newItemModels));
            }
        }

        /// <summary>
        /// An unnamed device is logged as an error and kept only if its manufacturer data passes
        /// the check below. Any exception while reading a result skips that result.
        /// </summary>
        private List<GatewayDeviceItemModel> MapScanResultsToItemModel(List<Plugin.BluetoothLE.IScanResult> results)
        {
            List<GatewayDeviceItemModel> itemModels = new List<GatewayDeviceItemModel>();

            foreach (Plugin.BluetoothLE.IScanResult result in results)
            {
                try
                {
                    if (string.IsNullOrEmpty(result.Device.Name))
                    {
                        string exceptionMessage = $"Empty device name found: {result.Device.Uuid}";
                        Dictionary<string, string> trackingProperties = new Dictionary<string, string>()
                        {
                            { "exception", exceptionMessage },
                            { "viewModel", "ConnectToGatewayPageViewModel" },
                            { "method", "ScanResultCallback" }
                        };

                        AppCenterService.TrackError(new Exception(exceptionMessage), trackingProperties);

                        // Results with empty name are ignored except when ManufactuereData is: [192, 7](0xc007)
                        if (!result.AdvertisementData.ManufacturerData.Any())
                        {
                            continue;
                        }
                        else
                        {
                            if (result.AdvertisementData.ManufacturerData[0] != 192 && result.AdvertisementData.ManufacturerData[1] != 7)
                            {
                                continue;
                            }
                        }
                    }
                }
                catch
                {
                    continue;
                }

                // Matching is by Uuid against the current Devices. A known device gets the newer
                // result through TrySet, and an unknown one becomes a new item.
                GatewayDeviceItemModel item = Devices.FirstOrDefault(x => x.Uuid.Equals(result.Device.Uuid));

                if (item != null)
                {
                    item.TrySet(result);
                }
                else
                {
                    item = new GatewayDeviceItemModel();
                    item.TrySet(result);
                    itemModels.Add(item);
                }
            }

            // One batch can hold several results for the same Uuid. For example, two results for
            // one Uuid build two items, and grouping keeps only the first.
            return itemModels.GroupBy(x => x.Uuid)
                         .Select(x => x.FirstOrDefault())
                         .ToList();
        }

        protected internal async Task SubscribeConnectionStatus()
        {
            // Known issue when CheckPermissionStatus returns 'DENIED' before starting BT discovery task. For all Android version upper 12.
            if (!_deviceInfoService.IsIos)
            {
                // GetOsVersion must return a plain integer string, because int.Parse throws
                // otherwise. The value is compared with 31.
                if (int.Parse(_operatingSystemInformationService.GetOsVersion()) >= 31)
                {
                    Xamarin.Essentials.PermissionStatus permissionStatus = await _bluetoothPermissionService.GetStatus();
                    if (permissionStatus != Xamarin.Essentials.PermissionStatus.Granted)
                    {
                        await UserDialogs.AlertAsync(AppResources.ConnectToGateway_GPS_Needed, AppResources.Permissions_Required, okText: AppResources.Alert_Message_Control_Close);
                        await CloseConnectionPage();
                        return;
                    }
                }
            }

            AppCenterService.TrackEvent("ConnectToGatewayPage - SubscribeConnectionStatus");

            // An already connected device ends the flow before subscribing, so no scan starts.
            if (await _bleManager.GetConnectedDevice() != null)
            {
                await UserDialogs.AlertAsync(AppResources.Alert_Message_DeviceAlreadyConnected);
                await CloseConnectionPage();
                return;
            }

            // The old subscription is disposed first, so repeated arrivals do not stack status
            // subscriptions.
            _connectionStatus?.Dispose();
            _connectionStatus = _adapter.WhenStatusChanged()
                                       .ObserveOn(RxApp.MainThreadScheduler)
                                       .Subscribe(status => ConnectionStatusCallback(status));
        }

        public void ConnectionStatusCallback(Plugin.BluetoothLE.AdapterStatus status)
        {
            if (status == Plugin.BluetoothLE.AdapterStatus.PoweredOn)
            {
                // The returned task is not awaited. OnScan's own guard decides whether a scan
                // actually starts.
                ScanCommand?.ExecuteAsync();
            }
        }

        private void NavigateToGatewayListPage()
        {
            // Navigation is queued on the main thread, and DisposeSubscription below runs without
            // waiting for it. Devices is passed as the current list object.
            Device.BeginInvokeOnMainThread(async () =>
            {
                NavigationParameters parameters = new NavigationParameters
                {
                    { NavigationConstants.GatewayConnectionListModel, Devices },
                    { NavigationConstants.PageNameParameter, _pageNameParam }
                };
                await NavigationUtilities.NavigateAsync(NavigationService, nameof(ConnectToGatewayListPage), parameters);
            });

            DisposeSubscription();
        }

        private async Task CloseConnectionPage()
        {
            AppCenterService.TrackEvent("ConnectToGatewayPage - CloseConnectionPage");

            // Goes back with no parameters, so the previous page receives no exit flag.
            await NavigationUtilities.GoBackAsync(NavigationService, null);
        }
        #endregion
    }
}
