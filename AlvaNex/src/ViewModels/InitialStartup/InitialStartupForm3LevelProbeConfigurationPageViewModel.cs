/*
 * Drives one step of a setup wizard in which the user picks a level probe configuration and, for
 * the analogue choice, sees three threshold sliders whose ranges come from control unit
 * parameters. OnNavigatedTo takes in the parameter list, the shared wizard model, the
 * characteristic list and a modal chain stack. It then sets the slider ranges, fills the picker
 * and shows the model's stored value. Choosing an entry writes the matching enum back into the
 * same wizard model, which Next checks before passing all four objects forward. Back returns the
 * first three, and Close asks for confirmation before sending an exit flag back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using AlvaNex.Common.Enum;
using AlvaNex.Common.Enum.External;
using AlvaNex.CustomControls;
using AlvaNex.Entities.External;
using AlvaNex.Localization.Resources;
using AlvaNex.Providers;
using AlvaNex.Common.PageModels.InitialStartup;
using AlvaNex.Common.Utilities;
using AlvaNex.Common.Utilities.Abstractions;
using Humanizer;
using Prism.Navigation;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Xamarin.CommunityToolkit.ObjectModel;

namespace AlvaNex.ViewModels.InitialStartup
{
    /// <summary>
    /// Implements IChainModalViewModel so the modal chain stack it pushes itself onto can close it
    /// through CloseAsync.
    /// </summary>
    public class InitialStartupForm3LevelProbeConfigurationPageViewModel : ViewModelBase, IChainModalViewModel
    {
        /// <summary>
        /// Exposed through HelpResourceKey as the key for this page's help text.
        /// </summary>
        private string _helpResourceKey = "InitialStartup.Form3.LevelProbeConfigurationPage.Help";
        private readonly IPopupNavigation _popupNavigation;
        private readonly IEnumProvider _enumHelper;
        /// <summary>
        /// Stays null until OnNavigatedTo runs, which either takes the stack passed in or creates
        /// one. It is handed on unchanged when moving to the next page.
        /// </summary>
        private ModalChainStack _wizardModalStack;

        private List<string> _levelProbeConfigurationList;
        /// <summary>
        /// Fixed at 3 for this page; nothing in this class changes it.
        /// </summary>
        private int _wizardStepNumber = 3;
        private string _wizardFooterLeftLabel = AppResources.InitialStartup_Wizard_Back;
        private string _wizardFooterRightLabel = AppResources.InitialStartup_Wizard_Next;

        private InitialStartupWizardModel _wizardModel;
        private List<ParameterControlUnitCharacteristicExternalEntity> _parameterCharacteristicList;
        /// <summary>
        /// The unit texts start as milliampere and are kept whenever a parameter's own unit text
        /// comes back empty.
        /// </summary>
        private string _levelProbeConfigurationLevelAnalogThreshold2Unit = AppResources.WizardForm_UnitsInMilliampere;
        private string _levelProbeConfigurationLevelAnalogThreshold1Unit = AppResources.WizardForm_UnitsInMilliampere;
        private string _levelProbeConfigurationLevelAnalogThreshold0Unit = AppResources.WizardForm_UnitsInMilliampere;
        /// <summary>
        /// The maxima start at 10 while the minima and steps start at 0. A slider whose parameter
        /// is missing or has no Scaling keeps these defaults.
        /// </summary>
        private double _levelProbeConfigurationLevelAnalogThreshold2Max = 10;
        private double _levelProbeConfigurationLevelAnalogThreshold1Max = 10;
        private double _levelProbeConfigurationLevelAnalogThreshold0Max = 10;
        private string _selectedLevelProbeConfiguration;
        private bool _levelProbeConfigurationHasError;
        private bool _levelswitch2HasError;
        private bool _levelswitch1HasError;
        private bool _showSliders;

        private string _wizardErrorMessage;
        private bool _wizardErrorMessageVisibility;
        private List<ParameterTExternalEntity> _initialParameters;
        private double _levelProbeConfigurationLevelAnalogThreshold2Min;
        private double _levelProbeConfigurationLevelAnalogThreshold2Step;
        private double _levelProbeConfigurationLevelAnalogThreshold1Min;
        private double _levelProbeConfigurationLevelAnalogThreshold1Step;
        private double _levelProbeConfigurationLevelAnalogThreshold0Min;
        private double _levelProbeConfigurationLevelAnalogThreshold0Step;
        private DialogAlert _dialogAlert;

        public InitialStartupForm3LevelProbeConfigurationPageViewModel(
            INavigationService navigationService,
            INavigationHelperService navigationHelperService,
            IAppCenterCustomService appCenterService,
            IPopupNavigation popupNavigation,
            IEnumProvider enumHelper) : base(navigationService, navigationHelperService, appCenterService)
        {
            _popupNavigation = popupNavigation;
            _enumHelper = enumHelper;
            // Each footer and close button runs an async method below; none of the three commands
            // has a CanExecute condition.
            WizardCloseCommand = new AsyncCommand(OnWizardClose);
            WizardLeftButtonCommand = new AsyncCommand(OnBack);
            WizardRightButtonCommand = new AsyncCommand(OnNextButton);
        }

        public List<string> LevelProbeConfigurationList
        {
            get => _levelProbeConfigurationList;
            set => SetProperty(ref _levelProbeConfigurationList, value);
        }

        public InitialStartupWizardModel WizardModel
        {
            get => _wizardModel;
            set => SetProperty(ref _wizardModel, value);
        }

        public List<ParameterControlUnitCharacteristicExternalEntity> ParameterCharacteristicList
        {
            get => _parameterCharacteristicList;
            set => SetProperty(ref _parameterCharacteristicList, value);
        }

        public string SelectedLevelProbeConfiguration
        {
            get => _selectedLevelProbeConfiguration;
            set
            {
                // Order matters here: the enum is written into WizardModel before the error is
                // cleared and before the field changes. SetLevelProbeConfigurationLevelValue skips
                // null or empty text, so clearing the selection leaves the model's enum unchanged.
                SetLevelProbeConfigurationLevelValue(value);
                ResetErrorMessage();
                // The sliders show only when the text equals the analogue resource string exactly;
                // any other value, including null, hides them.
                ShowSliders = value == AppResources.ControlUnit_LevelProbeConfiguration_Analogue;
                SetProperty(ref _selectedLevelProbeConfiguration, value);
            }
        }

        public bool LevelProbeConfigurationHasError
        {
            get => _levelProbeConfigurationHasError;
            set => SetProperty(ref _levelProbeConfigurationHasError, value);
        }

        public bool Levelswitch2HasError
        {
            get => _levelswitch2HasError;
            set => SetProperty(ref _levelswitch2HasError, value);
        }

        public bool Levelswitch1HasError
        {
            get => _levelswitch1HasError;
            set => SetProperty(ref _levelswitch1HasError, value);
        }

        public bool ShowSliders
        {
            get => _showSliders;
            set => SetProperty(ref _showSliders, value);
        }

        public string HelpResourceKey
        {
            get => _helpResourceKey;
            set => SetProperty(ref _helpResourceKey, value);
        }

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

        public List<ParameterTExternalEntity> InitialParameters
        {
            get => _initialParameters;
            set => SetProperty(ref _initialParameters, value);
        }

        public string LevelProbeConfigurationLevelAnalogThreshold2Unit
        {
            get => _levelProbeConfigurationLevelAnalogThreshold2Unit;
            set => SetProperty(ref _levelProbeConfigurationLevelAnalogThreshold2Unit, value);
        }

        public double LevelProbeConfigurationLevelAnalogThreshold2Min
        {
            get => _levelProbeConfigurationLevelAnalogThreshold2Min;
            set => SetProperty(ref _levelProbeConfigurationLevelAnalogThreshold2Min, value);
        }

        public double LevelProbeConfigurationLevelAnalogThreshold2Max
        {
            get => _levelProbeConfigurationLevelAnalogThreshold2Max;
            set => SetProperty(ref _levelProbeConfigurationLevelAnalogThreshold2Max, value);
        }

        public double LevelProbeConfigurationLevelAnalogThreshold2Step
        {
            get => _levelProbeConfigurationLevelAnalogThreshold2Step;
            set => SetProperty(ref _levelProbeConfigurationLevelAnalogThreshold2Step, value);
        }

        public string LevelProbeConfigurationLevelAnalogThreshold1Unit
        {
            get => _levelProbeConfigurationLevelAnalogThreshold1Unit;
            set => SetProperty(ref _levelProbeConfigurationLevelAnalogThreshold1Unit, value);
        }

        public double LevelProbeConfigurationLevelAnalogThreshold1Min
        {
            get => _levelProbeConfigurationLevelAnalogThreshold1Min;
            set => SetProperty(ref _levelProbeConfigurationLevelAnalogThreshold1Min, value);
        }

        public double LevelProbeConfigurationLevelAnalogThreshold1Max
        {
            get => _levelProbeConfigurationLevelAnalogThreshold1Max;
            set => SetProperty(ref _levelProbeConfigurationLevelAnalogThreshold1Max, value);
        }

        public double LevelProbeConfigurationLevelAnalogThreshold1Step
        {
            get => _levelProbeConfigurationLevelAnalogThreshold1Step;
            set => SetProperty(ref _levelProbeConfigurationLevelAnalogThreshold1Step, value);
        }

        public string LevelProbeConfigurationLevelAnalogThreshold0Unit
        {
            get => _levelProbeConfigurationLevelAnalogThreshold0Unit;
            set => SetProperty(ref _levelProbeConfigurationLevelAnalogThreshold0Unit, value);
        }

        public double LevelProbeConfigurationLevelAnalogThreshold0Min
        {
            get => _levelProbeConfigurationLevelAnalogThreshold0Min;
            set => SetProperty(ref _levelProbeConfigurationLevelAnalogThreshold0Min, value);
        }

        public double LevelProbeConfigurationLevelAnalogThreshold0Max
        {
            get => _levelProbeConfigurationLevelAnalogThreshold0Max;
            set => SetProperty(ref _levelProbeConfigurationLevelAnalogThreshold0Max, value);
        }

        public double LevelProbeConfigurationLevelAnalogThreshold0Step
        {
            get => _levelProbeConfigurationLevelAnalogThreshold0Step;
            set => SetProperty(ref _levelProbeConfigurationLevelAnalogThreshold0Step, value);
        }

        public DialogAlert DialogAlert
        {
            get => _dialogAlert;
            set => SetProperty(ref _dialogAlert, value);
        }

        public AsyncCommand WizardCloseCommand { get; private set; }

        public AsyncCommand WizardLeftButtonCommand { get; private set; }

        public AsyncCommand WizardRightButtonCommand { get; private set; }

        private async Task OnWizardClose()
        {
            // A new DialogAlert is built on each close request. Only its right button gets a
            // command, which leads to CloseWizardPage.
            DialogAlert = new DialogAlert()
            {
                LeftButtonText = AppResources.InitialStartup_Wizard_Popup_Close_Back,
                RightButtonText = AppResources.InitialStartup_Wizard_Popup_Close_Confirm,
                ContentText = AppResources.InitialStartup_Wizard_Popup_Close_Content,
                Title = AppResources.InitialStartup_Wizard_Popup_Close_Title,
                RightButtonCommand = new AsyncCommand(CloseWizardPage)
            };

            // Shows the confirmation as a popup; nothing is closed until the user confirms.
            await _popupNavigation.PushAsync(DialogAlert);
        }

        private async Task CloseWizardPage()
        {
            // Only the presence of this key matters, so its value is an empty string. This page's
            // own OnNavigatedTo reacts to the key by going back again with the same parameters, so
            // a page returned to with it keeps stepping back.
            var navParams = new NavigationParameters
            {
                { "ShouldExitWizard", string.Empty }
            };

            await NavigationUtilities.GoBackAsync(NavigationService, navParams);
        }

        private async Task OnBack()
        {
            // With no model received yet, the back button does nothing.
            if (WizardModel != null)
            {
                // The same model, parameter and characteristic objects go back, so choices made on
                // this page stay in them. The chain stack is not passed backwards.
                var navParams = new NavigationParameters
                {
                    { "InitialParameters", InitialParameters },
                    { "InitialStartupWizardModel", WizardModel },
                    { "ParameterCharacteristics", ParameterCharacteristicList }
                };

                await NavigationUtilities.GoBackAsync(NavigationService, navParams);
            }
        }

        private async Task OnNextButton()
        {
            if (WizardModel != null)
            {
                // The previous message is cleared first, so a passing check also hides an old
                // error.
                ResetErrorMessage();
                if (PlausibilityCheckFailed(out var errorMessage))
                {
                    // On failure the page stays put and the message from the first failed check is
                    // shown.
                    ResetErrorMessage(errorMessage);
                }
                else
                {
                    // Pass Model to next page
                    var navParams = new NavigationParameters
                    {
                        { "InitialParameters", InitialParameters },
                        { "InitialStartupWizardModel", WizardModel },
                        { "ParameterCharacteristics", ParameterCharacteristicList },
                        {"ChainModalStack", _wizardModalStack }
                    };

                    // Navigate to Wizard Page 4. Pump Configuration
                    await NavigationUtilities.NavigateAsync(NavigationService, "InitialStartupForm4PumpAndMotorConfigurationPage", navParams);
                }
            }
        }

        /// <summary>
        /// The default empty message clears the text and hides it. Any non-empty message is shown,
        /// so visibility always follows whether a message is present.
        /// </summary>
        private void ResetErrorMessage(string errorMessage = "")
        {
            WizardErrorMessage = errorMessage;
            WizardErrorMessageVisibility = !string.IsNullOrEmpty(errorMessage);
        }

        /// <summary>
        ///     Ensures valid values to be carried over to next page.
        /// </summary>
        /// <param name="errorMessage"></param>
        /// <returns></returns>
        private bool PlausibilityCheckFailed(out string errorMessage)
        {
            // Runs the checks in a fixed order and stops at the first failure, returning true with
            // that failure's message. When nothing fails it returns false with an empty message.
            errorMessage = string.Empty;

            // Check If Level Probe Configuration has been selected
            LevelProbeConfigurationHasError = string.IsNullOrEmpty(SelectedLevelProbeConfiguration);
            // With no selection this fails before any threshold is looked at.
            if (LevelProbeConfigurationHasError)
            {
                errorMessage = AppResources.InitialStartupForm3_LevelProbeConfigurationPage_LevelProbeConfiguration_ErrorMessage;
                return LevelProbeConfigurationHasError;
            }

            // Thresholds are checked only for the analogue choice. For other choices the two level
            // switch error flags keep whatever the last analogue check left in them.
            if (ShowSliders)
            {
                // Check if Level Switch 2 Threshold is smaller than Level Switch 1's Threshold
                Levelswitch2HasError = WizardModel.LevelProbeConfigurationLevelAnalogThreshold2 <= WizardModel.LevelProbeConfigurationLevelAnalogThreshold1;
                // The comparison is strict: threshold 2 must be above threshold 1. For example, 12
                // and 12 fails, while 16 and 12 passes on to the next check.
                if (Levelswitch2HasError)
                {
                    errorMessage = AppResources.InitialStartupForm3_LevelProbeConfigurationPage_Levelswitch2_ErrorMessage;
                    return Levelswitch2HasError;
                }

                // Check if Level Switch 1 Threshold is smaller than Pump Thrshold
                Levelswitch1HasError = WizardModel.LevelProbeConfigurationLevelAnalogThreshold1 <= WizardModel.LevelProbeConfigurationLevelAnalogThreshold0;
                if (Levelswitch1HasError)
                {
                    errorMessage = AppResources.InitialStartupForm3_LevelProbeConfigurationPage_Levelswitch1_ErrorMessage;
                    return Levelswitch1HasError;
                }
            }

            return false;
        }

        /// <summary>
        ///     Assigns Selected Level Probe Configuration to Enum value
        /// </summary>
        /// <param name="value"></param>
        private void SetLevelProbeConfigurationLevelValue(string value)
        {
            // Without a model or with empty text there is nothing to map, so the model is left as
            // is.
            if (WizardModel != null && !string.IsNullOrEmpty(value))
            {
                // Humanizer maps the displayed text back to the enum member whose humanized form
                // it is, so the text has to come from Humanize on that enum, as PopulateList and
                // SetSelectedLevelProbeConfiguration provide.
                WizardModel.LevelProbeConfigurationValue = value.DehumanizeTo<LevelProbeConfigurationValue>();
            }
        }

        /// <summary>
        ///     Sets Selected Level Probe Configuration Value
        /// </summary>
        private void SetSelectedLevelProbeConfiguration(LevelProbeConfigurationValue value)
        {
            // If control unit param int value is 0, set null
            if (value == LevelProbeConfigurationValue.NoSelection)
            {
                // A null selection empties the picker and, through the setter, hides the sliders
                // and clears the error. It leaves the model at NoSelection because empty text is
                // not mapped back.
                SelectedLevelProbeConfiguration = null;
                return;
            }

            // Otherwise set human
            SelectedLevelProbeConfiguration = value.Humanize();
        }

        /// <summary>
        ///     Populates List Items in selectors
        /// </summary>
        private void PopulateList()
        {
            // Populate Level Probe Configuration List
            var levelProbeConfigurationList =
                _enumHelper.PopulateList<LevelProbeConfigurationValue>().FindAll(u => u != LevelProbeConfigurationValue.NoSelection);
            // NoSelection is filtered out above, so the user can never pick it. The entries keep
            // the order the enum helper returns them in.
            LevelProbeConfigurationList = levelProbeConfigurationList.Select(x => x.Humanize()).ToList();
        }

        /// <summary>
        ///     Sets Minimum and Maximum values from Control Unit Parameter Selectors
        /// </summary>
        private void SetMinimumMaximumValue()
        {
            // Set LevelProbeConfiguration values
            var levelProbeConfigurationLevelAnalogThreshold2Param = InitialParameters.FirstOrDefault(x =>
                x.ControlUnit == ExternalControlUnitParameterIdValue.LevelAnalogThreshold2Current);

            // Each of the three thresholds is looked up by its parameter id, taking the first
            // match. It is adjusted only when that parameter exists and has Scaling; otherwise its
            // defaults remain.
            if (levelProbeConfigurationLevelAnalogThreshold2Param?.Scaling != null)
            {
                SetLevelProbeConfigurationLevelAnalogThresholdMinMaxValues(levelProbeConfigurationLevelAnalogThreshold2Param);
            }

            // Called right after InitialParameters is assigned, so the list read here is the one
            // just received.
            var levelProbeConfigurationLevelAnalogThreshold1Param = InitialParameters.FirstOrDefault(x =>
                x.ControlUnit == ExternalControlUnitParameterIdValue.LevelAnalogThreshold1Current);

            if (levelProbeConfigurationLevelAnalogThreshold1Param?.Scaling != null)
            {
                SetLevelProbeConfigurationLevelAnalogThresholdMinMaxValues(levelProbeConfigurationLevelAnalogThreshold1Param);
            }

            var levelProbeConfigurationLevelAnalogThreshold0Param = InitialParameters.FirstOrDefault(x =>
                x.ControlUnit == ExternalControlUnitParameterIdValue.LevelAnalogThreshold0Current);

            if (levelProbeConfigurationLevelAnalogThreshold0Param?.Scaling != null)
            {
                SetLevelProbeConfigurationLevelAnalogThresholdMinMaxValues(levelProbeConfigurationLevelAnalogThreshold0Param);
            }
        }

        /// <summary>
        ///     Sets values to LevelProbeConfigurationLevelAnalogThreshold textbox for minimum and maximum.
        /// </summary>
        /// <param name="levelProbeConfigurationLevelAnalogThresholdParam"></param>
        private void SetLevelProbeConfigurationLevelAnalogThresholdMinMaxValues(
            ParameterTExternalEntity levelProbeConfigurationLevelAnalogThresholdParam)
        {
            // Rounding to five decimals trims long fractions from the step, for example 0.0333333
            // becomes 0.03333. The rounded step is both the slider step and the factor for the raw
            // limits.
            var step = Math.Round(levelProbeConfigurationLevelAnalogThresholdParam.Scaling.Step, 5);
            // The raw Scaling limits are counts of steps. For example, Step 0.5, Min 8 and Max 40
            // give a range of 4 to 20 with step 0.5.
            var maxValue = levelProbeConfigurationLevelAnalogThresholdParam.Scaling.Max * step;
            var minValue = levelProbeConfigurationLevelAnalogThresholdParam.Scaling.Min * step;
            var unit = _enumHelper.GetWizardUnitText(levelProbeConfigurationLevelAnalogThresholdParam.Unit);

            var min = 0.0;
            var max = 0.0;
            var controlUnitUnit = string.Empty;

            // Loads the slider's current limits and unit so they can serve as fallbacks; an id
            // outside the three cases keeps 0, 0 and an empty unit.
            switch (levelProbeConfigurationLevelAnalogThresholdParam.ControlUnit)
            {
                case ExternalControlUnitParameterIdValue.LevelAnalogThreshold1Current:
                    min = LevelProbeConfigurationLevelAnalogThreshold1Min;
                    max = LevelProbeConfigurationLevelAnalogThreshold1Max;
                    controlUnitUnit = LevelProbeConfigurationLevelAnalogThreshold1Unit;
                    break;
                
                case ExternalControlUnitParameterIdValue.LevelAnalogThreshold2Current:
                    min = LevelProbeConfigurationLevelAnalogThreshold2Min;
                    max = LevelProbeConfigurationLevelAnalogThreshold2Max;
                    controlUnitUnit = LevelProbeConfigurationLevelAnalogThreshold2Unit;
                    break;
                
                case ExternalControlUnitParameterIdValue.LevelAnalogThreshold0Current:
                    min = LevelProbeConfigurationLevelAnalogThreshold0Min;
                    max = LevelProbeConfigurationLevelAnalogThreshold0Max;
                    controlUnitUnit = LevelProbeConfigurationLevelAnalogThreshold0Unit;
                    break;
            }

            // The scaled maximum replaces the current one only if it is above both the scaled
            // minimum and the current minimum. Otherwise the previous maximum, for example the
            // default 10, is kept.
            if (maxValue > minValue && maxValue > min)
            {
                max = maxValue;
            }

            // The minimum is always taken from the parameter, even when the maximum was not
            // replaced.
            min = minValue;
            // The parameter's own unit text wins when it is non-empty; otherwise the unit already
            // shown stays.
            controlUnitUnit = string.IsNullOrEmpty(unit) ? controlUnitUnit : unit;

            SetLevelProbeConfigurationLevelAnalogThresholdDisplay(min, max, step, controlUnitUnit,
                levelProbeConfigurationLevelAnalogThresholdParam.ControlUnit);
        }

        /// <summary>
        ///     Sets values to LevelProbeConfigurationLevelAnalogThreshold textboxes.
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <param name="step"></param>
        /// <param name="unit"></param>
        private void SetLevelProbeConfigurationLevelAnalogThresholdDisplay(double min, double max, double step, string unit,
            ExternalControlUnitParameterIdValue id)
        {
            // Writes the four values into the property set for the matching threshold; any other
            // id changes nothing.
            switch (id)
            {
                case ExternalControlUnitParameterIdValue.LevelAnalogThreshold1Current:
                    LevelProbeConfigurationLevelAnalogThreshold1Min = min;
                    LevelProbeConfigurationLevelAnalogThreshold1Max = max;
                    LevelProbeConfigurationLevelAnalogThreshold1Step = step;
                    LevelProbeConfigurationLevelAnalogThreshold1Unit = unit;
                    break;
                
                case ExternalControlUnitParameterIdValue.LevelAnalogThreshold2Current:
                    LevelProbeConfigurationLevelAnalogThreshold2Min = min;
                    LevelProbeConfigurationLevelAnalogThreshold2Max = max;
                    LevelProbeConfigurationLevelAnalogThreshold2Step = step;
                    LevelProbeConfigurationLevelAnalogThreshold2Unit = unit;
                    break;
                
                case ExternalControlUnitParameterIdValue.LevelAnalogThreshold0Current:
                    LevelProbeConfigurationLevelAnalogThreshold0Min = min;
                    LevelProbeConfigurationLevelAnalogThreshold0Max = max;
                    LevelProbeConfigurationLevelAnalogThreshold0Step = step;
                    LevelProbeConfigurationLevelAnalogThreshold0Unit = unit;
                    break;
            }
        }

        /// <summary>
        ///     Page Navigation
        /// </summary>
        /// <param name="parameters"></param>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters.ContainsKey("ShouldExitWizard"))
            {
                // Going back does not end this method; the checks below still run on the same
                // parameters.
                await NavigationUtilities.GoBackAsync(NavigationService, parameters);
            }

            // Retrieve Existing Parameters
            if (parameters.ContainsKey("InitialParameters"))
            {
                // Must come before the wizard model branch, which reads InitialParameters for the
                // range check on the stored configuration.
                InitialParameters = parameters.GetValue<List<ParameterTExternalEntity>>("InitialParameters");
                SetMinimumMaximumValue();
            }

            // Retrieve initial values from previous Page
            if (parameters.ContainsKey("InitialStartupWizardModel"))
            {
                // The list is filled before the model is set and the selection is shown, so the
                // picker already holds the entry being selected.
                PopulateList();
                WizardModel = parameters.GetValue<InitialStartupWizardModel>("InitialStartupWizardModel");
                var levelProbeConfigurationValue = InitialParameters?.FirstOrDefault(x =>
                    x.ControlUnit == ExternalControlUnitParameterIdValue.LevelProbeConfiguration);

                // A stored configuration whose integer value is above the parameter's Scaling.Max
                // is dropped. For example, a stored value of 3 against a maximum of 2 becomes
                // NoSelection, and the picker shows nothing.
                if (levelProbeConfigurationValue != null &&
                    (int) WizardModel.LevelProbeConfigurationValue > levelProbeConfigurationValue.Scaling.Max)
                {
                    WizardModel.LevelProbeConfigurationValue = LevelProbeConfigurationValue.NoSelection;
                }

                // WizardModel is already set at this point, so the setter's write-back maps the
                // shown text onto the same enum again.
                SetSelectedLevelProbeConfiguration(WizardModel.LevelProbeConfigurationValue);
            }

            if (parameters.ContainsKey("ParameterCharacteristics"))
            {
                // Only kept here to be handed on by Back and Next; this page does not read it
                // otherwise.
                ParameterCharacteristicList =
                    parameters.GetValue<List<ParameterControlUnitCharacteristicExternalEntity>>(
                        "ParameterCharacteristics");
            }
            if (parameters.ContainsKey("ChainModalStack"))
            {
                _wizardModalStack = parameters.GetValue<ModalChainStack>("ChainModalStack");

                // A key that is present but holds null still yields a fresh stack, so
                // _wizardModalStack is never null after this method.
                if (_wizardModalStack == null)
                {
                    _wizardModalStack = new ModalChainStack();
                }

                // This page is pushed onto the received stack, so later code using the stack can
                // reach it through CloseAsync.
                _wizardModalStack.Push(this);
            }
            else
            {
                // With no stack passed in, a new stack is started with this page on it.
                _wizardModalStack = new ModalChainStack().ChainPush(this);
            }
        }

        public async Task CloseAsync()
        {
            // Leaves the wizard through the same exit path as the confirm button, but without
            // showing the confirmation popup.
            await CloseWizardPage();
        }
    }
}
