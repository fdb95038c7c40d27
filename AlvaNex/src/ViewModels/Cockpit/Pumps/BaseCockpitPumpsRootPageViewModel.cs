/*
 * Base for pump cockpit root pages; it handles Bluetooth connection changes and sharing data by
 * email. OnConnectionEstablished and OnConnectionLost share a one-slot semaphore taken with a zero
 * timeout, so a handler that arrives while the other holds the slot returns at once instead of
 * queueing. A loss that is not an intentional reconnect reads the manual-disconnect setting, tears
 * down characteristic notifications and subscriptions, then calls AlertUserOfLostConnection, which
 * does nothing here. Re-establishing the connection clears the reconnect flag and removes the
 * lost-connection popup. OnShare builds a body from a subclass hook plus the pump log, writes it
 * to a text file, and sends both through the platform mail client.
 */
using Acr.UserDialogs;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.Services;
using Prism.Events;
using Prism.Navigation;
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.ObjectModel;

using AlvaNex.CustomControls;
using AlvaNex.Common.PageModels.Log.Pump;
using Plugin.BluetoothLE;
using AlvaNex.Common.Utilities;
using AlvaNex.Managers.Abstractions;
using AlvaNex.Managers;
using AlvaNex.Localization.Resources;
using Rg.Plugins.Popup.Contracts;
using Xamarin.Essentials;
using Plugin.Messaging;
using AlvaNex.Common.PageModels.Cockpit.Pump;

namespace AlvaNex.ViewModels.Cockpit.Pumps
{
    public class BaseCockpitPumpsRootPageViewModel : ViewModelBase
    {
        #region services
            //to enable alert of lost connection
        private readonly IPopupNavigation _popupNavigation;
        private readonly ISettingsManager _settingsManager;
        private readonly IBleManager _bleManager;
        private readonly IMessaging _messagingPlugin;
        private readonly IFileService _fileService;
        private readonly ILogPumpManager _logPumpManager;
        #endregion

        #region fields
        /// <summary>
        /// The popup shown for a lost connection. RemoveAlertForLostConnection dismisses it and
        /// sets it back to null.
        /// </summary>
        private DialogAlertSingle _lostConnectionAlertDialog;
            //to disable view of failure code help when it is already shown
        private bool _canExecuteCommand = true;
        #endregion

        #region never changed but want to check
        /// <summary>
        /// Allows at most one holder. WaitAsync(0) does not wait; it returns false immediately when
        /// the slot is taken.
        /// </summary>
        private readonly SemaphoreSlim _connectionManagementThrottle = new SemaphoreSlim(1, 1);
        #endregion

        #region constructor
        public BaseCockpitPumpsRootPageViewModel(
            INavigationService navigationService
            , INavigationHelperService navigationHelperService
            , IAppCenterCustomService appCenterService
            , IUserDialogs userDialogs
            , IEventAggregator eventAggregator
            , IDeviceInfoService deviceInfoService
            , ICockpitManager cockpitManager
            , IPopupNavigation popupNavigation
            , ISettingsManager settingsManager
            , IBleManager bleManager
            , IMessaging messagingPlugin
            , IFileService fileService
            , ILogPumpManager logPumpManager) : base(navigationService, navigationHelperService, appCenterService, userDialogs, eventAggregator, deviceInfoService,
                cockpitManager)
        {
            _popupNavigation = popupNavigation;
            _settingsManager = settingsManager;
            _bleManager = bleManager;
            _messagingPlugin = messagingPlugin;
            _fileService = fileService;
            _logPumpManager = logPumpManager;
        }
        #endregion

        #region binding properties
        public virtual DialogAlertSingle LostConnectionAlertDialog
        {
            get => _lostConnectionAlertDialog;
            set => SetProperty(ref _lostConnectionAlertDialog, value);
        }

        public virtual bool CanExecuteCommand
        {
            get => _canExecuteCommand;
            set => SetProperty(ref _canExecuteCommand, value);
        }
        /// <summary>
        /// The log data that OnShare passes to the log manager to build the second half of the
        /// email.
        /// </summary>
        public virtual PumpLogRootModel LogRootModel { get; set; }
        #endregion

        #region never changed but want to check
        /// <summary>
        /// When true, OnConnectionLost skips the teardown and the alert. OnConnectionEstablished
        /// resets it to false.
        /// </summary>
        protected virtual bool IsIntentionallyReconnecting { get; set; }
        /// <summary>
        /// The characteristic and the two subscriptions are all cleared by
        /// UnsubscribeFromCharacteristicNotifications.
        /// </summary>
        protected virtual IGattCharacteristic Characteristic { get; set; }
        protected virtual IDisposable NotifyDisposable { get; set; }
        protected virtual IDisposable DeviceStatusDisposable { get; set; }
        #endregion

        #region bluetooth
        protected virtual async Task OnConnectionEstablished()
        {
            // Don't allow a connection in progress to be blown away, and don't throw an error if we're already displaying whatever overlay we need.
            if (!await _connectionManagementThrottle.WaitAsync(0))
            {
                return;
            }

            try
            {
                // Resetting the flag means a later drop is treated as a real loss.
                IsIntentionallyReconnecting = false;
                await RemoveAlertForLostConnection();
            }
            finally
            {
                // Releasing in finally keeps the slot free even if removing the popup throws.
                _connectionManagementThrottle.Release();
            }
        }

