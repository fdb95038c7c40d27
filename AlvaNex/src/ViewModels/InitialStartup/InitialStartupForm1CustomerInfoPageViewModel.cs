/*
 * Runs the first page of a setup wizard, where customer details are entered. The wizard model, the
 * initial parameter list and the characteristic list arrive through navigation parameters. Each of
 * the six error-flag setters reruns the plausibility check, so the error banner follows the flags
 * as they change. Next is blocked while any flag is set; otherwise the data and a shared modal
 * chain stack go to the next page. Connection events show or remove a single lost-connection
 * popup, and a one-slot semaphore taken with zero wait drops overlapping handlers. Destroy
 * unsubscribes both handlers.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Xamarin.CommunityToolkit.ObjectModel;
using AlvaNex.CustomControls;
using AlvaNex.Events;
using AlvaNex.Localization.Resources;
using Prism.Events;
using Prism.Navigation;
using AlvaNex.Common.PageModels.InitialStartup;
using System.Collections.Generic;
using Rg.Plugins.Popup.Contracts;
using AlvaNex.Common.Utilities;
using AlvaNex.Entities.External;
using AlvaNex.Common.Utilities.Abstractions;

namespace AlvaNex.ViewModels.InitialStartup
{
    /// <summary>
    /// Implements the chain-modal contract through CloseAsync, which navigates back without showing
    /// the confirmation popup.
    /// </summary>
    public class InitialStartupForm1CustomerInfoPageViewModel : ViewModelBase, IChainModalViewModel
    {
        private readonly IPopupNavigation _popupNavigation;
        private readonly IKeyboardHelper _keyboardHelper;

        /// <summary>
        /// Non-null while this instance has pushed a lost-connection popup, so it also guards
        /// against pushing a second one. It is cleared by the popup's own button, by removal on
        /// reconnect and in Destroy.
        /// </summary>
        private DialogAlertSingle _lostConnectionAlertDialog;
        /// <summary>
        /// Both tokens are kept so Destroy can unsubscribe exactly the handlers registered in the
        /// constructor.
        /// </summary>
        private readonly SubscriptionToken _connectionEstablishedSubToken;
        private readonly SubscriptionToken _connectionLostSubToken;

        /// <summary>
        /// Starts with this instance as its first entry and is passed on under the key
        /// ChainModalStack. The lost-connection popup closes whatever entry Peek returns.
        /// </summary>
        private readonly ModalChainStack _wizardModalStack;
        private string _wizardErrorMessage;
        private bool _wizardErrorMessageVisibility;
        private int _wizardStepNumber = 1;
        private string _wizardFooterLeftLabel = AppResources.InitialStartup_Wizard_Cancel;
        private string _wizardFooterRightLabel = AppResources.InitialStartup_Wizard_Next;
        private List<ParameterControlUnitCharacteristicExternalEntity> _parameterCharacteristicList;
        private InitialStartupWizardModel _wizardModel;
        /// <summary>
        /// The six field error flags are set through their public properties. Any one of them being
        /// true makes PlausibilityCheckFailed report the same entry-limit message.
        /// </summary>
        private bool _nameIsError;
        private bool _phoneIsError;
        private bool _streetIsError;
        private bool _cityIsError;
        private bool _zipCodeIsError;
        private bool _countryIsError;
        private string _helpResourceKey = "InitialStartup.Form1.CustomerInfoPage.Help";
        private List<ParameterTExternalEntity> _initialParameters;
        /// <summary>
        /// Shared by both connection handlers with a capacity of one, so lost and established
        /// handling never overlap.
        /// </summary>
        private readonly SemaphoreSlim _connectionManagementThrottle = new SemaphoreSlim(1, 1);

        private DialogAlert _dialogAlert;

        public InitialStartupForm1CustomerInfoPageViewModel(
            INavigationService navigationService,
            INavigationHelperService navigationHelperService,
            IAppCenterCustomService appCenterService,
            IUserDialogs userDialogs,
            IEventAggregator eventAggregator,
            IPopupNavigation popupNavigation,
            IKeyboardHelper keyboardHelper) : base(navigationService, navigationHelperService, appCenterService, userDialogs, eventAggregator)
        {
            _popupNavigation = popupNavigation;
            _keyboardHelper = keyboardHelper;
            // ChainPush returns the stack itself, so the field holds the stack with this view
            // model already pushed.
            _wizardModalStack = new ModalChainStack().ChainPush(this);

            // The async lambda becomes a plain Action, so Publish does not wait for the handler to
            // finish.
            _connectionEstablishedSubToken = EventAggregator.GetEvent<ConnectionEstablishedEvent>().Subscribe(async () => {
                await OnConnectionEstablished();
            });

            _connectionLostSubToken = EventAggregator.GetEvent<ConnectionLostEvent>().Subscribe(async () => {
                await OnConnectionLost();
            });

            // Close and the left footer button share OnWizardClose, so both ask for confirmation.
            // Because multiple executions are disallowed, taps are ignored while a run is in
            // progress.
            WizardCloseCommand = new AsyncCommand(OnWizardClose, allowsMultipleExecutions: false);
            WizardLeftButtonCommand = new AsyncCommand(OnWizardClose, allowsMultipleExecutions: false);
            WizardRightButtonCommand = new AsyncCommand(OnNextButton, allowsMultipleExecutions: false);
        }

        public int WizardStepNumber
        {
            get { return _wizardStepNumber; }
            set { SetProperty(ref _wizardStepNumber, value); }
        }

        public string WizardFooterLeftLabel
        {
            get { return _wizardFooterLeftLabel; }
            set { SetProperty(ref _wizardFooterLeftLabel, value); }
        }

        public string WizardFooterRightLabel
        {
            get { return _wizardFooterRightLabel; }
            set { SetProperty(ref _wizardFooterRightLabel, value); }
        }

        public string WizardErrorMessage
        {
            get { return _wizardErrorMessage; }
            set { SetProperty(ref _wizardErrorMessage, value); }
        }

        public bool WizardErrorMessageVisibility
        {
            get { return _wizardErrorMessageVisibility; }
            set { SetProperty(ref _wizardErrorMessageVisibility, value); }
        }

        public List<ParameterControlUnitCharacteristicExternalEntity> ParameterCharacteristicList
        {
            get { return _parameterCharacteristicList; }
            set { SetProperty(ref _parameterCharacteristicList, value); }
        }

        public InitialStartupWizardModel WizardModel
        {
            get { return _wizardModel; }
            set { SetProperty(ref _wizardModel, value); }
        }

        public bool NameIsError
        {
            get { return _nameIsError; }
            // Every error-flag setter stores its value and then reruns the check against all six
            // flags. For example, clearing NameIsError while PhoneIsError is still true leaves the
            // message visible.
            set { 
                SetProperty(ref _nameIsError, value);
                PlausibilityCheck();
            }
        }

        public bool PhoneIsError
        {
            get { return _phoneIsError; }
            set { 
                SetProperty(ref _phoneIsError, value); 
                PlausibilityCheck();
            }
        }

        public bool StreetIsError
        {
            get { return _streetIsError; }
            set { 
                SetProperty(ref _streetIsError, value);
                PlausibilityCheck();
            }
        }

        public bool CityIsError
        {
            get { return _cityIsError; }
            set { 
                SetProperty(ref _cityIsError, value);
                PlausibilityCheck();
            }
        }

        public bool ZipCodeIsError
        {
            get { return _zipCodeIsError; }
            set { 
                SetProperty(ref _zipCodeIsError, value);
                PlausibilityCheck();
            }
        }

        public bool CountryIsError
        {
            get { return _countryIsError; }
            set {
                SetProperty(ref _countryIsError, value);
                PlausibilityCheck();
            }
        }

        public string HelpResourceKey
        {
            get { return _helpResourceKey; }
            set { SetProperty(ref _helpResourceKey, value); }
        }

        public List<ParameterTExternalEntity> InitialParameters
        {
            get { return _initialParameters; }
            set { SetProperty(ref _initialParameters, value); }
        }

        public DialogAlert DialogAlert
        {
            get { return _dialogAlert; }
            set { SetProperty(ref _dialogAlert, value); }
        }

        public AsyncCommand WizardCloseCommand { get; private set; }
        public AsyncCommand WizardLeftButtonCommand { get; private set; }
        public AsyncCommand WizardRightButtonCommand { get; private set; }

        /// <summary>
        /// Only builds and shows the confirmation popup; navigation happens later, if at all,
        /// through CloseWizardPage on the confirm button. No command is attached to the popup's
        /// left button here.
        /// </summary>
        private async Task OnWizardClose()
        {
            _keyboardHelper.HideKeyboard();
            DialogAlert = new DialogAlert
            {
                LeftButtonText = AppResources.InitialStartup_Wizard_Popup_Close_Back,
                RightButtonText = AppResources.InitialStartup_Wizard_Popup_Close_Confirm,
                ContentText = AppResources.InitialStartup_Wizard_Popup_Close_Content,
                Title = AppResources.InitialStartup_Wizard_Popup_Close_Title,
                RightButtonCommand = new AsyncCommand(CloseWizardPage, allowsMultipleExecutions: false)
            };

            // The popup is pushed without animation.
            await _popupNavigation.PushAsync(DialogAlert, false);
        }

        /// <summary>
        /// Reached from the confirm button, from the ShouldExitWizard parameter and from
        /// CloseAsync, and each time it hides the keyboard first.
        /// </summary>
        private async Task CloseWizardPage()
        {
            _keyboardHelper.HideKeyboard();
            await NavigationUtilities.GoBackAsync(NavigationService, null, null, false);
        }

        private async Task OnNextButton()
        {
            // Does nothing until OnNavigatedTo has supplied a wizard model.
            if (WizardModel != null)
            {
                _keyboardHelper.HideKeyboard();
                // The banner is reset before checking, so a passing check also hides an earlier
                // message.
                WizardErrorMessage = string.Empty;
                WizardErrorMessageVisibility = false;
                if (PlausibilityCheckFailed(out var errorMessage))
                {
                    WizardErrorMessage = errorMessage;
                    WizardErrorMessageVisibility = true;
                    return;
                }
                // These keys match the ones OnNavigatedTo reads, and the same stack instance is
                // passed on rather than a new one.
                var navParam = new NavigationParameters
                {
                    { "InitialParameters", InitialParameters },
                    { "ParameterCharacteristics", ParameterCharacteristicList },
                    { "InitialStartupWizardModel", WizardModel },
                    { "ChainModalStack", _wizardModalStack }
                };
                await NavigationUtilities.NavigateAsync(
                    NavigationService,
                    "InitialStartupForm2SystemDataConfigurationPage",
                    navParam,
                    null,
                    false);
            }
        }

        /// <summary>
        /// Returns true with the shared limit message when any flag is set; otherwise it returns
        /// false with an empty message.
        /// </summary>
        public bool PlausibilityCheckFailed(out string errorMessage)
        {
            errorMessage = string.Empty;

            if (NameIsError || PhoneIsError || StreetIsError || CityIsError || ZipCodeIsError || CountryIsError)
            {
                errorMessage = AppResources.InitialStartup_Wizard_Error_Message_Entry_Limit_32;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same banner logic as OnNextButton, but without hiding the keyboard or navigating. It
        /// runs on every flag change.
        /// </summary>
        private void PlausibilityCheck()
        {
            WizardErrorMessage = string.Empty;
            WizardErrorMessageVisibility = false;
            if (PlausibilityCheckFailed(out var errorMessage))
            {
                WizardErrorMessage = errorMessage;
                WizardErrorMessageVisibility = true;
            }
        }

        private async Task OnConnectionEstablished()
        {
            // Zero wait: while another connection handler runs, this event is dropped.
            if (!await _connectionManagementThrottle.WaitAsync(0))
            {
                return;
            }

            try
            {
                // The finally releases the slot even if removing the popup throws.
                await RemoveAlertForLostConnection();
            }
            finally
            {
                _connectionManagementThrottle.Release();
            }
        }

        private async Task OnConnectionLost()
        {
            if (!await _connectionManagementThrottle.WaitAsync(0))
            {
                return;
            }

            // The slot stays held until the push finishes, so an established event that arrives
            // meanwhile is dropped.
            await AlertUserOfLostConnection();

            _connectionManagementThrottle.Release();
        }

        private async Task AlertUserOfLostConnection()
        {
            // While one popup is tracked, further lost events show nothing more.
            if (_lostConnectionAlertDialog != null) return;

            _lostConnectionAlertDialog = new DialogAlertSingle
            {
                ButtonText = AppResources.Alert_Message_OK,
                ContentText = AppResources.Alert_MessageBody_BLE_LostConnection,
                Title = AppResources.Alert_MessageHeader_BLE_LostConnection,
                ButtonCommand = new AsyncCommand(async () =>
                {
                    // The field is cleared before closing, so a later lost event can show a fresh
                    // popup.
                    _lostConnectionAlertDialog = null;
                    await _wizardModalStack.Peek().CloseAsync();
                })
            };

            await _popupNavigation.PushAsync(_lostConnectionAlertDialog, false);
        }

        private async Task RemoveAlertForLostConnection()
        {
            // Removes the popup only while it is still on the popup stack; if the user already
            // tapped its button, the field is null and nothing happens.
            if (_lostConnectionAlertDialog != null && _popupNavigation.PopupStack.Any(x => x == _lostConnectionAlertDialog))
            {
                // Removed with animation, unlike the unanimated push.
                await _popupNavigation.RemovePageAsync(_lostConnectionAlertDialog, true);
                _lostConnectionAlertDialog = null;
            }
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Only the presence of the key matters, not its value. After closing, the remaining
            // parameters are still read.
            if (parameters.ContainsKey("ShouldExitWizard"))
            {
                await CloseWizardPage();
            }

            // Each value is replaced only when its key is present, so a navigation without a key
            // keeps the earlier value.
            if (parameters.ContainsKey(nameof(InitialParameters)))
            {
                InitialParameters = parameters.GetValue<List<ParameterTExternalEntity>>(nameof(InitialParameters));
            }

            if (parameters.ContainsKey(nameof(InitialStartupWizardModel)))
            {
                WizardModel = parameters.GetValue<InitialStartupWizardModel>(nameof(InitialStartupWizardModel));
            }
            if (parameters.ContainsKey("ParameterCharacteristics"))
            {
                ParameterCharacteristicList = parameters.GetValue<List<ParameterControlUnitCharacteristicExternalEntity>>("ParameterCharacteristics");
            }
        }

        public async Task CloseAsync()
        {
            await CloseWizardPage();
        }

        /// <summary>
        /// Clears the popup reference without removing the popup, then stops both event
        /// subscriptions.
        /// </summary>
        public override void Destroy()
        {
            base.Destroy();

            _lostConnectionAlertDialog = null;

            EventAggregator.GetEvent<ConnectionEstablishedEvent>().Unsubscribe(_connectionEstablishedSubToken);
            EventAggregator.GetEvent<ConnectionLostEvent>().Unsubscribe(_connectionLostSubToken);
        }
    }
}
