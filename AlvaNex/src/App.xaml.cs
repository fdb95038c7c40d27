/*
 * Sets up the Prism container for the whole app. The database, settings, mapper, Bluetooth,
 * Dismessa and parameter cache services are singletons. Everything else is registered transient,
 * so each resolution gets a new instance. The navigable pages are registered under their type
 * names. Prism runs RegisterTypes before OnInitialized, so every registration exists when the
 * first navigation to LoadingPage resolves that page and its view model. Code that is not built by
 * the container can reach it through the static Resolve.
 */
using System;
using Prism;
using Prism.Ioc;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using AlvaNex.CloudStorageServices;
using AlvaNex.CloudStorageServices.Abstractions;
using AlvaNex.Common.Utilities;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.Entities;
using AlvaNex.Managers;
using AlvaNex.Managers.Abstractions;
using AlvaNex.Managers.FirmwareUpdate;
using AlvaNex.Managers.Mappers;
using AlvaNex.Managers.PumpReplacementManagers;
using AlvaNex.ProtocolServices;
using AlvaNex.ProtocolServices.Abstractions;
using AlvaNex.Providers;
using AlvaNex.Repositories;
using AlvaNex.Repositories.Abstractions;
using AlvaNex.Services;
using AlvaNex.ViewModels;
using AlvaNex.ViewModels.Abstractions;
using AlvaNex.ViewModels.Dismessa;
using AlvaNex.ViewModels.FirmwareUpdate;
using AlvaNex.ViewModels.Gateway;
using AlvaNex.ViewModels.Log.Dismessa;
using AlvaNex.Views;
using AlvaNex.Views.Documents;
using AlvaNex.Views.FirmwareUpdate;
using AlvaNex.Views.Gateway;
using AlvaNex.Views.InitialStartup;
using AlvaNex.Views.PumpReplacement;
using AlvaNex.Views.Settings;
using AlvaNex.WebServices;
using AlvaNex.WebServices.Abstractions;
using AlvaNex.WebServices.Base;
using Prism.Mvvm;

