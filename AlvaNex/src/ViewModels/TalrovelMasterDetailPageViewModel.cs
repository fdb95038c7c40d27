/*
 * Drives the side menu of the master-detail shell: it fills a fixed list of menu items, sends each
 * selection (from the menu command or from a published event) to either a custom action or a
 * navigation path, and keeps the Connect entry's title in step with whether a BLE or Dismessa
 * device is connected. The Cockpit, Configuration and Log actions build demo parameters in demo
 * mode. Otherwise they fetch and cache the device's parameters and choose a page from its
 * communication profile, falling back to the connect page, the Dismessa page or an alert.
 * Connection state comes from two sources: a one-second poll that the non-demo Connect, Cockpit,
 * Configuration and Log actions start and Destroy stops, and a Dismessa connection stream pushed
 * from the manager. Flags such as IsDemoMode, IsEshopIntroduced and IsDismessaDeviceConnected are
 * read from and written to the settings manager around these steps, and menu lookups find items
 * only after Initialize has filled the list.
 */
using Acr.UserDialogs;
using AlvaNex.Common.Enum;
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
using AlvaNex.CustomControls;
using AlvaNex.Entities.External;
using AlvaNex.Events;
using AlvaNex.ItemModels;
using AlvaNex.Localization.Resources;
using AlvaNex.Managers;
using AlvaNex.Managers.Abstractions;
using AlvaNex.Services;
using AlvaNex.ViewModels.Dismessa;
using Plugin.BluetoothLE;
using Prism.Navigation;
using ReactiveUI;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using PermissionStatus = Xamarin.Essentials.PermissionStatus;

namespace AlvaNex.ViewModels;

/// <summary>
/// The menu items are built once per instance and kept; their IsSelected, Title and Parameters are
/// changed in place rather than replaced.
/// </summary>
public class TalrovelMasterDetailPageViewModel : ViewModelBase
{
    /// <summary>
    /// Asked for the connected BLE device by the poll tick and by the live branches of the page
    /// actions, which read its Uuid.
    /// </summary>
    private readonly IBleManager _bleManager;
    /// <summary>
    /// Fetches and caches the device parameters for the page actions, and is reset by the Connect
    /// action on both its connect and disconnect paths.
    /// </summary>
    private readonly IParameterDataCacheManager _parameterDataCacheManager;
    /// <summary>
    /// Maps the fetched parameters and logs to the page models used by the cockpit, configuration
    /// and log actions, in both live and demo mode.
    /// </summary>
    private readonly ITalrovelMasterDetailPageManager _talrovelMasterDetailPageManager;
    /// <summary>
    /// Used only to list and cancel every connected BLE device when disconnecting from the menu.
    /// </summary>
    private readonly IAdapter _adapter;
    private readonly ISettingsManager _settingsManager;
    private readonly ILocalRegionService _localRegionService;
    private readonly IPopupNavigation _popupNavigation;
    /// <summary>
    /// Its connection is cancelled together with the BLE devices when disconnecting from the menu.
    /// </summary>
    private readonly IDismessaDeviceModel _dismessaDeviceModel;
    private readonly IBluetoothPermissionService _bluetoothPermissionService;
    private readonly IOperatingSystemInformationService _operatingSystemInformationService;
    private readonly IDeviceInfoService _deviceInfoService;
    /// <summary>
    /// Single-slot gate for the poll tick; ticks take it with a zero timeout, so a tick that finds
    /// it held is dropped rather than queued behind the running one.
    /// </summary>
    private readonly SemaphoreSlim _connectionManagementThrottle = new(1, 1);
    /// <summary>
    /// Only the Home menu entry uses this path.
    /// </summary>
    private static readonly string HomeNavigationPath = "NavigationPage/HomePage";
    /// <summary>
    /// Handle of the connection poll; null means no poll is running. SubscribeConnectionStatus
    /// starts one only while it is null, and Destroy disposes it and sets it back to null.
    /// </summary>
    private IDisposable _scanDisposable;
    /// <summary>
    /// Tokens returned by the three Subscribe calls in the constructor; Destroy needs them to
    /// remove exactly these handlers from the shared event aggregator.
    /// </summary>
    private readonly Prism.Events.SubscriptionToken _masterNavigationEventSubToken;
    private readonly Prism.Events.SubscriptionToken _hamburgerMenuItemExecuteEventSubToken;
    private readonly Prism.Events.SubscriptionToken _gatewayParametersEventSubToken;
    /// <summary>
    /// Last item chosen through OnSelectMasterDetailItem, set alongside that item's own IsSelected
    /// flag.
    /// </summary>
    private MasterNavigationItemModel _selectedMasterDetailItem;
    private ObservableCollection<MasterNavigationItemModel> _masterDetailItems;
    /// <summary>
    /// True when the BLE manager reports a connected device or a Dismessa device is connected. The
    /// poll tick and OnNextDismessaConnection write it; it is read when choosing the
    /// Connect/Disconnect title and which connection event to publish.
    /// </summary>
    private bool _isBleConnected;

    /// <summary>
    /// Points at the Connect entry. SetBleMenuItemTitle looks it up again by MenuItemId on every
    /// call, so it stays null until that first runs on the main thread, and also when the list has
    /// no Connect entry.
    /// </summary>
    protected internal MasterNavigationItemModel BleMenuItem;

    /// <summary>
    /// Subscribes to the three navigation events for the page's lifetime and to the Dismessa
    /// connection stream. It also reads the region, so IsSwitzerland is ready when Initialize later
    /// builds the menu. No menu items are added here.
    /// </summary>
    public TalrovelMasterDetailPageViewModel(INavigationService navigationService,
        INavigationHelperService navigationHelperService,
        IAppCenterCustomService appCenterService,
        IUserDialogs userDialogs,
        Prism.Events.IEventAggregator eventAggregator,
        IBleManager bleManager,
        IParameterDataCacheManager parameterDataCacheManager,
        IAdapter adapter,
        ITalrovelMasterDetailPageManager talrovelMasterDetailPageManager,
        ISettingsManager settingsManager,
        ILocalRegionService localRegionService,
        IPopupNavigation popupNavigation,
        IDismessaDeviceModel dismessaDeviceModel,
        IDismessaManager dismessaManager,
        IBluetoothPermissionService bluetoothPermissionService,
        IOperatingSystemInformationService operatingSystemInformationService,
        IDeviceInfoService deviceInfoService) : base(navigationService, navigationHelperService, appCenterService, userDialogs, eventAggregator)
    {
        _bleManager = bleManager;
        _parameterDataCacheManager = parameterDataCacheManager;
        _talrovelMasterDetailPageManager = talrovelMasterDetailPageManager;
        _adapter = adapter;
        _settingsManager = settingsManager;
        _localRegionService = localRegionService;
        _popupNavigation = popupNavigation;
        _dismessaDeviceModel = dismessaDeviceModel;
        _bluetoothPermissionService = bluetoothPermissionService;
        _operatingSystemInformationService = operatingSystemInformationService;
        _deviceInfoService = deviceInfoService;
        // The handlers are async void lambdas, so the event aggregator does not wait for them and
        // their exceptions are not returned to the publisher; a failed navigation is shown and
        // logged where it happens.
        _masterNavigationEventSubToken = EventAggregator.GetEvent<MasterNavigationEvent>().Subscribe(async item => await OnNavigation(item));
        _hamburgerMenuItemExecuteEventSubToken = EventAggregator.GetEvent<HamburgerMenuItemExecuteEvent>().Subscribe(async item => await OnHamburgerMenuSelect(item));
        _gatewayParametersEventSubToken = EventAggregator.GetEvent<GatewayParametersEvent>().Subscribe(async item => await OnNavigateToGatewayPage(item));
        // With allowsMultipleExecutions false, the command reports it cannot execute while a
        // previous run is still being awaited, so a second tap during a slow navigation or action
        // is ignored.
        CloseMenuCommand = new AsyncCommand(OnCloseMenu, allowsMultipleExecutions: false);
        SelectMasterDetailItemCommand = new AsyncCommand<MasterNavigationItemModel>(OnSelectMasterDetailItem, allowsMultipleExecutions: false);
        // Created empty; PopulateMenuItems fills it only while it is empty.
        MasterDetailItems = new ObservableCollection<MasterNavigationItemModel>();
        // Each value pushed by the Dismessa manager updates the connection flags, events and title
        // through OnNextDismessaConnection.
        dismessaManager.DismessaIsConnectedSubject.Subscribe(OnNextDismessaConnection);
        // Has to run before Initialize, because PopulateMenuItems reads IsSwitzerland once to
        // decide whether the eShop entry is visible.
        GetDeviceRegion();
    }

