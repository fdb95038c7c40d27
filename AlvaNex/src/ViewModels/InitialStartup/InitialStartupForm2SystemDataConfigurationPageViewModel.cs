/*
 * Keeps the second wizard step's state across navigations. OnNavigatedTo takes the shared wizard
 * model, the two parameter lists and the modal chain from the navigation parameters, and the Next
 * and Back commands hand them on forward or back. The name entries set three error flags whose
 * setters rerun the plausibility check, so the error message and its visibility follow them, and
 * Next stays on the page while that message shows. Choosing a system type parses the button's
 * words into the enum and mirrors the result in two radio flags. Closing asks for confirmation in
 * a popup, then goes back with a ShouldExitWizard key.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AlvaNex.Common.Enum.ControlUnit;
using AlvaNex.Common.PageModels.InitialStartup;
using AlvaNex.Common.Utilities;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.CustomControls;
using AlvaNex.Entities.External;
using AlvaNex.Localization.Resources;
using Humanizer;
using Prism.Commands;
using Prism.Navigation;
using Rg.Plugins.Popup.Contracts;
using Xamarin.CommunityToolkit.ObjectModel;

namespace AlvaNex.ViewModels.InitialStartup
{
    /// <summary>
    /// Second wizard step: system and motor names (at most 32 characters each) and the system type.
    /// </summary>
    public class InitialStartupForm2SystemDataConfigurationPageViewModel : ViewModelBase, IChainModalViewModel
    {
        /// <summary>
        /// Shows the close-confirmation popup that OnWizardClose pushes.
        /// </summary>
        private readonly IPopupNavigation _popupNavigation;
        /// <summary>
        /// Hides the soft keyboard before each navigation and before the close popup.
        /// </summary>
        private readonly IKeyboardHelper _keyboardHelper;
        /// <summary>
        /// Chain of the open wizard pages; it is set in OnNavigatedTo, handed to form 3 by Next,
        /// and never sent back by Back.
        /// </summary>
        private ModalChainStack _wizardModalStack;

        /// <summary>
        /// Fixed at 2 for this step; nothing in this class changes it.
        /// </summary>
        private int _wizardStepNumber = 2;
        private string _wizardFooterLeftLabel = AppResources.InitialStartup_Wizard_Back;
        private string _wizardFooterRightLabel = AppResources.InitialStartup_Wizard_Next;
        private string _helpResourceKey = "InitialStartup.Form2.SystemDataConfigurationPage.Help";
        private string _wizardErrorMessage;
        private bool _wizardErrorMessageVisibility;
        private InitialStartupWizardModel _wizardModel;
        /// <summary>
        /// This list and the next are only carried: they are received in OnNavigatedTo and handed
        /// on unchanged to form 3 or back to the previous page.
        /// </summary>
        private List<ParameterControlUnitCharacteristicExternalEntity> _parameterCharacteristicList;
        private List<ParameterTExternalEntity> _initialParameters;
        /// <summary>
        /// The three name flags are written only from outside, through their properties, and read
        /// only by PlausibilityCheckFailed.
        /// </summary>
        private bool _systemNameHasError;
        private bool _motor1NameHasError;
        private bool _motor2NameHasError;
        /// <summary>
        /// Radio-button state; within this class only SetSelectedSystemType writes these two, so
        /// they follow the model's system type.
        /// </summary>
        private bool _isSystemTypeShaftHasChecked;
        private bool _isSystemTypeReserviorHasChecked;
        private DialogAlert _dialogAlert;

        /// <summary>
        /// Until OnNavigatedTo supplies a WizardModel, the Back, Next and system-type commands do
        /// nothing, while the close command works at once.
        /// </summary>
        public InitialStartupForm2SystemDataConfigurationPageViewModel(
            INavigationService navigationService,
            INavigationHelperService navigationHelperService,
            IAppCenterCustomService appCenterService,
            IPopupNavigation popupNavigation,
            IKeyboardHelper keyboardHelper) : base(navigationService, navigationHelperService, appCenterService)
        {
            _popupNavigation = popupNavigation;
            _keyboardHelper = keyboardHelper;
            WizardCloseCommand = new AsyncCommand(OnWizardClose);
            WizardLeftButtonCommand = new AsyncCommand(OnBack);
            WizardRightButtonCommand = new AsyncCommand(OnNextButton);
            SelectSystemTypeCommand = new DelegateCommand<string>(OnSelectSystemType);
        }

        public int WizardStepNumber
        {
            get => _wizardStepNumber;
            set => SetProperty(ref _wizardStepNumber, value);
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

        /// <summary>
        /// The model shared by all wizard steps; the same reference travels in the navigation
        /// parameters, so the system type written here is the one the other pages receive.
        /// </summary>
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

        public List<ParameterTExternalEntity> InitialParameters
        {
            get => _initialParameters;
            set => SetProperty(ref _initialParameters, value);
        }

        /// <summary>
        /// As on form 1, each error flag (set by its entry) reruns the check so the error line follows at once.
        /// </summary>
        public bool SystemNameHasError
        {
            get => _systemNameHasError;
            set
            {
                SetProperty(ref _systemNameHasError, value);
                // Called even when SetProperty finds the value unchanged, so setting the same flag
                // again still refreshes the message.
                PlausibilityCheck();
            }
        }

        public bool Motor1NameHasError
        {
            get => _motor1NameHasError;
            set
            {
                SetProperty(ref _motor1NameHasError, value);
                PlausibilityCheck();
            }
        }

        public bool Motor2NameHasError
        {
            get => _motor2NameHasError;
            set
            {
                SetProperty(ref _motor2NameHasError, value);
                PlausibilityCheck();
            }
        }

        /// <summary>
        /// Setting this directly does not change WizardModel; OnSelectSystemType updates both.
        /// </summary>
        public bool IsSystemTypeShaftHasChecked
        {
            get => _isSystemTypeShaftHasChecked;
            set => SetProperty(ref _isSystemTypeShaftHasChecked, value);
        }

        public bool IsSystemTypeReserviorHasChecked
        {
            get => _isSystemTypeReserviorHasChecked;
            set => SetProperty(ref _isSystemTypeReserviorHasChecked, value);
        }

        /// <summary>
        /// Replaced by a new popup on each close request.
        /// </summary>
        public DialogAlert DialogAlert
        {
            get => _dialogAlert;
            set => SetProperty(ref _dialogAlert, value);
        }

        public AsyncCommand WizardCloseCommand { get; private set; }

        public AsyncCommand WizardLeftButtonCommand { get; private set; }

        public AsyncCommand WizardRightButtonCommand { get; private set; }

        public DelegateCommand<string> SelectSystemTypeCommand { get; private set; }

        /// <summary>
        /// The radio buttons pass "Shaft System" or "Reservoir System", the enum member's name in words.
        /// </summary>
        private void OnSelectSystemType(string systemType)
        {
            // The tap is ignored before OnNavigatedTo has set the model, and also when the
            // argument is null or empty.
            if (WizardModel != null && !string.IsNullOrEmpty(systemType))
            {
                // Dehumanize turns the words back into the member name, so "Shaft System" gives
                // "ShaftSystem", which Enum.Parse matches case-sensitively; text that names no
                // member makes Enum.Parse throw ArgumentException.
                WizardModel.SystemDataConfigurationSystemType = Enum.Parse<ControlUnitSystemTypeValue>(systemType.Dehumanize());
                // Both radio flags are refreshed from the stored value, so the other button is
                // cleared.
                SetSelectedSystemType(WizardModel.SystemDataConfigurationSystemType);
            }
        }

        /// <summary>
        /// Each flag compares against one member, so at most one is true; a value that is neither
        /// member clears both.
        /// </summary>
        private void SetSelectedSystemType(ControlUnitSystemTypeValue value)
        {
            IsSystemTypeShaftHasChecked = value == ControlUnitSystemTypeValue.ShaftSystem;
            IsSystemTypeReserviorHasChecked = value == ControlUnitSystemTypeValue.ReservoirSystem;
        }

        /// <summary>
        /// Only the three name flags count, and any one of them gives the 32-character limit
        /// message; a pass leaves errorMessage empty.
        /// </summary>
        private bool PlausibilityCheckFailed(out string errorMessage)
        {
            errorMessage = string.Empty;

            if (SystemNameHasError || Motor1NameHasError || Motor2NameHasError)
            {
                errorMessage = AppResources.InitialStartup_Wizard_Error_Message_Entry_Limit_32;
                return true;
            }

            return false;
        }

        private void PlausibilityCheck()
        {
            // Cleared first, so a passing check also hides a message left by an earlier failure.
            WizardErrorMessage = string.Empty;
            WizardErrorMessageVisibility = false;
            if (PlausibilityCheckFailed(out var errorMessage))
            {
                WizardErrorMessage = errorMessage;
                WizardErrorMessageVisibility = true;
            }
        }

        private async Task OnNextButton()
        {
            if (WizardModel != null)
            {
                _keyboardHelper.HideKeyboard();
                // Rechecked from the current flags, so Next acts on their latest state even if no
                // setter has run since the last check.
                PlausibilityCheck();
                // While the error shows, the user stays on this step.
                if (WizardErrorMessageVisibility)
                {
                    return;
                }

                // The same keys this page's OnNavigatedTo reads, with the chain included so that
                // the next page receives the same stack instance.
                var navParams = new NavigationParameters
                {
                    { "InitialParameters", InitialParameters },
                    { "InitialStartupWizardModel", WizardModel },
                    { "ParameterCharacteristics", ParameterCharacteristicList },
                    { "ChainModalStack", _wizardModalStack }
                };
                await NavigationUtilities.NavigateAsync(NavigationService, "InitialStartupForm3LevelProbeConfigurationPage", navParams);
            }
        }

        private async Task OnBack()
        {
            if (WizardModel != null)
            {
                _keyboardHelper.HideKeyboard();
                // Unlike Next, this sends no ChainModalStack; on this page's own OnNavigatedTo,
                // arriving without that key keeps the chain already held.
                var navParams = new NavigationParameters
                {
                    { "InitialParameters", InitialParameters },
                    { "InitialStartupWizardModel", WizardModel },
                    { "ParameterCharacteristics", ParameterCharacteristicList }
                };
                await NavigationUtilities.GoBackAsync(NavigationService, navParams);
            }
        }

        private async Task OnWizardClose()
        {
            _keyboardHelper.HideKeyboard();
            // Only the confirm button is given a command here, and it runs CloseWizardPage.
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

        /// <summary>
        /// The key tells form 1 to close the wizard in its turn.
        /// </summary>
        private async Task CloseWizardPage()
        {
            // This page's OnNavigatedTo checks only whether the key is present, with ContainsKey,
            // so the value is just an empty string.
            var navParams = new NavigationParameters
            {
                { "ShouldExitWizard", string.Empty }
            };

            await NavigationUtilities.GoBackAsync(NavigationService, navParams);
        }

        /// <summary>
        /// Runs on each arrival, both forward from the previous step and back from form 3, and
        /// reads each key only when it is present.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // When the next page closes the wizard, this page goes back too and passes the same
            // parameters, so the exit key reaches the page before it.
            if (parameters.ContainsKey("ShouldExitWizard"))
            {
                await NavigationUtilities.GoBackAsync(NavigationService, parameters);
            }

            if (parameters.ContainsKey("InitialParameters"))
            {
                InitialParameters = parameters.GetValue<List<ParameterTExternalEntity>>("InitialParameters");
            }

            if (parameters.ContainsKey("InitialStartupWizardModel"))
            {
                WizardModel = parameters.GetValue<InitialStartupWizardModel>("InitialStartupWizardModel");
                // The radio flags are restored from the model on each arrival, so the choice
                // already made shows again.
                SetSelectedSystemType(WizardModel.SystemDataConfigurationSystemType);
            }

            if (parameters.ContainsKey("ParameterCharacteristics"))
            {
                ParameterCharacteristicList = parameters.GetValue<List<ParameterControlUnitCharacteristicExternalEntity>>("ParameterCharacteristics");
            }

            // Only the way forward hands on the chain; coming back from form 3 keeps this page's place in it.
            if (parameters.ContainsKey("ChainModalStack"))
            {
                // A null chain value starts a new stack; this page then pushes itself onto it.
                _wizardModalStack = parameters.GetValue<ModalChainStack>("ChainModalStack") ?? new ModalChainStack();
                _wizardModalStack.Push(this);
            }
            else if (_wizardModalStack == null)
            {
                // Arriving with no chain key and no chain yet starts a chain with this page alone;
                // a later return keeps that chain.
                _wizardModalStack = new ModalChainStack().ChainPush(this);
            }
        }

        /// <summary>
        /// Closes from the chain without the confirmation popup, using the same back navigation
        /// with the exit key that confirming the popup uses.
        /// </summary>
        public async Task CloseAsync()
        {
            await CloseWizardPage();
        }
    }
}
