/*
 * Backs a page that edits one configuration setting of a Dismessa device item received through
 * navigation. Initialize fills the relay list from the relay configuration manager and adds the
 * two sensor-type choices. OnNavigatedTo then takes the item, picks the matching sensor choice and
 * raises the display flag named by the item's SelectedConfigurationParameter, which the view binds
 * to. On back, the chosen sensor value is copied onto that same item instance, which is handed
 * back to the previous page as a navigation parameter.
 */
namespace AlvaNex.ViewModels.Dismessa
{
    using System.Collections.ObjectModel;
    using System.Threading.Tasks;
    using Common.Utilities;
    using Entities;
    using ItemModels;
    using Localization.Resources.eControl;
    using Managers;
    using Prism.Navigation;
    using Xamarin.CommunityToolkit.ObjectModel;

    public class DismessaConfigurationDetailViewModel : ViewModelBase
    {
        private readonly INavigationService _navigationService;
        private readonly IRelayConfigurationManager _relayConfigurationManager;

        /// <summary>
        /// The OnBack method sends back the same instance that OnNavigatedTo received, so any
        /// change made to it here is visible to the caller.
        /// </summary>
        private DismessaDeviceItemModel _dismessaDeviceItemModel;
        /// <summary>
        /// Visibility flags, one per editable setting; SetSelectedParameter sets at most one of
        /// them to true.
        /// </summary>
        private bool _isPump1AutoModeDisplayed;
        private bool _isPump2AutoModeDisplayed;
        private bool _isButtonLockDisplayed;
        private bool _isPressureSensorResolutionDisplayed;
        private bool _isDelayTimeDisplayed;
        private bool _isSensorTypeDisplayed;
        private bool _isPressureSensorTriggerLevelDisplayed;
        private bool _isRelayDisplayed;
        private ObservableCollection<RelayConfiguration> _relayConfigurations;
        private ObservableCollection<DismessaSensorType> _sensorTypes;
        private DismessaSensorType _selectedSensorType;

        public DismessaConfigurationDetailViewModel(INavigationService navigationService, IRelayConfigurationManager relayConfigurationManager)
        {
            _navigationService = navigationService;
            _relayConfigurationManager = relayConfigurationManager;

            // With allowsMultipleExecutions false, a second tap cannot start OnBack again while
            // the first navigation is still pending.
            BackCommand = new AsyncCommand(OnBack, allowsMultipleExecutions: false);

            // Created empty here and filled in Initialize, so bindings see non-null collections
            // from the start.
            RelayConfigurations = new ObservableCollection<RelayConfiguration>();
            SensorTypes = new ObservableCollection<DismessaSensorType>();
        }

        public AsyncCommand BackCommand { get; }

        public DismessaDeviceItemModel DismessaDeviceItemModel
        {
            get => _dismessaDeviceItemModel;
            set => SetProperty(ref _dismessaDeviceItemModel, value);
        }

        public bool IsPump1AutoModeDisplayed
        {
            get => _isPump1AutoModeDisplayed;
            set => SetProperty(ref _isPump1AutoModeDisplayed, value);
        }

        public bool IsPump2AutoModeDisplayed
        {
            get => _isPump2AutoModeDisplayed;
            set => SetProperty(ref _isPump2AutoModeDisplayed, value);
        }

        public bool IsButtonLockDisplayed
        {
            get => _isButtonLockDisplayed;
            set => SetProperty(ref _isButtonLockDisplayed, value);
        }

        public bool IsPressureSensorResolutionDisplayed
        {
            get => _isPressureSensorResolutionDisplayed;
            set => SetProperty(ref _isPressureSensorResolutionDisplayed, value);
        }

        public bool IsDelayTimeDisplayed
        {
            get => _isDelayTimeDisplayed;
            set => SetProperty(ref _isDelayTimeDisplayed, value);
        }

        public bool IsSensorTypeDisplayed
        {
            get => _isSensorTypeDisplayed;
            set => SetProperty(ref _isSensorTypeDisplayed, value);
        }