    public MasterNavigationItemModel SelectedMasterDetailItem
    {
        get => _selectedMasterDetailItem;
        set => SetProperty(ref _selectedMasterDetailItem, value);
    }

    public ObservableCollection<MasterNavigationItemModel> MasterDetailItems
    {
        get => _masterDetailItems;
        set => SetProperty(ref _masterDetailItems, value);
    }

    public bool IsBleConnected
    {
        get => _isBleConnected;
        set => SetProperty(ref _isBleConnected, value);
    }

    public AsyncCommand CloseMenuCommand { get; }

    public AsyncCommand<MasterNavigationItemModel> SelectMasterDetailItemCommand { get; }

    /// <summary>
    /// Repeat calls leave the list as it is, because PopulateMenuItems only fills an empty list.
    /// </summary>
    public override void Initialize(INavigationParameters parameters)
    {
        base.Initialize(parameters);
        PopulateMenuItems();
    }

    /// <summary>
    /// Runs each time the page is shown. It reloads the Dismessa flag from settings, which
    /// NavigateToEcontrol writes true and the Connect action writes false. It then publishes
    /// ConnectionEstablishedEvent or ConnectionLostEvent for the current state and refreshes the
    /// Connect title.
    /// </summary>
    public override void OnNavigatedTo(INavigationParameters parameters)
    {
        base.OnNavigatedTo(parameters);
        IsDismessaDeviceConnected = _settingsManager.GetValue<bool>("IsDismessaDeviceConnected");
        PublishConnectionEventWhenBleConnectionChanged();
        SetBleMenuItemTitle();
    }

    /// <summary>
    /// Removes this view model's three aggregator handlers and stops the connection poll; setting
    /// the handle to null lets a later SubscribeConnectionStatus start a new poll.
    /// </summary>
    public override void Destroy()
    {
        base.Destroy();
        EventAggregator.GetEvent<MasterNavigationEvent>().Unsubscribe(_masterNavigationEventSubToken);
        EventAggregator.GetEvent<HamburgerMenuItemExecuteEvent>().Unsubscribe(_hamburgerMenuItemExecuteEventSubToken);
        EventAggregator.GetEvent<GatewayParametersEvent>().Unsubscribe(_gatewayParametersEventSubToken);
        _scanDisposable?.Dispose();
        _scanDisposable = null;
    }

    /// <summary>
    /// Only asks the view to hide the menu; a failure is shown, written to the console and rethrown
    /// to the command.
    /// </summary>
    private async Task OnCloseMenu()
    {
        try
        {
            EventAggregator.GetEvent<HamburgerHideEvent>().Publish();
        }
        catch (Exception e)
        {
            await UserDialogs.AlertAsync(e.Message, null, AppResources.Alert_Message_Control_Close);
            Console.WriteLine(e);
            throw;
        }
    }

    /// <summary>
    /// Every entry is unselected first so that exactly this one ends up selected, and the menu is
    /// hidden before the item's work starts.
    /// </summary>
    private async Task OnSelectMasterDetailItem(MasterNavigationItemModel item)
    {
        foreach (var i in MasterDetailItems)
        {
            i.IsSelected = false;
        }

        item.IsSelected = true;
        SelectedMasterDetailItem = item;
        EventAggregator.GetEvent<HamburgerHideEvent>().Publish();

        // An item carries either an Action (Connect, eShop, Cockpit, Configuration, Log) or a
        // NavigationPath. The Action is invoked without being awaited, so its async part may still
        // be running after this method returns.
        if (item.Action != null)
        {
            item.Action.Invoke();
        }
        else
        {
            await Navigate(item.NavigationPath, item.Parameters, item.IsModalNavigation);
        }

        // Written after every selection. For the eShop entry the flag is already true here:
        // OnShopOpen runs synchronously up to its first await, and OpenShop sets IsEshopIntroduced
        // to true before awaiting the popup, so the intro popup shows only the first time.
        // Connect, Cockpit, Configuration and Log reload the flag from settings before their first
        // await.
        _settingsManager.SetValue("IsEshopIntroduced", IsEshopIntroduced);
    }

    /// <summary>
    /// Thin wrapper so the MasterNavigationEvent handler and the menu actions share Navigate's
    /// failure handling.
    /// </summary>
    private async Task OnNavigation(NavigationItemModel item)
    {
        await Navigate(item.NavigationPath, item.Parameters, item.IsModalNavigation);
    }

    /// <summary>
    /// A null path becomes an empty string before navigating. On failure, the exception message is
    /// shown in an alert and the full exception is written to the console instead of being thrown.
    /// </summary>
    private async Task Navigate(string navigationPath, INavigationParameters parameters, bool isModalNavigation)
    {
        var uri = navigationPath ?? "";
        var result = await NavigationUtilities.NavigateAsync(NavigationService, uri, parameters, isModalNavigation, false);
        if (!result.Success)
        {
            // A failed navigation is shown and logged here; in the event-aggregator handlers and
            // the menu actions there is no caller to catch it.
            await UserDialogs.AlertAsync(result.Exception.Message, null, AppResources.Alert_Message_Control_Close);
            Console.WriteLine(result.Exception);
        }
    }

    /// <summary>
    /// Handler for GatewayParametersEvent. It shows a loading indicator for about 200 ms, hides it,
    /// then navigates with the event's path, parameters and modal flag.
    /// </summary>
    private async Task OnNavigateToGatewayPage(NavigationItemModel gatewayParameters)
    {
        //To avoid UI hanging after loading items quickly I added the delay of 1 ms.
        await Task.Delay(1);
        UserDialogs.ShowLoading(AppResources.Alert_Message_Loading);
        await Task.Delay(200);
        UserDialogs.HideLoading();

        // Same null-to-empty handling of the path and same failure alert as in Navigate.
        var uri = gatewayParameters.NavigationPath ?? "";
        var result = await NavigationUtilities.NavigateAsync(NavigationService, uri, 
            gatewayParameters.Parameters, gatewayParameters.IsModalNavigation, false);
        
        if (!result.Success)
        {
            await UserDialogs.AlertAsync(result.Exception.Message, null, AppResources.Alert_Message_Control_Close);
            Console.WriteLine(result.Exception);
        }
    }

