/*
 * View model for the fifth step of a setup wizard, where the user sets timing limits such as
 * delays, forced run and retention times, observer cycles and timeouts. OnNavigatedTo takes the
 * parameter list, wizard model, characteristic list and modal chain stack passed in by the
 * previous page. From each matching parameter's scaling it sets the min, max, step and unit text
 * that the UI binds to. Next forwards the same data plus the stack to the sixth step, and Back
 * returns it without the stack. Close asks for confirmation first, then goes back with an exit
 * flag, and this page passes that flag on when it receives it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AlvaNex.Common.Enum.External;
using AlvaNex.Common.PageModels.InitialStartup;
using AlvaNex.Common.Utilities;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.CustomControls;
using AlvaNex.Entities.External;
using AlvaNex.Localization.Resources;
using AlvaNex.Providers;
using Prism.Navigation;
using Rg.Plugins.Popup.Contracts;
using Xamarin.CommunityToolkit.ObjectModel;

namespace AlvaNex.ViewModels.InitialStartup
{
    /// <summary>
    /// Wizard page view model that also takes part in a chain of modal pages through
    /// IChainModalViewModel, whose CloseAsync closes the wizard from outside.
    /// </summary>
    public class InitialStartupForm5TimingConfigurationPageViewModel : ViewModelBase, IChainModalViewModel
    {
        private readonly IPopupNavigation _popupNavigation;
        private readonly IEnumProvider _enumProvider;
        /// <summary>
        /// Chain of wizard pages shared across steps; set in OnNavigatedTo, where this page pushes
        /// itself onto it, and passed on only when moving forward.
        /// </summary>
        private ModalChainStack _wizardModalStack;

        /// <summary>
        /// Step index shown by the wizard header; fixed at 5 for this page.
        /// </summary>
        private int _wizardStepNumber = 5;
        /// <summary>
        /// Key the help view uses to look up this page's help text.
        /// </summary>
        private string _helpResourceKey = "InitialStartup.Form5.TimingConfigurationPage.Help";
        private string _wizardFooterLeftLabel = AppResources.InitialStartup_Wizard_Back;
        private string _wizardFooterRightLabel = AppResources.InitialStartup_Wizard_Next;
        private string _wizardErrorMessage;
        private bool _wizardErrorMessageVisibility;
        private InitialStartupWizardModel _wizardModel;
        /// <summary>
        /// Received from the previous page and forwarded unchanged on both Next and Back; this page
        /// only stores it.
        /// </summary>
        private List<ParameterControlUnitCharacteristicExternalEntity> _parameterCharacteristicList;
        /// <summary>
        /// Device parameters; SetMinimumMaximumValue reads their scaling and units, so this list
        /// must be set before it runs.
        /// </summary>
        private List<ParameterTExternalEntity> _initialParameters;

        #region Minimum and maximum values
        /// <summary>
        /// Fallback limits used until a device parameter with scaling replaces them; each Min field
        /// starts at 0, the default for double, and each unit starts as localized seconds or days
        /// text.
        /// </summary>
        private double _timingConfigurationMotorDelayedOffTimeMin;
        private double _timingConfigurationMotorDelayedOffTimeMax = 60;
        private double _timingConfigurationMotorDelayedOffTimeStep = 1;
        private string _timingConfigurationMotorDelayedOffTimeUnit = AppResources.WizardForm_UnitsInSeconds;
        private double _timingConfigurationMotorForceRetentionTimeMin;
        private double _timingConfigurationMotorForceRetentionTimeMax = 60;
        private double _timingConfigurationMotorForceRetentionTimeStep = 1;
        private string _timingConfigurationMotorForceRetentionTimeUnit = AppResources.WizardForm_UnitsInDays;
        private double _timingConfigurationMotorForceRunningTimeMin;
        private double _timingConfigurationMotorForceRunningTimeMax = 60;
        private double _timingConfigurationMotorForceRunningTimeStep = 1;
        private string _timingConfigurationMotorForceRunningTimeUnit = AppResources.WizardForm_UnitsInSeconds;
        private double _timingConfigurationDelayedOnTimeMin;
        private double _timingConfigurationDelayedOnTimeMax = 60;
        private double _timingConfigurationDelayedOnTimeStep = 1;
        private string _timingConfigurationDelayedOnTimeUnit = AppResources.WizardForm_UnitsInSeconds;
        /// <summary>
        /// Max cycles is a plain count, so it has no unit field and SetDisplayValues never assigns
        /// one.
        /// </summary>
        private double _timingConfigurationMaxCyclesMin;
        private double _timingConfigurationMaxCyclesMax = 10;
        private double _timingConfigurationMaxCyclesStep = 1;
        private double _timingConfigurationObserverTimeSpanMin;
        private double _timingConfigurationObserverTimeSpanMax = 300;
        private double _timingConfigurationObserverTimeSpanStep = 1;
        private string _timingConfigurationObserverTimeSpanUnit = AppResources.WizardForm_UnitsInSeconds;
        private double _timingConfigurationObserverRetentionTimeMin;
        private double _timingConfigurationObserverRetentionTimeMax = 60;
        private double _timingConfigurationObserverRetentionTimeStep = 1;
        private string _timingConfigurationObserverRetentionTimeUnit = AppResources.WizardForm_UnitsInSeconds;
        private double _timingConfigurationAtexTimeoutMin;
        private double _timingConfigurationAtexTimeoutMax = 120;
        private double _timingConfigurationAtexTimeoutStep = 1;
        private string _timingConfigurationAtexTimeoutUnit = AppResources.WizardForm_UnitsInSeconds;
        private double _timingConfigurationAtexLockTimeoutMin;
        private double _timingConfigurationAtexLockTimeoutMax = 120;
        private double _timingConfigurationAtexLockTimeoutStep = 1;
        private string _timingConfigurationAtexLockTimeoutUnit = AppResources.WizardForm_UnitsInSeconds;
        #endregion

        /// <summary>
        /// Confirmation popup built by OnWizardClose; kept as a property so it can be bound and
        /// pushed.
        /// </summary>
        private DialogAlert _dialogAlert;

        /// <summary>
        /// Stores the popup and enum services and wires the three footer and header buttons to
        /// their handlers.
        /// </summary>
        public InitialStartupForm5TimingConfigurationPageViewModel(INavigationService navigationService, INavigationHelperService navigationHelperService,
            IAppCenterCustomService appCenterService, IPopupNavigation popupNavigation, IEnumProvider enumProvider) :
            base(navigationService, navigationHelperService, appCenterService)
        {
            _popupNavigation = popupNavigation;
            _enumProvider = enumProvider;

            // Close goes through a confirmation popup, while Back and Next navigate at once.
            WizardCloseCommand = new AsyncCommand(OnWizardClose);
            WizardLeftButtonCommand = new AsyncCommand(OnBack);
            WizardRightButtonCommand = new AsyncCommand(OnNextButton);
        }

        #region -- Public properties declaration --
        public int WizardStepNumber
        {
            get => _wizardStepNumber;
            set => SetProperty(ref _wizardStepNumber, value);
        }

        public string WizardErrorMessage
        {
            get => _wizardErrorMessage;
            set => SetProperty(ref _wizardErrorMessage, value);
        }

        public bool WizardErrorMessageVisibility
        {
            get => _wizardErrorMessageVisibility;
            set => SetProperty(ref _wizardErrorMessageVisibility, value);
        }

        public string HelpResourceKey
        {
            get => _helpResourceKey;
            set => SetProperty(ref _helpResourceKey, value);
        }

        public string WizardFooterLeftLabel
        {
            get => _wizardFooterLeftLabel;
            set => SetProperty(ref _wizardFooterLeftLabel, value);
        }

        public string WizardFooterRightLabel
        {
            get => _wizardFooterRightLabel;
            set => SetProperty(ref _wizardFooterRightLabel, value);
        }

        /// <summary>
        /// Both footer handlers return without navigating while this is null, so the buttons do
        /// nothing until OnNavigatedTo has delivered the model.
        /// </summary>
        public InitialStartupWizardModel WizardModel
        {
            get => _wizardModel;
            set { SetProperty(ref _wizardModel, value); }
        }

        public List<ParameterControlUnitCharacteristicExternalEntity> ParameterCharacteristicList
        {
            get => _parameterCharacteristicList;
            set => SetProperty(ref _parameterCharacteristicList, value);
        }

        public List<ParameterTExternalEntity> InitialParameters
        {
            get => _initialParameters;
            set => SetProperty(ref _initialParameters, value);
        }

        #region Timing properties
        /// <summary>
        /// Each of the timing properties below raises a change notification through SetProperty, so
        /// values written by SetDisplayValues update the bound controls at once.
        /// </summary>
        public string TimingConfigurationMotorDelayedOffTimeUnit
        {
            get => _timingConfigurationMotorDelayedOffTimeUnit;
            set => SetProperty(ref _timingConfigurationMotorDelayedOffTimeUnit, value);
        }

        public double TimingConfigurationMotorDelayedOffTimeMax
        {
            get => _timingConfigurationMotorDelayedOffTimeMax;
            set => SetProperty(ref _timingConfigurationMotorDelayedOffTimeMax, value);
        }

        public double TimingConfigurationMotorDelayedOffTimeMin
        {
            get => _timingConfigurationMotorDelayedOffTimeMin;
            set => SetProperty(ref _timingConfigurationMotorDelayedOffTimeMin, value);
        }

        public double TimingConfigurationMotorDelayedOffTimeStep
        {
            get => _timingConfigurationMotorDelayedOffTimeStep;
            set => SetProperty(ref _timingConfigurationMotorDelayedOffTimeStep, value);
        }

        public string TimingConfigurationMotorForceRetentionTimeUnit
        {
            get => _timingConfigurationMotorForceRetentionTimeUnit;
            set => SetProperty(ref _timingConfigurationMotorForceRetentionTimeUnit, value);
        }

        public double TimingConfigurationMotorForceRetentionTimeMax
        {
            get => _timingConfigurationMotorForceRetentionTimeMax;
            set => SetProperty(ref _timingConfigurationMotorForceRetentionTimeMax, value);
        }

        public double TimingConfigurationMotorForceRetentionTimeMin
        {
            get => _timingConfigurationMotorForceRetentionTimeMin;
            set => SetProperty(ref _timingConfigurationMotorForceRetentionTimeMin, value);
        }

        public double TimingConfigurationMotorForceRetentionTimeStep
        {
            get => _timingConfigurationMotorForceRetentionTimeStep;
            set => SetProperty(ref _timingConfigurationMotorForceRetentionTimeStep, value);
        }

        public string TimingConfigurationMotorForceRunningTimeUnit
        {
            get => _timingConfigurationMotorForceRunningTimeUnit;
            set => SetProperty(ref _timingConfigurationMotorForceRunningTimeUnit, value);
        }

        public double TimingConfigurationMotorForceRunningTimeMax
        {
            get => _timingConfigurationMotorForceRunningTimeMax;
            set => SetProperty(ref _timingConfigurationMotorForceRunningTimeMax, value);
        }

        public double TimingConfigurationMotorForceRunningTimeMin
        {
            get => _timingConfigurationMotorForceRunningTimeMin;
            set => SetProperty(ref _timingConfigurationMotorForceRunningTimeMin, value);
        }

        public double TimingConfigurationMotorForceRunningTimeStep
        {
            get => _timingConfigurationMotorForceRunningTimeStep;
            set => SetProperty(ref _timingConfigurationMotorForceRunningTimeStep, value);
        }

        public string TimingConfigurationDelayedOnTimeUnit
        {
            get => _timingConfigurationDelayedOnTimeUnit;
            set => SetProperty(ref _timingConfigurationDelayedOnTimeUnit, value);
        }

        public double TimingConfigurationDelayedOnTimeMax
        {
            get => _timingConfigurationDelayedOnTimeMax;
            set => SetProperty(ref _timingConfigurationDelayedOnTimeMax, value);
        }

        public double TimingConfigurationDelayedOnTimeMin
        {
            get => _timingConfigurationDelayedOnTimeMin;
            set => SetProperty(ref _timingConfigurationDelayedOnTimeMin, value);
        }

        public double TimingConfigurationDelayedOnTimeStep
        {
            get => _timingConfigurationDelayedOnTimeStep;
            set => SetProperty(ref _timingConfigurationDelayedOnTimeStep, value);
        }

        public double TimingConfigurationMaxCyclesMax
        {
            get => _timingConfigurationMaxCyclesMax;
            set => SetProperty(ref _timingConfigurationMaxCyclesMax, value);
        }

        public double TimingConfigurationMaxCyclesMin
        {
            get => _timingConfigurationMaxCyclesMin;
            set => SetProperty(ref _timingConfigurationMaxCyclesMin, value);
        }

        public double TimingConfigurationMaxCyclesStep
        {
            get => _timingConfigurationMaxCyclesStep;
            set => SetProperty(ref _timingConfigurationMaxCyclesStep, value);
        }

        public string TimingConfigurationObserverTimeSpanUnit
        {
            get => _timingConfigurationObserverTimeSpanUnit;
            set => SetProperty(ref _timingConfigurationObserverTimeSpanUnit, value);
        }

        public double TimingConfigurationObserverTimeSpanMax
        {
            get => _timingConfigurationObserverTimeSpanMax;
            set => SetProperty(ref _timingConfigurationObserverTimeSpanMax, value);
        }

        public double TimingConfigurationObserverTimeSpanMin
        {
            get => _timingConfigurationObserverTimeSpanMin;
            set => SetProperty(ref _timingConfigurationObserverTimeSpanMin, value);
        }

        public double TimingConfigurationObserverTimeSpanStep
        {
            get => _timingConfigurationObserverTimeSpanStep;
            set => SetProperty(ref _timingConfigurationObserverTimeSpanStep, value);
        }

        public string TimingConfigurationObserverRetentionTimeUnit
        {
            get => _timingConfigurationObserverRetentionTimeUnit;
            set => SetProperty(ref _timingConfigurationObserverRetentionTimeUnit, value);
        }

        public double TimingConfigurationObserverRetentionTimeMax
        {
            get => _timingConfigurationObserverRetentionTimeMax;
            set => SetProperty(ref _timingConfigurationObserverRetentionTimeMax, value);
        }

        public double TimingConfigurationObserverRetentionTimeMin
        {
            get => _timingConfigurationObserverRetentionTimeMin;
            set => SetProperty(ref _timingConfigurationObserverRetentionTimeMin, value);
        }

        public double TimingConfigurationObserverRetentionTimeStep
        {
            get => _timingConfigurationObserverRetentionTimeStep;
            set => SetProperty(ref _timingConfigurationObserverRetentionTimeStep, value);
        }

        public string TimingConfigurationAtexTimeoutUnit
        {
            get => _timingConfigurationAtexTimeoutUnit;
            set => SetProperty(ref _timingConfigurationAtexTimeoutUnit, value);
        }

        public double TimingConfigurationAtexTimeoutMax
        {
            get => _timingConfigurationAtexTimeoutMax;
            set => SetProperty(ref _timingConfigurationAtexTimeoutMax, value);
        }

        public double TimingConfigurationAtexTimeoutMin
        {
            get => _timingConfigurationAtexTimeoutMin;
            set => SetProperty(ref _timingConfigurationAtexTimeoutMin, value);
        }

        public double TimingConfigurationAtexTimeoutStep
        {
            get => _timingConfigurationAtexTimeoutStep;
            set => SetProperty(ref _timingConfigurationAtexTimeoutStep, value);
        }

        public string TimingConfigurationAtexLockTimeoutUnit
        {
            get => _timingConfigurationAtexLockTimeoutUnit;
            set => SetProperty(ref _timingConfigurationAtexLockTimeoutUnit, value);
        }

        public double TimingConfigurationAtexLockTimeoutMax
        {
            get => _timingConfigurationAtexLockTimeoutMax;
            set => SetProperty(ref _timingConfigurationAtexLockTimeoutMax, value);
        }

        public double TimingConfigurationAtexLockTimeoutMin
        {
            get => _timingConfigurationAtexLockTimeoutMin;
            set => SetProperty(ref _timingConfigurationAtexLockTimeoutMin, value);
        }

        public double TimingConfigurationAtexLockTimeoutStep
        {
            get => _timingConfigurationAtexLockTimeoutStep;
            set => SetProperty(ref _timingConfigurationAtexLockTimeoutStep, value);
        }
        #endregion

        public DialogAlert DialogAlert
        {
            get => _dialogAlert;
            set => SetProperty(ref _dialogAlert, value);
        }
        #endregion

        #region -- Public Commands definition --
        public AsyncCommand WizardCloseCommand { get; private set; }
        public AsyncCommand WizardLeftButtonCommand { get; private set; }
        public AsyncCommand WizardRightButtonCommand { get; private set; }
        #endregion

        #region -- Private command handlers methods --
        /// <summary>
        /// Moves to the sixth step, carrying all wizard state forward so the next page can read it
        /// the same way this page does.
        /// </summary>
        private async Task OnNextButton()
        {
            // Without a wizard model there is nothing to pass on, so the press is ignored.
            if (WizardModel == null)
                return;

            // These keys are the same ones OnNavigatedTo reads here; the stack is included so the
            // next page can add itself to the same chain.
            var parameters = new NavigationParameters
            {
                { "InitialParameters", InitialParameters },
                { "InitialStartupWizardModel", WizardModel },
                { "ParameterCharacteristics", ParameterCharacteristicList },
                { "ChainModalStack", _wizardModalStack }
            };

            // Navigates by page name, which must match the name the sixth step is registered
            // under.
            await NavigationUtilities.NavigateAsync(NavigationService, "InitialStartupForm6MaintenanceAndRelayConfigurationPage", parameters);
        }

        /// <summary>
        /// Builds the close confirmation and shows it as a popup; nothing is closed until the user
        /// confirms.
        /// </summary>
        private async Task OnWizardClose()
        {
            // Only the right (confirm) button gets a command, which runs CloseWizardPage; the left
            // button has none set here.
            DialogAlert = new DialogAlert
            {
                LeftButtonText = AppResources.InitialStartup_Wizard_Popup_Close_Back,
                RightButtonText = AppResources.InitialStartup_Wizard_Popup_Close_Confirm,
                ContentText = AppResources.InitialStartup_Wizard_Popup_Close_Content,
                Title = AppResources.InitialStartup_Wizard_Popup_Close_Title,
                RightButtonCommand = new AsyncCommand(CloseWizardPage)
            };
            // The second argument turns off the popup's show animation.
            await _popupNavigation.PushAsync(DialogAlert, false);
        }

        /// <summary>
        /// Leaves the wizard by going back with the ShouldExitWizard key; only the key's presence
        /// is checked by the receiving page, not its value.
        /// </summary>
        private async Task CloseWizardPage()
        {
            var parameters = new NavigationParameters
            {
                { "ShouldExitWizard", "" }
            };

            // Each earlier wizard page that gets this key in OnNavigatedTo goes back again with
            // the same parameters, so the exit travels down through the steps.
            await NavigationUtilities.GoBackAsync(NavigationService, parameters);
        }

        /// <summary>
        /// Returns to the fourth step and hands back the current state so that page keeps what was
        /// entered.
        /// </summary>
        private async Task OnBack()
        {
            if (WizardModel == null)
                return;

            // The modal stack is left out here, unlike in OnNextButton, so going back does not
            // hand the chain to the earlier page.
            var parameters = new NavigationParameters
            {
                { "InitialParameters", InitialParameters },
                { "InitialStartupWizardModel", WizardModel },
                { "ParameterCharacteristics", ParameterCharacteristicList },
            };
            await NavigationUtilities.GoBackAsync(NavigationService, parameters);
        }
        #endregion

        /// <summary>
        /// Checks each of the nine timing parameter ids in turn and, where a parameter with scaling
        /// exists, replaces that control's default limits; other controls keep their current
        /// values.
        /// </summary>
        private void SetMinimumMaximumValue()
        {
            // FirstOrDefault takes the first entry with this id, so a duplicate id later in the
            // list is ignored, and a missing one gives null.
            var param = InitialParameters.FirstOrDefault(x => x.ControlUnit == ExternalControlUnitParameterIdValue.MotorDelayedOffTime);
            // The null-conditional check skips both a missing parameter and one without scaling,
            // leaving the defaults in place.
            if(param?.Scaling != null)
            {
                // The control's current max, e.g. 60 on the first run, is passed as the fallback
                // in case the scaling gives no usable range.
                SetMinMaxValues(param, TimingConfigurationMotorDelayedOffTimeMax);
            }

            param = InitialParameters.FirstOrDefault(x => x.ControlUnit == ExternalControlUnitParameterIdValue.MotorForceRetentionTime);
            if(param?.Scaling != null)
            {
                SetMinMaxValues(param, TimingConfigurationMotorForceRetentionTimeMax);
            }

            param = InitialParameters.FirstOrDefault(x => x.ControlUnit == ExternalControlUnitParameterIdValue.MotorForceRunningOnTime);
            if(param?.Scaling != null)
            {
                SetMinMaxValues(param, TimingConfigurationMotorForceRunningTimeMax);
            }

            param = InitialParameters.FirstOrDefault(x => x.ControlUnit == ExternalControlUnitParameterIdValue.MotorDelayedOnTime);
            if (param?.Scaling != null)
            {
                SetMinMaxValues(param, TimingConfigurationDelayedOnTimeMax);
            }

            param = InitialParameters.FirstOrDefault(x => x.ControlUnit == ExternalControlUnitParameterIdValue.MotorRuntimeObserverMaxCycle);
            if (param?.Scaling != null)
            {
                SetMinMaxValues(param, TimingConfigurationMaxCyclesMax);
            }

            param = InitialParameters.FirstOrDefault(x => x.ControlUnit == ExternalControlUnitParameterIdValue.MotorRuntimeObserverTimespan);
            if (param?.Scaling != null)
            {
                SetMinMaxValues(param, TimingConfigurationObserverTimeSpanMax);
            }

            param = InitialParameters.FirstOrDefault(x => x.ControlUnit == ExternalControlUnitParameterIdValue.MotorRuntimeObserverRetention);
            if(param?.Scaling != null)
            {
                SetMinMaxValues(param, TimingConfigurationObserverRetentionTimeMax);
            }

            param = InitialParameters.FirstOrDefault(x => x.ControlUnit == ExternalControlUnitParameterIdValue.MotorAtexTimeout);
            if(param?.Scaling != null)
            {
                SetMinMaxValues(param, TimingConfigurationAtexTimeoutMax);
            }

            param = InitialParameters.FirstOrDefault(x => x.ControlUnit == ExternalControlUnitParameterIdValue.MotorAtexTimeoutLock);
            if(param?.Scaling != null)
            {
                SetMinMaxValues(param, TimingConfigurationAtexLockTimeoutMax);
            }
        }

        /// <summary>
        /// Turns raw scaling into display units by multiplying the raw min and max by the step,
        /// then passes the results to SetDisplayValues.
        /// </summary>
        private void SetMinMaxValues(ParameterTExternalEntity param, double max)
        {
            // Rounding to five decimals trims floating noise from the step, so a stored step close
            // to 0.1 becomes 0.1 before it is used as the slider increment.
            var step = Math.Round(param.Scaling.Step, 5);
            // Example: Scaling Max 600, Min 0 and Step 0.1 give a display max of about 60 and a
            // display min of 0.
            var paramMax = param.Scaling.Max * step;
            var paramMin = param.Scaling.Min * step;

            // The scaled max is used only when it is above the scaled min; for example with Min
            // and Max both 0 it is ignored and the fallback max passed in stays.
            if(paramMax > paramMin)
            {
                max = paramMax;
            }

            // The parameter's unit is mapped to localized text; an empty result keeps the default
            // unit through CheckUnitValue.
            var unit = _enumProvider.GetWizardUnitText(param.Unit);

            // The scaled min is always applied, even when the max falls back to the passed-in
            // value.
            SetDisplayValues(paramMin, max, step, unit, param.ControlUnit);
        }

        /// <summary>
        /// Returns the new unit text, or the current one when the new text is null or empty, so a
        /// unit is never blanked.
        /// </summary>
        private string CheckUnitValue(string unit, string displayText)
        {
            return string.IsNullOrEmpty(unit) ? displayText : unit;
        }

        /// <summary>
        /// Writes the computed limits to the properties of the control that matches the id; an id
        /// outside these nine cases changes nothing.
        /// </summary>
        private void SetDisplayValues(double min, double max, double step, string unit, ExternalControlUnitParameterIdValue id)
        {
            switch (id)
            {
                // Each case sets min, max and step, then picks the unit, passing the current unit
                // as the fallback.
                case ExternalControlUnitParameterIdValue.MotorDelayedOffTime:
                    TimingConfigurationMotorDelayedOffTimeMin = min;
                    TimingConfigurationMotorDelayedOffTimeMax = max;
                    TimingConfigurationMotorDelayedOffTimeStep = step;
                    TimingConfigurationMotorDelayedOffTimeUnit = CheckUnitValue(unit, TimingConfigurationMotorDelayedOffTimeUnit);
                    break;
                case ExternalControlUnitParameterIdValue.MotorForceRetentionTime:
                    TimingConfigurationMotorForceRetentionTimeMin = min;
                    TimingConfigurationMotorForceRetentionTimeMax = max;
                    TimingConfigurationMotorForceRetentionTimeStep = step;
                    TimingConfigurationMotorForceRetentionTimeUnit = CheckUnitValue(unit, TimingConfigurationMotorForceRetentionTimeUnit);
                    break;
                case ExternalControlUnitParameterIdValue.MotorForceRunningOnTime:
                    TimingConfigurationMotorForceRunningTimeMax = max;
                    TimingConfigurationMotorForceRunningTimeMin = min;
                    TimingConfigurationMotorForceRunningTimeStep = step;
                    TimingConfigurationMotorForceRunningTimeUnit = CheckUnitValue(unit, TimingConfigurationMotorForceRunningTimeUnit);
                    break;
                case ExternalControlUnitParameterIdValue.MotorDelayedOnTime:
                    TimingConfigurationDelayedOnTimeMax = max;
                    TimingConfigurationDelayedOnTimeMin = min;
                    TimingConfigurationDelayedOnTimeStep = step;
                    TimingConfigurationDelayedOnTimeUnit = CheckUnitValue(unit, TimingConfigurationDelayedOnTimeUnit);
                    break;
                // No unit is set for max cycles because that control has no unit property.
                case ExternalControlUnitParameterIdValue.MotorRuntimeObserverMaxCycle:
                    TimingConfigurationMaxCyclesMax = max;
                    TimingConfigurationMaxCyclesMin = min;
                    TimingConfigurationMaxCyclesStep = step;
                    break;
                case ExternalControlUnitParameterIdValue.MotorRuntimeObserverTimespan:
                    TimingConfigurationObserverTimeSpanMax = max;
                    TimingConfigurationObserverTimeSpanMin = min;
                    TimingConfigurationObserverTimeSpanStep = step;
                    TimingConfigurationObserverTimeSpanUnit = CheckUnitValue(unit, TimingConfigurationObserverTimeSpanUnit);
                    break;
                case ExternalControlUnitParameterIdValue.MotorRuntimeObserverRetention:
                    TimingConfigurationObserverRetentionTimeMax = max;
                    TimingConfigurationObserverRetentionTimeMin = min;
                    TimingConfigurationObserverRetentionTimeStep = step;
                    TimingConfigurationObserverRetentionTimeUnit = CheckUnitValue(unit, TimingConfigurationObserverRetentionTimeUnit);
                    break;
                case ExternalControlUnitParameterIdValue.MotorAtexTimeout:
                    TimingConfigurationAtexTimeoutMax = max;
                    TimingConfigurationAtexTimeoutMin = min;
                    TimingConfigurationAtexTimeoutStep = step;
                    TimingConfigurationAtexTimeoutUnit = CheckUnitValue(unit, TimingConfigurationAtexTimeoutUnit);
                    break;
                case ExternalControlUnitParameterIdValue.MotorAtexTimeoutLock:
                    TimingConfigurationAtexLockTimeoutMax = max;
                    TimingConfigurationAtexLockTimeoutMin = min;
                    TimingConfigurationAtexLockTimeoutStep = step;
                    TimingConfigurationAtexLockTimeoutUnit = CheckUnitValue(unit, TimingConfigurationAtexLockTimeoutUnit);
                    break;
            }
        }

        /// <summary>
        /// Takes the wizard state from the incoming navigation parameters and joins the modal
        /// chain; as async void, callers do not wait for it and its exceptions are not returned to
        /// them.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // An exit request from a later step is passed on by going back again with the same
            // parameters, so the flag reaches the previous page too.
            if (parameters.ContainsKey("ShouldExitWizard"))
            {
                await NavigationUtilities.GoBackAsync(NavigationService, parameters);
            }

            // Limits are worked out right after the list arrives, so the bound controls get device
            // limits as soon as the page opens.
            if (parameters.ContainsKey("InitialParameters"))
            {
                InitialParameters = parameters.GetValue<List<ParameterTExternalEntity>>("InitialParameters");
                SetMinimumMaximumValue();
            }

            if (parameters.ContainsKey("InitialStartupWizardModel"))
            {
                WizardModel = parameters.GetValue<InitialStartupWizardModel>("InitialStartupWizardModel");
            }

            if (parameters.ContainsKey("ParameterCharacteristics"))
            {
                ParameterCharacteristicList = parameters.GetValue<List<ParameterControlUnitCharacteristicExternalEntity>>("ParameterCharacteristics");
            }

            // With the key present, a null value is replaced by a new stack so the push below
            // always has a target.
            if (parameters.ContainsKey("ChainModalStack"))
            {
                _wizardModalStack = parameters.GetValue<ModalChainStack>("ChainModalStack");

                if (_wizardModalStack is null)
                    _wizardModalStack = new ModalChainStack();

                // The page adds itself on every navigation that carries the stack, so the chain
                // records the wizard pages in the order they were opened.
                _wizardModalStack.Push(this);
            }
            else
            {
                // With no stack passed in, this page starts a new chain with itself as its first
                // entry.
                _wizardModalStack = new ModalChainStack().ChainPush(this);
            }
        }

        /// <summary>
        /// Chain callback that closes the wizard the same way as a confirmed close, so closing
        /// through the modal chain skips the confirmation popup.
        /// </summary>
        public async Task CloseAsync()
        {
            await CloseWizardPage();
        }
    }
}
