/*
 * Drives the Dismessa main page: menu toggling, navigation to the log and configuration pages, a
 * lost-connection popup, and sharing a device report by email. The constructor subscribes to the
 * connection-lost, connection-established and configuration-navigation events and keeps the
 * tokens, which Destroy releases once. A lost connection pushes a single popup, and a later
 * established connection removes it. Sharing first reads every RecordId from the device in batches
 * of ten and applies them to DismessaDeviceItem. It then writes a plain-text report to a file and
 * sends an email that carries the same text as its body and as an attachment.
 */
namespace AlvaNex.ViewModels.Dismessa
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;
    using Acr.UserDialogs;
    using Common.Enum.Dismessa;
    using CustomControls;
    using Entities;
    using Events;
    using Google.Protobuf.Collections;
    using ItemModels;
    using Localization.Resources;
    using Localization.Resources.eControl;
    using Common.Utilities;
    using Common.Utilities.Abstractions;
    using Managers;
    using Plugin.Messaging;
    using Prism.Events;
    using Prism.Navigation;
    using Rg.Plugins.Popup.Contracts;
    using Xamarin.CommunityToolkit.ObjectModel;
    using RecordId = Common.Enum.Dismessa.RecordId;

    public class DismessaPageViewModel : ViewModelBase, IDismessaPageViewModel
    {
        private readonly IUserDialogs _dialogs;
        private readonly IEventAggregator _eventAggregator;
        private readonly IPopupNavigation _popupNavigation;
        private readonly ISettingsManager _settingsManager;
        private readonly INavigationService _navigationService;
        private readonly IMessaging _messaging;
        private readonly IDismessaDeviceModel _dismessaDeviceModel;
        private readonly IFileService _fileService;

        /// <summary>
        /// Kept so that Destroy can unsubscribe exactly the handlers added in the constructor.
        /// </summary>
        private readonly SubscriptionToken _connectionLostSubToken;
        private readonly SubscriptionToken _connectionEstablishedSubToken;
        private readonly SubscriptionToken _dismessaConfigurationNavigationToken;

        /// <summary>
        /// Created empty in the constructor and handed to the log page by NavigateToDismessaLog.
        /// </summary>
        protected internal LogJournal LogJournal;
        protected internal LogJournal AlarmJournal;
        protected internal LogJournal WarningJournal;
        /// <summary>
        /// True only between a completed popup push and CloseLostConnectionAlertDialog;
        /// OnConnectionEstablishedAsync requires it before removing the popup.
        /// </summary>
        protected internal bool IsDialogAlertDisplayed;

        /// <summary>
        /// Starts true and is cleared by the first Destroy, so later Destroy calls return without
        /// unsubscribing again.
        /// </summary>
        private bool _disposing = true;
        private AsyncCommand _toggleMenuCommand;
        private DismessaDeviceItemModel _dismessaDeviceItem;
        private DialogAlertSingle _lostConnectionAlertDialog;

        public DismessaPageViewModel(IUserDialogs dialogs, IEventAggregator eventAggregator, IPopupNavigation popupNavigation, ISettingsManager settingsManager,
            INavigationService navigationService, IMessaging messaging, IDismessaDeviceModel dismessaDeviceModel, IFileService fileService)
        {
            _dialogs = dialogs;
            _eventAggregator = eventAggregator;
            _popupNavigation = popupNavigation;
            _settingsManager = settingsManager;
            _navigationService = navigationService;
            _messaging = messaging;
            _dismessaDeviceModel = dismessaDeviceModel;
            _fileService = fileService;

            // The handlers are async lambdas wrapped as Action, so the event aggregator starts
            // them without awaiting their completion.
            _connectionLostSubToken = _eventAggregator.GetEvent<ConnectionLostEvent>().Subscribe(ConnectionLostAction());
            _connectionEstablishedSubToken = _eventAggregator.GetEvent<ConnectionEstablishedEvent>().Subscribe(ConnectionEstablishedAction());
            // Configuration navigation events go straight to Navigate through the Action handler.
            _dismessaConfigurationNavigationToken = _eventAggregator.GetEvent<DismessaConfigurationEvent>().Subscribe(Action);

            NavigateCommand = new AsyncCommand<NavigationItemModel>(Navigate, allowsMultipleExecutions: false);
            NavigateToDismessaLogCommand = new AsyncCommand(NavigateToDismessaLog, allowsMultipleExecutions: false);
            BackCommand = new AsyncCommand(OnBack, allowsMultipleExecutions: false);

            LogJournal = new LogJournal();
            AlarmJournal = new LogJournal();
            WarningJournal = new LogJournal();

            ShareCommand = new AsyncCommand(OnShare, allowsMultipleExecutions: false);

            // Created here so DismessaDeviceItem is not null when sharing, even if nothing else
            // has assigned it.
            _dismessaDeviceItem = new DismessaDeviceItemModel();
        }

        private Action ConnectionEstablishedAction()
        {
            return async () => { await OnConnectionEstablishedAsync(); };
        }

        private Action ConnectionLostAction()
        {
            return async () => { await OnConnectionLostAsync(); };
        }

        public AsyncCommand<NavigationItemModel> NavigateCommand { get; }

        public AsyncCommand NavigateToDismessaLogCommand { get; }

        public AsyncCommand BackCommand { get; }

        public AsyncCommand ShareCommand { get; }

        /// <summary>
        /// Created lazily on first access. CanToggle always allows it, and any exception is shown
        /// by OnToggleCommandException.
        /// </summary>
        public AsyncCommand ToggleMenuCommand => _toggleMenuCommand ??= new AsyncCommand(OnToggleCommandAsync, CanToggle, OnToggleCommandException);

        public DismessaDeviceItemModel DismessaDeviceItem
        {
            get => _dismessaDeviceItem;
            set => SetProperty(ref _dismessaDeviceItem, value);
        }

        protected virtual void OnToggleCommandException(Exception ex)
        {
            _dialogs.Alert(ex.Message, AppResources.Alert_Message_Control_Close, null);
        }

        protected virtual async Task OnToggleCommandAsync()
        {
            // Only publishes the event; the awaited completed task just gives the method an async
            // body.
            _eventAggregator.GetEvent<HamburgerTappedEvent>().Publish();
            await Task.CompletedTask;
        }

        protected virtual bool CanToggle(object arg)
        {
            return true;
        }

        public virtual async Task OnConnectionLostAsync()
        {
            // The stored manual-disconnect flag, read at the moment of the event, picks which
            // message the popup shows.
            bool isManuallyDisconnected = _settingsManager.GetValue<bool>("IsBluetoothManualDisconnect");
            await ShowLostConnectionDialog(isManuallyDisconnected);
        }

        public DialogAlertSingle LostConnectionAlertDialog
        {
            get => _lostConnectionAlertDialog;
            set => SetProperty(ref _lostConnectionAlertDialog, value);
        }

        internal async Task ShowLostConnectionDialog(bool isManuallyDisconnected)
        {
            // Keeps to one popup: the property stays non-null until CloseLostConnectionAlertDialog
            // or Destroy clears the field, so repeated loss events return here.
            if (LostConnectionDialogIsShown())
            {
                return;
            }

            string message = GetAlertMessage(isManuallyDisconnected);

            LostConnectionAlertDialog = new DialogAlertSingle
            {
                Title = AppResources.Alert_MessageHeader_BLE_LostConnection,
                ContentText = message,
                ButtonText = AppResources.Alert_Message_OK,
                ButtonCommand = new AsyncCommand(async () =>
                {
                    const string navigationPath = "/TalrovelMasterDetailPage/NavigationPage/HomePage";
                    await NavigationUtilities.NavigateAsync(_navigationService, navigationPath, null, true, false);
                })
            };

            await _popupNavigation.PushAsync(LostConnectionAlertDialog, false);
            // Set only after PushAsync completes; OnConnectionEstablishedAsync checks it before
            // removing the page.
            IsDialogAlertDisplayed = true;
        }

        /// <summary>
        /// True gives the manual-disconnect text, false gives the generic lost-connection body.
        /// </summary>
        internal static string GetAlertMessage(bool isManuallyDisconnected)
        {
            return isManuallyDisconnected
                ? AppResources.Alert_Message_BLE_ManualDisconnect
                : AppResources.Alert_MessageBody_BLE_LostConnection;
        }

        /// <summary>
        /// Tests only whether a dialog object exists, not whether it is still on screen.
        /// </summary>
        internal bool LostConnectionDialogIsShown()
        {
            return LostConnectionAlertDialog != null;
        }

        public virtual async Task OnConnectionEstablishedAsync()
        {
            // Closes the popup only if it exists and IsDialogAlertDisplayed is set, which
            // ShowLostConnectionDialog does once the popup is pushed.
            if (LostConnectionDialogIsShown() && IsDialogAlertDisplayed)
            {
                await CloseLostConnectionAlertDialog();
            }
        }

        protected virtual async Task CloseLostConnectionAlertDialog()
        {
            // Clearing the field makes LostConnectionDialogIsShown return false, so the next lost
            // connection can push a new popup.
            await _popupNavigation.RemovePageAsync(_lostConnectionAlertDialog);
            _lostConnectionAlertDialog = null;
            IsDialogAlertDisplayed = false;
        }

        public override void Destroy()
        {
            if (!_disposing)
            {
                return;
            }

            // Drops the popup reference before removing all three subscriptions.
            _lostConnectionAlertDialog = null;

            _eventAggregator.GetEvent<ConnectionEstablishedEvent>().Unsubscribe(_connectionEstablishedSubToken);
            _eventAggregator.GetEvent<ConnectionLostEvent>().Unsubscribe(_connectionLostSubToken);
            _eventAggregator.GetEvent<DismessaConfigurationEvent>().Unsubscribe(_dismessaConfigurationNavigationToken);

            _disposing = false;
        }

        private async Task NavigateToDismessaLog()
        {
            // The three journal instances are passed as they are, under fixed keys.
            NavigationParameters parameters = new NavigationParameters
            {
                {"LogJournal", LogJournal},
                {"AlarmJournal", AlarmJournal},
                {"WarningJournal", WarningJournal},
            };

            await _navigationService.NavigateAsync("DismessaRootPage", parameters, useModalNavigation: true, animated: false);
        }

        /// <summary>
        /// The subscription needs a void-returning handler, so this async void method forwards each
        /// event item to Navigate.
        /// </summary>
        private async void Action(NavigationItemModel item)
        {
            await Navigate(item);
        }

        private async Task Navigate(NavigationItemModel item)
        {
            try
            {
                // Publishes a copy of the item with IsModalNavigation forced to true, whatever the
                // incoming item set; the navigation is left to the MasterNavigationEvent
                // subscribers.
                _eventAggregator.GetEvent<MasterNavigationEvent>().Publish(
                    new NavigationItemModel
                    {
                        NavigationPath = item.NavigationPath,
                        Parameters = item.Parameters,
                        IsModalNavigation = true
                    });
            }
            catch (Exception e)
            {
                // Reached by exceptions raised while building or publishing the copy, for example
                // a null item; the error is logged and shown in an alert.
                Console.WriteLine(e);
                await _dialogs.AlertAsync(e.Message, null, AppResources.Alert_Message_Control_Close);
            }
        }

        private async Task OnBack()
        {
            await NavigationUtilities.GoBackAsync(_navigationService);
        }

        private async Task OnShare()
        {
            // FetchAllRecords catches its own errors, so the report is still built from whatever
            // values DismessaDeviceItem already holds.
            await FetchAllRecords();

            // When email cannot be sent, no file is written and only an alert is shown.
            if (_messaging.EmailMessenger.CanSendEmail)
            {
                DateTime dateNow = DateTime.Now;

                // The hh specifier is the 12-hour hour, so a morning and an afternoon time with
                // the same clock hour give the same digits. The name also serves as the email
                // subject.
                string fileName = $@"{DismessaDeviceItem.ProductName}_{dateNow:yyyyMMddhhmmss}";

                StringBuilder builder = GenerateEmailContent(DismessaDeviceItem);

                string fileNameWithExt = $@"{fileName}.txt";

                // The report is saved to a file under the file service's path so it can be
                // attached as well as placed in the body.
                var outputFilePath = _fileService.GetFilePath(fileNameWithExt);
                _fileService.WriteToAFile(outputFilePath, builder.ToString(), false);

                var email = new EmailMessageBuilder()
                    .Subject(fileName)
                    .Body(builder.ToString())
                    .WithAttachment(outputFilePath, "text/plain")
                    .Build();

                _messaging.EmailMessenger.SendEmail(email);
            }
            else
            {
                await _dialogs.AlertAsync("Cannot Send Email", AppResources.Alert_Message_Control_Close);
            }
        }

        private async Task FetchAllRecords()
        {
            try
            {
                IsBusy = true;

                // Enum.GetValues returns every RecordId sorted by numeric value, so the requests
                // cover the whole enum in that order.
                List<RecordId> allRecords = Enum.GetValues(typeof(RecordId)).Cast<RecordId>().ToList();

                RepeatedField<Record> records = new RepeatedField<Record>();

                // Requests go out in groups of at most ten ids. For example, 23 ids give batches
                // of 10, 10 and 3: at i = 20, the test 30 < 23 fails, so count = 23 - 20. Zero ids
                // send no request.
                for (int i = 0; i < allRecords.Count; i += 10)
                {
                    int count = i + 10 < allRecords.Count
                        ? 10
                        : allRecords.Count - i;

                    List<RecordId> sublist = allRecords.GetRange(i, count);
                    // Each batch is awaited before the next one is requested, so the reads run one
                    // after another.
                    records.AddRange(await _dismessaDeviceModel.ReadDummyDataAsync(sublist));
                }

                // Records are applied only after every batch has succeeded; a failure in any batch
                // jumps to the catch and leaves the item unchanged.
                foreach (var record in records)
                {
                    DismessaDeviceItem.UpdateRecord(record);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                await _dialogs.AlertAsync("Could not fetch all records.");
            }
            finally
            {
                // Resets IsBusy on both success and failure.
                IsBusy = false;
            }
        }

        private static StringBuilder GenerateEmailContent(DismessaDeviceItemModel dismessaDeviceItemModel)
        {
            // CRLF line endings are used for both the file and the email body.
            const string rowDelimeter = "\r\n";

            var builder = new StringBuilder();

            builder.Append(Resources.info + $@" {rowDelimeter}");
            builder.Append(Resources.product_name + $@": {dismessaDeviceItemModel.ProductName}{rowDelimeter}");
            builder.Append(Resources.product_number + $@": {dismessaDeviceItemModel.ProductNumber}{rowDelimeter}");
            builder.Append(Resources.serial_number + $@": {dismessaDeviceItemModel.SerialNumber}{rowDelimeter}");
            builder.Append(Resources.production_date + $@": {dismessaDeviceItemModel.ProductionDate}{rowDelimeter}");
            builder.Append(Resources.protocol_version + $@": {dismessaDeviceItemModel.ProtocolVersion}{rowDelimeter}");
            builder.Append(Resources.firmware_version_hmi + $@": {dismessaDeviceItemModel.FirmwareVersionHmi}{rowDelimeter}");
            builder.Append(Resources.firmware_version_io + $@": {dismessaDeviceItemModel.FirmwareVersionIo}{rowDelimeter}");
            builder.Append(Resources.pump_support + $@": {dismessaDeviceItemModel.PumpSupport}{rowDelimeter}");
            builder.Append(rowDelimeter);

            builder.Append(Resources.settings + $@" {rowDelimeter}");
            // Enum.GetName returns null for a value with no matching name, and the interpolation
            // renders that null as an empty string.
            builder.Append(Resources.p1_mode + $@": {Enum.GetName(typeof(PumpMode), dismessaDeviceItemModel.Pump1AutoMode)}{rowDelimeter}");
            builder.Append(Resources.p2_mode + $@": {Enum.GetName(typeof(PumpMode), dismessaDeviceItemModel.Pump2AutoMode)}{rowDelimeter}");
            builder.Append(Resources.sensor_type + $@": {Enum.GetName(typeof(SensorType), dismessaDeviceItemModel.SensorType)}{rowDelimeter}");
            builder.Append(Resources.pressure_sensor_resolution + $@": {dismessaDeviceItemModel.PressureSensorResolution}{rowDelimeter}");
            builder.Append(Resources.button_lock + $@": {Enum.GetName(typeof(ButtonLock), dismessaDeviceItemModel.ButtonLock)}{rowDelimeter}");
            builder.Append(rowDelimeter);

            builder.Append($@"Status {rowDelimeter}");
            builder.Append(Resources.system_status + $@": {Enum.GetName(typeof(SystemStatus), dismessaDeviceItemModel.SystemStatus)}{rowDelimeter}");
            builder.Append(Resources.p1_status + $@": {Enum.GetName(typeof(PumpStatus), dismessaDeviceItemModel.Pump1Status)}{rowDelimeter}");
            builder.Append(Resources.p2_status + $@": {Enum.GetName(typeof(PumpStatus), dismessaDeviceItemModel.Pump2Status)}{rowDelimeter}");
            builder.Append(Resources.date_time + $@": {dismessaDeviceItemModel.UtcTimeDisplay}{rowDelimeter}");
            builder.Append(Resources.system_pending_error + $@": {Enum.GetName(typeof(SystemPendingError), dismessaDeviceItemModel.SystemPendingError)}{rowDelimeter}");
            // Pump pending errors are also named through the SystemPendingError enum.
            builder.Append(Resources.p1_pending_error + $@": {Enum.GetName(typeof(SystemPendingError), dismessaDeviceItemModel.Pump1PendingError)}{rowDelimeter}");
            builder.Append(Resources.p2_pending_error + $@": {Enum.GetName(typeof(SystemPendingError), dismessaDeviceItemModel.Pump2PendingError)}{rowDelimeter}");
            builder.Append(Resources.water_level_range + $@": {dismessaDeviceItemModel.WaterLevelRange}{rowDelimeter}");
            builder.Append(Resources.water_level_position + $@": {dismessaDeviceItemModel.WaterLevelPosition}{rowDelimeter}");
            builder.Append(Resources.switch_sensor_off_status + $@": {Enum.GetName(typeof(SwitchSensorStatus), dismessaDeviceItemModel.SwitchSensorOffStatus)}{rowDelimeter}");
            builder.Append(Resources.switch_sensor_level1_status + $@": {Enum.GetName(typeof(SwitchSensorStatus), dismessaDeviceItemModel.SwitchSensorLevel1Status)}{rowDelimeter}");
            builder.Append(Resources.switch_sensor_level2_status + $@": {Enum.GetName(typeof(SwitchSensorStatus), dismessaDeviceItemModel.SwitchSensorLevel2Status)}{rowDelimeter}");
            builder.Append(Resources.switch_sensor_high_status + $@": {Enum.GetName(typeof(SwitchSensorStatus), dismessaDeviceItemModel.SwitchSensorHighStatus)}{rowDelimeter}");
            builder.Append(Resources.operation_time + $@": {dismessaDeviceItemModel.OperationTime}{rowDelimeter}");
            builder.Append(Resources.p1_run_count + $@": {dismessaDeviceItemModel.Pump1RunCount}{rowDelimeter}");
            builder.Append(Resources.p2_run_count + $@": {dismessaDeviceItemModel.Pump2RunCount}{rowDelimeter}");

            // Returned as a builder; OnShare calls ToString on it twice, once for the file and
            // once for the email body.
            return builder;
        }
    }
}