        public bool IsPressureSensorTriggerLevelDisplayed
        {
            get => _isPressureSensorTriggerLevelDisplayed;
            set => SetProperty(ref _isPressureSensorTriggerLevelDisplayed, value);
        }

        public bool IsRelayDisplayed
        {
            get => _isRelayDisplayed;
            set => SetProperty(ref _isRelayDisplayed, value);
        }

        public ObservableCollection<RelayConfiguration> RelayConfigurations
        {
            get => _relayConfigurations;
            set => SetProperty(ref _relayConfigurations, value);
        }

        public ObservableCollection<DismessaSensorType> SensorTypes
        {
            get => _sensorTypes;
            set => SetProperty(ref _sensorTypes, value);
        }

        public DismessaSensorType SelectedSensorType
        {
            get => _selectedSensorType;
            set => SetProperty(ref _selectedSensorType, value);
        }

        /// <summary>
        /// Prism calls Initialize before OnNavigatedTo, so SensorTypes already holds both entries
        /// when OnNavigatedTo indexes into it.
        /// </summary>
        public override void Initialize(INavigationParameters parameters)
        {
            foreach (RelayConfiguration relayConfiguration in _relayConfigurationManager.RelayConfigurations())
            {
                RelayConfigurations.Add(relayConfiguration);
            }

            // Order matters: index 0 must be the switch sensor (value 1) and index 1 the pressure
            // sensor (value 2), because OnNavigatedTo selects the entry by index.
            SensorTypes.Add(new DismessaSensorType
            {
                Name = Resources.switch_sensor,
                Value = 1
            });

            SensorTypes.Add(new DismessaSensorType
            {
                Name = Resources.pressure_sensor,
                Value = 2
            });
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Read under the same key that OnBack uses for the return trip.
            DismessaDeviceItemModel = parameters.GetValue<DismessaDeviceItemModel>("DismessaDeviceItemModel");
            // Any SensorType other than 1 selects the pressure sensor entry. For example, 0 and 2
            // both select SensorTypes[1], whose Value 2 is what OnBack then writes back.
            SelectedSensorType = DismessaDeviceItemModel.SensorType == 1 ? SensorTypes[0] : SensorTypes[1];

            SetSelectedParameter();
        }

        private async Task OnBack()
        {
            // The sensor choice is copied only here, so it reaches the item only when the user
            // leaves through BackCommand.
            DismessaDeviceItemModel.SensorType = SelectedSensorType.Value;

            var parameters = new NavigationParameters
            {
                { "DismessaDeviceItemModel", DismessaDeviceItemModel }
            };

            await NavigationUtilities.GoBackAsync(_navigationService, parameters);
        }

        private void SetSelectedParameter()
        {
            // Plain string equality against the item's selected parameter name. A null or
            // unmatched name leaves every flag false, and because the eight names differ, at most
            // one flag becomes true.
            IsSensorTypeDisplayed = DismessaDeviceItemModel.SelectedConfigurationParameter == "SensorType";
            IsPressureSensorResolutionDisplayed = DismessaDeviceItemModel.SelectedConfigurationParameter == "PressureSensorResolution";
            IsPump1AutoModeDisplayed = DismessaDeviceItemModel.SelectedConfigurationParameter == "Pump1AutoMode";
            IsPump2AutoModeDisplayed = DismessaDeviceItemModel.SelectedConfigurationParameter == "Pump2AutoMode";
            IsButtonLockDisplayed = DismessaDeviceItemModel.SelectedConfigurationParameter == "ButtonLock";
            IsDelayTimeDisplayed = DismessaDeviceItemModel.SelectedConfigurationParameter == "DelayTime";
            IsRelayDisplayed = DismessaDeviceItemModel.SelectedConfigurationParameter == "Relay";
            IsPressureSensorTriggerLevelDisplayed = DismessaDeviceItemModel.SelectedConfigurationParameter == "PressureSensorTriggerLevel";
        }
    }
}