    /// <summary>
    /// Adds the eleven entries in display order, guarded by the empty check so a second run adds
    /// nothing. Entries with a NavigationPath open that page: Pump Replacement, Documents, Contact,
    /// About and App Settings open modally and Home does not. Connect, eShop, Cockpit,
    /// Configuration and Log carry an Action instead.
    /// </summary>
    private void PopulateMenuItems()
    {
        if (!MasterDetailItems.Any())
        {
            // Tracked only when the list is actually filled.
            AppCenterService.TrackEvent("TalrovelMasterDetailPage - Populate Menu Items");

            MasterDetailItems.Add(new MasterNavigationItemModel
            {
                MenuItemId = HamburgerMenuValue.Home,
                Title = AppResources.Hamburger_Menu_Home,
                IsSelected = false,
                IsModalNavigation = false,
                NavigationPath = HomeNavigationPath,
                IsVisible = true
            });

            // SetBleMenuItemTitle finds this entry by MenuItemId and switches its title between
            // Connect and Disconnect; its action connects or disconnects depending on the current
            // flags.
            MasterDetailItems.Add(new MasterNavigationItemModel
            {
                MenuItemId = HamburgerMenuValue.Connect,
                Title = AppResources.Hamburger_Menu_Connect,
                Action = async () => await ExecuteConnectToGatewayCommand(),
                IsVisible = true
            });

            MasterDetailItems.Add(new MasterNavigationItemModel
            {
                MenuItemId = HamburgerMenuValue.PumpReplacement,
                Title = AppResources.Hamburger_Menu_Pump_Replacement,
                IsSelected = false,
                IsModalNavigation = true,
                NavigationPath = "SearchPumpPage",
                IsVisible = true
            });

            MasterDetailItems.Add(new MasterNavigationItemModel
            {
                MenuItemId = HamburgerMenuValue.Documents,
                Title = AppResources.Hamburger_Menu_Documents,
                IsSelected = false,
                IsModalNavigation = true,
                NavigationPath = "DocumentSearchPage",
                IsVisible = true
            });

            // Visibility is fixed from IsSwitzerland when the list is built and is not
            // recalculated later.
            MasterDetailItems.Add(new MasterNavigationItemModel
            {
                MenuItemId = HamburgerMenuValue.EShop,
                Title = AppResources.HomePage_Dashboard_Label_Eshop,
                IsSelected = false,
                IsVisible = IsSwitzerland,
                Action = OnShopOpen
            });

            // Cockpit, Configuration and Log have no NavigationPath; their actions pick the page
            // from the connected device's profile at the moment of selection.
            MasterDetailItems.Add(new MasterNavigationItemModel
            {
                MenuItemId = HamburgerMenuValue.Cockpit,
                Title = AppResources.Hamburger_Menu_Cockpit,
                Action = async () => await CockpitNavigationAsync(),
                IsVisible = true
            });

            MasterDetailItems.Add(new MasterNavigationItemModel
            {
                MenuItemId = HamburgerMenuValue.Configuration,
                Title = AppResources.Hamburger_Menu_Configuration,
                IsSelected = false,
                Action = async () => await ConfigurationNavigationAsync(),
                IsVisible = true
            });

            MasterDetailItems.Add(new MasterNavigationItemModel
            {
                MenuItemId = HamburgerMenuValue.Log,
                Title = AppResources.Hamburger_Menu_Log,
                Action = async () => await LogNavigationAsync(),
                IsVisible = true
            });

            MasterDetailItems.Add(new MasterNavigationItemModel
            {
                MenuItemId = HamburgerMenuValue.Contact,
                Title = AppResources.Hamburger_Menu_Contact,
                IsSelected = false,
                IsModalNavigation = true,
                NavigationPath = "ContactPage",
                IsVisible = true
            });

            MasterDetailItems.Add(new MasterNavigationItemModel
            {
                MenuItemId = HamburgerMenuValue.About,
                Title = AppResources.Hamburger_Menu_About,
                IsSelected = false,
                IsModalNavigation = true,
                NavigationPath = "AboutPage",
                IsVisible = true
            });

            MasterDetailItems.Add(new MasterNavigationItemModel
            {
                MenuItemId = HamburgerMenuValue.AppSettings,
                Title = AppResources.Hamburger_Menu_AppSettings,
                IsSelected = false,
                IsModalNavigation = true,
                NavigationPath = "AppSettingsPage",
                IsVisible = true
            });
        }
    }

    /// <summary>
    /// Compares the region code exactly, so only "CH" makes IsSwitzerland true; a null region or
    /// another spelling such as "ch" gives false.
    /// </summary>
    private void GetDeviceRegion()
    {
        var region = _localRegionService.GetLocalRegion();
        IsSwitzerland = region is "CH";
    }

    /// <summary>
    /// Called as the eShop entry's Action. It reloads the stored intro flag first, so OpenShop
    /// decides from the persisted value rather than the in-memory one.
    /// </summary>
    private async void OnShopOpen()
    {
        IsEshopIntroduced = _settingsManager.GetValue<bool>("IsEshopIntroduced");
        await OpenShop();
    }

    /// <summary>
    /// Pushes the intro popup without animation. Its button opens the shop for UriPerLanguage, and
    /// because multiple executions are allowed, each tap opens it again.
    /// </summary>
    private async Task EshopIntroductionPopup()
    {
        var e = new DialogAlertSingle
        {
            Title = AppResources.Alert_Message_Eshop_Title,
            ContentText = AppResources.Alert_Message_ContentText,
            ButtonText = AppResources.Alert_Message_OK,
            ImageSourceText = AppResources.Alert_Message_NewFeature_Popup_ImageSourceText,
            ButtonCommand = new AsyncCommand(async () => await _settingsManager.OpenShop(UriPerLanguage), allowsMultipleExecutions: true)
        };

        await _popupNavigation.PushAsync(e, false);
    }

    /// <summary>
    /// When the flag is false, the first call marks it true and shows the intro popup instead of
    /// opening the shop; later calls open the shop directly. This method only sets the in-memory
    /// flag, and OnSelectMasterDetailItem writes it to settings.
    /// </summary>
    public async Task OpenShop()
    {
        if (!IsEshopIntroduced)
        {
            IsEshopIntroduced = true;
            await EshopIntroductionPopup();
        }
        else
        {
            await _settingsManager.OpenShop(UriPerLanguage);
        }
    }

    /// <summary>
    /// Handler for HamburgerMenuItemExecuteEvent. It finds the entry with the event's menu id,
    /// stores the event's parameters on it (an empty set when none are given) and runs it as if
    /// tapped. An id with no entry, which includes every id before Initialize fills the list, is
    /// ignored. The stored parameters stay on the shared item until the next event overwrites them.
    /// </summary>
    private async Task OnHamburgerMenuSelect(HamburgerMenuModel menuModel)
    {
        var selectedMenuItem = MasterDetailItems.FirstOrDefault(x => x.MenuItemId == menuModel.Menu);
        if (selectedMenuItem != null)
        {
            selectedMenuItem.Parameters = menuModel.Parameters ?? new NavigationParameters();
            await OnSelectMasterDetailItem(selectedMenuItem);
        }
    }

