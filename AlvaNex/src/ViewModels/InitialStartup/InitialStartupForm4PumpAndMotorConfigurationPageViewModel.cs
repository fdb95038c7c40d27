/*
 * Backs step four of the initial startup wizard, where the user picks one or two pumps, a motor
 * mode for each pump and a rated current for each pump on a slider. OnNavigatedTo receives the
 * device parameter list, the shared wizard model, a characteristics list and a modal chain stack.
 * The parameter list sets the slider limits and resets motor modes that are out of range. The
 * pickers bind to humanized enum strings, and their setters dehumanize each choice and write it
 * straight into the wizard model. Next validates and forwards the same objects to the timing page.
 * Back returns them without the stack, and Close asks for confirmation before leaving the wizard.
 */
using Humanizer;
using Prism.Events;
using Prism.Navigation;
using Xamarin.CommunityToolkit.ObjectModel;
using Rg.Plugins.Popup.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using AlvaNex.Common.Enum.ControlUnit;
using AlvaNex.Common.Enum.External;
using AlvaNex.Common.PageModels.InitialStartup;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.CustomControls;
using AlvaNex.Entities.External;
using AlvaNex.Localization.Resources;
using AlvaNex.Providers;
using AlvaNex.Common.Utilities;

namespace AlvaNex.ViewModels.InitialStartup
{
    public class InitialStartupForm4PumpAndMotorConfigurationPageViewModel : ViewModelBase, IChainModalViewModel
    {
        private readonly IPopupNavigation _popupNavigation;
        private readonly IEnumProvider _enumHelper;
        private int _wizardStepNumber = 4;
        private string _wizardFooterLeftLabel = AppResources.InitialStartup_Wizard_Back;
        private string _wizardFooterRightLabel = AppResources.InitialStartup_Wizard_Next;
        private string _helpResourceKey = "InitialStartup.Form4.PumpAndMotorConfigurationPage.Help";
        /// <summary>
        /// The initializer bypasses the property setter, so IsPump2Visible stays false and the
        /// wizard model is untouched until OnNavigatedTo assigns the stored value through
        /// SetSelectedNumberOfPump.
        /// </summary>
        private string _selectedNumberOfPump = "1";
        /// <summary>
        /// Filled in OnNavigatedTo and passed to the next page on Next, so the later wizard pages
        /// push onto the same stack this page pushed itself onto.
        /// </summary>
        private ModalChainStack _wizardModalStack;

        private string _wizardErrorMessage;
        private bool _wizardErrorMessageVisibility;
        private InitialStartupWizardModel _wizardModel;
        private List<ParameterControlUnitCharacteristicExternalEntity> _parameterCharacteristicList;
        private List<string> _numberOfPumpList;
        private List<string> _systemMotorModeList;
        private bool _isPump2Visible;
        private bool _systemMotorModePump1HasError;
        private string _selectedSystemMotorModePump1;
        private bool _systemMotorModePump2HasError;
        private string _selectedSystemMotorModePump2;
        private List<ParameterTExternalEntity> _initialParameters;
        private string _pumpAndMotorConfigurationMotorRateCurrentPump1Unit = AppResources.WizardForm_UnitInA;
        /// <summary>
        /// 65.0 with Min and Step left at 0 stays in effect whenever the motor 0 rated current
        /// parameter is missing, has no Scaling, or yields an empty range in
        /// SetPumpAndMotorConfigurationMinMaxValues.
        /// </summary>
        private double _pumpAndMotorConfigurationMotorRateCurrentPump1Max = 65.0;
        private double _pumpAndMotorConfigurationMotorRateCurrentPump1Min;
        private double _pumpAndMotorConfigurationMotorRateCurrentPump1Step;
        private string _pumpAndMotorConfigurationMotorRateCurrentPump2Unit = AppResources.WizardForm_UnitInA;
        /// <summary>
        /// Same fallback as pump 1, driven by the motor 1 rated current parameter instead.
        /// </summary>
        private double _pumpAndMotorConfigurationMotorRateCurrentPump2Max = 65.0;
        private double _pumpAndMotorConfigurationMotorRateCurrentPump2Min;
        private double _pumpAndMotorConfigurationMotorRateCurrentPump2Step;
        private DialogAlert _dialogAlert;

