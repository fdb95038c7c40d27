/*
 * Backs the control-unit log root page. It keeps the log model, the cockpit root model and the
 * initial parameter list received through navigation, and passes the log model to an attached
 * event-page view model. Share combines cockpit and log text into a file and a mail body and hands
 * both to the device mail composer. Configure, which also runs when ControlUnitLogEvent is
 * published, maps the stored parameters into a wizard model and publishes a modal navigation
 * request for the customer-info wizard page. Connection events show or remove one lost-connection
 * popup through a one-slot semaphore taken with zero wait. Destroy unsubscribes all three
 * handlers.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Xamarin.CommunityToolkit.ObjectModel;
using AlvaNex.CustomControls;
using AlvaNex.Events;
using AlvaNex.ItemModels;
using AlvaNex.Localization.Resources;
using AlvaNex.Common.PageModels.Cockpit.ControlUnit;
using AlvaNex.Common.PageModels.Log.ControlUnit;
using AlvaNex.Entities.External;
using AlvaNex.Services;
using AlvaNex.Managers;
using Plugin.Messaging;
using Prism.Events;
using Prism.Navigation;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.Managers.Abstractions;
using Rg.Plugins.Popup.Contracts;
using AlvaNex.Common.PageModels.InitialStartup;

namespace AlvaNex.ViewModels.Log.ControlUnit
{
    public class ControlUnitLogRootPageViewModel : ViewModelBase
    {
        private readonly IMessaging _messagingPlugin;
        private readonly IFileService _fileService;
        private readonly ICockpitControlUnitManager _cockpitControlUnitManager;
        private readonly ILogControlUnitManager _logControlUnitManager;
        private readonly IPopupNavigation _popupNavigation;

        private readonly ISettingsManager _settingsManager;
        private readonly IDeviceInfoService _deviceInfoService;

        /// <summary>
        /// Non-null while this instance has a lost-connection popup on screen, which stops a second
        /// one from being pushed. It is read and written through LostConnectionAlertDialog, so each
        /// change raises a property notification.
        /// </summary>
        private DialogAlertSingle _lostConnectionAlertDialog;
        private readonly SubscriptionToken _configureEventSubToken;
        private readonly SubscriptionToken _connectionEstablishedSubToken;
        private readonly SubscriptionToken _connectionLostSubToken;

        /// <summary>
        /// Capacity one, shared by the lost and established handlers; a handler that cannot take
        /// the slot at once returns without doing anything.
        /// </summary>
        private readonly SemaphoreSlim _connectionManagementThrottle = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Filled by OnNavigatedTo and used by OnConfigure, both for mapping and for passing on
        /// unchanged.
        /// </summary>
        private List<ParameterTExternalEntity> _initialParameters;

        public ControlUnitLogRootPageViewModel(INavigationService navigationService,
                                               INavigationHelperService navigationHelperService,
                                               IAppCenterCustomService appCenterCustomService,
                                               IUserDialogs userDialogs,
                                               IEventAggregator eventAggregator,
                                               IMessaging messagingPlugin,
                                               IFileService fileService,
                                               ICockpitControlUnitManager cockpitControlUnitManager,
                                               ILogControlUnitManager logControlUnitManager,
                                               IPopupNavigation popupNavigation,
                                               ISettingsManager settingsManager,
                                               IDeviceInfoService deviceInfoService) : base(navigationService, navigationHelperService, appCenterCustomService, userDialogs, eventAggregator)
        {
            _messagingPlugin = messagingPlugin;
            _fileService = fileService;
            _cockpitControlUnitManager = cockpitControlUnitManager;
            _logControlUnitManager = logControlUnitManager;
            _popupNavigation = popupNavigation;
            _settingsManager = settingsManager;
            _deviceInfoService = deviceInfoService;

            // OnConfigure runs both from this event and from ConfigureCommand.
            _configureEventSubToken = EventAggregator.GetEvent<ControlUnitLogEvent>().Subscribe(async () => {
                await OnConfigure();
            });

            _connectionEstablishedSubToken = EventAggregator.GetEvent<ConnectionEstablishedEvent>().Subscribe(async () => {
                await OnConnectionEstablished();
            });

            _connectionLostSubToken = EventAggregator.GetEvent<ConnectionLostEvent>().Subscribe(async () => {
                await OnConnectionLost();
            });

            ShareCommand = new AsyncCommand(OnShare, allowsMultipleExecutions: false);
            ToggleMenuCommand = new AsyncCommand(OnToggleMenu, allowsMultipleExecutions: false);
            ConfigureCommand = new AsyncCommand(OnConfigure, allowsMultipleExecutions: false);
        }

        public DialogAlertSingle LostConnectionAlertDialog
        {
            set { SetProperty(ref _lostConnectionAlertDialog, value); }
            get { return _lostConnectionAlertDialog; }
        }

        /// <summary>
        /// Attached through SetControlUnitLogEventPageViewModel and may still be null when
        /// OnNavigatedTo runs.
        /// </summary>
        public ControlUnitLogEventPageViewModel ControlUnitLogEventPageViewModel { get; private set; }
        public CockpitControlUnitRootModel RootModel { get; set; }
        public ControlUnitLogRootModel LogRootModel { get; set; }

        /// <summary>
        /// Lowered while a command body runs and raised again at the end of the success paths.
        /// </summary>
        private bool _canExecuteCommand = true;
        public bool CanExecuteCommand
        {
            set { SetProperty(ref _canExecuteCommand, value); }
            get { return _canExecuteCommand; }
        }

        public AsyncCommand ToggleMenuCommand { get; }
        public AsyncCommand ShareCommand { get; }
        public AsyncCommand ConfigureCommand { get; }

        private async Task OnToggleMenu()
        {
            try
            {
                CanExecuteCommand = false;
                // Publishes with no payload; whatever handles the menu subscribes to
                // HamburgerTappedEvent.
                EventAggregator.GetEvent<HamburgerTappedEvent>().Publish();
                CanExecuteCommand = true;
            }
            catch (Exception e)
            {
                await UserDialogs.AlertAsync(e.Message, null, AppResources.Alert_Message_Control_Close);
                Console.WriteLine(e);
            }
        }

        private async Task OnShare()
        {
            CanExecuteCommand = false;
            try
            {
                // When no mail can be composed, an alert is shown and no file is written.
                if (_messagingPlugin.EmailMessenger.CanSendEmail)
                {
                    UserDialogs.ShowLoading(AppResources.Loading_Message_EmailRedirect);
                    // A null serial is replaced by an empty string and written back to RootModel.
                    // In that case the subject and file name begin with an underscore followed by
                    // the 14-digit timestamp.
                    RootModel.FactorySerialNumber = RootModel.FactorySerialNumber ?? string.Empty;
                    // The same timestamp is used for subject and file name so they match.
                    var wrote = DateTime.Now;
                    var subject = $"{RootModel.FactorySerialNumber}_{wrote:yyyyMMddHHmmss}";
                    var fileToSend = $"{RootModel.FactorySerialNumber}_{wrote:yyyyMMddHHmmss}.txt";
                    var path = _fileService.GetFilePath(fileToSend);
                    // CRLF by default and LF on iOS. The same separator goes to both content
                    // generators and between their outputs.
                    var newLine = "\r\n";
                    if (_deviceInfoService.IsIos)
                    {
                        newLine = "\n";
                    }

                    // The cockpit builder is extended in place with the log text, and its final
                    // text becomes both the file content and the mail body.
                    var stringBuilder = _cockpitControlUnitManager.GenerateEmailContent(RootModel, newLine);
                    var stringBuilder2 = _logControlUnitManager.GenerateEmailContent(LogRootModel, newLine);

                    stringBuilder.Append(newLine);
                    stringBuilder.Append(stringBuilder2);

                    // The file is written before the message is built, because the attachment
                    // refers to this path.
                    _fileService.WriteToAFile(path, stringBuilder.ToString(), false);
                    var m = new EmailMessageBuilder()
                        .Subject(subject)
                        .Body(stringBuilder.ToString())
                        .WithAttachment(path, "text/plain")
                        .Build();

                    _messagingPlugin.EmailMessenger.SendEmail(m);
                    // The loading popup is hidden after SendEmail returns, or in the catch below if
                    // anything above throws.
                    UserDialogs.HideLoading();
                }
                else
                {
                    await UserDialogs.AlertAsync(AppResources.Alert_Message_FailedToCreateMail_Message, AppResources.Alert_Message_FailedToCreateMail_Title);
                }
            }
            catch (Exception e)
            {
                UserDialogs.HideLoading();
                await UserDialogs.AlertAsync(e.Message, null, AppResources.Alert_Message_Control_Close);
                Console.WriteLine(e);
            }

            CanExecuteCommand = true;
        }

        private async Task OnConfigure()
        {
            try
            {
                CanExecuteCommand = false;

                // Starts from an empty cockpit model. Item1 of the mapping result replaces it, and
                // Item2 is sent on as the characteristic list.
                var cockpitCuRootModel = new CockpitControlUnitRootModel();

                var mapped = _cockpitControlUnitManager.MapParametersToModel(cockpitCuRootModel, _initialParameters);

                cockpitCuRootModel = mapped.Item1;

                var initStartWizard = _cockpitControlUnitManager.MapToConfigurationModel(cockpitCuRootModel);
                // Requires LogRootModel from navigation; if it is null, the exception is caught
                // below and shown as an alert.
                initStartWizard.SelectedDeviceUuid = LogRootModel.SelectedDeviceUuid;

                // These keys are the ones
                // InitialStartupForm1CustomerInfoPageViewModel.OnNavigatedTo reads.
                var param = new NavigationParameters
                {
                    { nameof(InitialStartupWizardModel), initStartWizard },
                    { "InitialParameters", _initialParameters },
                    { "ParameterCharacteristics", mapped.Item2 }
                };
                var navPath = "InitialStartupForm1CustomerInfoPage";
                // Navigation is not performed here. A MasterNavigationEvent marked as modal is
                // published for its subscriber to carry out.
                EventAggregator.GetEvent<MasterNavigationEvent>().Publish(new NavigationItemModel
                {
                    NavigationPath = navPath,
                    Parameters = param,
                    IsModalNavigation = true
                });
                CanExecuteCommand = true;
            }
            catch (Exception e)
            {
                await UserDialogs.AlertAsync(e.Message, null, AppResources.Alert_Message_Control_Close);
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// Only stores the reference; the current LogRootModel is passed to it only by a later
        /// OnNavigatedTo.
        /// </summary>
        public void SetControlUnitLogEventPageViewModel(ControlUnitLogEventPageViewModel vm)
        {
            ControlUnitLogEventPageViewModel = vm;
        }

        private async Task OnConnectionEstablished()
        {
            if (!await _connectionManagementThrottle.WaitAsync(0))
            {
                return;
            }

            try
            {
                await RemoveAlertForLostConnection();
            }
            finally
            {
                // Released in a finally so the slot is freed even if the removal throws.
                _connectionManagementThrottle.Release();
            }
        }

        private async Task OnConnectionLost()
        {
            if (!await _connectionManagementThrottle.WaitAsync(0))
            {
                return;
            }

            // Read from settings before the popup is built, so the text distinguishes a manual
            // disconnect from a lost connection.
            IsManualDisconnect = _settingsManager.GetValue<bool>("IsBluetoothManualDisconnect");

            await AlertUserOfLostConnection();

            // The slot is held until the push finishes, so an established event that arrives
            // meanwhile is dropped.
            _connectionManagementThrottle.Release();
        }

        public async Task AlertUserOfLostConnection()
        {
            // Public, so it can be called outside the throttled handler; the null check still
            // limits it to one popup.
            if (LostConnectionAlertDialog != null) return;

            var content = IsManualDisconnect ? AppResources.Alert_Message_BLE_ManualDisconnect : AppResources.Alert_MessageBody_BLE_LostConnection;
            LostConnectionAlertDialog = DialogAlertSingle.Create(AppResources.Alert_Message_OK, content, AppResources.Alert_MessageHeader_BLE_LostConnection);
            // The button clears the tracked popup and then publishes a menu request for Cockpit.
            // If that fails, the error is shown and rethrown from the command.
            LostConnectionAlertDialog.ButtonCommand = new AsyncCommand(async () =>
            {
                try
                {
                    LostConnectionAlertDialog = null;
                    EventAggregator.GetEvent<HamburgerMenuItemExecuteEvent>()
                                   .Publish(new HamburgerMenuModel
                                   {
                                       Menu = Common.Enum.HamburgerMenuValue.Cockpit
                                   });
                }
                catch (Exception e)
                {
                    await UserDialogs.AlertAsync(e.Message, null, AppResources.Alert_Message_Control_Close);
                    Console.WriteLine(e);
                    throw;
                }
            });
            await _popupNavigation.PushAsync(LostConnectionAlertDialog, false);
        }

        private async Task RemoveAlertForLostConnection()
        {
            // Removes the popup only when this instance still holds it; clearing it afterwards
            // lets the next lost event show a new one.
            if (LostConnectionAlertDialog != null)
            {
                await _popupNavigation.RemovePageAsync(LostConnectionAlertDialog, true);
                LostConnectionAlertDialog = null;
            }
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            if (parameters.ContainsKey(nameof(ControlUnitLogRootModel)))
            {
                var model = parameters.GetValue<ControlUnitLogRootModel>(nameof(ControlUnitLogRootModel));

                // A null log model is ignored and the previous one is kept; otherwise the attached
                // event-page view model, if any, gets the new model.
                if (model != null)
                {
                    LogRootModel = model;
                    
                    if (ControlUnitLogEventPageViewModel != null) 
                        ControlUnitLogEventPageViewModel.SetEventLogModel(LogRootModel);
                }
            }

            if (parameters.ContainsKey("InitialParameters"))
            {
                _initialParameters = parameters.GetValue<List<ParameterTExternalEntity>>("InitialParameters");
            }

            if (parameters.ContainsKey(nameof(CockpitControlUnitRootModel)))
            {
                var model = parameters.GetValue<CockpitControlUnitRootModel>(nameof(CockpitControlUnitRootModel));
                RootModel = model;
            }

            // Refreshed from settings on every navigation to this page, whatever parameters
            // arrive.
            IsDemoMode = _settingsManager.GetValue<bool>("IsDemoMode");
        }

        public override void Destroy()
        {
            base.Destroy();

            // Clears the popup reference through the property without removing the popup, then
            // stops all three event subscriptions.
            LostConnectionAlertDialog = null;

            EventAggregator.GetEvent<ControlUnitLogEvent>().Unsubscribe(_configureEventSubToken);
            EventAggregator.GetEvent<ConnectionEstablishedEvent>().Unsubscribe(_connectionEstablishedSubToken);
            EventAggregator.GetEvent<ConnectionLostEvent>().Unsubscribe(_connectionLostSubToken);
        }
    }
}