    /// <summary>
    /// Action of the Connect entry, which does nothing in demo mode. Otherwise it starts the
    /// connection poll, then disconnects when either flag reports a connection and opens the
    /// connect page when neither does.
    /// </summary>
    private async Task ExecuteConnectToGatewayCommand()
    {
        IsDemoMode = _settingsManager.GetValue<bool>("IsDemoMode");
        IsEshopIntroduced = _settingsManager.GetValue<bool>("IsEshopIntroduced");

        if (IsDemoMode)
        {
            return;
        }

        // Started even when the action goes on to disconnect. If the Bluetooth permission check
        // fails, this only shows an alert, and the rest of the method still runs.
        await SubscribeConnectionStatus();

        if (IsBleConnected || IsDismessaDeviceConnected)
        {
            // Stores that the disconnect was requested from the menu and that no Dismessa device
            // is connected, before any connection is cancelled.
            _settingsManager.SetValue("IsBluetoothManualDisconnect", true);
            _settingsManager.SetValue("IsDismessaDeviceConnected", false);

            // Every device the adapter reports as connected is cancelled, not only the one the BLE
            // manager tracks, and the Dismessa connection is cancelled as well.
            var connectedDevices = await _adapter.GetConnectedDevices();
            foreach (var con in connectedDevices)
            {
                con.CancelConnection();
            }

            _dismessaDeviceModel.CancelConnection();
            _parameterDataCacheManager.Reset();
            // IsBleConnected and IsDismessaDeviceConnected are not cleared on this path, so this
            // call keeps the Disconnect title. The title changes once the poll tick, the Dismessa
            // stream or OnNavigatedTo updates those flags.
            SetBleMenuItemTitle();
        }
        else
        {
            _parameterDataCacheManager.Reset();
            var nv = new NavigationParameters();
            // Opened modally with an empty parameter set; unlike the fallback in the page actions,
            // no PageNameParameter is passed.
            await Navigate("ConnectToGatewayPage", nv, true);
        }
    }

    /// <summary>
    /// Runs on the main thread because it changes a bound title. The flags are read when the queued
    /// action runs, not when this method is called, and nothing changes when no Connect entry
    /// exists.
    /// </summary>
    private void SetBleMenuItemTitle()
    {
        Device.BeginInvokeOnMainThread(() =>
        {
            BleMenuItem = MasterDetailItems.FirstOrDefault(m => m.MenuItemId == HamburgerMenuValue.Connect);

            if (BleMenuItem != null)
            {
                BleMenuItem.Title = IsBleConnected || IsDismessaDeviceConnected
                    ? AppResources.Hamburger_Menu_Disconnect
                    : AppResources.Hamburger_Menu_Connect;
            }
        });
    }

    /// <summary>
    /// Starts the one-second connection poll unless one is already running. On a non-iOS device
    /// whose reported OS version parses to 31 or higher, a Bluetooth permission that is not granted
    /// ends the method with an alert and no poll. The version string has to parse as an integer or
    /// int.Parse throws. On iOS the version is never read, because &amp;&amp; stops at the first
    /// false test.
    /// </summary>
    protected internal async Task SubscribeConnectionStatus()
    {
        if (!_deviceInfoService.IsIos &&
            int.Parse(_operatingSystemInformationService.GetOsVersion()) >= 31 &&
            await _bluetoothPermissionService.GetStatus() != PermissionStatus.Granted)
        {
            await UserDialogs.AlertAsync(AppResources.ConnectToGateway_GPS_Needed,
                AppResources.Permissions_Required,
                AppResources.Alert_Message_Control_Close);

            return;
        }

        // Later calls return here with the existing poll still running, so the several callers
        // start at most one timer per instance until Destroy.
        if (_scanDisposable == null)
        {
            // Tracked once per poll started, not once per call.
            AppCenterService.TrackEvent($"TalrovelMasterDetailPage - {nameof(SubscribeConnectionStatus)}");
            // ObserveOn moves each tick to the UI thread, because the handler sets bound
            // properties. The async lambda runs as an async void callback, so ticks do not wait
            // for one another; only the semaphore keeps them from overlapping.
            _scanDisposable = Observable.Interval(TimeSpan.FromSeconds(1))
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(async _ =>
                {
                    // WaitAsync(0) returns false at once when a previous tick still holds the
                    // gate, for example when GetConnectedDevice takes longer than a second, and
                    // this tick is skipped.
                    if (!await _connectionManagementThrottle.WaitAsync(0))
                    {
                        return;
                    }

                    // Either a BLE device from the manager or the Dismessa state last sent by
                    // DismessaManager (OnNextDismessaConnection) counts as connected.
                    IsBleConnected = (await _bleManager.GetConnectedDevice()) != null ||
                                     IsDismessaDeviceConnected;

                    // Only the connected case publishes here; a drop to false on a tick updates
                    // IsBleConnected but publishes no ConnectionLostEvent. The menu title follows
                    // every tick.
                    if (IsBleConnected)
                    {
                        // Because every connected tick sends the established event, listeners
                        // receive it about once per second while connected, not only when the
                        // state changes.
                        PublishConnectionEventWhenBleConnectionChanged();
                    }

                    // Refreshes the title on every tick, connected or not.
                    SetBleMenuItemTitle();

                    // Released at the end of the tick so the next one can run.
                    _connectionManagementThrottle.Release();
                });
        }
    }

    /// <summary>
    /// Despite the name, no earlier state is compared: each call publishes exactly one of the two
    /// events from the current flags. For example, IsBleConnected false with
    /// IsDismessaDeviceConnected true gives ConnectionEstablishedEvent.
    /// </summary>
    private void PublishConnectionEventWhenBleConnectionChanged()
    {
        if (IsBleConnected || IsDismessaDeviceConnected)
        {
            EventAggregator.GetEvent<ConnectionEstablishedEvent>().Publish();
            return;
        }

        EventAggregator.GetEvent<ConnectionLostEvent>().Publish();
    }

    /// <summary>
    /// Receives values from the Dismessa manager's stream. A value equal to IsBleConnected is
    /// dropped, so when a BLE device already makes IsBleConnected true, a Dismessa true changes
    /// nothing, including IsDismessaDeviceConnected. A different value sets both flags, publishes
    /// the matching event and refreshes the title. The method is virtual and may be overridden.
    /// </summary>
    protected virtual void OnNextDismessaConnection(bool connected)
    {
        if (IsBleConnected == connected)
        {
            return;
        }
            
        IsBleConnected = connected;
        IsDismessaDeviceConnected = connected;
        PublishConnectionEventWhenBleConnectionChanged();
        SetBleMenuItemTitle();
    }