[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
namespace AlvaNex
{
    /// <summary>
    /// The app's start: registers the services, managers and pages, then opens the loading page.
    /// The phone hands in its own parts (Bluetooth adapter, dialogs, mail, permissions, ...)
    /// through the platform initializer before RegisterTypes runs.
    /// </summary>
    public partial class App : PrismApplicationBase
    {
        /// <summary>
        /// The initializer goes to the base class as it is; the null default lets the app be
        /// constructed without one.
        /// </summary>
        public App(Action<IContainerRegistry> platformInitializer = null)
            : base(platformInitializer)
        {
        }

        /// <summary>
        /// Service locator for code the container does not construct: casts Application.Current to
        /// PrismApplicationBase and resolves from its container. It fails if Current is null or is
        /// not a Prism application. A type registered with Register yields a new instance on each
        /// call, while a singleton yields the shared one.
        /// </summary>
        public static T Resolve<T>()
        {
            return ((PrismApplicationBase)Current).Container.Resolve<T>();
        }

        /// <summary>
        /// async void: an exception thrown by NavigateAsync cannot be awaited or caught by whoever
        /// raised OnInitialized.
        /// </summary>
        protected override async void OnInitialized()
        {
            // Loads App.xaml first, so its resources, such as the font keys read by the tab
            // behavior, exist before any page is built.
            InitializeComponent();

            // RegisterForNavigation<LoadingPage>() keys the page by its type name, so nameof keeps
            // this call and that registration in step if the class is renamed.
            await NavigationService.NavigateAsync(nameof(LoadingPage));
        }

        /// <summary>
        /// Registration only records how to build each type; instances are created when first
        /// resolved, so the order of these lines does not decide construction order.
        /// </summary>
        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Shared state: the database, the device caches and connection subjects, the settings.
            containerRegistry.RegisterSingleton<IDatabaseConnection, SQLiteDatabase>();
            containerRegistry.RegisterSingleton<ISettingsService, SettingsService>();
            containerRegistry.RegisterSingleton<ISettingsManager, SettingsManager>();
            containerRegistry.RegisterSingleton<IServiceEntityMapper, ServiceEntityMapper>();
            containerRegistry.RegisterSingleton<IBleManager, BleManager>();
            containerRegistry.RegisterSingleton<IDismessaManager, DismessaManager>();
            containerRegistry.RegisterSingleton<IParameterDataCacheManager, ParameterDataCacheManager>();
            containerRegistry.RegisterSingleton<IDismessaDeviceModel, DismessaDeviceModel>();

            // Each web service resets the base address of its own client.
            containerRegistry.Register<IHttpService, HttpService>();
            // Also transient: every resolution builds a new client rather than handing out a
            // shared one. A base address reset through one IHttpService therefore leaves the other
            // services' clients alone.
            containerRegistry.Register<ITalrovelHttpClient, TalrovelHttpClient>();
            // Transient web services: a service that takes IHttpService in its constructor, as
            // WebServiceBase does, gets its own instance. Headers and base address set there stay
            // with that service.
            containerRegistry.Register<ISortimentWebService, SortimentWebService>();
            containerRegistry.Register<IPumpReplacementWebService, PumpReplacementWebService>();
            containerRegistry.Register<IDocumentsWebService, DocumentsWebService>();
            containerRegistry.Register<IOcrWebService, OcrWebService>();
            containerRegistry.Register<IEssentialsService, EssentialsService>();
            containerRegistry.Register<ICloudStorageServices, CloudStorageServices.CloudStorageServices>();
            containerRegistry.Register<IFirmwareMetadataRequestService, FirmwareMetadataRequestService>();
            containerRegistry.Register<IFirmwareFileRequestService, FirmwareFileRequestService>();

            // Transient: a new repository on each resolution, so state that must outlive one
            // consumer cannot be kept on these instances.
            containerRegistry.Register<ISortimentRepository, SortimentRepository>();
            containerRegistry.Register<IMasterPumpReplacementRepository, MasterPumpReplacementRepository>();
            containerRegistry.Register<IPumpReplacementRepository, PumpReplacementRepository>();
            containerRegistry.Register<IPumpReplacementProductRepository, PumpReplacementProductRepository>();
            containerRegistry.Register<IBratevelProductRepository, BratevelProductRepository>();
            containerRegistry.Register<IProductCategoryRepository, ProductCategoryRepository>();
            containerRegistry.Register<IProductCommentRepository, ProductCommentRepository>();
            containerRegistry.Register<IProductConnectorRepository, ProductConnectorRepository>();

            // Managers are transient too; only the singletons registered above are shared between
            // the objects that resolve them.
            containerRegistry.Register<IAssemblyResourceManager, AssemblyResourceManager>();
            containerRegistry.Register<IBleBratevelCustomServiceManager, BleBratevelCustomServiceManager>();
            containerRegistry.Register<IBratevelContactManager, BratevelContactManager>();
            containerRegistry.Register<IBratevelGtcManager, BratevelGtcManager>();
            containerRegistry.Register<IMarketManager, MarketManager>();
            containerRegistry.Register<ISortimentManager, SortimentManager>();
            containerRegistry.Register<IMasterPumpReplacementManager, MasterPumpReplacementManager>();
            containerRegistry.Register<IPumpReplacementManager, PumpReplacementManager>();
            containerRegistry.Register<IPumpReplacementProductManager, PumpReplacementProductManager>();
            containerRegistry.Register<IPumpReplacementUpdateManager, PumpReplacementUpdateManager>();
            containerRegistry.Register<IBratevelProductManager, BratevelProductManager>();
            containerRegistry.Register<IProductCategoryManager, ProductCategoryManager>();
            containerRegistry.Register<IProductCommentManager, ProductCommentManager>();
            containerRegistry.Register<IProductConnectorManager, ProductConnectorManager>();
            containerRegistry.Register<IDocumentsManager, DocumentsManager>();
            containerRegistry.Register<IOcrManager, OcrManager>();
            containerRegistry.Register<ICockpitManager, CockpitManager>();
            containerRegistry.Register<ICockpitControlUnitManager, CockpitControlUnitManager>();
            containerRegistry.Register<ICockpitPumpsModulAManager, CockpitPumpsModulAManager>();
            containerRegistry.Register<ICockpitPumpsVariAeManager, CockpitPumpsVariAeManager>();
            containerRegistry.Register<IConfigurationManager, ConfigurationManager>();
            containerRegistry.Register<IConfigurationControlUnitManager, ConfigurationControlUnitManager>();
            containerRegistry.Register<IConfigurationPumpModulAManager, ConfigurationPumpModulAManager>();
            containerRegistry.Register<IConfigurationPumpVariAManager, ConfigurationPumpVariAManager>();
            containerRegistry.Register<IControlUnitManager, ControlUnitManager>();
            containerRegistry.Register<IModulAManager, ModulAManager>();
            containerRegistry.Register<IVariAeManager, VariAeManager>();
            containerRegistry.Register<ILogManager, LogManager>();
            containerRegistry.Register<ILogControlUnitManager, LogControlUnitManager>();
            containerRegistry.Register<ILogPumpManager, LogPumpManager>();
            containerRegistry.Register<IGatewaySubPageManager, GatewaySubPageManager>();
            containerRegistry.Register<ITalrovelMasterDetailPageManager, TalrovelMasterDetailPageManager>();
            containerRegistry.Register<IRelayConfigurationManager, RelayConfigurationManager>();
            containerRegistry.Register<IFirmwareRequestManager, FirmwareRequestManager>();
            containerRegistry.Register<IFirmwareFileDownloadManager, FirmwareFileDownloadManager>();
            containerRegistry.Register<IFirmwareUpdateFacadeManager, FirmwareUpdateFacadeManager>();
            // The entity class itself fulfils its factory interface, so each resolution of
            // IFirmwareInfoEntityFactory creates a new FirmwareInfoEntity; ReleaseInfoEntity and
            // FirmwareInfoData follow the same pattern.
            containerRegistry.Register<IFirmwareInfoEntityFactory, FirmwareInfoEntity>();
            containerRegistry.Register<IReleaseInfoEntityFactory, ReleaseInfoEntity>();
            // Written qualified through the enclosing AlvaNex namespace, as no using imports
            // DataObjects.
            containerRegistry.Register<DataObjects.IFirmwareInfoDataFactory, DataObjects.FirmwareInfoData>();

            // ProtocolBufferService and JsonService hold no fields, so a new instance per
            // resolution behaves like a shared one.
            containerRegistry.Register<IProtocolBufferService, ProtocolBufferService>();
            containerRegistry.Register<IBleAdapterService, BleAdapterService>();
            containerRegistry.Register<IJsonService, JsonService>();
            // The relay labels sit in a static array, so every new instance returns the same 19
            // entries, each with its array index (0 to 18) as Value; each call builds a fresh
            // list.
            containerRegistry.Register<IRelayConfigurationServices, RelayConfigurationServices>();

            containerRegistry.Register<INavigationHelperService, NavigationHelperService>();
            containerRegistry.Register<IAppCenterCustomService, AppCenterCustomService>();
            containerRegistry.Register<IFileService, FileService>();
            containerRegistry.Register<IAsyncDelayer, AsyncDelayer>();
            containerRegistry.Register<IUnixTimestampService, UnixTimestampService>();
            containerRegistry.Register<ILocalRegionService, LocalRegionService>();
            containerRegistry.Register<ICultureInfoService, CultureInfoService>();
            containerRegistry.Register<ICrossMultilingualService, CrossMultilingualService>();
            containerRegistry.Register<IEnumProvider, EnumProvider>();
            containerRegistry.Register<IPermissionsService, PermissionsService>();
            containerRegistry.Register<ITaskRunner, TaskRunner>();
            // Transient: two consumers never receive the same TimerAdapter instance from the
            // container.
            containerRegistry.Register<ITimer, TimerAdapter>();
            containerRegistry.Register<ICrossService, CrossService>();
            containerRegistry.Register<IDeviceInfoService, DeviceInfoService>();
            containerRegistry.Register<IImageService, ImageService>();
            containerRegistry.Register<IBluetoothPermissionService, BluetoothPermissionService>();

            containerRegistry.Register<IHomeViewModelUpdatesHandler, HomeViewModelUpdatesHandler>();
            containerRegistry.Register<IFirmwareUpdateHandler, FirmwareUpdateHandler>();
            containerRegistry.Register<IFirmwareUpdateHandlerEssentials, FirmwareUpdateHandlerEssentials>();
            containerRegistry.Register<IFirmwareInfoComparison, FirmwareInfoComparison>();
            containerRegistry.Register<IGatewaySubViewModelDismessaHelper, GatewaySubViewModelDismessaHelper>();
            // These view models are resolved by interface, each as a new instance, separately from
            // any view model created through page navigation.
            containerRegistry.Register<IDismessaCockpitViewModel, DismessaCockpitViewModel>();
            containerRegistry.Register<IDismessaPageViewModel, DismessaPageViewModel>();
            containerRegistry.Register<IDismessaLogPageViewModel, DismessaLogPageViewModel>();

            // The key "NavigationPage" makes navigation URIs that name NavigationPage create
            // TransitionNavigationPage instead of the stock Xamarin.Forms class.
            containerRegistry.RegisterForNavigation<TransitionNavigationPage>("NavigationPage");
            // A page registered without a view model type gets one from Prism's ViewModelLocator
            // naming convention, unless the page sets it itself.
            containerRegistry.RegisterForNavigation<LoadingPage>();
            containerRegistry.RegisterForNavigation<TalrovelMasterDetailPage>();
            containerRegistry.RegisterForNavigation<HomePage>();
            containerRegistry.RegisterForNavigation<SearchPumpPage>();
            containerRegistry.RegisterForNavigation<PumpFittingProductsPage>();
            containerRegistry.RegisterForNavigation<DocumentSearchPage>();
            containerRegistry.RegisterForNavigation<DocumentSearchFilterPage>();
            containerRegistry.RegisterForNavigation<DocumentViewPage>();
            containerRegistry.RegisterForNavigation<ConnectToGatewayPage>();
            containerRegistry.RegisterForNavigation<ConnectToGatewayListPage>();
            containerRegistry.RegisterForNavigation<GatewaySubPage>();
            containerRegistry.RegisterForNavigation<ContactPage>();
            containerRegistry.RegisterForNavigation<AboutPage>();
            containerRegistry.RegisterForNavigation<AppSettingsPage>();
            containerRegistry.RegisterForNavigation<DeveloperOptionPage>();
            containerRegistry.RegisterForNavigation<InitialStartupForm1CustomerInfoPage>();
            containerRegistry.RegisterForNavigation<InitialStartupForm2SystemDataConfigurationPage>();
            containerRegistry.RegisterForNavigation<InitialStartupForm3LevelProbeConfigurationPage>();
            containerRegistry.RegisterForNavigation<InitialStartupForm4PumpAndMotorConfigurationPage>();
            containerRegistry.RegisterForNavigation<InitialStartupForm5TimingConfigurationPage>();
            containerRegistry.RegisterForNavigation<InitialStartupForm6MaintenanceAndRelayConfigurationPage>();
            containerRegistry.RegisterForNavigation<PumpReplacementDetailPage>();
            // The navigation key is the bare type name, so the namespace qualification does not
            // separate keys. Two pages with the same class name in different namespaces would
            // collide.
            containerRegistry.RegisterForNavigation<Views.Cockpit.ControlUnit.CockpitControlUnitRootPage>();
            containerRegistry.RegisterForNavigation<Views.Cockpit.ControlUnit.CockpitControlUnitLogPage>();
            containerRegistry.RegisterForNavigation<Views.Cockpit.Pumps.ModulA.CockpitPumpsModulARootPage>();
            containerRegistry.RegisterForNavigation<Views.Cockpit.Pumps.VariAE.CockpitPumpsVariAERootPage>();
            containerRegistry.RegisterForNavigation<Views.Configuration.Pumps.ModulA.PumpConfigurationModulAForm1Page>();
            containerRegistry.RegisterForNavigation<Views.Configuration.Pumps.ModulA.PumpConfigurationModulAForm2SystemDescriptionPage>();
            containerRegistry.RegisterForNavigation<Views.Configuration.Pumps.VariAE.PumpConfigurationVariAForm1Page>();
            containerRegistry.RegisterForNavigation<Views.Configuration.Pumps.VariAE.PumpConfigurationVariAForm2SystemDescriptionPage>();
            containerRegistry.RegisterForNavigation<Views.Log.ControlUnit.ControlUnitLogRootPage>();
            containerRegistry.RegisterForNavigation<Views.Log.Pumps.PumpLogRootPage>();
            containerRegistry.RegisterForNavigation<Views.Dismessa.DismessaPage>();
            containerRegistry.RegisterForNavigation<Views.Log.Dismessa.DismessaRootPage>();
            // An explicit view model pair bypasses the naming convention: navigating to this key
            // always attaches DismessaConfigurationDetailViewModel, as
            // FirmwareUpdatePopupViewModel is attached below.
            containerRegistry.RegisterForNavigation<Views.Dismessa.DismessaConfigurationDetailPage, DismessaConfigurationDetailViewModel>();
            containerRegistry.RegisterForNavigation<StartFirmwareUpdatePopupPage>();
            containerRegistry.RegisterForNavigation<FinishFirmwareUpdatePopupPage>();
            containerRegistry.RegisterForNavigation<FirmwareUpdatePopupPage, FirmwareUpdatePopupViewModel>();
        }
    }
}
