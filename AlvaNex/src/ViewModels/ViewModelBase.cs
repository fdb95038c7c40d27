/*
 * Serves as the shared base for the app's Prism view models. It holds injected services as
 * protected properties and bindable flags that raise change notifications through SetProperty. The
 * constructor overloads chain back to the three-service constructor, and each one fills only its
 * own extra services. Any service an overload does not take stays null unless a derived class
 * assigns it. The navigation lifecycle methods are empty virtual hooks for subclasses, and a small
 * generic holder at the end supplies resolver delegates.
 */
using System;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.DataObjects;
using AlvaNex.Managers;
using Acr.UserDialogs;
using Prism.Events;
using Prism.Mvvm;
using Prism.Navigation;
using Rg.Plugins.Popup.Contracts;
using Plugin.BluetoothLE;
using AlvaNex.Managers.Abstractions;
using AlvaNex.Services;
using Xamarin.Essentials.Interfaces;
using System.Globalization;
using AlvaNex.Common.Utilities;

namespace AlvaNex.ViewModels
{
    public class ViewModelBase : BindableBase, IInitialize, INavigationAware, IDestructible
    {
        /// <summary>
        /// Set only by the constructors; the parameterless constructor leaves both navigation
        /// services null.
        /// </summary>
        protected INavigationService NavigationService { get; private set; }
        protected INavigationHelperService NavigationHelperService { get; private set; }

        #region UserDialogs Protected Variable
        protected IUserDialogs UserDialogs { get; private set; }
        #endregion

        #region Event Aggregator
        protected IEventAggregator EventAggregator { get; private set; }
        #endregion

        #region AppCenterService
        /// <summary>
        /// Unlike the navigation services, this setter is open to derived classes, so a subclass
        /// can assign it even when it used an overload that does not take it.
        /// </summary>
        protected IAppCenterCustomService AppCenterService { get; set; }
        #endregion

        #region PopupNavigation
        protected IPopupNavigation PopupNavigation { get; set; }
        #endregion

        #region Bluetooth Adapter
        protected IAdapter Adapter { get; set; }
        #endregion

        #region FileService
        protected IFileService FileService { get; set; }
        #endregion

        #region BleManager
        protected IBleManager BleManager { get; set; }
        #endregion

        #region IDeviceInfoService

        protected IDeviceInfoService DeviceInfoService{ get; set; }
        #endregion

        #region CockpitManager

        protected ICockpitManager CockpitManager { get; set; }
        #endregion

        #region SettingsManager

        protected ISettingsManager SettingsManager { get; set; }
        #endregion

        #region AsyncDelayer

        /// <summary>
        /// Get-only, so only the overload that takes an IAsyncDelayer sets it; every other
        /// constructor leaves it null.
        /// </summary>
        protected IAsyncDelayer AsyncDelayer { get; }
        #endregion

        // DEmo mode
        private bool _isDemoMode = false;
        /// <summary>
        /// SetProperty stores the value and raises PropertyChanged only when the new value differs
        /// from the current one. The flag starts as false.
        /// </summary>
        public bool IsDemoMode
        {
            get => _isDemoMode;
            set => SetProperty(ref _isDemoMode, value);
        }
        private bool _isManualDisconnect = false;
        public bool IsManualDisconnect
        {
            get => _isManualDisconnect;
            set => SetProperty(ref _isManualDisconnect, value);
        }

        // Multialight
        private bool _isSwitzerland = false;
        public bool IsSwitzerland
        {
            get => _isSwitzerland;
            set => SetProperty(ref _isSwitzerland, value);
        }
        
        private string _shopLink;
        public string ShopLink
        {
            get => _shopLink;
            set => SetProperty(ref _shopLink, value);
        }
        
        /// <summary>
        /// Captured once from the culture current at construction, for example "fr" under a French
        /// culture. A later culture change is not reflected unless DeviceLanguage is set again.
        /// </summary>
        private string _deviceLanguage = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
        public string DeviceLanguage
        {
            get => _deviceLanguage;
            set => SetProperty(ref _deviceLanguage, value);
        }

        private bool _isNotFirstRun;
        public bool IsNotFirstRun
        {
            get => _isNotFirstRun;
            set => SetProperty(ref _isNotFirstRun, value);
        }


        #region Multilight

        private bool _isEshopIntroduced;
        public bool IsEshopIntroduced
        {
            get => _isEshopIntroduced;
            set => SetProperty(ref _isEshopIntroduced, value);
        }
        #endregion

        #region App Setting
        private bool _isDfuActivated = false;
        public bool IsDfuActivated
        {
            get => _isDfuActivated;
            set => SetProperty(ref _isDfuActivated, value);
        }

        /// <summary>
        /// Each read first resets ShopLink to the fixed shop prefix, then appends the language.
        /// "fr" and "it" are appended as they are, and any other value, such as "en" or "de", falls
        /// back to "de".
        /// </summary>
        public string UriPerLanguage
        {
            get
            {
                ShopLink = "https://shop.example/ch-";

                return DeviceLanguage switch
                {
                    "fr" => ShopLink + DeviceLanguage,
                    "it" => ShopLink + DeviceLanguage,
                    _ => ShopLink + "de",
                };
            }
        }
        private string _firmwareVersion;
        public string FirmwareVersion
        {
            get => _firmwareVersion;
            set => SetProperty(ref _firmwareVersion, value);
        }

        private bool _isDeveloperOptionsEnabled;
        public bool IsDeveloperOptionsEnabled
        {
            get => _isDeveloperOptionsEnabled;
            set => SetProperty(ref _isDeveloperOptionsEnabled, value);
        }

