/*
 * Last step of a pump configuration wizard, where the system description is entered. OnNavigatedTo
 * takes the wizard model, the cockpit root model, the log model and a chain-modal stack from the
 * navigation parameters, then copies the wizard's time, control type and operation type into the
 * cockpit model. The right button runs the base plausibility check; on success a popup offers to
 * send an email or to finish. Finishing navigates back with an exit marker and the updated cockpit
 * model. The left button goes back and passes the wizard model along so the earlier step keeps its
 * entries.
 */
using Acr.UserDialogs;
using DLToolkit.Forms.Controls;
using AlvaNex.Common.PageModels.Cockpit.Pump.ModulA;
using AlvaNex.Common.PageModels.Configuration.Pump.ModulA;
using AlvaNex.Common.PageModels.Log.Pump;
using AlvaNex.Common.Utilities;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.CustomControls;
using AlvaNex.Entities.External;
using AlvaNex.Localization.Resources;
using AlvaNex.Managers;
using AlvaNex.Managers.Abstractions;
using AlvaNex.Services;
using Humanizer;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Rg.Plugins.Popup.Contracts;
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using AlvaNex.Common.Enum.Pumps;
using Plugin.Messaging;

namespace AlvaNex.ViewModels.Configuration.Pumps.ModulA
{
    public class PumpConfigurationModulAForm2SystemDescriptionPageViewModel : BasePumpConfigurationForm2SystemDescriptionPageViewModel, IChainModalViewModel
    {
        #region services
        private readonly IKeyboardHelper _keyboardHelper;
        private readonly IMessaging _messagingPlugin;
        private readonly IConfigurationPumpModulAManager _configurationPumpModulAManager;
        private readonly ICockpitPumpsModulAManager _cockpitPumpsModulAManager;
        private readonly ILogPumpManager _logPumpManager;
        private readonly ISettingsManager _settingsManager;
        private readonly IDeviceInfoService _deviceInfoService;
        #endregion

        #region fields
        private PumpConfigurationModulAWizardModel _pumpConfigurationModulAWizardModel;
        #endregion

        #region constructor
        public PumpConfigurationModulAForm2SystemDescriptionPageViewModel(
            INavigationService navigationService
            , INavigationHelperService navigationHelperService
            , IAppCenterCustomService appCenterService
            , IPopupNavigation popupNavigation
            , IMessaging messagingPlugin
            , IFileService fileService
            , IUserDialogs userDialogs
            , IKeyboardHelper keyboardHelper
            , IConfigurationPumpModulAManager configurationPumpModulAManager
            , ICockpitPumpsModulAManager cockpitPumpsModulAManager
            , ILogPumpManager logPumpManager
            , ISettingsManager settingsManager
            , IDeviceInfoService deviceInfoService) : base(navigationService, navigationHelperService, appCenterService, userDialogs, popupNavigation
                , fileService)
        {
            _keyboardHelper = keyboardHelper;
            _messagingPlugin = messagingPlugin;
            _configurationPumpModulAManager = configurationPumpModulAManager;
            _cockpitPumpsModulAManager = cockpitPumpsModulAManager;
            _logPumpManager = logPumpManager;
            _settingsManager = settingsManager;
            _deviceInfoService = deviceInfoService;

            // Binds the three wizard buttons of the base page to this step's handlers.
            WizardCloseCommand = new AsyncCommand(OnWizardClose);
            WizardLeftButtonCommand = new AsyncCommand(OnBack);
            WizardRightButtonCommand = new AsyncCommand(OnNextButton);
        }
        #endregion

        #region binding properties

        public CockpitPumpsModulARootModel CockpitPumpsRootModel { get; set; }

        public PumpLogRootModel LogRootModel { get; set; }

        public PumpConfigurationModulAWizardModel WizardModel
        {
            get => _pumpConfigurationModulAWizardModel;
            set => SetProperty(ref _pumpConfigurationModulAWizardModel, value);
        }
        #endregion

        #region private helpers
        /// <summary>
        /// Without a wizard model the back button does nothing.
        /// </summary>
        private async Task OnBack()
        {
            if (WizardModel != null)
            {
                _keyboardHelper.HideKeyboard();

                var navigationParams = new NavigationParameters
                {
                    { "PumpConfigurationModulAWizardModel", WizardModel }
                };
                await NavigationUtilities.GoBackAsync(NavigationService, navigationParams);
            }
        }

        private async Task OnNextButton()
        {

            if (WizardModel != null)
            {
                _keyboardHelper.HideKeyboard();
                // Any earlier error is cleared before the check, so a message disappears once the
                // input passes.
                WizardErrorMessage = string.Empty;
                WizardErrorMessageVisibility = false;

                // The check is defined in the base class. A failure shows its message inline and
                // no popup is opened.
                if (PlausibilityCheckFailed(out string errorMessage))
                {
                    WizardErrorMessage = errorMessage;
                    WizardErrorMessageVisibility = true;
                }

                else
                {
                    DialogAlert dialogAlert = new DialogAlert
                    {
                        LeftButtonText = AppResources.PumpConfiguration_Wizard_Popup_Finish_SendEmail,
                        RightButtonText = AppResources.PumpConfiguration_Wizard_Popup_Finish_Done,
                        ContentText = AppResources.PumpConfiguration_Wizard_Popup_Finish_Content,
                        Title = AppResources.PumpConfiguration_Wizard_Popup_Finish_Title,
                        RightButtonCommand = new AsyncCommand(CloseWizardPage),
                        LeftButtonCommand = new AsyncCommand(SendEmail),
                    };

                    // The second argument turns off the popup animation.
                    await PopupNavigation.PushAsync(dialogAlert, false);
                }
            }
        }
        /// <summary>
        /// The previous page reads the presence of the ShouldExitWizard key as the signal to leave
        /// the wizard. The cockpit model travels with it so the caller gets the copied wizard
        /// values.
        /// </summary>
        private async Task CloseWizardPage()
        {
            _keyboardHelper.HideKeyboard();
            var navigationParams = new NavigationParameters
            {
                { "ShouldExitWizard", string.Empty },
                {"CockpitPumpsModulARootModel", CockpitPumpsRootModel }
            };
            await NavigationUtilities.GoBackAsync(NavigationService, navigationParams);
        }

