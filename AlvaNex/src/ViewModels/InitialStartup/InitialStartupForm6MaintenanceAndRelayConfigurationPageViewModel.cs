/*
 * Runs the last step of the initial-startup wizard, where the user picks a configuration for each
 * of three relays and the maintenance warning range is taken from the device's parameters.
 * Navigation parameters from the previous step supply InitialParameters, WizardModel and
 * ParameterCharacteristicList, and Back hands the same three values back. On Finish, the three
 * relay selections are checked, the device is restarted over BLE, and notification packets
 * collected into BleParameterData are decoded. The wizard values are then written in batches and
 * the read data is mapped to cockpit and log models for the finish popup, which offers an email
 * summary. ShouldAcquireNewData decides when ReadParameters may append incoming packets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using AlvaNex.Common.Enum.ControlUnit;
using AlvaNex.Common.Enum.External;
using AlvaNex.Common.PageModels.Cockpit.ControlUnit;
using AlvaNex.Common.PageModels.InitialStartup;
using AlvaNex.Common.PageModels.Log.ControlUnit;
using AlvaNex.Common.Utilities;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.CustomControls;
using AlvaNex.Entities.External;
using AlvaNex.Localization.Resources;
using AlvaNex.Managers.Abstractions;
using AlvaNex.Providers;
using AlvaNex.Services;
using Humanizer;
using Plugin.BluetoothLE;
using Plugin.Messaging;
using Prism.Ioc;
using Prism.Navigation;
using Rg.Plugins.Popup.Contracts;
using Xamarin.CommunityToolkit.ObjectModel;

namespace AlvaNex.ViewModels.InitialStartup
{
    /// <summary>
    /// CloseAsync is the IChainModalViewModel entry point and closes the page the same way as the
    /// popups' confirm buttons.
    /// </summary>
    public class InitialStartupForm6MaintenanceAndRelayConfigurationPageViewModel : ViewModelBase, IChainModalViewModel
    {
        private readonly IMessaging _messagingPlugin;
        private readonly IEnumProvider _enumHelper;
        private readonly IConfigurationControlUnitManager _configurationControlUnitManager;
        private readonly ICockpitControlUnitManager _cockpitControlUnitManager;
        private readonly ILogControlUnitManager _logControlUnitManager;
        private readonly IDeviceInfoService _deviceInfoService;
        private readonly IBleManager _bleManager;

        /// <summary>
        /// Subscription to the read characteristic's notifications; GetInitialParameters replaces
        /// it on each run and Destroy disposes it.
        /// </summary>
        private IDisposable _notifyDisposable;

        // Helper
        public List<byte[]> BleParameterData { get; set; }

        /// <summary>
        /// ReadParameters appends packets to BleParameterData only while this is true, so flipping
        /// it opens and closes the collection window without unsubscribing.
        /// </summary>
        public bool ShouldAcquireNewData { get; set; }

        /// <summary>
        /// Holds the humanized enum strings that the three relay pickers offer; PopulateList fills
        /// it.
        /// </summary>
        private List<string> _relayConfigurationList;

        // Collections
        public List<string> RelayConfigurationList
        {
            get { return _relayConfigurationList; }
            set { SetProperty(ref _relayConfigurationList, value); }
        }

        // Bindable-Properties
        private string _selectedRelayConfigurationRelay0 = string.Empty;

        /// <summary>
        /// Picker binding for relay 0, which maps the chosen text to WizardModel before raising the
        /// change and then rechecks all three relays.
        /// </summary>
        public string SelectedRelayConfigurationRelay0
        {
            get
            {
                return _selectedRelayConfigurationRelay0;
            }
            set
            {
                // Runs before SetProperty, so WizardModel is updated even when the text is
                // unchanged.
                SetRelayConfigurationValue(value, 0);
                SetProperty(ref _selectedRelayConfigurationRelay0, value);
                // Rechecking on every set keeps the error flags and message current while the user
                // edits, not only on Finish.
                PlausibilityCheck();
            }
        }

        private string _selectedRelayConfigurationRelay1 = string.Empty;

        /// <summary>
        /// Same flow as relay 0, targeting RelayConfigurationRelay1Value.
        /// </summary>
        public string SelectedRelayConfigurationRelay1
        {
            get
            {
                return _selectedRelayConfigurationRelay1;
            }
            set
            {
                SetRelayConfigurationValue(value, 1);
                SetProperty(ref _selectedRelayConfigurationRelay1, value);
                PlausibilityCheck();
            }
        }

        private string _selectedRelayConfigurationRelay2 = string.Empty;

        /// <summary>
        /// Same flow as relay 0, targeting RelayConfigurationRelay2Value.
        /// </summary>
        public string SelectedRelayConfigurationRelay2
        {
            get
            {
                return _selectedRelayConfigurationRelay2;
            }
            set
            {
                SetRelayConfigurationValue(value, 2);
                SetProperty(ref _selectedRelayConfigurationRelay2, value);
                PlausibilityCheck();
            }
        }

        /// <summary>
        /// Set by PlausibilityCheck and OnNextButton to the message of the first relay that has no
        /// selection.
        /// </summary>
        private string _wizardErrorMessage;

        public string WizardErrorMessage
        {
            get { return _wizardErrorMessage; }
            set { SetProperty(ref _wizardErrorMessage, value); }
        }

        /// <summary>
        /// Cleared together with WizardErrorMessage before each check and set again only when a
        /// check fails.
        /// </summary>
        private bool _wizardErrorMessageVisibility;

        public bool WizardErrorMessageVisibility
        {
            get { return _wizardErrorMessageVisibility; }
            set { SetProperty(ref _wizardErrorMessageVisibility, value); }
        }

        /// <summary>
        /// Resource key for this page's help content.
        /// </summary>
        private string _helpResourceKey = "InitialStartup.Form6.MaintenanceAndRelayConfigurationPage.Help";

        public string HelpResourceKey
        {
            get { return _helpResourceKey; }
            set { SetProperty(ref _helpResourceKey, value); }
        }

        /// <summary>
        /// True when relay 0 has no selection; PlausibilityCheckFailed recomputes it on each check.
        /// </summary>
        private bool _relay0HasError;

        public bool Relay0HasError
        {
            get { return _relay0HasError; }
            set { SetProperty(ref _relay0HasError, value); }
        }

        private bool _relay1HasError;

        public bool Relay1HasError
        {
            get { return _relay1HasError; }
            set { SetProperty(ref _relay1HasError, value); }
        }

        private bool _relay2HasError;

        public bool Relay2HasError
        {
            get { return _relay2HasError; }
            set { SetProperty(ref _relay2HasError, value); }
        }

        /// <summary>
        /// Left footer button, bound to OnBack.
        /// </summary>
        private string _wizardFooterLeftLabel = AppResources.InitialStartup_Wizard_Back;

        public string WizardFooterLeftLabel
        {
            get { return _wizardFooterLeftLabel; }
            set { SetProperty(ref _wizardFooterLeftLabel, value); }
        }

        /// <summary>
        /// Right footer button, bound to OnNextButton, which validates and writes the
        /// configuration.
        /// </summary>
        private string _wizardFooterRightLabel = AppResources.InitialStartup_Wizard_Finish;

        public string WizardFooterRightLabel
        {
            get { return _wizardFooterRightLabel; }
            set { SetProperty(ref _wizardFooterRightLabel, value); }
        }

        // Parameter
        private DialogAlert _dialogAlert;

        /// <summary>
        /// Holds the popup currently pushed: the close confirmation or the finish dialog.
        /// </summary>
        public DialogAlert DialogAlert
        {
            get { return _dialogAlert; }
            set { SetProperty(ref _dialogAlert, value); }
        }

        /// <summary>
        /// Built from the log entries read during Finish; SendEmail reads it.
        /// </summary>
        public ControlUnitLogRootModel LogRootModel { get; set; }

        /// <summary>
        /// Set only after a successful write in SaveParameters; SendEmail dereferences it and is
        /// wired only to the popup shown after that point.
        /// </summary>
        public CockpitControlUnitRootModel ControlUnitRootModel { get; set; }

        private InitialStartupWizardModel _wizardModel;

        /// <summary>
        /// Received from the previous step; while it is null, Next and Back do nothing and relay
        /// selections are not stored.
        /// </summary>
        public InitialStartupWizardModel WizardModel
        {
            get { return _wizardModel; }
            set { SetProperty(ref _wizardModel, value); }
        }

        private List<ParameterTExternalEntity> _initialParameters;

        /// <summary>
        /// Device parameter list from the previous step, used for the relay upper bounds and the
        /// maintenance interval scaling.
        /// </summary>
        public List<ParameterTExternalEntity> InitialParameters
        {
            get { return _initialParameters; }
            set { SetProperty(ref _initialParameters, value); }
        }

        private List<ParameterControlUnitCharacteristicExternalEntity> _parameterCharacteristicList;

        /// <summary>
        /// Passed to MapWizardModelToParameters when saving and handed back on Back.
        /// </summary>
        public List<ParameterControlUnitCharacteristicExternalEntity> ParameterCharacteristicList
        {
            get { return _parameterCharacteristicList; }
            set { SetProperty(ref _parameterCharacteristicList, value); }
        }

        /// <summary>
        /// Default unit label, kept when the device supplies no unit text.
        /// </summary>
        private string _maintenanceWarningIntervalBetweenWarningsUnit = AppResources.WizardForm_UnitsInMonths;

        public string MaintenanceWarningIntervalBetweenWarningsUnit
        {
            get { return _maintenanceWarningIntervalBetweenWarningsUnit; }
            set { SetProperty(ref _maintenanceWarningIntervalBetweenWarningsUnit, value); }
        }

        /// <summary>
        /// Defaults of 0 to 24 in steps of 1 stay in force until SetMinimumMaximumValue finds
        /// scaling for the maintenance interval.
        /// </summary>
        private double _maintenanceWarningIntervalBetweenWarningsMax = 24;

        public double MaintenanceWarningIntervalBetweenWarningsMax
        {
            get { return _maintenanceWarningIntervalBetweenWarningsMax; }
            set { SetProperty(ref _maintenanceWarningIntervalBetweenWarningsMax, value); }
        }

        private double _maintenanceWarningIntervalBetweenWarningsMin;

        public double MaintenanceWarningIntervalBetweenWarningsMin
        {
            get { return _maintenanceWarningIntervalBetweenWarningsMin; }
            set { SetProperty(ref _maintenanceWarningIntervalBetweenWarningsMin, value); }
        }

        private double _maintenanceWarningIntervalBetweenWarningsStep = 1;

        public double MaintenanceWarningIntervalBetweenWarningsStep
        {
            get { return _maintenanceWarningIntervalBetweenWarningsStep; }
            set { SetProperty(ref _maintenanceWarningIntervalBetweenWarningsStep, value); }
        }

        // Navigation Things
        public AsyncCommand WizardCloseCommand { get; private set; }

        public AsyncCommand WizardLeftButtonCommand { get; private set; }

        public AsyncCommand WizardRightButtonCommand { get; private set; }

        public InitialStartupForm6MaintenanceAndRelayConfigurationPageViewModel(
            INavigationService navigationService,
            INavigationHelperService navigationHelperService,
            IAppCenterCustomService appCenterService,
            IUserDialogs userDialogs,
            IPopupNavigation popupNavigation,
            IMessaging messagingPlugin,
            IFileService fileService,
            IEnumProvider enumHelper,
            IConfigurationControlUnitManager configurationControlUnitManager,
            ICockpitControlUnitManager cockpitControlUnitManager,
            ILogControlUnitManager logControlUnitManager,
            IDeviceInfoService deviceInfoService,
            IBleManager bleManager)
        : base(navigationService, navigationHelperService, appCenterService, userDialogs, popupNavigation, fileService)
        {
            _messagingPlugin = messagingPlugin;
            _enumHelper = enumHelper;
            _configurationControlUnitManager = configurationControlUnitManager;
            _cockpitControlUnitManager = cockpitControlUnitManager;
            _logControlUnitManager = logControlUnitManager;
            _deviceInfoService = deviceInfoService;
            _bleManager = bleManager;

            // Close asks for confirmation, left goes back, right validates and saves.
            WizardCloseCommand = new AsyncCommand(OnWizardClose);
            WizardLeftButtonCommand = new AsyncCommand(OnBack);
            WizardRightButtonCommand = new AsyncCommand(OnNextButton);
        }

        /// <summary>
        /// Validates the relays, reads the current device data, then writes the wizard values and
        /// shows the finish popup or an alert.
        /// </summary>
        private async Task OnNextButton()
        {
            if (WizardModel != null)
            {
                WizardErrorMessage = string.Empty;
                WizardErrorMessageVisibility = false;

                // A failed check only shows the message; nothing is sent to the device.
                if (PlausibilityCheckFailed(out string errorMessage))
                {
                    WizardErrorMessage = errorMessage;
                    WizardErrorMessageVisibility = true;
                }
                else
                {
                    // Setting all evaluated inputdata in the selected control-unit
                    UserDialogs.ShowLoading(AppResources.Alert_Message_Loading);

                    // Set the first paramters of the control unit after connection.
                    var result = await GetInitialParameters(WizardModel.SelectedDeviceUuid);
                    // Item4 is the device after restart and refetch; it can be null or not
                    // connected, which leads to the disconnect alert.
                    var selectedDevice = result.Item4;

                    // Empties the list and reopens collection, so packets that arrive from now
                    // until SaveParameters closes the window form the post-write data that
                    // SaveParameters decodes.
                    BleParameterData = new List<byte[]>();
                    ShouldAcquireNewData = true;

                    // A null device counts as disconnected through the null-conditional.
                    if (selectedDevice?.Status == ConnectionStatus.Connected)
                    {
                        await SaveParameters(result.Item4, result.Item2, result.Item3);
                    }
                    else
                    {
                        UserDialogs.HideLoading();
                        await UserDialogs.AlertAsync(AppResources.Alert_Message_BLE_DisconnectedFromDevice);
                    }

                    UserDialogs.HideLoading();
                }
            }
        }

        /// <summary>
        /// Returns the decoded init communication, parameters and log entries plus the device; the
        /// first three are null when the device is missing, cannot be read, or is no longer
        /// connected after collection.
        /// </summary>
        private async Task<Tuple<InitCommunicationTExternalEntity, List<ParameterTExternalEntity>, List<LogEntryTExternalEntity>, IDevice>> GetInitialParameters(Guid deviceUuid)
        {
            // Get control unit's characteristic
            var selectedDevice = await _bleManager.GetKnownDevice(deviceUuid);

            // An unknown UUID yields an all-null tuple, so the caller shows the disconnect alert.
            if (selectedDevice != null)
            {
                // Later steps use the instance returned by the restart, which may be null.
                selectedDevice = await _bleManager.RestartTheDevice(selectedDevice);

                if (selectedDevice != null && selectedDevice.Status == ConnectionStatus.Connected)
                {
                    // Get Characteristic to read Values
                    var readCharacteristic = await _bleManager.GetDeviceReadCharacteristic(selectedDevice);

                    // Snapshot of how many packets have arrived, used only by the polling loop.
                    var currentTackedReadData = 0;

                    if (readCharacteristic != null)
                    {
                        // Starting from an empty list keeps packets from an earlier run out of
                        // this decode.
                        BleParameterData = new List<byte[]>();

                        // Unsubscribe from old measurements (if there was any)
                        _notifyDisposable?.Dispose();

                        // Each notification goes to ReadParameters; a stream error is shown as raw
                        // exception text.
                        _notifyDisposable = readCharacteristic
                            .WhenNotificationReceived()
                            .Subscribe(
                                result => ReadParameters(result),
                                ex => UserDialogs.Alert(ex.ToString()));

                        // Set before notifications are enabled, so the first packets are not
                        // dropped.
                        ShouldAcquireNewData = true;
                        await readCharacteristic.EnableNotifications();

                        // Polls every 50 ms for up to 50 rounds, about 2.5 s, and leaves early
                        // once 100 or more packets have arrived; fewer packets after the timeout
                        // are still decoded.
                        var amountOfLoops = 50;
                        for (var i = 0; i < amountOfLoops; i++)
                        {
                            await Task.Delay(50);
                            currentTackedReadData = BleParameterData.Count;

                            if (currentTackedReadData >= 100)
                            {
                                break;
                            }
                        }

                        // Closes the window so the list stops growing before GetInitialData reads
                        // it.
                        ShouldAcquireNewData = false;
                    }
                    else
                    {
                        // Without a read characteristic, the device is returned with no data.
                        return new Tuple<InitCommunicationTExternalEntity, List<ParameterTExternalEntity>, List<LogEntryTExternalEntity>, IDevice>(null, null, null, selectedDevice);
                    }

                    // refetch selecteddevice, bugfix to resolve  the should happen state issue on ios.
                    selectedDevice = await _bleManager.GetConnectedDevice();
                    // The returned device is the refetched one; if it is gone or disconnected, no
                    // data is decoded.
                    if (selectedDevice == null || selectedDevice.Status != ConnectionStatus.Connected)
                    {
                        return new Tuple<InitCommunicationTExternalEntity, List<ParameterTExternalEntity>, List<LogEntryTExternalEntity>, IDevice>(null, null, null, selectedDevice);
                    }

                    ShouldAcquireNewData = false;
                    // Decodes every collected packet into init communication, parameters and log
                    // entries.
                    var serializedInitResult = _bleManager.GetInitialData(BleParameterData);

                    return new Tuple<InitCommunicationTExternalEntity, List<ParameterTExternalEntity>, List<LogEntryTExternalEntity>, IDevice>(serializedInitResult.Item1, serializedInitResult.Item2, serializedInitResult.Item3, selectedDevice);
                }
            }

            // Reached when no known device exists or the restart did not leave it connected.
            return new Tuple<InitCommunicationTExternalEntity, List<ParameterTExternalEntity>, List<LogEntryTExternalEntity>, IDevice>(null, null, null, selectedDevice);
        }

        /// <summary>
        /// Writes the wizard configuration, then builds the cockpit and log models from the data
        /// read before and after the write.
        /// </summary>
        private async Task SaveParameters(IDevice connectedDevice, List<ParameterTExternalEntity> initParameters, List<LogEntryTExternalEntity> initLogs)
        {
            // Get characteristic to write
            var writeCharacteristic = await _bleManager.GetDeviceWriteCharacteristic(connectedDevice);

            // Without a write characteristic, nothing is written and no message is shown; the
            // caller hides the loading indicator.
            if (writeCharacteristic != null)
            {
                // Yields several parameter lists, each sent as its own write command.
                var parameterListCollection = _configurationControlUnitManager.MapWizardModelToParameters(WizardModel, ParameterCharacteristicList);

                // Save on the control unit
                var writeSuccessfully = true;
                // An empty collection leaves writeSuccessfully true and goes straight to the
                // finish popup.
                foreach (var parameterList in parameterListCollection)
                {
                    var parameterForWritingBle = new ParametersTExternalEntity
                    {
                        Parameters = parameterList,
                    };
                    // Stops at the first failed batch, so earlier batches may already be applied
                    // when the failure alert appears.
                    writeSuccessfully = await _bleManager.WriteCommand(parameterForWritingBle, writeCharacteristic, ExternalIdOneofCaseValue.ControlUnit);

                    if (!writeSuccessfully)
                        break;
                }

                if (writeSuccessfully)
                {
                    // Closes the collection window opened in OnNextButton; BleParameterData now
                    // holds only packets received since then.
                    ShouldAcquireNewData = false;

                    // Set the parameters in the cockpit control unit for sending a mail
                    var cockpitRootModel = new CockpitControlUnitRootModel();
                    // First pass maps the parameters read before the write into a new cockpit
                    // model.
                    var parsedData = _cockpitControlUnitManager.MapParametersToModel(cockpitRootModel, initParameters);

                    // Creating a new SerilazeTresult Object and fill it with initial Data
                    var serializedResult = new List<ParameterTExternalEntity>();

                    // Each raw packet is decoded on its own and the results are concatenated in
                    // arrival order.
                    foreach (var item in BleParameterData)
                    {
                        serializedResult.AddRange(_bleManager.GetInitializeParameters(item));
                    }

                    // Second pass maps the post-write parameters onto the model produced by the
                    // first pass.
                    parsedData = _cockpitControlUnitManager.MapParametersToModel(parsedData.Item1, serializedResult);

                    ControlUnitRootModel = parsedData.Item1;

                    // Mapping for Email
                    LogRootModel = new ControlUnitLogRootModel();
                    // The log model is built only from the entries read before the write.
                    LogRootModel = _logControlUnitManager.MapParametersToWizardModel(LogRootModel, initLogs);

                    // Hidden before the popup so the loading overlay does not cover it.
                    UserDialogs.HideLoading();

                    // Left button sends the summary email; right button leaves the wizard.
                    DialogAlert = new DialogAlert
                    {
                        LeftButtonText = AppResources.InitialStartup_Wizard_Popup_Finish_SendEmail,
                        RightButtonText = AppResources.InitialStartup_Wizard_Popup_Finish_Done,
                        ContentText = AppResources.InitialStartup_Wizard_Popup_Finish_Content,
                        Title = AppResources.InitialStartup_Wizard_Popup_Finish_Title,
                        RightButtonCommand = new AsyncCommand(CloseWizardPage),
                        LeftButtonCommand = new AsyncCommand(SendEmail),
                    };

                    await PopupNavigation.PushAsync(DialogAlert, false);
                }
                else
                {
                    UserDialogs.HideLoading();
                    await UserDialogs.AlertAsync(AppResources.Alert_Message_BLE_CannotWriteData);
                }
            }
        }

        /// <summary>
        /// Builds a text summary of the wizard inputs, the cockpit values and the log. It puts the
        /// summary in the mail body and attaches it as a text file. If the device
        /// cannot send mail, only an alert is shown.
        /// </summary>
        public async Task SendEmail()
        {
            // Without mail support, only the failure alert is shown and no file is written.
            if (_messagingPlugin.EmailMessenger.CanSendEmail)
            {
                UserDialogs.ShowLoading(AppResources.Loading_Message_EmailRedirect);
                try
                {
                    // Local time, used once so the subject and the file name carry the same
                    // timestamp.
                    var date = DateTime.Now;

                    // Get current content
                    ControlUnitRootModel.FactorySerialNumber = ControlUnitRootModel.FactorySerialNumber ?? string.Empty;
                    // With serial X1, the subject is X1_ followed by the timestamp, and the file
                    // name is the same text with .txt added.
                    var emailSubject = ControlUnitRootModel.FactorySerialNumber + "_" + date.ToString("yyyyMMddhhmmss");
                    var fileName = ControlUnitRootModel.FactorySerialNumber + "_" + date.ToString("yyyyMMddhhmmss") + ".txt";

                    var filePath = FileService.GetFilePath(fileName);
                    // CRLF is the line separator except on iOS, where it is LF; all three
                    // generators get the same separator.
                    var emailBodyText = "\r\n";

                    if (_deviceInfoService.IsIos)
                    {
                        emailBodyText = "\n";
                    }

                    // Order of the text: wizard section, separator, cockpit section, separator,
                    // log section.
                    var content = _configurationControlUnitManager.GenerateEmailContent(WizardModel, emailBodyText);
                    var cockpitContent = _cockpitControlUnitManager.GenerateEmailContent(ControlUnitRootModel, emailBodyText);
                    var logContent = _logControlUnitManager.GenerateEmailContent(LogRootModel, emailBodyText);
                    content.Append(emailBodyText);
                    content.Append(cockpitContent);
                    content.Append(emailBodyText);
                    content.Append(logContent);

                    // Save file
                    FileService.WriteToAFile(filePath, content.ToString(), false);

                    // The body and the attached text/plain file carry the same text.
                    var eMail = new Plugin.Messaging.EmailMessageBuilder()
                        .Subject(emailSubject)
                        .Body(content.ToString())
                        .WithAttachment(filePath, "text/plain")
                        .Build();

                    _messagingPlugin.EmailMessenger.SendEmail(eMail);
                }
                catch (Exception e)
                {
                    // Any failure while building, saving or sending is shown as its message in an
                    // alert.
                    UserDialogs.HideLoading();
                    await UserDialogs.AlertAsync(e.Message, null, AppResources.Alert_Message_Control_Close);
                    Console.WriteLine(e);
                }
                UserDialogs.HideLoading();
            }
            else
            {
                await UserDialogs.AlertAsync(AppResources.Alert_Message_FailedToCreateMail_Message, AppResources.Alert_Message_FailedToCreateMail_Title);
            }
        }

        // Wizard Close Command
        private async Task OnWizardClose()
        {
            // Only the confirm button has a command, which leaves the wizard; the back button just
            // dismisses.
            DialogAlert = new DialogAlert
            {
                LeftButtonText = AppResources.InitialStartup_Wizard_Popup_Close_Back,
                RightButtonText = AppResources.InitialStartup_Wizard_Popup_Close_Confirm,
                ContentText = AppResources.InitialStartup_Wizard_Popup_Close_Content,
                Title = AppResources.InitialStartup_Wizard_Popup_Close_Title,
                RightButtonCommand = new AsyncCommand(CloseWizardPage),
            };

            await PopupNavigation.PushAsync(DialogAlert, false);
        }

        /// <summary>
        /// Same exit path as the close confirmation and the finish popup.
        /// </summary>
        public async Task CloseAsync()
        {
            await CloseWizardPage();
        }

        /// <summary>
        /// Disposing the subscription stops ReadParameters from receiving packets after the page is
        /// gone.
        /// </summary>
        public override void Destroy()
        {
            base.Destroy();
            _notifyDisposable?.Dispose();
        }

        /// <summary>
        /// Only the presence of the ShouldExitWizard key is checked; a page that sees it in
        /// OnNavigatedTo goes back again, so the exit passes back through the wizard.
        /// </summary>
        private async Task CloseWizardPage()
        {
            var parameters = new NavigationParameters
            {
                { "ShouldExitWizard", string.Empty },
            };

            await NavigationUtilities.GoBackAsync(NavigationService, parameters, null, false);
        }

        /// <summary>
        /// Returns the three values so the previous step can restore its state; does nothing
        /// without a WizardModel.
        /// </summary>
        private async Task OnBack()
        {
            if (WizardModel != null)
            {
                var parameters = new NavigationParameters
                {
                    { "InitialParameters", InitialParameters },
                    { "InitialStartupWizardModel", WizardModel },
                    { "ParameterCharacteristics", ParameterCharacteristicList },
                };

                await NavigationUtilities.GoBackAsync(NavigationService, parameters, null, false);
            }
        }

        #region -------------- Overrides --------------

        /// <summary>
        /// Handles the exit flag and restores state; the InitialParameters branch must run before
        /// the WizardModel branch because the relay bounds read InitialParameters.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Passes the exit request on to the previous page with the same parameters.
            if (parameters.ContainsKey("ShouldExitWizard"))
            {
                await NavigationUtilities.GoBackAsync(NavigationService, parameters, null, false);
            }

            if (parameters.ContainsKey("InitialParameters"))
            {
                InitialParameters = parameters.GetValue<List<ParameterTExternalEntity>>("InitialParameters");
                // Derives the maintenance interval slider range from the device scaling.
                SetMinimumMaximumValue();
            }

            if (parameters.ContainsKey("InitialStartupWizardModel"))
            {
                WizardModel = parameters.GetValue<InitialStartupWizardModel>("InitialStartupWizardModel");

                // Fills the picker items before the selections are set so the selected text exists
                // in the list.
                PopulateList();

                // A stored relay value whose integer exceeds the device's Scaling.Max is reset to
                // 0; with Max 3 and a stored 5, relay 0 becomes 0.
                var selectedRelays = InitialParameters.FirstOrDefault(x => x.ControlUnit == ExternalControlUnitParameterIdValue.M2mCustomRelay0Configuration);

                if (selectedRelays != null && (int)WizardModel.RelayConfigurationRelay0Value > selectedRelays.Scaling.Max)
                {
                    WizardModel.RelayConfigurationRelay0Value = 0;
                }

                // Same bound check for relay 1.
                selectedRelays = InitialParameters.FirstOrDefault(x => x.ControlUnit == ExternalControlUnitParameterIdValue.M2mCustomRelay1Configuration);

                if (selectedRelays != null && (int)WizardModel.RelayConfigurationRelay1Value > selectedRelays.Scaling.Max)
                {
                    WizardModel.RelayConfigurationRelay1Value = 0;
                }

                // Same bound check for relay 2.
                selectedRelays = InitialParameters.FirstOrDefault(x => x.ControlUnit == ExternalControlUnitParameterIdValue.M2mCustomRelay2Configuration);

                if (selectedRelays != null && (int)WizardModel.RelayConfigurationRelay2Value > selectedRelays.Scaling.Max)
                {
                    WizardModel.RelayConfigurationRelay2Value = 0;
                }

                // Bug-Fix: In case the values for controlunit are changed, and the user will change the language, we have to do this action because the resourcefile destroys the set value.
                SetRelayConfiguration(WizardModel.RelayConfigurationRelay0Value, 0);
                // Each call goes through the property setter, so WizardModel is dehumanized again
                // and the plausibility check runs after each relay, temporarily flagging relays
                // not yet set.
                SetRelayConfiguration(WizardModel.RelayConfigurationRelay1Value, 1);
                SetRelayConfiguration(WizardModel.RelayConfigurationRelay2Value, 2);
            }

            // Only needed when saving and when going back.
            if (parameters.ContainsKey("ParameterCharacteristics"))
            {
                ParameterCharacteristicList = parameters.GetValue<List<ParameterControlUnitCharacteristicExternalEntity>>("ParameterCharacteristics");
            }

            if (parameters.ContainsKey("ChainModalStack"))
            {
                // An existing chain stack, or a new one if the stored value is null, gets this
                // page pushed onto it.
                var modalChainStack = parameters.GetValue<ModalChainStack>("ChainModalStack") ?? new ModalChainStack();
                modalChainStack.Push(this);
            }
            else
            {
                // Without an incoming stack, this page starts a new chain.
                var modalChainStack = new ModalChainStack();
                modalChainStack.ChainPush(this);
            }
        }
        #endregion

        #region -------------- Helpers --------------

        /// <summary>
        /// Sets all three error flags first so each picker shows its own state, but reports only
        /// the first failing relay in order 0, 1, 2; with relay 0 set and relays 1 and 2 empty, the
        /// flags are false, true, true and the relay 1 message is returned.
        /// </summary>
        private bool PlausibilityCheckFailed(out string errorMessage)
        {
            errorMessage = string.Empty;

            Relay0HasError = String.IsNullOrEmpty(SelectedRelayConfigurationRelay0);
            Relay1HasError = String.IsNullOrEmpty(SelectedRelayConfigurationRelay1);
            Relay2HasError = String.IsNullOrEmpty(SelectedRelayConfigurationRelay2);

            if (Relay0HasError)
            {
                errorMessage = AppResources.InitialStartupForm6_MaintenanceAndRelayConfigurationPage_Relay0_ErrorMessage;
                return true;
            }

            if (Relay1HasError)
            {
                errorMessage = AppResources.InitialStartupForm6_MaintenanceAndRelayConfigurationPage_Relay1_ErrorMessage;
                return true;
            }

            if (Relay2HasError)
            {
                errorMessage = AppResources.InitialStartupForm6_MaintenanceAndRelayConfigurationPage_Relay2_ErrorMessage;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Refreshes the visible error state from PlausibilityCheckFailed; called by each relay
        /// setter.
        /// </summary>
        private void PlausibilityCheck()
        {
            WizardErrorMessage = string.Empty;
            WizardErrorMessageVisibility = false;

            if (PlausibilityCheckFailed(out string errorMessage))
            {
                WizardErrorMessage = errorMessage;
                WizardErrorMessageVisibility = true;
            }
        }

        /// <summary>
        /// Maps a picker string back to the enum and stores it in WizardModel for the given relay.
        /// </summary>
        private void SetRelayConfigurationValue(string value, int relay)
        {
            // An empty string, which is the initial state or a cleared selection, matches no
            // value; it is left to the plausibility check.
            if (WizardModel != null && !string.IsNullOrEmpty(value))
            {
                var result = value.DehumanizeTo<ControlUnitCustomRelayConfigurationValue>(); // Cannot convert value if no translation for the value can be found.

                // A relay index other than 0, 1 or 2 changes nothing.
                switch (relay)
                {
                    case 0:
                        WizardModel.RelayConfigurationRelay0Value = result;
                        break;
                    case 1:
                        WizardModel.RelayConfigurationRelay1Value = result;
                        break;
                    case 2:
                        WizardModel.RelayConfigurationRelay2Value = result;
                        break;
                }
            }
        }

        /// <summary>
        /// Reverse of SetRelayConfigurationValue: turns the stored enum into picker text and sets
        /// it through the property.
        /// </summary>
        private void SetRelayConfiguration(ControlUnitCustomRelayConfigurationValue value, int relay)
        {
            var result = value.Humanize();

            // An empty humanized string leaves the picker selection unchanged.
            if (!string.IsNullOrEmpty(result))
            {
                switch (relay)
                {
                    case 0:
                        SelectedRelayConfigurationRelay0 = result;
                        break;
                    case 1:
                        SelectedRelayConfigurationRelay1 = result;
                        break;
                    case 2:
                        SelectedRelayConfigurationRelay2 = result;
                        break;
                }
            }
        }

        /// <summary>
        /// Offers every enum value except State3_NoMethane, humanized the same way
        /// SetRelayConfiguration does, so selections match list items.
        /// </summary>
        private void PopulateList()
        {
            RelayConfigurationList = _enumHelper.PopulateList<ControlUnitCustomRelayConfigurationValue>()
                .FindAll(u => u != ControlUnitCustomRelayConfigurationValue.State3_NoMethane)
                .Select(x => x.Humanize()).ToList();
        }

        /// <summary>
        /// Converts the device's raw scaling into slider units: with Step 0.1, Max 240 and Min 10,
        /// the range becomes 1 to 24 in steps of 0.1.
        /// </summary>
        private void SetMinimumMaximumValue()
        {
            var maintenanceWarningInterval = InitialParameters.FirstOrDefault(x => x.ControlUnit == ExternalControlUnitParameterIdValue.SystemMaintenanceWarningInterval);

            if (maintenanceWarningInterval != null && maintenanceWarningInterval.Scaling != null)
            {
                // Rounding to 5 decimals removes floating-point noise from the step before it
                // scales Max and Min.
                var step = Math.Round(maintenanceWarningInterval.Scaling.Step, 5);
                var max = maintenanceWarningInterval.Scaling.Max * step;
                var min = maintenanceWarningInterval.Scaling.Min * step;

                // If the scaled max is not above the scaled min, the current Max is kept.
                if (max > min)
                {
                    if (max > MaintenanceWarningIntervalBetweenWarningsMin)
                    {
                        MaintenanceWarningIntervalBetweenWarningsMax = max;
                    }
                    else
                    {
                        MaintenanceWarningIntervalBetweenWarningsMin = min;
                        MaintenanceWarningIntervalBetweenWarningsMax = max;
                    }
                }

                // Min and Step are applied whenever scaling exists, regardless of the max
                // comparison.
                MaintenanceWarningIntervalBetweenWarningsMin = min;
                MaintenanceWarningIntervalBetweenWarningsStep = step;

                var unitText = _enumHelper.GetWizardUnitText(maintenanceWarningInterval.Unit);
                // Falls back to the current unit label when the device unit has no text.
                MaintenanceWarningIntervalBetweenWarningsUnit = string.IsNullOrEmpty(unitText) ? MaintenanceWarningIntervalBetweenWarningsUnit : unitText;
            }
        }

        /// <summary>
        /// Notification handler: stores each raw packet while the collection window is open;
        /// decoding happens later in GetInitialData and SaveParameters.
        /// </summary>
        private void ReadParameters(CharacteristicGattResult result)
        {
            if (result.Data != null && ShouldAcquireNewData)
            {
                // Get Buffer
                var buffer = result.Data;

                BleParameterData.Add(buffer);
            }
        }
        #endregion
    }
}