    /// <summary>
    /// Builds the navigation parameters used in demo mode, where no device is involved. The model
    /// type passed in picks the branch, and each branch gives its model a new random Guid as
    /// SelectedDeviceUuid. The lists passed on are one parameter entry for the ModulA pump type and
    /// an empty log list. Any other type returns an empty parameter set.
    /// </summary>
    private INavigationParameters InitializeDemoDataParameters(object param)
    {
        var temporalNavigationParams = new NavigationParameters();

        var demoModeLogEntries = new List<LogEntryTExternalEntity>();

        var demoModeExternalParameters = new List<ParameterTExternalEntity>
        {
            new()
            {
                ControlUnit = ExternalControlUnitParameterIdValue.CmnProductId,
                IdCase = ExternalIdOneofCaseValue.ModulA,
                Read = ExternalAccessLevelValue.Dev,
                ModulA = ExternalPumpModulAParameterIdValue.Pumptype
            }
        };

        switch (param)
        {
            case CockpitPumpsModulARootModel cockpitPumpsModulARootModel:
            {
                cockpitPumpsModulARootModel.SelectedDeviceUuid = Guid.NewGuid();
                // This mapping gets an empty parameter list, and the one-entry list is only passed
                // on as InitialParameters; the configuration and log branches map from the
                // one-entry list instead.
                var mapResult = _talrovelMasterDetailPageManager.MapModulAParametersToCockpitModel(cockpitPumpsModulARootModel, new List<ParameterTExternalEntity>());
                cockpitPumpsModulARootModel = mapResult.Item1;

                var pumpLogModel = new PumpLogRootModel();
                pumpLogModel = _talrovelMasterDetailPageManager.MapPumpParametersToLogRootModel(pumpLogModel, new List<LogEntryTExternalEntity>());
                // The log model's profile is set to ModulA, matching the ModulA cockpit page the
                // demo opens.
                pumpLogModel.ProfileId = ExternalComProfileValue.ModulA;

                temporalNavigationParams.Add(nameof(CockpitPumpsModulARootModel), cockpitPumpsModulARootModel);
                temporalNavigationParams.Add("InitialParameters", demoModeExternalParameters);
                temporalNavigationParams.Add("ParameterCharacteristics", mapResult.Item2);
                temporalNavigationParams.Add("PumpLogRootModel", pumpLogModel);
                temporalNavigationParams.Add("Logs", demoModeLogEntries);
                temporalNavigationParams.Add(nameof(CockpitPumpsModulARootModel), cockpitPumpsModulARootModel);
                break;
            }
            case PumpConfigurationModulAWizardModel pumpConfigurationModulAWizardModel:
            {
                pumpConfigurationModulAWizardModel.SelectedDeviceUuid = Guid.NewGuid();
                var mapResult = _talrovelMasterDetailPageManager.MapParametersToModulAConfigurationWizardModel(pumpConfigurationModulAWizardModel, demoModeExternalParameters);
                pumpConfigurationModulAWizardModel = mapResult.Item1;
                // A new Guid is set again on the mapper's result, so the model passed on carries a
                // device uuid whatever the mapper returns.
                pumpConfigurationModulAWizardModel.SelectedDeviceUuid = Guid.NewGuid();

                var cockpitPumpsModulARootModel = new CockpitPumpsModulARootModel();
                cockpitPumpsModulARootModel = _talrovelMasterDetailPageManager.MapModulAParametersToCockpitModel(cockpitPumpsModulARootModel, demoModeExternalParameters).Item1;
                temporalNavigationParams.Add(nameof(PumpConfigurationModulAWizardModel), pumpConfigurationModulAWizardModel);
                temporalNavigationParams.Add("ParameterCharacteristics", mapResult.Item2);
                temporalNavigationParams.Add("InitialParameters", demoModeExternalParameters);
                temporalNavigationParams.Add("Logs", demoModeLogEntries);
                temporalNavigationParams.Add(nameof(CockpitPumpsModulARootModel), cockpitPumpsModulARootModel);
                temporalNavigationParams.Add(nameof(PumpConfigurationModulAWizardModel), pumpConfigurationModulAWizardModel);
                break;
            }

            // ProfileId is first taken from a newly created InitCommunicationTExternalEntity, then
            // set to ModulA further down.
            case PumpLogRootModel pumpLogRootModel:
            {
                pumpLogRootModel.SelectedDeviceUuid = Guid.NewGuid();
                var initCommunication = new InitCommunicationTExternalEntity();
                var pumpLogModelResult = _talrovelMasterDetailPageManager.MapPumpParametersToLogRootModel(pumpLogRootModel, demoModeLogEntries);
                pumpLogModelResult.ProfileId = initCommunication.ProfileId;
                temporalNavigationParams.Add(nameof(PumpLogRootModel), pumpLogModelResult);
                temporalNavigationParams.Add("Logs", demoModeLogEntries);
                temporalNavigationParams.Add("InitialParameters", demoModeExternalParameters);

                pumpLogModelResult.ProfileId = ExternalComProfileValue.ModulA;
                var cockpitPumpsModulARootModel = new CockpitPumpsModulARootModel();
                var mapResult = _talrovelMasterDetailPageManager.MapModulAParametersToCockpitModel(cockpitPumpsModulARootModel, demoModeExternalParameters);
                cockpitPumpsModulARootModel = mapResult.Item1;
                temporalNavigationParams.Add(nameof(CockpitPumpsModulARootModel), cockpitPumpsModulARootModel);
                temporalNavigationParams.Add("ParameterCharacteristics", mapResult.Item2);
                temporalNavigationParams.Add(nameof(PumpLogRootModel), pumpLogRootModel);
                break;
            }
        }

        return temporalNavigationParams;
    }