        private string _selectedCloudBranch;
        public string SelectedCloudBranch
        {
            get => _selectedCloudBranch;
            set => SetProperty(ref _selectedCloudBranch, value);
        }
        #endregion

        private bool _isDismessaScanEnabled;
        public bool IsDismessaScanEnabled
        {
            get => _isDismessaScanEnabled;
            set => SetProperty(ref _isDismessaScanEnabled, value);
        }

        private bool _isDismessaDeviceConnected;
        public bool IsDismessaDeviceConnected
        {
            get => _isDismessaDeviceConnected;
            set => SetProperty(ref _isDismessaDeviceConnected, value);
        }

        /// <summary>
        /// Plain bindable flag; nothing in this class sets it, so derived view models decide when
        /// it is true.
        /// </summary>
        private bool _isBusy;
        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }
        /// <summary>
        /// Leaves every service property null; used by view models that need none of them.
        /// </summary>
        public ViewModelBase()
        {

        }


        /// <summary>
        /// Every other overload chains down to this one, so navigation, helper and analytics
        /// services are always assigned first.
        /// </summary>
        public ViewModelBase(INavigationService navigationService, INavigationHelperService navigationHelperService, IAppCenterCustomService appCenterService)
        {
            NavigationService = navigationService;
            NavigationHelperService = navigationHelperService;
            AppCenterService = appCenterService;
        }

        public ViewModelBase(INavigationService navigationService, INavigationHelperService navigationHelperService, IAppCenterCustomService appCenterService, IUserDialogs userDialogs)
            : this(navigationService, navigationHelperService, appCenterService)
        {
            UserDialogs = userDialogs;
        }

        /// <summary>
        /// Chains through the dialogs overload, so EventAggregator, SettingsManager and
        /// AsyncDelayer stay null here.
        /// </summary>
        public ViewModelBase(INavigationService navigationService, INavigationHelperService navigationHelperService, IAppCenterCustomService appCenterService, IUserDialogs userDialogs, IPopupNavigation popupNavigation, IFileService fileService)
            :this(navigationService, navigationHelperService, appCenterService, userDialogs)
        {
            PopupNavigation = popupNavigation;
            FileService = fileService;
        }

        public ViewModelBase(INavigationService navigationService, INavigationHelperService navigationHelperService, IAppCenterCustomService appCenterService, IUserDialogs userDialogs, IEventAggregator eventAggregator)
            : this(navigationService, navigationHelperService, appCenterService, userDialogs)
        {
            EventAggregator = eventAggregator;
        }

        /// <summary>
        /// Identical to the next overload except that AsyncDelayer is not set and stays null.
        /// </summary>
        public ViewModelBase(INavigationService navigationService, INavigationHelperService navigationHelperService, IAppCenterCustomService appCenterService, IUserDialogs userDialogs, IEventAggregator eventAggregator, ISettingsManager settingsManager, IPopupNavigation popupNavigation)
            : this(navigationService, navigationHelperService, appCenterService, userDialogs, eventAggregator)
        {
            SettingsManager = settingsManager;
            PopupNavigation = popupNavigation;
        }
        public ViewModelBase(INavigationService navigationService, INavigationHelperService navigationHelperService, IAppCenterCustomService appCenterService, IUserDialogs userDialogs, IEventAggregator eventAggregator, ISettingsManager settingsManager, IPopupNavigation popupNavigation, IAsyncDelayer asyncDelayer)
            : this(navigationService, navigationHelperService, appCenterService, userDialogs, eventAggregator)
        {
            SettingsManager = settingsManager;
            PopupNavigation = popupNavigation;
            AsyncDelayer = asyncDelayer;
        }

        /// <summary>
        /// Adds device info and cockpit services on top of the event aggregator chain;
        /// PopupNavigation and SettingsManager stay null here.
        /// </summary>
        public ViewModelBase(INavigationService navigationService, INavigationHelperService navigationHelperService, IAppCenterCustomService appCenterService, IUserDialogs userDialogs, IEventAggregator eventAggregator, IDeviceInfoService deviceInfoService, ICockpitManager cockpitManager)
            : this(navigationService, navigationHelperService, appCenterService, userDialogs, eventAggregator)
        {
            DeviceInfoService = deviceInfoService;
            CockpitManager = cockpitManager;
        }

        /// <summary>
        /// Adds popup navigation and the BLE manager; SettingsManager, FileService and AsyncDelayer
        /// stay null here.
        /// </summary>
        public ViewModelBase(INavigationService navigationService, INavigationHelperService navigationHelperService, IAppCenterCustomService appCenterService, IUserDialogs userDialogs, IEventAggregator eventAggregator, IPopupNavigation popupNavigation, IBleManager bleManager)
            : this(navigationService, navigationHelperService, appCenterService, userDialogs, eventAggregator)
        {
            PopupNavigation = popupNavigation;
            BleManager = bleManager;
        }

        /// <summary>
        /// Empty hooks, so subclasses that call base, as LoadingPageViewModel does, lose nothing
        /// and do not have to override all of them.
        /// </summary>
        public virtual void OnNavigatedFrom(INavigationParameters parameters)
        {

        }

        public virtual void OnNavigatedTo(INavigationParameters parameters)
        {

        }

        public virtual void Initialize(INavigationParameters parameters)
        {
            
        }

        public virtual void Destroy()
        {

        }
    }

    /// <summary>
    /// Each closed type T has its own static HandlerFactory, which defaults to the
    /// App.Resolve&lt;T&gt; method group. Every call therefore resolves through App again, and
    /// assigning another Func&lt;T&gt; changes what every later caller for that T receives.
    /// </summary>
    internal static class ViewModelHandlersStaticFactory<T>
    {
        internal static Func<T> HandlerFactory { get; set; } = App.Resolve<T>;
    }
}