        public InitialStartupForm4PumpAndMotorConfigurationPageViewModel(
            INavigationService navigationService, 
            INavigationHelperService navigationHelperService, 
            IAppCenterCustomService appCenterService,
            IUserDialogs userDialogs,
            IEventAggregator eventAggregator,
            IPopupNavigation popupNavigation,
            IEnumProvider enumHelper) : base(
            navigationService,
            navigationHelperService,
            appCenterService,
            userDialogs,
            eventAggregator)
        {
            _popupNavigation = popupNavigation;
            _enumHelper = enumHelper;
            // The footer's left button goes back one page and the right button validates and moves
            // on; the close command only opens a confirmation popup.
            WizardCloseCommand = new AsyncCommand(OnWizardClose);
            WizardLeftButtonCommand = new AsyncCommand(OnBack);
            WizardRightButtonCommand = new AsyncCommand(OnNextButton);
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

        public string HelpResourceKey
        {
            get => _helpResourceKey;
            set => SetProperty(ref _helpResourceKey, value);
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

        public List<string> NumberOfPumpList
        {
            get => _numberOfPumpList;
            set => SetProperty(ref _numberOfPumpList, value);
        }

        public List<string> SystemMotorModeList
        {
            get => _systemMotorModeList;
            set => SetProperty(ref _systemMotorModeList, value);
        }

        public string SelectedNumberOfPump
        {
            get => _selectedNumberOfPump;
            set
            {
                // Pump 2 controls are shown only when the selection equals the localized two-pumps
                // label; any other string hides them, and the validation checks then ignore pump
                // 2.
                if (value.Equals(AppResources.ControlUnit_SystemDoubleMotor_2Pumps))
                {
                    IsPump2Visible = true;
                }
                else
                {
                    IsPump2Visible = false;
                }
                // Visibility is updated before the model and the backing field, so anything
                // reacting to the change already sees the matching pump 2 state.
                SetNumberOfPumpsValue(value);
                SetProperty(ref _selectedNumberOfPump, value);
            }
        }

        public bool IsPump2Visible
        {
            get => _isPump2Visible;
            set => SetProperty(ref _isPump2Visible, value);
        }

        public bool SystemMotorModePump1HasError
        {
            get => _systemMotorModePump1HasError;
            set => SetProperty(ref _systemMotorModePump1HasError, value);
        }

        public string SelectedSystemMotorModePump1
        {
            get => _selectedSystemMotorModePump1;
            set
            {
                // The model is written first, then the field, and only then the re-check runs, so
                // the re-check reads the new selection through the property getter.
                SetControlUnitMotorModeValue(value, 1);
                SetProperty(ref _selectedSystemMotorModePump1, value);
                SystemMotorModePumpPlausibilityCheck();
            }
        }

        public bool SystemMotorModePump2HasError
        {
            get => _systemMotorModePump2HasError;
            set => SetProperty(ref _systemMotorModePump2HasError, value);
        }

        public string SelectedSystemMotorModePump2
        {
            get => _selectedSystemMotorModePump2;
            set
            {
                // Same sequence as pump 1; the re-check also re-evaluates pump 1, because a single
                // error banner serves both pumps.
                SetControlUnitMotorModeValue(value, 2);
                SetProperty(ref _selectedSystemMotorModePump2, value);
                SystemMotorModePumpPlausibilityCheck();
            }
        }

        public List<ParameterTExternalEntity> InitialParameters
        {
            get => _initialParameters;
            set => SetProperty(ref _initialParameters, value);
        }

        public string PumpAndMotorConfigurationMotorRateCurrentPump1Unit
        {
            get => _pumpAndMotorConfigurationMotorRateCurrentPump1Unit;
            set => SetProperty(ref _pumpAndMotorConfigurationMotorRateCurrentPump1Unit, value);
        }

        public double PumpAndMotorConfigurationMotorRateCurrentPump1Max
        {
            get => _pumpAndMotorConfigurationMotorRateCurrentPump1Max;
            set => SetProperty(ref _pumpAndMotorConfigurationMotorRateCurrentPump1Max, value);
        }

        public double PumpAndMotorConfigurationMotorRateCurrentPump1Min
        {
            get => _pumpAndMotorConfigurationMotorRateCurrentPump1Min;
            set => SetProperty(ref _pumpAndMotorConfigurationMotorRateCurrentPump1Min, value);
        }

        public double PumpAndMotorConfigurationMotorRateCurrentPump1Step
        {
            get => _pumpAndMotorConfigurationMotorRateCurrentPump1Step;
            set => SetProperty(ref _pumpAndMotorConfigurationMotorRateCurrentPump1Step, value);
        }

        public string PumpAndMotorConfigurationMotorRateCurrentPump2Unit
        {
            get => _pumpAndMotorConfigurationMotorRateCurrentPump2Unit;
            set => SetProperty(ref _pumpAndMotorConfigurationMotorRateCurrentPump2Unit, value);
        }

        public double PumpAndMotorConfigurationMotorRateCurrentPump2Max
        {
            get => _pumpAndMotorConfigurationMotorRateCurrentPump2Max;
            set => SetProperty(ref _pumpAndMotorConfigurationMotorRateCurrentPump2Max, value);
        }

        public double PumpAndMotorConfigurationMotorRateCurrentPump2Min
        {
            get => _pumpAndMotorConfigurationMotorRateCurrentPump2Min;
            set => SetProperty(ref _pumpAndMotorConfigurationMotorRateCurrentPump2Min, value);
        }

        public double PumpAndMotorConfigurationMotorRateCurrentPump2Step
        {
            get => _pumpAndMotorConfigurationMotorRateCurrentPump2Step;
            set => SetProperty(ref _pumpAndMotorConfigurationMotorRateCurrentPump2Step, value);
        }

        public DialogAlert DialogAlert
        {
            get => _dialogAlert;
            set => SetProperty(ref _dialogAlert, value);
        }

        public AsyncCommand WizardCloseCommand { get; private set; }

        public AsyncCommand WizardLeftButtonCommand { get; private set; }

        public AsyncCommand WizardRightButtonCommand { get; private set; }

        private async Task OnNextButton()
        {
            // transfer the data to the next wizard page
            if (WizardModel != null)
            {
                // The previous message is cleared before validating, so a fixed error does not
                // stay visible when navigation succeeds.
                WizardErrorMessage = string.Empty;
                WizardErrorMessageVisibility = false;

                // Only the first failing rule's text is shown, although PlausibilityCheckFailed
                // may have flagged both pickers.
                if (PlausibilityCheckFailed(out var errorText))
                {
                    WizardErrorMessage = errorText;
                    WizardErrorMessageVisibility = true;
                }
                else
                {
                    // The same list, model and characteristics instances are handed on, so the
                    // next page keeps editing the objects this page changed.
                    var parameters = new NavigationParameters
                    {
                        {"InitialParameters", InitialParameters},
                        {"InitialStartupWizardModel", WizardModel},
                        {"ParameterCharacteristics", ParameterCharacteristicList},
                        {"ChainModalStack", _wizardModalStack}
                    };

                    await NavigationUtilities.NavigateAsync(
                        NavigationService,
                        "InitialStartupForm5TimingConfigurationPage",
                        parameters);
                }
            }
        }

        private bool PlausibilityCheckFailed(out string errorMessage)
        {
            // Both HasError flags are set before any return, so with two pumps and no modes chosen
            // both pickers are highlighted while only the shared mode message is shown. Checks run
            // in order: pump 1 mode, pump 2 mode, pump 1 current, pump 2 current. Pump 2 rules
            // count only while IsPump2Visible, and the caller guarantees WizardModel is non-null.
            errorMessage = string.Empty;
            
            SystemMotorModePump1HasError = string.IsNullOrEmpty(SelectedSystemMotorModePump1);
            SystemMotorModePump2HasError = string.IsNullOrEmpty(SelectedSystemMotorModePump2) && IsPump2Visible;

            if (SystemMotorModePump1HasError)
            {
                errorMessage = AppResources.InitialStartupForm4_PumpAndMotorConfigurationPage_Picker_SystemMotorMode_ErrorMessage;
                return true;
            }

            if (SystemMotorModePump2HasError)
            {
                errorMessage = AppResources.InitialStartupForm4_PumpAndMotorConfigurationPage_Picker_SystemMotorMode_ErrorMessage;
                return true;
            }

            // A current of exactly 0 counts as not set; any other value passes, whatever the
            // slider limits are.
            if (WizardModel.PumpAndMotorConfigurationMotorRateCurrentPump1.Equals(0d))
            {
                errorMessage = AppResources.InitialStartupForm4_PumpAndMotorConfigurationPage_Slider_MotorRateCurrentPump1_ErrorMessage;
                return true;
            }

            if (WizardModel.PumpAndMotorConfigurationMotorRateCurrentPump2.Equals(0d) && IsPump2Visible)
            {
                errorMessage = AppResources.InitialStartupForm4_PumpAndMotorConfigurationPage_Slider_MotorRateCurrentPump2_ErrorMessage;
                return true;
            }

            return false;
        }

        private void SystemMotorModePumpPlausibilityCheck()
        {
            // Flags are raised only while an error banner is visible, so clearing a picker before
            // a failed Next does not highlight it. Example: Next failed because pump 1 had no
            // mode, and the user now picks one. Both flags become false, the banner clears, and if
            // pump 1 current is still 0 the banner switches to the pump 1 current message.
            SystemMotorModePump1HasError = string.IsNullOrEmpty(SelectedSystemMotorModePump1) && WizardErrorMessageVisibility;
            SystemMotorModePump2HasError = string.IsNullOrEmpty(SelectedSystemMotorModePump2) && WizardErrorMessageVisibility && IsPump2Visible;

            if (!SystemMotorModePump1HasError && !SystemMotorModePump2HasError)
            {
                WizardErrorMessage = string.Empty;
                WizardErrorMessageVisibility = false;

                // During OnNavigatedTo the model is already set when the modes are assigned, so a
                // stored mode paired with a zero current shows the current message as soon as the
                // page opens.
                if (WizardModel != null)
                {
                    // Current messages are shown only for pumps that have a mode, and the pump 1
                    // message takes precedence over pump 2.
                    if (WizardModel.PumpAndMotorConfigurationMotorRateCurrentPump1.Equals(0d) && !string.IsNullOrEmpty(SelectedSystemMotorModePump1))
                    {
                        WizardErrorMessage = AppResources.InitialStartupForm4_PumpAndMotorConfigurationPage_Slider_MotorRateCurrentPump1_ErrorMessage;
                        WizardErrorMessageVisibility = true;
                    }
                    else if (WizardModel.PumpAndMotorConfigurationMotorRateCurrentPump2.Equals(0d) && !string.IsNullOrEmpty(SelectedSystemMotorModePump2) && IsPump2Visible)
                    {
                        WizardErrorMessage = AppResources.InitialStartupForm4_PumpAndMotorConfigurationPage_Slider_MotorRateCurrentPump2_ErrorMessage;
                        WizardErrorMessageVisibility = true;
                    }
                }
            }
        }

        private void SetNumberOfPumpsValue(string value)
        {
            // An empty or null selection leaves the stored number of pumps unchanged. A non-empty
            // value must be one of the humanized strings PopulateList builds, so that DehumanizeTo
            // can map it back to the enum.
            if (WizardModel != null && !string.IsNullOrEmpty(value))
            {
                WizardModel.PumpAndMotorConfigurationNumberOfPumpValue = value.DehumanizeTo<ControlUnitSystemDoubleMotorValue>();
            }
        }

        private void SetSelectedNumberOfPump(ControlUnitSystemDoubleMotorValue value)
        {
            // Assigning through the property, not the field, also updates pump 2 visibility and
            // writes the same value back into the model.
            SelectedNumberOfPump = value.Humanize();
        }

        private void SetControlUnitMotorModeValue(string value, int pumpNumber)
        {
            // An empty selection is stored as None rather than left unchanged, so clearing a
            // picker clears the model value. Pump number 1 targets pump 1 and any other number
            // targets pump 2. Nothing is written while WizardModel is null.
            var convertedValue = ControlUnitMotorModeValue.None;

            if (WizardModel != null)
            {
                if (!string.IsNullOrEmpty(value))
                {
                    convertedValue = value.DehumanizeTo<ControlUnitMotorModeValue>();
                }

                if (pumpNumber.Equals(1))
                    WizardModel.PumpAndMotorConfigurationSystemMotorModePump1Value = convertedValue;
                else
                    WizardModel.PumpAndMotorConfigurationSystemMotorModePump2Value = convertedValue;
            }
        }

        private void SetSelectedSystemMotorMode(ControlUnitMotorModeValue value, int pumpNumber)
        {
            // None maps to an empty string because None is left out of SystemMotorModeList, so the
            // picker shows no selection. Assigning through the setter also writes the value back
            // to the model and runs the re-check.
            var selectedValue = string.Empty;
            if (value != ControlUnitMotorModeValue.None)
            {
                selectedValue = value.Humanize();
            }

            if (pumpNumber.Equals(1))
                SelectedSystemMotorModePump1 = selectedValue;
            else
                SelectedSystemMotorModePump2 = selectedValue;
        }
        
        private async Task OnWizardClose()
        {
            // Only the right button gets a command, so the wizard is left only on confirmation;
            // the left button just dismisses the popup.
            DialogAlert = new DialogAlert
            {
                LeftButtonText = AppResources.InitialStartup_Wizard_Popup_Close_Back,
                RightButtonText = AppResources.InitialStartup_Wizard_Popup_Close_Confirm,
                ContentText = AppResources.InitialStartup_Wizard_Popup_Close_Content,
                Title = AppResources.InitialStartup_Wizard_Popup_Close_Title,
                RightButtonCommand = new AsyncCommand(CloseWizardPage)
            };

            await _popupNavigation.PushAsync(DialogAlert);
        }
        
        private async Task CloseWizardPage()
        {
            // Only the key's presence matters. Each wizard page that receives it in OnNavigatedTo
            // goes back again with the same parameters, so the flag cascades out of the whole
            // wizard.
            var parameters = new NavigationParameters
            {
                {"ShouldExitWizard", string.Empty}
            };
            
            await NavigationUtilities.GoBackAsync(NavigationService, parameters);
        }

        private async Task OnBack()
        {
            if (WizardModel != null)
            {
                // Unlike Next, the modal chain stack is not passed back; the earlier page receives
                // only the shared data objects.
                var parameters = new NavigationParameters
                {
                    {"InitialParameters", InitialParameters},
                    {"InitialStartupWizardModel", WizardModel},
                    {"ParameterCharacteristics", ParameterCharacteristicList}
                };
                await NavigationUtilities.GoBackAsync(NavigationService, parameters);
            }
        }

        private void PopulateList()
        {
            // These strings are the exact values the setters later dehumanize, so the picker items
            // and the enum conversion must come from the same Humanize output.
            NumberOfPumpList = _enumHelper.PopulateList<ControlUnitSystemDoubleMotorValue>()
                .Select(x => x.Humanize())
                .ToList();

            // remove the empty motor mode from the SystemMotorModeList
            var noneMotorMode = new[] { ControlUnitMotorModeValue.None };

            // None is removed so it cannot be chosen; SetSelectedSystemMotorMode shows it as an
            // empty selection instead.
            SystemMotorModeList = _enumHelper.PopulateList<ControlUnitMotorModeValue>()
                .FindAll(u => !noneMotorMode.Contains(u))
                .Select(x => x.Humanize())
                .ToList();
        }

        private void SetMinimumMaximumValue()
        {
            // Requires InitialParameters to be set. Motor 0 drives the pump 1 slider and motor 1
            // drives the pump 2 slider; if either parameter is missing or has no Scaling, that
            // slider keeps its current limits.
            var pumpAndMotorConfigurationMotorRateCurrentPump1Param = InitialParameters.FirstOrDefault(x => x.ControlUnit == ExternalControlUnitParameterIdValue.MotorRatedCurrentMotor0); // Motor 1
            if (pumpAndMotorConfigurationMotorRateCurrentPump1Param?.Scaling != null)
            {
                SetPumpAndMotorConfigurationMinMaxValues(pumpAndMotorConfigurationMotorRateCurrentPump1Param);
            }

            var pumpAndMotorConfigurationMotorRateCurrentPump2Param = InitialParameters.FirstOrDefault(x => x.ControlUnit == ExternalControlUnitParameterIdValue.MotorRatedCurrentMotor1); // Motor 2
            // Pump 2 limits are applied only when the parameter has Scaling. The pump 1 branch
            // follows the same rule.
            if (pumpAndMotorConfigurationMotorRateCurrentPump2Param?.Scaling == null)
            {
                return;
            }
            
            SetPumpAndMotorConfigurationMinMaxValues(pumpAndMotorConfigurationMotorRateCurrentPump2Param);
        }

        private void SetPumpAndMotorConfigurationMinMaxValues(ParameterTExternalEntity pumpAndMotorConfigurationMotorRateCurrentPumpParam)
        {
            // round the step value to 5 decimal places due to floating type calculation conversion
            var minStep = Math.Round(pumpAndMotorConfigurationMotorRateCurrentPumpParam.Scaling.Step, 5);
            // Scaling Min and Max are raw counts that are multiplied by the rounded step to give
            // display units. Example: Step 0.1, Max 650 and Min 0 give a slider from 0 to 65 in
            // steps of 0.1.
            var max = pumpAndMotorConfigurationMotorRateCurrentPumpParam.Scaling.Max * minStep;
            var min = pumpAndMotorConfigurationMotorRateCurrentPumpParam.Scaling.Min * minStep;
            // An empty or inverted range, for example both Scaling Min and Max at 0, leaves every
            // limit, the step and the unit as they were.
            if (max <= min)
            {
                return;
            }
            
            if(pumpAndMotorConfigurationMotorRateCurrentPumpParam.ControlUnit == ExternalControlUnitParameterIdValue.MotorRatedCurrentMotor0)
            {
                // The order of assignments keeps Min below Max at each step. When the new max is
                // above the current Min, Max is raised first; otherwise Min is lowered first,
                // since min is below max, which is at or below the old Min.
                if (max > PumpAndMotorConfigurationMotorRateCurrentPump1Min)
                {
                    PumpAndMotorConfigurationMotorRateCurrentPump1Max = max;
                }
                else
                {
                    PumpAndMotorConfigurationMotorRateCurrentPump1Min = min;
                    PumpAndMotorConfigurationMotorRateCurrentPump1Max = max;
                }
                
                // Repeats the min assignment in both branches; it has no further effect when the
                // value is unchanged.
                PumpAndMotorConfigurationMotorRateCurrentPump1Min = min;
                PumpAndMotorConfigurationMotorRateCurrentPump1Step = minStep;
                // An empty unit text keeps the previous label, which defaults to the amperes
                // resource.
                var unitText = _enumHelper.GetWizardUnitText(pumpAndMotorConfigurationMotorRateCurrentPumpParam.Unit);
                PumpAndMotorConfigurationMotorRateCurrentPump1Unit = string.IsNullOrEmpty(unitText)
                    ? PumpAndMotorConfigurationMotorRateCurrentPump1Unit
                    : unitText;
            
            }else if (pumpAndMotorConfigurationMotorRateCurrentPumpParam.ControlUnit == ExternalControlUnitParameterIdValue.MotorRatedCurrentMotor1)
            {
                // Mirrors the pump 1 ordering for the pump 2 slider.
                if (max > PumpAndMotorConfigurationMotorRateCurrentPump2Min)
                {
                    PumpAndMotorConfigurationMotorRateCurrentPump2Max = max;
                }
                else
                {
                    PumpAndMotorConfigurationMotorRateCurrentPump2Min = min;
                    PumpAndMotorConfigurationMotorRateCurrentPump2Max = max;
                }
                
                PumpAndMotorConfigurationMotorRateCurrentPump2Min = min;
                PumpAndMotorConfigurationMotorRateCurrentPump2Step = minStep;
                var unitText = _enumHelper.GetWizardUnitText(pumpAndMotorConfigurationMotorRateCurrentPumpParam.Unit);
                PumpAndMotorConfigurationMotorRateCurrentPump2Unit = string.IsNullOrEmpty(unitText)
                    ? PumpAndMotorConfigurationMotorRateCurrentPump2Unit
                    : unitText;

            }
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // The exit flag is passed back unchanged so the cascade continues, but the remaining
            // keys below are still processed afterward.
            if (parameters.ContainsKey("ShouldExitWizard"))
            {
                await NavigationUtilities.GoBackAsync(NavigationService, parameters);
            }
            
            // Must run before the wizard model block, which looks up motor modes in
            // InitialParameters. The slider limits are also set before the model values are bound.
            if (parameters.ContainsKey("InitialParameters"))
            {
                InitialParameters = parameters.GetValue<List<ParameterTExternalEntity>>("InitialParameters");
                SetMinimumMaximumValue();
            }
            
            if (parameters.ContainsKey("InitialStartupWizardModel"))
            {
                // The lists are filled before the selections are restored, so the pickers already
                // contain the strings about to be selected.
                PopulateList();
                WizardModel = parameters.GetValue<InitialStartupWizardModel>("InitialStartupWizardModel");
                
                // Number of pump selection
                SetSelectedNumberOfPump(WizardModel.PumpAndMotorConfigurationNumberOfPumpValue);
                
                // Motor mode selection
                var pump1 = InitialParameters.FirstOrDefault(x =>
                    x.ControlUnit == ExternalControlUnitParameterIdValue.SystemMotorMode0
                ); // Motor Operation Mode 1
                // A stored mode whose integer value is above that parameter's Scaling.Max is reset
                // to None, so the picker shows it as empty. Example: with Scaling.Max 2 a stored
                // mode of 3 becomes None, while 2 stays.
                if (pump1 != null && (int)WizardModel.PumpAndMotorConfigurationSystemMotorModePump1Value > pump1.Scaling.Max)
                {
                    WizardModel.PumpAndMotorConfigurationSystemMotorModePump1Value = ControlUnitMotorModeValue.None;
                }
                var pump2 = InitialParameters.FirstOrDefault(x =>
                    x.ControlUnit == ExternalControlUnitParameterIdValue.SystemMotorMode1
                ); // Motor Operation Mode 2
                if (pump2 != null && (int)WizardModel.PumpAndMotorConfigurationSystemMotorModePump2Value > pump2.Scaling.Max)
                {
                    WizardModel.PumpAndMotorConfigurationSystemMotorModePump2Value = ControlUnitMotorModeValue.None;
                }

                // These assignments go through the property setters, so they rewrite the model and
                // run the mode re-check for each pump.
                SetSelectedSystemMotorMode(WizardModel.PumpAndMotorConfigurationSystemMotorModePump1Value, 1);
                SetSelectedSystemMotorMode(WizardModel.PumpAndMotorConfigurationSystemMotorModePump2Value, 2);
            }
            
            if (parameters.ContainsKey("ParameterCharacteristics"))
            {
                ParameterCharacteristicList = parameters.GetValue<List<ParameterControlUnitCharacteristicExternalEntity>>("ParameterCharacteristics");
            }
            
            if (parameters.ContainsKey("ChainModalStack"))
            {
                // A stack that is passed in is reused, or replaced when it is null, and this page
                // is pushed on top. Without the key a fresh stack starts with this page.
                _wizardModalStack = parameters.GetValue<ModalChainStack>("ChainModalStack");
                if (_wizardModalStack == null)
                {
                    _wizardModalStack = new ModalChainStack();
                }
                _wizardModalStack.Push(this);
            }
            else
            {
                _wizardModalStack = new ModalChainStack().ChainPush(this);
            }
        }

        /// <summary>
        /// Lets the modal chain close this page without the confirmation popup, using the same
        /// exit-flag navigation as confirming Close.
        /// </summary>
        public async Task CloseAsync()
        {
            await CloseWizardPage();
        }
    }
}
