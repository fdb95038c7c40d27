/*
 * Backs the pump log page. On navigation it collects the log, the device's cockpit model and the
 * initial parameter list, and forwards the log to the registered alert and warning child view
 * models. Share joins a device summary and the log text, writes them to a file and emails them.
 * Configure maps the initial parameters into the ModulA or VariA wizard model and publishes a
 * modal navigation to that wizard through MasterNavigationEvent. Connection events show or remove
 * a single lost-connection popup, with a one-slot semaphore between them, and Destroy unsubscribes
 * the three event handlers set up in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using AlvaNex.Common;
using AlvaNex.Common.PageModels.Cockpit;
using AlvaNex.Common.PageModels.Log;
using AlvaNex.Common.PageModels.Log.Pump;
using AlvaNex.Common.Utilities;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.CustomControls;
using AlvaNex.Entities.External;
using AlvaNex.Events;
using AlvaNex.ItemModels;
using AlvaNex.Localization.Resources;
using AlvaNex.Managers;
using AlvaNex.Managers.Abstractions;
using AlvaNex.Resources;
using AlvaNex.Services;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Plugin.Messaging;
using Plugin.DeviceInfo;
using Prism.Services.Dialogs;
using Rg.Plugins.Popup.Contracts;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using AlvaNex.ViewModels.Log.Pumps;
using AlvaNex.Common.Enum;
using AlvaNex.Common.Enum.External;
using AlvaNex.Common.PageModels.Configuration.Pump.ModulA;
using System.Reactive.Linq;
using AlvaNex.Common.PageModels.Configuration.Pump.VariaE;
using AlvaNex.Common.Constants;
using AlvaNex.Common.PageModels.Cockpit.Pump.ModulA;
using AlvaNex.Common.PageModels.Cockpit.Pump.VariAE;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using AlvaNex.Entities;

namespace AlvaNex.ViewModels.Log.Pumps
{
    public class PumpLogRootPageViewModel : ViewModelBase
    {
        #region -- Private Properties --

        private readonly IMessaging _messagingPlugin;
        /// <summary>
        /// Taken with WaitAsync(0), which never waits. If one connection handler still holds the
        /// slot, a second connection event is dropped rather than queued.
        /// </summary>
        private readonly SemaphoreSlim _connectionManagementThrottle = new SemaphoreSlim(1, 1);
        private readonly IFileService _fileService;
        private readonly IConfigurationPumpModulAManager _configurationPumpModulAManager;
        private readonly IConfigurationPumpVariAManager _configurationPumpVariAManager;
        private readonly ICockpitPumpsModulAManager _cockpitPumpsModulAManager;
        private readonly ICockpitPumpsVariAeManager _cockpitPumpsVariAEManager;
        private readonly ILogPumpManager _logPumpManager;
        private readonly IPopupNavigation _popupNavigation;
        /// <summary>
        /// Kept only so Destroy can unsubscribe the matching handlers.
        /// </summary>
        private readonly SubscriptionToken _configureEventSubToken;
        private readonly SubscriptionToken _connectionEstablishedSubToken;
        private readonly SubscriptionToken _connectionLostSubToken;
        private readonly ISettingsManager _settingsManager;
        private readonly IDeviceInfoService _deviceInfoService;
        /// <summary>
        /// The list received under "InitialParameters". OnConfigure maps it into the wizard model
        /// and also passes it on unchanged to the wizard page.
        /// </summary>
        private List<ParameterTExternalEntity> _initialParameters;
        /// <summary>
        /// Also serves as the "popup is showing" flag. It is non-null from
        /// AlertUserOfLostConnection until the OK button is pressed or RemoveAlertForLostConnection
        /// runs.
        /// </summary>
        private DialogAlertSingle _lostConnectionAlertDialog;
        private bool _canExecuteCommand = true;

        #endregion

        #region -- Public Properties --

        public DialogAlertSingle LostConnectionAlertDialog
        {
            get => _lostConnectionAlertDialog;
            set => SetProperty(ref _lostConnectionAlertDialog, value);
        }

        /// <summary>
        /// Lowered at the start of each command body and raised again at the end of that body's
        /// normal path.
        /// </summary>
        public bool CanExecuteCommand
        {
            get => _canExecuteCommand;
            set => SetProperty(ref _canExecuteCommand, value);
        }

        /// <summary>
        /// Share and Configure use only the root model that matches LogRootModel.ProfileId; the
        /// other one may be null.
        /// </summary>
        public CockpitPumpsModulARootModel RootModelModulA { get; set; }

        public CockpitPumpsVariAERootModel RootModelVariAE { get; set; }

        /// <summary>
        /// Null until SetPumpLogAlertPageViewModel is called, which OnNavigatedTo tolerates through
        /// the null-conditional call.
        /// </summary>
        public PumpLogAlertPageViewModel PumpLogAlertPageViewModel { get; private set; }

        public PumpLogWarningPageViewModel PumpLogWarningPageViewModel { get; private set; }

        /// <summary>
        /// Assigned in OnNavigatedTo. Share and Configure dereference it, so they depend on a
        /// navigation having happened first.
        /// </summary>
        public PumpLogRootModel LogRootModel { get; set; }

        #endregion

        #region -- Public Helpers --
        public AsyncCommand ToggleMenuCommand { get; }

        public AsyncCommand ShareCommand { get; }

        public AsyncCommand ConfigureCommand { get; }
        #endregion

        #region -- Constructor --

        public PumpLogRootPageViewModel(
            INavigationService navigationService,
            INavigationHelperService navigationHelperService,
            IAppCenterCustomService appCenterCustomService,
            IUserDialogs userDialogs,
            IEventAggregator eventAggregator,
            IMessaging messagingPlugin,
            IFileService fileService,
            IConfigurationPumpModulAManager configurationPumpModulAManager,
            IConfigurationPumpVariAManager configurationPumpVariAManager,
            ICockpitPumpsModulAManager cockpitPumpsModulAManager, 
            ICockpitPumpsVariAeManager cockpitPumpsVariAEManager,
            ILogPumpManager logPumpManager,
            IPopupNavigation popupNavigation,
            ISettingsManager settingsManager,
            IDeviceInfoService deviceInfoService) 
            : base(navigationService, navigationHelperService, appCenterCustomService, userDialogs, eventAggregator)
        {
            _messagingPlugin = messagingPlugin;
            _fileService = fileService;
            _configurationPumpModulAManager = configurationPumpModulAManager;
            _configurationPumpVariAManager = configurationPumpVariAManager;
            _cockpitPumpsModulAManager = cockpitPumpsModulAManager;
            _cockpitPumpsVariAEManager = cockpitPumpsVariAEManager;
            _logPumpManager = logPumpManager;
            _popupNavigation = popupNavigation;
            _settingsManager = settingsManager;
            _deviceInfoService = deviceInfoService;

            // OnConfigure rethrows after showing its alert, and this lambda runs as an async void
            // handler. The catch keeps that exception from escaping the event publish; it is only
            // written to the console.
            _configureEventSubToken = EventAggregator.GetEvent<PumpLogEvent>().Subscribe(async () =>
            {
                try
                {
                    await OnConfigure();
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            });
            _connectionEstablishedSubToken = EventAggregator.GetEvent<ConnectionEstablishedEvent>().Subscribe(async () => await OnConnectionEstablished());
            _connectionLostSubToken = EventAggregator.GetEvent<ConnectionLostEvent>().Subscribe(async () => await OnConnectionLost ());
            // With allowsMultipleExecutions false, a command refuses a new run while its previous
            // Task is unfinished. A double tap on Share, for example, starts only one email.
            ShareCommand = new AsyncCommand(OnShare, allowsMultipleExecutions: false);
            ToggleMenuCommand = new AsyncCommand(OnToggleMenu, allowsMultipleExecutions: false);
            ConfigureCommand = new AsyncCommand(OnConfigure, allowsMultipleExecutions: false);
        }

        #endregion

        #region -- Private helpers --

        private async Task OnToggleMenu()
        {
            try
            {
                CanExecuteCommand = false;

                EventAggregator.GetEvent<HamburgerTappedEvent>().Publish();

                CanExecuteCommand = true;
            }
            catch (Exception ex)
            {
                await UserDialogs.AlertAsync(ex.Message, null, AppResources.Alert_Message_Control_Close);
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Builds one text document: the profile-specific device summary from the cockpit manager,
        /// a line break, then the log text from the log manager. The same text becomes both the
        /// email body and the attached .txt file.
        /// </summary>
        async Task OnShare()
        {
            CanExecuteCommand = false;

            if (_messagingPlugin.EmailMessenger.CanSendEmail)
            {
                UserDialogs.ShowLoading(AppResources.Loading_Message_EmailRedirect);

                // Calculate infos for email and file
                string emailSubject = string.Empty;
                string fileName = string.Empty;
                DateTime exportTime = DateTime.Now;

                // This line ending is passed to every text generator: CRLF by default, LF on iOS.
                string platformNewLine = "\r\n";

                if (_deviceInfoService.IsIos)
                {
                    platformNewLine = "\n";
                }

                StringBuilder stringBuilder = new StringBuilder();

                // If ProfileId is neither ModulA nor VariA, no branch runs. The subject and file
                // name then stay empty, and the text holds only the log part.
                if (LogRootModel.ProfileId == ExternalComProfileValue.ModulA)
                {
                    // A null serial number is replaced in the model itself, so the subject becomes
                    // "_" plus the stamp instead of failing. In yyyyMMddhhmmss, "hh" is the
                    // 12-hour hour with no AM/PM marker: a time of 15:04:09 ends the stamp in
                    // "030409".
                    RootModelModulA.SerialNumber = RootModelModulA.SerialNumber ?? string.Empty;
                    emailSubject = $"{RootModelModulA.SerialNumber}_{exportTime.ToString("yyyyMMddhhmmss")}";
                    fileName = $"{RootModelModulA.SerialNumber}_{exportTime.ToString("yyyyMMddhhmmss")}.txt";
                    stringBuilder = _cockpitPumpsModulAManager.GenerateEmailContent(RootModelModulA, platformNewLine);
                }
                else if (LogRootModel.ProfileId == ExternalComProfileValue.VariA)
                {
                    RootModelVariAE.SerialNumber = RootModelVariAE.SerialNumber ?? string.Empty;
                    emailSubject = $"{RootModelVariAE.SerialNumber}_{exportTime.ToString("yyyyMMddhhmmss")}";
                    fileName = $"{RootModelVariAE.SerialNumber}_{exportTime.ToString("yyyyMMddhhmmss")}.txt";
                    stringBuilder = _cockpitPumpsVariAEManager.GenerateEmailContent(RootModelVariAE, platformNewLine);
                }

                // If writing the file or building or sending the email fails, the loading
                // indicator is hidden and the exception message is shown. Nothing is sent in that
                // case.
                try
                {
                    string path = _fileService.GetFilePath(fileName);
                    StringBuilder logPumpModelStringBuilder = _logPumpManager.GenerateEmailContent(LogRootModel, platformNewLine);

                    stringBuilder.Append(platformNewLine);
                    stringBuilder.Append(logPumpModelStringBuilder);

                    // The file is written before the email is built because the attachment points
                    // at the file on this path.
                    _fileService.WriteToAFile(path, stringBuilder.ToString(), false);

                    var email = new EmailMessageBuilder()
                        .Subject(emailSubject)
                        .Body(stringBuilder.ToString())
                        .WithAttachment(path, "text/plain")
                        .Build();

                    _messagingPlugin.EmailMessenger.SendEmail(email);
                }
                catch (Exception ex)
                {
                    UserDialogs.HideLoading();
                    await UserDialogs.AlertAsync(ex.Message, null, AppResources.Alert_Message_Control_Close);
                    Console.WriteLine(ex);
                }

                UserDialogs.HideLoading();
            }
            else
            {
                // Reached when the device reports that it cannot send email. No file is written
                // and no loading indicator is shown.
                await UserDialogs.AlertAsync(AppResources.Alert_Message_FailedToCreateMail_Message, AppResources.Alert_Message_FailedToCreateMail_Title);
            }

            CanExecuteCommand = true;
        }

        /// <summary>
        /// OnNavigatedTo must have run first, because it is the first place LogRootModel is
        /// assigned. For the current profile, this maps _initialParameters into a fresh wizard
        /// model and sets the selected device UUID on it. It then publishes a modal navigation to
        /// the first form page, carrying the wizard model, its ParameterCharacteristics and the
        /// cockpit root model.
        /// </summary>
        private async Task OnConfigure()
        {
            try
            {
                CanExecuteCommand = false;

                var navigationParameters = new NavigationParameters
                {
                    { "InitialParameters", _initialParameters }
                };

                if (LogRootModel.ProfileId == ExternalComProfileValue.ModulA)
                {
                    PumpConfigurationModulAWizardModel viewModel = new PumpConfigurationModulAWizardModel();
                    // Item1 is the filled wizard model and Item2 is the parameter characteristics;
                    // both are forwarded to the form page.
                    var result = _configurationPumpModulAManager.MapParametersToWizardModel(viewModel, _initialParameters);
                    viewModel = result.Item1;
                    viewModel.SelectedDeviceUuid = LogRootModel.SelectedDeviceUuid;

                    navigationParameters.Add("PumpConfigurationModulAWizardModel", viewModel);
                    navigationParameters.Add("ParameterCharacteristics", result.Item2);
                    navigationParameters.Add("InitialParameters", _initialParameters);
                    navigationParameters.Add("CockpitPumpsModulARootModel", RootModelModulA);

                    const string pumpConfigurationPage = "PumpConfigurationModulAForm1Page";


                    EventAggregator.GetEvent<MasterNavigationEvent>().Publish(
                        new NavigationItemModel
                        {
                            NavigationPath = pumpConfigurationPage,
                            Parameters = navigationParameters,
                            IsModalNavigation = true
                        });
                }
                else if (LogRootModel.ProfileId == ExternalComProfileValue.VariA)
                {
                    PumpConfigurationVariAWizardModel viewModel = new PumpConfigurationVariAWizardModel();
                    var result = _configurationPumpVariAManager.MapParametersToWizardModel(viewModel, _initialParameters);
                    viewModel = result.Item1;
                    viewModel.SelectedDeviceUuid = LogRootModel.SelectedDeviceUuid;

                    navigationParameters.Add("PumpConfigurationVariAWizardModel", viewModel);
                    navigationParameters.Add("ParameterCharacteristics", result.Item2);
                    navigationParameters.Add("InitialParameters", _initialParameters);
                    navigationParameters.Add("CockpitPumpsVariAERootModel", RootModelVariAE);

                    const string pumpConfigurationPage = "PumpConfigurationVariAForm1Page";


                    EventAggregator.GetEvent<MasterNavigationEvent>().Publish(
                        new NavigationItemModel
                        {
                            NavigationPath = pumpConfigurationPage,
                            Parameters = navigationParameters,
                            IsModalNavigation = true
                        });
                }

                // Also reached when ProfileId matches neither branch; in that case nothing is
                // navigated.
                CanExecuteCommand = true;
            }
            catch (Exception ex)
            {
                await UserDialogs.AlertAsync(ex.Message, null, AppResources.Alert_Message_Control_Close);
                Console.WriteLine(ex);
                // Rethrown after the alert; the PumpLogEvent subscription in the constructor
                // catches it.
                throw;
            }
        }

        /// <summary>
        /// The host registers the child view models here so that OnNavigatedTo can forward each new
        /// log. A child registered after a navigation gets the log only on the next navigation.
        /// </summary>
        public void SetPumpLogAlertPageViewModel(PumpLogAlertPageViewModel vm)
        {
            PumpLogAlertPageViewModel = vm;
        }

        public void SetPumpLogWarningPageViewModel(PumpLogWarningPageViewModel vm)
        {
            PumpLogWarningPageViewModel = vm;
        }

        #endregion

        #region -- Connection Handling --

        private async Task OnConnectionEstablished()
        {
            // With a zero timeout, this returns false at once if OnConnectionLost or another call
            // holds the slot, and the event is ignored.
            var successfulConnectionEstablishmentLockAcquire = await _connectionManagementThrottle.WaitAsync(0);
            if (!successfulConnectionEstablishmentLockAcquire)
            {
                return;
            }

            try
            {
                // The finally block releases the slot even if removing the popup throws.
                await RemoveAlertForLostConnection();
            }
            finally
            {
                _connectionManagementThrottle.Release();
            }
        }

        private async Task OnConnectionLost()
        {
            var successfulConnectionEstablishmentLockAcquire = await _connectionManagementThrottle.WaitAsync(0);
            if (!successfulConnectionEstablishmentLockAcquire)
            {
                return;
            }

            // Picks the message: a manual disconnect gets its own text instead of the
            // lost-connection text.
            IsManualDisconnect = _settingsManager.GetValue<bool>("IsBluetoothManualDisconnect");

            await AlertUserOfLostConnection();

            _connectionManagementThrottle.Release();
        }

        public async Task AlertUserOfLostConnection()
        {
            // Only one lost-connection popup at a time. Repeated loss events do nothing while the
            // reference is set.
            if (LostConnectionAlertDialog != null)
            {
                return;
            }

            var alertMessageBody = IsManualDisconnect ? AppResources.Alert_Message_BLE_ManualDisconnect : AppResources.Alert_MessageBody_BLE_LostConnection;

            this.LostConnectionAlertDialog = DialogAlertSingle.Create(AppResources.Alert_Message_OK, alertMessageBody, AppResources.Alert_MessageHeader_BLE_LostConnection);
            // Pressing OK clears the reference, so a later loss can show a new popup. It also asks
            // the hamburger menu to run its Connect item.
            LostConnectionAlertDialog.ButtonCommand = new DelegateCommand(() =>
            {
                this.LostConnectionAlertDialog = null;
                EventAggregator.GetEvent<HamburgerMenuItemExecuteEvent>().Publish(new HamburgerMenuModel { Menu = HamburgerMenuValue.Connect });
            });
            // The false argument turns off the push animation.
            await _popupNavigation.PushAsync(LostConnectionAlertDialog, false);
        }

        /// <summary>
        /// The reference is cleared after removal so the next loss creates a fresh dialog.
        /// </summary>
        private async Task RemoveAlertForLostConnection()
        {
            if (LostConnectionAlertDialog != null)
            {
                await _popupNavigation.RemovePageAsync(LostConnectionAlertDialog);
                this.LostConnectionAlertDialog = null;
            }
        }
        #endregion

        #region -- Overrides --

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Each navigation starts from an empty ModulA log. It is replaced only when a non-null
            // PumpLogRootModel is passed, and its ProfileId then decides which cockpit model is
            // picked up below.
            LogRootModel = new PumpLogRootModel
            {
                ProfileId = ExternalComProfileValue.ModulA
            };

            // Read before the profile is known. For a ModulA log, the branch below reads the same
            // key again.
            var modulARootModel = parameters.GetValue<CockpitPumpsModulARootModel>("CockpitPumpsModulARootModel");
            RootModelModulA = modulARootModel;

            if (parameters.ContainsKey("PumpLogRootModel"))
            {
                var logModel = parameters.GetValue<PumpLogRootModel>("PumpLogRootModel");

                if (logModel != null)
                {
                    this.LogRootModel = logModel;

                    // The alert child rebuilds its alarm list from this log through its own
                    // OnNavigatedTo.
                    this.PumpLogAlertPageViewModel?.SetPumpLogAlertEvent(LogRootModel);
                    this.PumpLogWarningPageViewModel?.SetPumpLogWarningEvent(LogRootModel);
                }
            }

            if (parameters.ContainsKey("InitialParameters"))
            {
                _initialParameters = parameters.GetValue<List<ParameterTExternalEntity>>("InitialParameters");
            }

            if (LogRootModel.ProfileId == ExternalComProfileValue.ModulA && parameters.ContainsKey("CockpitPumpsModulARootModel"))
            {
                var cockpitPumpsModulARootModel = parameters.GetValue<CockpitPumpsModulARootModel>("CockpitPumpsModulARootModel");

                RootModelModulA = cockpitPumpsModulARootModel;
            }

            else if (LogRootModel.ProfileId == ExternalComProfileValue.VariA && parameters.ContainsKey("CockpitPumpsVariAERootModel"))
            {
                // For VariA, the VariAE model is replaced only when the key is present; otherwise
                // the previous RootModelVariAE stays.
                var rootModelVariAE = parameters.GetValue<CockpitPumpsVariAERootModel>("CockpitPumpsVariAERootModel");

                RootModelVariAE = rootModelVariAE;
            }

            // Re-read on every navigation, so a changed setting applies the next time the page is
            // shown.
            IsDemoMode = _settingsManager.GetValue<bool>("IsDemoMode");
        }

        public override void Destroy()
        {
            base.Destroy();

            // Clearing the reference and unsubscribing stops this destroyed instance from reacting
            // to later PumpLogEvent or connection publishes.
            LostConnectionAlertDialog = null;
            EventAggregator.GetEvent<PumpLogEvent>().Unsubscribe(_configureEventSubToken);
            EventAggregator.GetEvent<ConnectionEstablishedEvent>().Unsubscribe(_connectionEstablishedSubToken);
            EventAggregator.GetEvent<ConnectionLostEvent>().Unsubscribe(_connectionLostSubToken);
        }
        #endregion

    }
}
