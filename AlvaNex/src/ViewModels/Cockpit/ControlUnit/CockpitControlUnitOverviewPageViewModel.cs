/*
 * Turns a control unit root model into display values for the overview page: status text, pump
 * flags, motor text, phase currents and fill level segments. A root model arrives either as the
 * "CockpitControlUnitRootModel" navigation parameter or through the SetOverviewModelEvent
 * delegate. Both routes go through SetOverviewModel, which maps the root model to an overview
 * model on the main thread and then runs the helpers that derive each bound property from it. The
 * helpers need OverviewModel to be set before they run. The confirm-alarm button works as a
 * press/release pair: each handler sets the indicator color and publishes a
 * CockpitControlUnitButtonSendEvent with the confirm-alarm parameter, True on press and False on
 * release.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using AlvaNex.Common.Enum.ControlUnit;
using AlvaNex.Common.Enum.External;
using AlvaNex.Common.PageModels.Cockpit.ControlUnit;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.Events;
using AlvaNex.ItemModels;
using AlvaNex.Localization.Resources;
using AlvaNex.Managers.Abstractions;
using Humanizer;
using Prism.Events;
using Prism.Navigation;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace AlvaNex.ViewModels.Cockpit.ControlUnit
{
    /// <summary>
    /// View model for the control unit overview page: system failure, pump availability, motor
    /// states and currents, and fill level segments.
    /// </summary>
    public class CockpitControlUnitOverviewPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Maps the incoming root model to the overview model on every update.
        /// </summary>
        private readonly IServiceEntityMapper _serviceEntityMapper;

        /// <summary>
        /// Replaced as a whole on each update; every Set* helper reads from it, so derived
        /// properties only match it after all helpers have run.
        /// </summary>
        private CockpitControlUnitOverviewModel _overviewModel;

        /// <summary>
        /// These three values are derived together in SetSystemStatus; the flag decides which
        /// message is shown and whether a failure code is shown.
        /// </summary>
        private bool _isSystemStatusFail;
        private string _systemStatusMessage;
        private string _failureCode;

        /// <summary>
        /// Derived in SetPumpAvailability from the double motor setting and the two motor modes.
        /// </summary>
        private bool _isPump1Active;
        private bool _isPump2Available;
        private bool _isPump2Active;

        /// <summary>
        /// Suffix 0 and 1 match Motor0 and Motor1 of the overview model; status and mode hold
        /// humanized enum text, and currents hold formatted numbers with a unit.
        /// </summary>
        private string _motorStatus0;
        private string _motorStatus1;
        private string _motorMode0;
        private string _motorMode1;
        private string _motorPhase1Current0;
        private string _motorPhase1Current1;

        /// <summary>
        /// One flag per gauge segment, set by SetActiveLevel so that the filled segments always
        /// form a run starting at segment 1.
        /// </summary>
        private bool _isSegmentLevel4Filled;
        private bool _isSegmentLevel3Filled;
        private bool _isSegmentLevel2Filled;
        private bool _isSegmentLevel1Filled;

        /// <summary>
        /// Starts red, which is the color the alarm release handler sets, so an untouched button
        /// looks released.
        /// </summary>
        private Color _indicatorColor = Color.Red;

        /// <summary>
        /// The base class receives the shared services; this class itself keeps only the mapper.
        /// </summary>
        public CockpitControlUnitOverviewPageViewModel(INavigationService navigationService, 
                                                       INavigationHelperService navigationHelperService, 
                                                       IAppCenterCustomService appCenterService, 
                                                       IUserDialogs userDialogs,
                                                       IEventAggregator eventAggregator,
                                                       IServiceEntityMapper serviceEntityMapper) :  
                                                            base(navigationService,
                                                                 navigationHelperService,
                                                                 appCenterService,
                                                                 userDialogs,
                                                                 eventAggregator)
        {
            _serviceEntityMapper = serviceEntityMapper;

            // Lets code that holds this view model push a new root model, which takes the same
            // mapping path as navigation.
            SetOverviewModelEvent = (model) => 
            {
                SetOverviewModel(model);
            };

            // Unlike the pump settings page, these commands allow overlapping runs, so quick
            // repeated presses each publish a command.
            ConfirmAlarmPressed = new AsyncCommand(OnConfirmAlarmPressed, allowsMultipleExecutions: true);
            ConfirmAlarmReleased = new AsyncCommand(OnConfirmAlarmReleased, allowsMultipleExecutions: true);
        }

        #region -- Public properties --
        /// <summary>
        /// The private setter leaves the constructor as the only place that assigns this delegate.
        /// </summary>
        public Action<CockpitControlUnitRootModel> SetOverviewModelEvent { get; private set; }

        /// <summary>
        /// SetProperty raises PropertyChanged only when the value changes, so the bindings on the
        /// page refresh.
        /// </summary>
        public CockpitControlUnitOverviewModel OverviewModel
        {
            get => _overviewModel;
            set => SetProperty(ref _overviewModel, value);
        }

        public bool IsSystemStatusFail
        {
            get => _isSystemStatusFail;
            set => SetProperty(ref _isSystemStatusFail, value);
        }

        public string SystemStatusMessage
        {
            get => _systemStatusMessage;
            set => SetProperty(ref _systemStatusMessage, value);
        }

        public string FailureCode
        {
            get => _failureCode;
            set => SetProperty(ref _failureCode, value);
        }

        public bool IsPump1Active
        {
            get => _isPump1Active;
            set => SetProperty(ref _isPump1Active, value);
        }

        public bool IsPump2Available
        {
            get => _isPump2Available;
            set => SetProperty(ref _isPump2Available, value);
        }

        public bool IsPump2Active
        {
            get => _isPump2Active;
            set => SetProperty(ref _isPump2Active, value);
        }

        public string MotorStatus0
        {
            get => _motorStatus0;
            set => SetProperty(ref _motorStatus0, value);
        }

        public string MotorStatus1
        {
            get => _motorStatus1;
            set => SetProperty(ref _motorStatus1, value);
        }

        public string MotorMode0
        {
            get => _motorMode0;
            set => SetProperty(ref _motorMode0, value);
        }

        public string MotorMode1
        {
            get => _motorMode1;
            set => SetProperty(ref _motorMode1, value);
        }

        public string MotorPhase1Current0
        {
            get => _motorPhase1Current0;
            set => SetProperty(ref _motorPhase1Current0, value);
        }

        public string MotorPhase1Current1
        {
            get => _motorPhase1Current1;
            set => SetProperty(ref _motorPhase1Current1, value);
        }

        public bool IsSegmentLevel4Filled
        {
            get => _isSegmentLevel4Filled;
            set => SetProperty(ref _isSegmentLevel4Filled, value);
        }

        public bool IsSegmentLevel3Filled
        {
            get => _isSegmentLevel3Filled;
            set => SetProperty(ref _isSegmentLevel3Filled, value);
        }

        public bool IsSegmentLevel2Filled
        {
            get => _isSegmentLevel2Filled;
            set => SetProperty(ref _isSegmentLevel2Filled, value);
        }

        public bool IsSegmentLevel1Filled
        {
            get => _isSegmentLevel1Filled;
            set => SetProperty(ref _isSegmentLevel1Filled, value);
        }

        /// <summary>
        /// Bound color of the acknowledge indicator; only the press and release handlers change it.
        /// </summary>
        public Color IndicatorColor
        {
            get => _indicatorColor;
            set => SetProperty(ref _indicatorColor, value);
        }

        #endregion

        #region -- Public helper methods --
        /// <summary>
        /// Meant to be bound to the press and release of a single button; the pair together makes
        /// one acknowledge cycle.
        /// </summary>
        public AsyncCommand ConfirmAlarmPressed { get; }
        public AsyncCommand ConfirmAlarmReleased { get; }
        #endregion

        #region -- Public helper methods --
        private void SetOverviewModel(CockpitControlUnitRootModel model)
        {
            // Marshals to the UI thread because updates can come from off the main thread; the
            // order matters because each helper reads OverviewModel.
            Device.BeginInvokeOnMainThread(() =>
            {
                // Mapping comes first, because every line below reads the new model.
                OverviewModel = _serviceEntityMapper.Map<CockpitControlUnitOverviewModel>(model);

                SetSystemStatus();
                SetPumpAvailability();

                // Humanize turns the enum member name into readable spaced words for display.
                MotorStatus0 = OverviewModel.MotorStatusMotor0.Humanize();
                MotorStatus1 = OverviewModel.MotorStatusMotor1.Humanize();

                MotorMode0 = OverviewModel.MotorModeMotor0.Humanize();
                MotorMode1 = OverviewModel.MotorModeMotor1.Humanize();

                // Runs last together with SetActiveLevel; neither one depends on the motor text
                // set above.
                SetMotorCurrentMode();
                SetActiveLevel();
            });
        }

        /// <summary>
        /// Green shows that acknowledge is held; the release handler sends False and sets red
        /// again.
        /// </summary>
        private async Task OnConfirmAlarmPressed()
        {
            try
            {
                // The color is set before publishing, so the indicator turns green even if
                // publishing throws.
                IndicatorColor = Color.Green;

                // Carries the confirm-alarm parameter id with the boolean True cast to long.
                var cockpitPumpModulAButtonSendModel = new CockpitControlUnitButtonSendModel
                {                    
                    ParameterId = ExternalControlUnitParameterIdValue.CmdSystemConfirmAlarm,
                    Value = (long)ParametersBoolValue.True,
                };

                // Publish only hands the model to subscribers; nothing here waits for the control
                // unit to receive or accept the command.
                EventAggregator.GetEvent<CockpitControlUnitButtonSendEvent>()
                               .Publish(cockpitPumpModulAButtonSendModel);
            }
            catch (Exception ex)
            {
                // Any exception becomes an alert and a console line and is not rethrown, so the
                // command still completes.
                await UserDialogs.AlertAsync(ex.Message, null, AppResources.Alert_Message_Control_Close);
                Console.WriteLine(ex);
            }
        }

        private async Task OnConfirmAlarmReleased()
        {
            try
            {
                // Red matches the field's starting value, so after release the button looks the
                // same as before any press.
                IndicatorColor = Color.Red;

                var cockpitPumpModulAButtonSendModel = new CockpitControlUnitButtonSendModel
                {
                    ParameterId = ExternalControlUnitParameterIdValue.CmdSystemConfirmAlarm,
                    Value = (long)ParametersBoolValue.False,
                };

                // Sends False for the same parameter, so the confirm request does not stay True
                // after the button is let go.
                EventAggregator.GetEvent<CockpitControlUnitButtonSendEvent>()
                               .Publish(cockpitPumpModulAButtonSendModel);
            }
            catch (Exception ex)
            {
                await UserDialogs.AlertAsync(ex.Message, null, AppResources.Alert_Message_Control_Close);
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Fills the status flag, message and failure code from SystemFailure; public, but it needs
        /// OverviewModel set first.
        /// </summary>
        public void SetSystemStatus()
        {
            // Any nonzero failure value counts as a failure. The cast to ulong lets the value
            // compare with zero whatever numeric type backs it.
            IsSystemStatusFail = (ulong)OverviewModel.SystemFailure != 0;

            if (IsSystemStatusFail)
            {
                // The failure label is shown, and the code text next to it names the failure.
                SystemStatusMessage = AppResources.CockpitControlUnitStatusPage_Label_Status_FailureCode;
                // The failure value is humanized as its enum name; if several flags are set it can
                // read as a list.
                FailureCode = OverviewModel.SystemFailure.Humanize();
            }
            else
            {
                SystemStatusMessage = AppResources.CockpitControlUnitStatusPage_Label_Status_Good;
                // Cleared, so a code from an earlier failure does not stay on screen after the
                // unit recovers.
                FailureCode = string.Empty;
            }
        }

        /// <summary>
        /// Requires OverviewModel to be set; it reads the double motor setting and both motor
        /// modes.
        /// </summary>
        public void SetPumpAvailability()
        {
            // Only the TwoPumps setting makes pump 2 available; any other value hides it.
            IsPump2Available = OverviewModel.SystemDoubleMotor == ControlUnitSystemDoubleMotorValue.TwoPumps;
            // A motor counts as active only if its mode is neither Inactive nor the raw value 0.
            IsPump1Active = OverviewModel.MotorModeMotor0 != ControlUnitMotorModeValue.Inactive && (uint)OverviewModel.MotorModeMotor0 != 0u;
            // Pump 2 is never shown as active unless the double motor is available, whatever its
            // motor mode says.
            IsPump2Active = IsPump2Available && OverviewModel.MotorModeMotor1 != ControlUnitMotorModeValue.Inactive && (uint)OverviewModel.MotorModeMotor1 != 0U;
        }

        /// <summary>
        /// Formats both motor phase currents with the localized ampere label in brackets.
        /// </summary>
        public void SetMotorCurrentMode()
        {
            // N1 gives one decimal place with the current culture's separators, for example 3.456
            // shows as "3.5 [unit]".
            MotorPhase1Current0 = OverviewModel.MotorPhase1CurrentMotor0.ToString("N1") + " [" + AppResources.CockpitControlUnit_UnitOfMeasure_Ampere + "]";
            // Uses the same format as motor 0, so both currents read alike, for example "0.0
            // [unit]" for zero.
            MotorPhase1Current1 = OverviewModel.MotorPhase1CurrentMotor1.ToString("N1") + " [" + AppResources.CockpitControlUnit_UnitOfMeasure_Ampere + "]";
        }

        /// <summary>
        /// All segments are cleared first, so any level other than Level1 to Level4 shows an empty
        /// gauge. Level n fills segments 1 to n, for example Level3 fills segments 1, 2 and 3.
        /// </summary>
        public void SetActiveLevel()
        {
            IsSegmentLevel1Filled = false;
            IsSegmentLevel2Filled = false;
            IsSegmentLevel3Filled = false;
            IsSegmentLevel4Filled = false;

            // Compares exact enum values, so the checks stop at the first match and any value
            // outside these four keeps every segment cleared.
            if (OverviewModel.LevelActiveLevel == ControlUnitLevelActiveValue.CMN_LEVEL_1)
            {
                IsSegmentLevel1Filled = true;
            }
            else if (OverviewModel.LevelActiveLevel == ControlUnitLevelActiveValue.CMN_LEVEL_2)
            {
                IsSegmentLevel1Filled = true;
                IsSegmentLevel2Filled = true;
            }
            else if (OverviewModel.LevelActiveLevel == ControlUnitLevelActiveValue.CMN_LEVEL_3)
            {
                IsSegmentLevel1Filled = true;
                IsSegmentLevel2Filled = true;
                IsSegmentLevel3Filled = true;
            }
            else if (OverviewModel.LevelActiveLevel == ControlUnitLevelActiveValue.CMN_LEVEL_4)
            {
                IsSegmentLevel1Filled = true;
                IsSegmentLevel2Filled = true;
                IsSegmentLevel3Filled = true;
                IsSegmentLevel4Filled = true;
            }
        }
        #endregion

        #region -- Overrides --
        /// <summary>
        /// Applies the root model passed with navigation, if there is one.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Without this key OverviewModel and all derived values stay as they were.
            if (parameters.ContainsKey("CockpitControlUnitRootModel"))
            {
                // The parameter is read under the same key that was checked, then goes through the
                // same mapping path as SetOverviewModelEvent.
                var model = parameters.GetValue<CockpitControlUnitRootModel>("CockpitControlUnitRootModel");
                SetOverviewModel(model);
            }
        }
        #endregion
    }
}