    /// <summary>
    /// Action of the Configuration entry. In demo mode it opens the ModulA configuration wizard
    /// with demo parameters. Otherwise it starts the poll, fetches and caches the device parameters
    /// under a loading indicator, and picks the wizard from the communication profile. ControlUnit
    /// opens the initial startup wizard, and ModulA and VariA open their own configuration wizards;
    /// each gets mapped models, the raw parameters and the connected device's uuid.
    /// </summary>
    protected internal async Task ConfigurationNavigationAsync()
    {
        //navigate to catch-page before entering the configuration page
        IsDemoMode = _settingsManager.GetValue<bool>("IsDemoMode");
        IsEshopIntroduced = _settingsManager.GetValue<bool>("IsEshopIntroduced");

        if (IsDemoMode)
        {
            var nav = InitializeDemoDataParameters(new PumpConfigurationModulAWizardModel());
            var navigationPath = "PumpConfigurationModulAForm1Page";
            await OnNavigation(new NavigationItemModel() { NavigationPath = navigationPath, Parameters = nav, IsModalNavigation = true });
            UserDialogs.HideLoading();
        }
        else
        {
            // Called outside the try block, so an exception from the permission or version check
            // reaches the menu action instead of the catch below.
            await SubscribeConnectionStatus();

            try
            {
                UserDialogs.ShowLoading(AppResources.Alert_Message_Loading);
                var navigationParameters = new NavigationParameters();

                // The first argument is passed as false, and the callback shows any error the
                // manager reports as a plain alert. Item1 is the init communication, Item2 the
                // parameter list and Item3 the logs; Item4 is only checked for null and for its
                // Name below.
                var result = await _parameterDataCacheManager.GetAndCacheParameters(false, ex =>
                {
                    UserDialogs.Alert(ex.ToString());
                });

                // The logs (Item3) are not required for this branch and may be passed on as null.
                if (result?.Item1 != null && result.Item2 != null)
                {
                    var initCommunication = result.Item1;
                    var initParameters = result.Item2;
                    var initLogs = result.Item3;

                    if (initCommunication.ProfileId == ExternalComProfileValue.ControlUnit)
                    {
                        var initialStartupWizardModel = new InitialStartupWizardModel();
                        var modelResult = _talrovelMasterDetailPageManager.MapParametersToControlUnitConfigurationWizardModel(initialStartupWizardModel, initParameters);

                        // If no device is connected, reading Uuid throws; the catch below records
                        // the exception and no page opens.
                        var connectedDevice = await _bleManager.GetConnectedDevice();
                        initialStartupWizardModel = modelResult.Item1;
                        initialStartupWizardModel.SelectedDeviceUuid = connectedDevice.Uuid;

                        var controlUnitLogRootModel = new ControlUnitLogRootModel();
                        controlUnitLogRootModel = _talrovelMasterDetailPageManager.MapControlUnitLogRootModelParametersToLogRootModel(controlUnitLogRootModel, initLogs);
                        navigationParameters.Add(nameof(ControlUnitLogRootModel), controlUnitLogRootModel);

                        navigationParameters.Add(nameof(InitialStartupWizardModel), initialStartupWizardModel);
                        navigationParameters.Add("ParameterCharacteristics", modelResult.Item2);
                        navigationParameters.Add("InitialParameters", initParameters);

                        var navigationPath = "InitialStartupForm1CustomerInfoPage";

                        // This branch hides the loading indicator before navigating, while the
                        // pump branches hide it afterwards; the finally block hides it again in
                        // every case.
                        UserDialogs.HideLoading();

                        await OnNavigation(new NavigationItemModel { NavigationPath = navigationPath, Parameters = navigationParameters, IsModalNavigation = true });
                        return;
                    }
                    else if (initCommunication.ProfileId == ExternalComProfileValue.ModulA)
                    {
                        var pumpConfigurationModulAWizardModel = new PumpConfigurationModulAWizardModel();
                        var modelResult = _talrovelMasterDetailPageManager.MapParametersToModulAConfigurationWizardModel(pumpConfigurationModulAWizardModel, initParameters);
                        var connectedDevice = await _bleManager.GetConnectedDevice();
                        pumpConfigurationModulAWizardModel = modelResult.Item1;
                        pumpConfigurationModulAWizardModel.SelectedDeviceUuid = connectedDevice.Uuid;

                        var cockpitPumpsModulARootModel = new CockpitPumpsModulARootModel();
                        cockpitPumpsModulARootModel = _talrovelMasterDetailPageManager.MapModulAParametersToCockpitModel(cockpitPumpsModulARootModel, initParameters).Item1;

                        navigationParameters.Add(nameof(PumpConfigurationModulAWizardModel), pumpConfigurationModulAWizardModel);
                        navigationParameters.Add("ParameterCharacteristics", modelResult.Item2);
                        navigationParameters.Add("InitialParameters", initParameters);
                        navigationParameters.Add("Logs", initLogs);
                        navigationParameters.Add(nameof(CockpitPumpsModulARootModel), cockpitPumpsModulARootModel);

                        var navigationPath = "PumpConfigurationModulAForm1Page";
                        await OnNavigation(new NavigationItemModel { NavigationPath = navigationPath, Parameters = navigationParameters, IsModalNavigation = true });
                        UserDialogs.HideLoading();
                        return;
                    }
                    else if (initCommunication.ProfileId == ExternalComProfileValue.VariA)
                    {
                        var pumpConfigurationVariAWizardModel = new PumpConfigurationVariAWizardModel();
                        var modelResult = _talrovelMasterDetailPageManager.MapParametersToVariAeConfigurationWizardModel(pumpConfigurationVariAWizardModel, initParameters);

                        var connectedDevice = await _bleManager.GetConnectedDevice();
                        pumpConfigurationVariAWizardModel = modelResult.Item1;
                        pumpConfigurationVariAWizardModel.SelectedDeviceUuid = connectedDevice.Uuid;

                        var cockpitPumpsVariAERootModel = new CockpitPumpsVariAERootModel();
                        cockpitPumpsVariAERootModel = _talrovelMasterDetailPageManager.MapVariAeParametersToCockpitModel(cockpitPumpsVariAERootModel, initParameters).Item1;

                        navigationParameters.Add(nameof(PumpConfigurationVariAWizardModel), pumpConfigurationVariAWizardModel);
                        navigationParameters.Add("ParameterCharacteristics", modelResult.Item2);
                        navigationParameters.Add("InitialParameters", initParameters);
                        navigationParameters.Add("Logs", initLogs);
                        navigationParameters.Add(nameof(CockpitPumpsVariAERootModel), cockpitPumpsVariAERootModel);

                        var navigationPath = "PumpConfigurationVariAForm1Page";
                        await OnNavigation(new NavigationItemModel { NavigationPath = navigationPath, Parameters = navigationParameters, IsModalNavigation = true });
                        UserDialogs.HideLoading();
                        return;
                    }
                }
                
                // Reached when the result is incomplete or its profile is none of the three above.
                UserDialogs.HideLoading();

                // When there is no result or Item4 is null, an iOS device with a Dismessa
                // connection opens the Dismessa page. Any other device opens the connect page
                // modally, with PageNameParameter set to the nameof value "Configuration".
                if (result == null || result.Item4 == null)
                {
                    if (_deviceInfoService.IsIos && IsDismessaDeviceConnected)
                    {
                        await NavigateToEcontrol();
                    }
                    else
                    {
                        var nv = new NavigationParameters();
                        nv.Add("PageNameParameter", $"{nameof(KnownNavigationPaths.Configuration)}");
                        await OnNavigation(new NavigationItemModel { NavigationPath = "ConnectToGatewayPage", Parameters = nv, IsModalNavigation = true });
                    }
                }
                else if (result.Item1 == null || result.Item2 == null || result.Item3 == null)
                {
                    // When Item4 is present but Item1, Item2 or Item3 is null, a Name other than
                    // exactly "eControl" (case-sensitive) brings the can't-get-parameters alert,
                    // and "eControl" opens the Dismessa page. When all four items are present but
                    // the profile is unknown, neither branch runs and the action ends with no page
                    // and no alert.
                    if (result.Item4.Name != "eControl")
                    {
                        await UserDialogs.AlertAsync(AppResources.Alert_Message_CantGetParameters, null, AppResources.Alert_Message_BLE_Permission_Ok);
                    }
                    else
                    {
                        await NavigateToEcontrol();
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is recorded and not rethrown, so the menu action completes
                // normally. Only its message is kept, wrapped in a new Exception, with the view
                // model and method names as properties.
                var param = new Dictionary<string, string>
                {
                    { "exception", ex.Message },
                    { "viewModel", "TalrovelMasterDetailPageViewModel" },
                    { "method", "ConfigurationNavigation" }
                };

                AppCenterService.TrackError(new Exception(ex.Message), param);
            }
            finally
            {
                UserDialogs.HideLoading();
            }
        }
    }

    /// <summary>
    /// Action of the Cockpit entry, with the same structure as ConfigurationNavigationAsync. In
    /// demo mode it opens the ModulA cockpit with demo parameters. Otherwise the profile picks the
    /// control unit, ModulA or VariAE cockpit page, pushed non-modally, and a log model is built
    /// alongside.
    /// </summary>
    protected internal async Task CockpitNavigationAsync()
    {
        //navigate to catch-page before entering the cockpit page
        IsDemoMode = _settingsManager.GetValue<bool>("IsDemoMode");
        IsEshopIntroduced = _settingsManager.GetValue<bool>("IsEshopIntroduced");

        if (IsDemoMode)
        {
            var nav = InitializeDemoDataParameters(new CockpitPumpsModulARootModel());
            // The demo path begins with the master-detail page's own name and is opened modally,
            // unlike the live cockpit paths.
            var navigationPath = "TalrovelMasterDetailPage/NavigationPage/CockpitPumpsModulARootPage";
            await OnNavigation(new NavigationItemModel { NavigationPath = navigationPath, Parameters = nav, IsModalNavigation = true });
            UserDialogs.HideLoading();
        }
        else
        {
            await SubscribeConnectionStatus();

            try
            {
                UserDialogs.ShowLoading(AppResources.Alert_Message_Loading);
                var result = await _parameterDataCacheManager.GetAndCacheParameters(false, ex =>
                {
                    UserDialogs.Alert(ex.ToString());
                });

                if (result?.Item1 != null && result.Item2 != null)
                {
                    var initCommunication = result.Item1;
                    var initParameters = result.Item2;
                    var initLogs = result.Item3;

                    // This check is always true because the check above already required Item1 to
                    // be non-null.
                    if (initCommunication != null)
                    {
                        var navigationParameters = new NavigationParameters();

                        // There is no default case: any other profile leaves the switch and
                        // reaches the fallback checks below.
                        switch (initCommunication.ProfileId)
                        {
                            case ExternalComProfileValue.ControlUnit:
                            {
                                var rootModel = new CockpitControlUnitRootModel();
                                // The control unit cockpit also receives a control unit log model
                                // mapped from the same logs, plus the raw logs.
                                var rootModelResult = _talrovelMasterDetailPageManager.MapControlUnitParametersToCockpitModel(rootModel, initParameters);

                                var logRootModel = new ControlUnitLogRootModel();
                                logRootModel = _talrovelMasterDetailPageManager.MapControlUnitLogRootModelParametersToLogRootModel(logRootModel, initLogs);
                                rootModel = rootModelResult.Item1;

                                var connectedBleDevice = await _bleManager.GetConnectedDevice();
                                rootModel.SelectedDeviceUuid = connectedBleDevice.Uuid;

                                navigationParameters.Add(nameof(CockpitControlUnitRootModel), rootModel);
                                navigationParameters.Add("InitialParameters", initParameters);
                                navigationParameters.Add("ParameterCharacteristics", rootModelResult.Item2);
                                navigationParameters.Add(nameof(ControlUnitLogRootModel), logRootModel);
                                navigationParameters.Add("Logs", initLogs);

                                await OnNavigation(new NavigationItemModel { NavigationPath = "NavigationPage/CockpitControlUnitRootPage", Parameters = navigationParameters, IsModalNavigation = false });
                                UserDialogs.HideLoading();
                                return;
                            }
                            case ExternalComProfileValue.ModulA:
                            {
                                var rootModel = new CockpitPumpsModulARootModel();
                                var rootModelResult = _talrovelMasterDetailPageManager.MapModulAParametersToCockpitModel(rootModel, initParameters);
                                rootModel = rootModelResult.Item1;

                                var pumpLogModel = new PumpLogRootModel();
                                pumpLogModel = _talrovelMasterDetailPageManager.MapPumpParametersToLogRootModel(pumpLogModel, initLogs);
                                // The pump log model takes its profile from the device, so the
                                // same PumpLogRootModel type serves the ModulA and VariAE
                                // branches.
                                pumpLogModel.ProfileId = initCommunication.ProfileId;

                                var connectedDevice = await _bleManager.GetConnectedDevice();
                                rootModel.SelectedDeviceUuid = connectedDevice.Uuid;

                                navigationParameters.Add(nameof(CockpitPumpsModulARootModel), rootModel);
                                navigationParameters.Add("InitialParameters", initParameters);
                                navigationParameters.Add("ParameterCharacteristics", rootModelResult.Item2);
                                navigationParameters.Add("PumpLogRootModel", pumpLogModel);
                                navigationParameters.Add("Logs", initLogs);

                                await OnNavigation(new NavigationItemModel { NavigationPath = "NavigationPage/CockpitPumpsModulARootPage", Parameters = navigationParameters, IsModalNavigation = false });
                                UserDialogs.HideLoading();
                                return;
                            }
                            case ExternalComProfileValue.VariA:
                            {
                                var rootModel = new CockpitPumpsVariAERootModel();
                                var rootModelResult = _talrovelMasterDetailPageManager.MapVariAeParametersToCockpitModel(rootModel, initParameters);
                                rootModel = rootModelResult.Item1;

                                var pumpLogModel = new PumpLogRootModel();
                                pumpLogModel = _talrovelMasterDetailPageManager.MapPumpParametersToLogRootModel(pumpLogModel, initLogs);
                                pumpLogModel.ProfileId = initCommunication.ProfileId;

                                var connectedDevice = await _bleManager.GetConnectedDevice();
                                rootModel.SelectedDeviceUuid = connectedDevice.Uuid;

                                navigationParameters.Add(nameof(CockpitPumpsVariAERootModel), rootModel);
                                navigationParameters.Add("InitialParameters", initParameters);
                                navigationParameters.Add("ParameterCharacteristics", rootModelResult.Item2);
                                navigationParameters.Add("PumpLogRootModel", pumpLogModel);
                                navigationParameters.Add("Logs", initLogs);

                                await OnNavigation(new NavigationItemModel { NavigationPath = "NavigationPage/CockpitPumpsVariAERootPage", Parameters = navigationParameters, IsModalNavigation = false });
                                UserDialogs.HideLoading();
                                return;
                            }
                        }
                    }
                }

                UserDialogs.HideLoading();
                
                // Same fallback as in ConfigurationNavigationAsync, with PageNameParameter set to
                // "Cockpit".
                if (result == null || result.Item4 == null)
                {
                    if (_deviceInfoService.IsIos && IsDismessaDeviceConnected)
                    {
                        await NavigateToEcontrol();
                    }
                    else
                    {
                        var nv = new NavigationParameters();
                        nv.Add("PageNameParameter", $"{nameof(KnownNavigationPaths.Cockpit)}");
                        await OnNavigation(new NavigationItemModel { NavigationPath = "ConnectToGatewayPage", Parameters = nv, IsModalNavigation = true });
                    }
                }
                else if (result.Item1 == null || result.Item2 == null || result.Item3 == null)
                {
                    if (result.Item4.Name != "eControl")
                    {
                        await UserDialogs.AlertAsync(AppResources.Alert_Message_CantGetParameters, null, AppResources.Alert_Message_BLE_Permission_Ok);
                    }
                    else
                    {
                        await NavigateToEcontrol();
                    }
                }
            }
            catch (Exception ex)
            {
                // Recorded as in the configuration action, tagged with the method name
                // "CockpitNavigation".
                var param = new Dictionary<string, string>
                {
                    { "exception", ex.Message },
                    { "viewModel", "TalrovelMasterDetailPageViewModel" },
                    { "method", "CockpitNavigation" }
                };

                AppCenterService.TrackError(new Exception(ex.Message), param);
            }
            finally
            {
                UserDialogs.HideLoading();
            }
        }
    }

    /// <summary>
    /// Action of the Log entry. In demo mode it opens the pump log page with demo parameters.
    /// Otherwise ControlUnit devices open the control unit log page, and ModulA or VariA devices
    /// open the shared pump log page, whose parameters SetPumpNavigationParameters builds.
    /// </summary>
    protected internal async Task LogNavigationAsync()
    {
        //navigate to catch-page before entering the log page
        IsDemoMode = _settingsManager.GetValue<bool>("IsDemoMode");
        IsEshopIntroduced = _settingsManager.GetValue<bool>("IsEshopIntroduced");

        if (IsDemoMode)
        {
            var nav = InitializeDemoDataParameters(new PumpLogRootModel());
            var navigationPath = "TalrovelMasterDetailPage/NavigationPage/PumpLogRootPage";
            await OnNavigation(new NavigationItemModel { NavigationPath = navigationPath, Parameters = nav, IsModalNavigation = true });
        }
        else
        {
            await SubscribeConnectionStatus();
            
            try
            {
                UserDialogs.ShowLoading(AppResources.Alert_Message_Loading);
                var result = await _parameterDataCacheManager.GetAndCacheParameters(false, ex =>
                {
                    UserDialogs.Alert(ex.ToString());
                });

                if (result?.Item1 != null && result.Item2 != null)
                {
                    var initCommunication = result.Item1;
                    var initParameters = result.Item2;
                    var initLogs = result.Item3;

                    // Always true here, since Item1 was already checked for null above.
                    if (initCommunication != null)
                    {
                        // Declared as the interface so that the result of
                        // SetPumpNavigationParameters can be assigned back to it.
                        INavigationParameters navigationParameters = new NavigationParameters();

                        if (initCommunication.ProfileId == ExternalComProfileValue.ControlUnit)
                        {
                            var rootModel = new CockpitControlUnitRootModel();
                            var rootModelResult = _talrovelMasterDetailPageManager.MapControlUnitParametersToCockpitModel(rootModel, initParameters);

                            var logRootModel = new ControlUnitLogRootModel();
                            logRootModel = _talrovelMasterDetailPageManager.MapControlUnitLogRootModelParametersToLogRootModel(logRootModel, initLogs);
                            rootModel = rootModelResult.Item1;

                            var connectedBleDevice = await _bleManager.GetConnectedDevice();
                            rootModel.SelectedDeviceUuid = connectedBleDevice.Uuid;

                            navigationParameters.Add(nameof(CockpitControlUnitRootModel), rootModel);
                            navigationParameters.Add("InitialParameters", initParameters);
                            navigationParameters.Add("ParameterCharacteristics", rootModelResult.Item2);
                            navigationParameters.Add(nameof(ControlUnitLogRootModel), logRootModel);
                            navigationParameters.Add("Logs", initLogs);

                            await OnNavigation(new NavigationItemModel { NavigationPath = "NavigationPage/ControlUnitLogRootPage", Parameters = navigationParameters, IsModalNavigation = false });
                            UserDialogs.HideLoading();
                            return;
                        }
                        else if (initCommunication.ProfileId == ExternalComProfileValue.ModulA ||
                                 initCommunication.ProfileId == ExternalComProfileValue.VariA)
                        {
                            // The helper adds to this same parameter object and returns it.
                            navigationParameters = await SetPumpNavigationParameters(navigationParameters, initLogs, initCommunication, initParameters);
                            await OnNavigation(new NavigationItemModel { NavigationPath = "NavigationPage/PumpLogRootPage", Parameters = navigationParameters, IsModalNavigation = false });
                            UserDialogs.HideLoading();
                            return;
                        }
                    }
                }

                UserDialogs.HideLoading();

                // Same fallback as in the other two actions, with PageNameParameter set to "Log".
                if (result == null || result.Item4 == null)
                {
                    if (_deviceInfoService.IsIos && IsDismessaDeviceConnected)
                    {
                        await NavigateToEcontrol();
                    }
                    else
                    {
                        var nv = new NavigationParameters();
                        nv.Add("PageNameParameter", $"{nameof(KnownNavigationPaths.Log)}");
                        await OnNavigation(new NavigationItemModel { NavigationPath = "ConnectToGatewayPage", Parameters = nv, IsModalNavigation = true });
                    }
                }
                else if (result.Item1 == null || result.Item2 == null || result.Item3 == null)
                {
                    if (result.Item4.Name != "eControl")
                    {
                        await UserDialogs.AlertAsync(AppResources.Alert_Message_CantGetParameters, null, AppResources.Alert_Message_BLE_Permission_Ok);
                    }
                    else
                    {
                        await NavigateToEcontrol();
                    }
                }
            }
            catch (Exception ex)
            {
                // Tagged with the method name "LogNavigation".
                var param = new Dictionary<string, string>
                {
                    { "exception", ex.Message },
                    { "viewModel", "TalrovelMasterDetailPageViewModel" },
                    { "method", "LogNavigation" }
                };

                AppCenterService.TrackError(new Exception(ex.Message), param);
            }
            finally
            {
                UserDialogs.HideLoading();
            }
        }
    }

    /// <summary>
    /// Adds the pump log model (with the device's profile and the connected device's uuid), the raw
    /// logs and the raw parameters to the given set. It then adds the cockpit model and parameter
    /// characteristics of the matching pump type. For a profile other than ModulA or VariA, only
    /// the first three entries are added. The keys are string literals equal to the nameof values
    /// used elsewhere.
    /// </summary>
    private async Task<INavigationParameters> SetPumpNavigationParameters(INavigationParameters parameters, List<LogEntryTExternalEntity> initLogs, InitCommunicationTExternalEntity initCommunication, List<ParameterTExternalEntity> initParameters)
    {
        var logRootModel = new PumpLogRootModel();
        logRootModel = _talrovelMasterDetailPageManager.MapPumpParametersToLogRootModel(logRootModel, initLogs);
        logRootModel.ProfileId = initCommunication.ProfileId;
        
        var connectedBleDevice = await _bleManager.GetConnectedDevice();
        // Throws if no device is connected; from LogNavigationAsync the exception lands in that
        // method's catch.
        logRootModel.SelectedDeviceUuid = connectedBleDevice.Uuid;
        
        parameters.Add("PumpLogRootModel", logRootModel);
        parameters.Add("Logs", initLogs);
        parameters.Add("InitialParameters", initParameters);
        
        if (logRootModel.ProfileId == ExternalComProfileValue.ModulA)
        {
            var cockpitPumpsModulARootModel = new CockpitPumpsModulARootModel();
            var cockpitPumpsModulAResult = _talrovelMasterDetailPageManager.MapModulAParametersToCockpitModel(cockpitPumpsModulARootModel, initParameters);
            cockpitPumpsModulARootModel = cockpitPumpsModulAResult.Item1;
            parameters.Add("CockpitPumpsModulARootModel", cockpitPumpsModulARootModel);
            parameters.Add("ParameterCharacteristics", cockpitPumpsModulAResult.Item2);
        }
        else if (logRootModel.ProfileId == ExternalComProfileValue.VariA)
        {
            var cockpitPumpsVariAERootModel = new CockpitPumpsVariAERootModel();
            var cockpitPumpsVariAEResult = _talrovelMasterDetailPageManager.MapVariAeParametersToCockpitModel(cockpitPumpsVariAERootModel, initParameters);
            cockpitPumpsVariAERootModel = cockpitPumpsVariAEResult.Item1;
            parameters.Add("CockpitPumpsVariAERootModel", cockpitPumpsVariAERootModel);
            parameters.Add("ParameterCharacteristics", cockpitPumpsVariAEResult.Item2);
        }

        return parameters;
    }

    /// <summary>
    /// Stores the Dismessa flag as true before opening the Dismessa page, and OnNavigatedTo reloads
    /// the in-memory flag from this setting. The leading slash makes Prism navigate by absolute
    /// path, replacing the current navigation stack.
    /// </summary>
    private async Task NavigateToEcontrol()
    {
        _settingsManager.SetValue("IsDismessaDeviceConnected", true);
        await OnNavigation(new NavigationItemModel { NavigationPath = "/TalrovelMasterDetailPage/NavigationPage/DismessaPage", Parameters = null, IsModalNavigation = true });
    }
}