        /// <summary>
        /// The body is built in this order: wizard configuration, newline, cockpit data, newline,
        /// pump log. A null CockpitPumpsRootModel throws inside the try; the catch hides the
        /// loading overlay and shows the exception message.
        /// </summary>
        public async Task SendEmail()
        {
            if (_messagingPlugin.EmailMessenger.CanSendEmail)
            {
                UserDialogs.ShowLoading(AppResources.Loading_Message_EmailRedirect);

                try
                {
                    //we want to make sure Serial number is not null
                    CockpitPumpsRootModel.SerialNumber = CockpitPumpsRootModel.SerialNumber ?? string.Empty;
                    string newLine = "\r\n";
                    if (_deviceInfoService.IsIos)
                    {
                        newLine = "\n";
                    }

                    StringBuilder mailBodyText = _configurationPumpModulAManager.GenerateEmailContent(WizardModel, newLine);
                    mailBodyText.Append(newLine);   

                    StringBuilder cockpitPumpText = _cockpitPumpsModulAManager.GenerateEmailContent(CockpitPumpsRootModel, newLine);
                    mailBodyText.Append(cockpitPumpText);
                    mailBodyText.Append(newLine);

                    StringBuilder logPumpText = _logPumpManager.GenerateEmailContent(LogRootModel, newLine);
                    mailBodyText.Append(logPumpText);

                    // The base class derives the subject and the attachment file name from the
                    // serial number, which was null-checked above.
                    var (mailSubject, fileName) = GetEmailSubject(CockpitPumpsRootModel.SerialNumber);
                    var filePath = FileService.GetFilePath(fileName);

                    FileService.WriteToAFile(filePath, mailBodyText.ToString(), false);

                    var email = new EmailMessageBuilder()
                        .Subject(mailSubject)
                        .Body(mailBodyText.ToString())
                        .WithAttachment(filePath, "text/plain")
                        .Build();

                    _messagingPlugin.EmailMessenger.SendEmail(email);
                }
                catch (Exception e)
                {
                    UserDialogs.HideLoading();
                    await UserDialogs.AlertAsync(e.Message, null, AppResources.Alert_Message_Control_Close);
                    Console.WriteLine(e);
                }
                UserDialogs.HideLoading();
            }
            else
            {
                await UserDialogs.AlertAsync(
                    message: AppResources.Alert_Message_FailedToCreateMail_Message,
                    title: AppResources.Alert_Message_FailedToCreateMail_Title);
            }
        }

        /// <summary>
        /// Asks for confirmation first; only the confirming command runs CloseWizardPage.
        /// </summary>
        private async Task OnWizardClose()
        {
            _keyboardHelper.HideKeyboard();
            await PopupNavigation.PushAsync(GetWizardCloseDisplayAlert(new AsyncCommand(CloseWizardPage)), false);
        }

        /// <summary>
        /// Both models must be present, otherwise nothing is copied. Only Time, ControlType and
        /// TypeOfOperation are copied over.
        /// </summary>
        public void SetCockpitPumpsDataModel()
        {
            if (WizardModel != null && CockpitPumpsRootModel != null)
            {
                CockpitPumpsRootModel.Time = WizardModel.Time;
                CockpitPumpsRootModel.ControlType = WizardModel.ControlType;
                CockpitPumpsRootModel.TypeOfOperation = WizardModel.TypeOfOperation;
            }
        }
        #endregion

        #region overrides
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters.ContainsKey("PumpConfigurationModulAWizardModel"))
            {
                // The wizard model is read before the cockpit model, so when both arrive together
                // the copy in SetCockpitPumpsDataModel uses the new wizard values. If only the
                // cockpit model arrives, the wizard model already held is used.
                WizardModel = parameters.GetValue<PumpConfigurationModulAWizardModel>("PumpConfigurationModulAWizardModel");
            }
            if (parameters.ContainsKey("CockpitPumpsModulARootModel"))
            {
                CockpitPumpsRootModel = parameters.GetValue<CockpitPumpsModulARootModel>("CockpitPumpsModulARootModel");
                SetCockpitPumpsDataModel();
            }
            if (parameters.ContainsKey("PumpLogRootModel"))
            {
                LogRootModel = parameters.GetValue<PumpLogRootModel>("PumpLogRootModel");
            }
            if (parameters.ContainsKey("ChainModalStack"))
            {
                var chainModalStack = parameters.GetValue<ModalChainStack>("ChainModalStack");
                // Pushing this view model onto the stack lets the chain later close this page
                // through CloseAsync.
                chainModalStack.Push(this);
            }
            // Demo mode is re-read from settings on every navigation to this page.
            IsDemoMode = _settingsManager.GetValue<bool>("IsDemoMode");
        }
        #endregion

        #region IChainModalViewModel
        /// <summary>
        /// Closing through the modal chain behaves like finishing: it navigates back with the exit
        /// marker.
        /// </summary>
        public async Task CloseAsync()
        {
            await CloseWizardPage();
        }
        #endregion
    }
}
