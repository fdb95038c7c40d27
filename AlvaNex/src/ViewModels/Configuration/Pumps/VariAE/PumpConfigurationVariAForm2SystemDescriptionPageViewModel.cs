/*
 * Runs the last page of the VariA pump configuration wizard. OnNavigatedTo takes the wizard,
 * cockpit and log models from the navigation parameters. The right button checks plausibility and
 * then shows a finish popup. From that popup the user can either close the wizard or send an email
 * built from all three models. The email is written to a file and attached. Back navigation
 * returns the wizard model, while closing returns a "ShouldExitWizard" key. SendEmail reads the
 * cockpit and log models, so it relies on OnNavigatedTo having stored them first.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using AlvaNex.CustomControls;
using AlvaNex.Common.PageModels.Cockpit.Pump.VariAE;
using AlvaNex.Common.PageModels.Configuration.Pump.VariaE;
using AlvaNex.Common.PageModels.Log.Pump;
using AlvaNex.Common.Utilities;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.CustomControls;
using AlvaNex.Localization.Resources;
using AlvaNex.Managers;
using AlvaNex.Managers.Abstractions;
using AlvaNex.Services;
using Plugin.Messaging;
using Prism.Navigation;
using Rg.Plugins.Popup.Contracts;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;

namespace AlvaNex.ViewModels.Configuration.Pumps.VariAE
{
    /// <summary>
    /// As an IChainModalViewModel, the page pushes itself onto a ModalChainStack that arrives in
    /// the navigation parameters. Whoever holds that stack can later close it through CloseAsync.
    /// </summary>
    public class PumpConfigurationVariAForm2SystemDescriptionPageViewModel : BasePumpConfigurationForm2SystemDescriptionPageViewModel, IChainModalViewModel
    {
        private readonly IKeyboardHelper _keyboardHelper;
        private readonly IPopupNavigation _popupNavigation;
        private readonly IMessaging _messagingPlugin;
        private readonly IFileService _fileService;
        private readonly IConfigurationPumpVariAManager _configurationPumpVariAManager;
        private readonly ISettingsManager _settingsManager;
        private readonly IDeviceInfoService _deviceInfoService;
        private readonly ICockpitPumpsVariAeManager _cockpitPumpsVariAEManager;
        private readonly ILogPumpManager _logPumpManager;
        /// <summary>
        /// Backing field for WizardModel; SetProperty raises change notification only when the
        /// value actually changes.
        /// </summary>
        private PumpConfigurationVariAWizardModel _pumpConfigurationVariAWizardModel;

        public PumpConfigurationVariAForm2SystemDescriptionPageViewModel(INavigationService navigationService,
            INavigationHelperService navigationHelperService,
            IAppCenterCustomService appCenterService,
            IPopupNavigation popupNavigation, IMessaging messagingPlugin, IFileService fileService,
            IUserDialogs userDialogs, IKeyboardHelper keyboardHelper,
            IConfigurationPumpVariAManager configurationPumpVariAManager,
            ICockpitPumpsVariAeManager cockpitPumpsVariAEManager,
            ILogPumpManager logPumpManager, ISettingsManager settingsManager,
            IDeviceInfoService deviceInfoService) : base(navigationService, navigationHelperService,
            appCenterService, userDialogs, popupNavigation, fileService)
        {
            _keyboardHelper = keyboardHelper;
            _popupNavigation = popupNavigation;
            _messagingPlugin = messagingPlugin;
            _fileService = fileService;
            _configurationPumpVariAManager = configurationPumpVariAManager;
            _cockpitPumpsVariAEManager = cockpitPumpsVariAEManager;
            _logPumpManager = logPumpManager;
            _settingsManager = settingsManager;
            _deviceInfoService = deviceInfoService;
            // The close, left and right wizard buttons are bound to these commands.
            WizardCloseCommand = new AsyncCommand(OnWizardClose);
            WizardLeftButtonCommand = new AsyncCommand(OnBack);
            WizardRightButtonCommand = new AsyncCommand(OnNextButton);
        }

        /// <summary>
        /// Stays null until OnNavigatedTo receives a parameter under the
        /// CockpitPumpsVariAERootModel key.
        /// </summary>
        public CockpitPumpsVariAERootModel CockpitPumpsRootModel { get; set; }

        public PumpLogRootModel LogRootModel { get; set; }

        public PumpConfigurationVariAWizardModel WizardModel
        {
            get => _pumpConfigurationVariAWizardModel;
            set => SetProperty(ref _pumpConfigurationVariAWizardModel, value);
        }

        private async Task OnBack()
        {
            // When no wizard model has arrived, pressing back does nothing at all.
            if (WizardModel != null)
            {
                _keyboardHelper.HideKeyboard();
                // The current wizard model is handed back under its type name, the same key
                // OnNavigatedTo reads.
                INavigationParameters navigationParameters = new NavigationParameters
                {
                    { nameof(PumpConfigurationVariAWizardModel), WizardModel }
                };
                await NavigationUtilities.GoBackAsync(NavigationService, navigationParameters);
            }
        }

        /// <summary>
        ///     If we have reached the Pump Configuration Wizard Form 2 page then every thing is good.
        ///     So just display a dialog for the next screen content.
        /// </summary>
        private async Task OnNextButton()
        {
            if (WizardModel != null)
            {
                _keyboardHelper.HideKeyboard();
                // Any error from an earlier press is cleared first, so it disappears once the
                // check passes.
                WizardErrorMessage = string.Empty;
                WizardErrorMessageVisibility = false;
                // On a failed check the message is shown and the method returns without opening
                // the finish popup.
                if (PlausibilityCheckFailed(out string msg))
                {
                    WizardErrorMessage = msg;
                    WizardErrorMessageVisibility = true;
                    return;
                }

                // In the finish popup, the right button closes the wizard and the left button
                // sends the email. Setting allowsMultipleExecutions to false ignores repeated taps
                // while a run is still in progress.
                DialogAlert = new DialogAlert
                {
                    LeftButtonText = AppResources.PumpConfiguration_Wizard_Popup_Finish_SendEmail,
                    RightButtonText = AppResources.PumpConfiguration_Wizard_Popup_Finish_Done,
                    ContentText = AppResources.PumpConfiguration_Wizard_Popup_Finish_Content,
                    Title = AppResources.PumpConfiguration_Wizard_Popup_Finish_Title,
                    RightButtonCommand = new AsyncCommand(CloseWizardPage, allowsMultipleExecutions: false),
                    LeftButtonCommand = new AsyncCommand(SendEmail, allowsMultipleExecutions: false)
                };

                // The second argument turns off the popup animation.
                await _popupNavigation.PushAsync(DialogAlert, false);
            }
        }

        /// <summary>
        ///     Extracted method to be used when required.
        /// </summary>
        public async Task SendEmail()
        {
            // When the device cannot send email, the user only gets an alert and nothing is built
            // or written.
            if (_messagingPlugin.EmailMessenger.CanSendEmail)
            {
                UserDialogs.ShowLoading(AppResources.Loading_Message_EmailRedirect);
                try
                {
                    // A null serial number is replaced by an empty string. This way
                    // GetEmailSubject and the cockpit content always receive a non-null value.
                    CockpitPumpsRootModel.SerialNumber = CockpitPumpsRootModel.SerialNumber ?? string.Empty;
                    //Apple mail is clearing from `\r` hence skipping it.
                    string lineBreak = _deviceInfoService.IsIos ? "\n" : "\r\n";
                    // The text is built as configuration section, line break, cockpit section,
                    // line break, log section. Every manager gets the same platform line break.
                    System.Text.StringBuilder configurationData
                        = _configurationPumpVariAManager.GenerateEmailContent(WizardModel, lineBreak);
                    configurationData.Append(lineBreak);
                    System.Text.StringBuilder cockpitData
                        = _cockpitPumpsVariAEManager.GenerateEmailContent(CockpitPumpsRootModel, lineBreak);
                    configurationData.Append(cockpitData);
                    configurationData.Append(lineBreak);
                    System.Text.StringBuilder logData = _logPumpManager.GenerateEmailContent(LogRootModel, lineBreak);
                    configurationData.Append(logData);

                    (string emailSubject, string attachmentFileName) =
                        GetEmailSubject(CockpitPumpsRootModel.SerialNumber);
                    // The combined text is saved to a file named by GetEmailSubject. The same text
                    // then serves as both the email body and its plain-text attachment.
                    string path = _fileService.GetFilePath(attachmentFileName);
                    _fileService.WriteToAFile(path, configurationData.ToString(), false);
                    IEmailMessage message = new EmailMessageBuilder()
                        .Subject(emailSubject)
                        .Body(configurationData.ToString())
                        .WithAttachment(path, "text/plain")
                        .Build();
                    _messagingPlugin.EmailMessenger.SendEmail(message);
                }
                catch (Exception e)
                {
                    // The loading indicator is hidden before the error alert is awaited, so the
                    // alert is not left behind the indicator.
                    UserDialogs.HideLoading();
                    await UserDialogs.AlertAsync(e.Message, null, AppResources.Alert_Message_Control_Close);
                    Console.WriteLine(e);
                }
                // Reached both after a successful send and after the catch block has run.
                UserDialogs.HideLoading();
            }
            else
            {
                await UserDialogs.AlertAsync(AppResources.Alert_Message_FailedToCreateMail_Message,
                    AppResources.Alert_Message_FailedToCreateMail_Title);
            }
        }

        /// <summary>
        ///     Execute close button popup.
        /// </summary>
        private async Task OnWizardClose()
        {
            _keyboardHelper.HideKeyboard();
            // The confirm action of the close popup is CloseWizardPage, the same command the
            // finish popup's Done button uses.
            await _popupNavigation.PushAsync(
                GetWizardCloseDisplayAlert(new AsyncCommand(CloseWizardPage, allowsMultipleExecutions: false)), false);
        }

        /// <summary>
        ///     Close button's popup
        /// </summary>
        private async Task CloseWizardPage()
        {
            _keyboardHelper.HideKeyboard();
            // The value is an empty string, so the key alone is what the previous page can look
            // for.
            INavigationParameters navigationParameters = new NavigationParameters
            {
                {"ShouldExitWizard", string.Empty}
            };
            await NavigationUtilities.GoBackAsync(NavigationService, navigationParameters);
        }

        /// <summary>
        ///     Sets the data model for CockpitPumps page.
        /// </summary>
        public void SetCockpitPumpsDataModel()
        {
            // Copies the wizard's Time onto the cockpit model. Nothing is copied while either
            // model is missing.
            if (WizardModel != null && CockpitPumpsRootModel != null)
            {
                CockpitPumpsRootModel.Time = WizardModel.Time;
            }
        }
        /// <summary>
        /// The order matters. The wizard model is read before the cockpit model, so when both
        /// arrive together, SetCockpitPumpsDataModel can already copy Time.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters.ContainsKey(nameof(PumpConfigurationVariAWizardModel)))
            {
                WizardModel =
                    parameters.GetValue<PumpConfigurationVariAWizardModel>(
                        nameof(PumpConfigurationVariAWizardModel));
            }

            if (parameters.ContainsKey(nameof(CockpitPumpsVariAERootModel)))
            {
                // The literal key is the same text that nameof(CockpitPumpsVariAERootModel)
                // produces in the check above.
                CockpitPumpsRootModel =
                    parameters.GetValue<CockpitPumpsVariAERootModel>("CockpitPumpsVariAERootModel");
                SetCockpitPumpsDataModel();
            }

            if (parameters.ContainsKey(nameof(PumpLogRootModel)))
            {
                LogRootModel = parameters.GetValue<PumpLogRootModel>(nameof(PumpLogRootModel));
            }

            // Registering in the chain stack lets the holder of the stack close this page later
            // through CloseAsync.
            if (parameters.ContainsKey("ChainModalStack"))
                parameters.GetValue<ModalChainStack>("ChainModalStack").Push(this);

            // The demo flag is read again from settings on every navigation to this page.
            IsDemoMode = _settingsManager.GetValue<bool>("IsDemoMode");
        }

        /// <summary>
        /// Close Wizard Page modal
        /// </summary>
        public async Task CloseAsync()
        {
            // Closing from the modal chain takes the same path as the close button, including the
            // "ShouldExitWizard" parameter.
            await CloseWizardPage();
        }
    }
}