        /// <summary>
        /// The null check makes repeated calls do nothing. Clearing the property afterwards stops a
        /// second call from trying to remove the same page again.
        /// </summary>
        public virtual async Task RemoveAlertForLostConnection()
        {
            if (LostConnectionAlertDialog != null)
            {
                await _popupNavigation.RemovePageAsync(LostConnectionAlertDialog);
                LostConnectionAlertDialog = null;
            }
        }

        protected virtual async Task OnConnectionLost()
        {
            // Don't allow a connection in progress to be blown away, and don't throw an error if we're already displaying whatever overlay we need.
            if (!await _connectionManagementThrottle.WaitAsync(0))
            {
                return;
            }

            // The slot was already taken above, so it must be released before this early return.
            if (IsIntentionallyReconnecting)
            {
                _connectionManagementThrottle.Release();
                return;
            }

            // The setting is read before the alert, so an override of AlertUserOfLostConnection
            // sees the current value of IsManualDisconnect.
            IsManualDisconnect = _settingsManager.GetValue<bool>("IsBluetoothManualDisconnect");
            await UnsubscribeFromCharacteristicNotifications();
            await AlertUserOfLostConnection();

            _connectionManagementThrottle.Release();
        }

        protected virtual async Task UnsubscribeFromCharacteristicNotifications()
        {
            try
            {
                // Notifications are turned off only if the characteristic reports notifying and
                // the device still reports Connected; otherwise the device call is skipped.
                if (Characteristic?.IsNotifying == true)
                {
                    var connectedDevice = await _bleManager.GetConnectedDevice();
                    if (connectedDevice != null && connectedDevice.Status == ConnectionStatus.Connected)
                    {
                        await Characteristic.DisableNotifications();
                    }
                }
            }
            catch (Exception)
            {
                // Any exceptions thrown here are probably do to the connection being lost, or not having been established to begin with
            }
            finally
            {
                // Errors from disposing are swallowed, so Characteristic is still cleared below.
                try
                {
                    NotifyDisposable?.Dispose();
                    NotifyDisposable = null;

                    DeviceStatusDisposable?.Dispose();
                    DeviceStatusDisposable = null;
                }
                catch (Exception)
                {
                }

                // With Characteristic null, the next IsNotifying check evaluates to false and the
                // device is not contacted.
                Characteristic = null;
            }

        }

        /// <summary>
        /// Does nothing here; derived classes override it to show the lost-connection popup.
        /// </summary>
        public virtual async Task AlertUserOfLostConnection()
        {
            await Task.CompletedTask;
        }

        /// <summary>
        /// CanExecuteCommand blocks the failure code help while the email is being prepared. It is
        /// turned back on at the end, also after an exception while building the mail is alerted.
        /// </summary>
        protected virtual async Task OnShare()
        {
            // disable view of failure code help
            CanExecuteCommand = false;

            // If the device cannot send email, the user gets a failure alert and nothing is built.
            if (_messagingPlugin.EmailMessenger.CanSendEmail)
            {
                UserDialogs.ShowLoading(AppResources.Loading_Message_EmailRedirect);

                try
                {
                    var serialNumber = GetAndSetRootModelSerialNumber();

                    var dateTime = DateTime.Now;
                    // The subject and the file name use the same captured time, so they match. For
                    // example, serial "X" gives "X_" followed by 14 time digits, plus ".txt" for
                    // the file.
                    var mailSubject = string.Format("{0}_{1:yyyyMMddhhmmss}", serialNumber, dateTime);
                    var fileName = string.Format("{0}_{1:yyyyMMddhhmmss}.txt", serialNumber, dateTime);
                    var filePath = _fileService.GetFilePath(fileName);

                    // Line breaks default to CRLF; iOS uses LF instead.
                    var newLine = "\r\n";
                    if (DeviceInfoService.IsIos)
                    {
                         newLine = "\n";
                    }
                
                    // The body is the subclass content first, then a blank line, then the pump log
                    // text.
                    StringBuilder mailBodyText = GetCockpitPumpsGeneratedEmailContentStringBuilder(newLine);
                    StringBuilder logPumpText = _logPumpManager.GenerateEmailContent(LogRootModel, newLine);
                    mailBodyText.Append(newLine);
                    mailBodyText.Append(logPumpText);

                    _fileService.WriteToAFile(filePath, mailBodyText.ToString(), false);

                    var email = new EmailMessageBuilder()
                        .Subject(mailSubject)
                        .Body(mailBodyText.ToString())
                        .WithAttachment(filePath, "text/plain")
                        .Build();

                    // Hands the message, with the file attached, to the platform mail client.
                    _messagingPlugin.EmailMessenger.SendEmail(email);
                }
                catch (Exception ex)
                {
                    UserDialogs.HideLoading();
                    await UserDialogs.AlertAsync(ex.Message, null, AppResources.Alert_Message_Control_Close);
                    Console.WriteLine(ex);
                }
                // Runs after the try, so the loading overlay is hidden on the success path as
                // well.
                UserDialogs.HideLoading();
            }
            else
            {
                await UserDialogs.AlertAsync(
                    message: AppResources.Alert_Message_FailedToCreateMail_Message, 
                    title: AppResources.Alert_Message_FailedToCreateMail_Title);
            }

            // enable view of failure code help
            CanExecuteCommand = true;
        }

        /// <summary>
        /// Both hooks return empty values here. With the default serial number, the subject and
        /// file name start with "_".
        /// </summary>
        protected virtual StringBuilder GetCockpitPumpsGeneratedEmailContentStringBuilder(string newLine)
        {
            return new StringBuilder();
        }
        protected virtual string GetAndSetRootModelSerialNumber()
        {
            return string.Empty;
        }
        #endregion
    }
}
