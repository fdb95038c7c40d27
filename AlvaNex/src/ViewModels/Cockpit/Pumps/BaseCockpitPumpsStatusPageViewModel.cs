/*
 * Base view model for the pump cockpit status pages. It holds the alarm log, the warning log, the
 * additional module text and the unit shown next to the nominal value, each as a bindable property
 * whose setter goes through SetProperty so that bound views are told about changes.
 */
using Acr.UserDialogs;
using AlvaNex.Common.PageModels.Log.Pump;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.Localization.Resources;
using Prism.Events;
using Prism.Navigation;

namespace AlvaNex.ViewModels.Cockpit.Pumps
{
    public class BaseCockpitPumpsStatusPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Alarm and warning entries are kept as two separate log models of the same type, one for
        /// each of the properties below.
        /// </summary>
        private PumpAlarmAndWarningLogModel _alarmLog;
        private PumpAlarmAndWarningLogModel _warningLog;
        private string _additionalModuleText;
        /// <summary>
        /// Starts as the meter unit label, so the nominal value shows meters until a derived page
        /// assigns another unit.
        /// </summary>
        private string _nominalValueUnit = AppResources.Label_UnitOfMeasurement_Meter;

        public BaseCockpitPumpsStatusPageViewModel(INavigationService navigationService,
                                                   INavigationHelperService navigationHelperService,
                                                   IAppCenterCustomService appCenterService,
                                                   IUserDialogs userDialogs,
                                                   IEventAggregator eventAggregator) : base(navigationService, navigationHelperService, appCenterService, userDialogs, eventAggregator)
        {
        }

        public PumpAlarmAndWarningLogModel AlarmLog
        {
            get => _alarmLog;
            set => SetProperty(ref _alarmLog, value);
        }

        public PumpAlarmAndWarningLogModel WarningLog
        {
            get => _warningLog;
            set => SetProperty(ref _warningLog, value);
        }

        public string AdditionalModuleText
        {
            get => _additionalModuleText;
            set => SetProperty(ref _additionalModuleText, value);
        }

        public string NominalValueUnit
        {
            get => _nominalValueUnit;
            set => SetProperty(ref _nominalValueUnit, value);
        }
    }
}
