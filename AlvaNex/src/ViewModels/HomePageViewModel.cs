/*
 * Drives the home screen. Each tap command hides the keyboard and publishes a
 * HamburgerMenuItemExecuteEvent, so a separate subscriber does the actual navigation.
 * Connection-lost and connection-established events update IsConnected and show or remove a single
 * lost-connection popup. Both connection handlers share one SemaphoreSlim, so an event that
 * arrives while the other handler is running is dropped. OnNavigatedTo reads persisted settings,
 * may show a one-time new-feature popup, runs the update handler and may start a firmware update.
 * HomePageStaticFunctions keeps dialog creation in settable Func properties that its Async
 * wrappers invoke.
 */
using System;
using System.Security.Cryptography;
using System.Windows.Input;
using Xamarin.CommunityToolkit.ObjectModel;
using Plugin.BluetoothLE;
using Plugin.Messaging;
using System.Threading;
using Xamarin.Essentials;
using System.Reactive.Linq;
using AlvaNex.CustomControls;
using AlvaNex.DataObjects;
using AlvaNex.Common;
using AlvaNex.Common.Constants;
using AlvaNex.Common.Enum;
using AlvaNex.Common.Utilities;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.Entities;
using AlvaNex.Entities.DocumentSearch;
using AlvaNex.Events;
using AlvaNex.ItemModels;
using AlvaNex.Localization.Resources;
using AlvaNex.Managers;
using AlvaNex.Managers.Abstractions;
using AlvaNex.Resources.HelpViews;
using AlvaNex.Services;
using Xamarin.Forms;
using Acr.UserDialogs;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Talrovel = AlvaNex.Localization.Resources;

namespace AlvaNex.ViewModels
{
    /// <summary>
    /// Each dialog is built inside a settable static Func, so assigning a new delegate changes how
    /// every later call through the matching Async wrapper builds and pushes its dialog.
    /// </summary>
    internal static class HomePageStaticFunctions
    {
        /// <summary>
        /// Builds a one-button dialog whose body is a GtcContentView loading the given URL, then
        /// pushes it with animation off; the dialog is not stored anywhere, so only the popup stack
        /// holds it.
        /// </summary>
        internal static Func<IPopupNavigation, AsyncCommand, string, string, string, System.Threading.Tasks.Task>
            ShowDialogAlertSingleContentFunc { get; set; } = (navigation, buttonCommand, title, buttonText, gtcContentViewUrl) =>
            {
                var dialog = new CustomControls.DialogAlertSingleContent
                {
                    ButtonText = buttonText,
                    Title = title,
                    ButtonCommand = buttonCommand,
                    View = new GtcContentView()
                    {
                        Url = gtcContentViewUrl
                    }
                };

                return navigation.PushAsync(dialog, false);
            };

        /// <summary>
        /// Assigns the dialog to viewModel.DialogAlert before pushing it, so the view model keeps a
        /// reference to the popup on screen. Only the right button receives a command; the left
        /// button gets text only.
        /// </summary>
        internal static Func<IPopupNavigation, IHomePageViewModel, ICommand, string, string, string, string,
                System.Threading.Tasks.Task>
            ShowDialogAlertFunc { get; set; } = (popupNavigation, viewModel, rightButtonCommand, title, contentText, leftButtonText,
                rightButtonText) =>
            {
                viewModel.DialogAlert = new DialogAlert
                {
                    LeftButtonText = leftButtonText,
                    RightButtonText = rightButtonText,
                    ContentText = contentText,
                    Title = title,
                    RightButtonCommand = rightButtonCommand
                };

                return popupNavigation.PushAsync(viewModel.DialogAlert, false);
            };

        /// <summary>
        /// Stores the dialog in viewModel.DialogAlertSingle and sets no ButtonCommand, so the
        /// button has no extra action bound to it.
        /// </summary>
        internal static Func<IPopupNavigation, IHomePageViewModel, string, string, string, System.Threading.Tasks.Task>
            ShowPumpReplacementUpdateDialogAlertFunc { get; set; } = (navigation, viewModel, title, contentText, buttonText) =>
            {
                viewModel.DialogAlertSingle = new CustomControls.DialogAlertSingle()
                {
                    Title = title,
                    ContentText = contentText,
                    ButtonText = buttonText
                };

                return navigation.PushAsync(viewModel.DialogAlertSingle, false);
            };

        /// <summary>
        /// Title, content and button text are fixed literals here rather than AppResources lookups,
        /// so this dialog text is not localized.
        /// </summary>
        internal static Func<IPopupNavigation, System.Threading.Tasks.Task>
            ShowFirmwareUpdateDialogFunc { get; set; } = (navigation) =>
            {
                var dialog = new CustomControls.DialogAlertSingle
                {
                    Title = "Firmware Update",
                    ContentText = "This feature is put on hold.",
                    ButtonText = "close"
                };

                return navigation.PushAsync(dialog, false);
            };

        /// <summary>
        /// Unlike the two wrappers below, this one has no argument checks; a null navigation only
        /// fails when the Func calls PushAsync on it.
        /// </summary>
        internal static System.Threading.Tasks.Task ShowDialogAlertSingleContentAsync(IPopupNavigation navigation,
            AsyncCommand buttonCommand,
            string title,
            string buttonText,
            string gtcContentViewUrl)
        {
            return ShowDialogAlertSingleContentFunc.Invoke(navigation, buttonCommand, title, buttonText,
                gtcContentViewUrl);
        }

        /// <summary>
        /// The Func accepts any ICommand, and this wrapper narrows the right-button command to
        /// AsyncCommand.
        /// </summary>
        internal static System.Threading.Tasks.Task ShowDialogAlertAsync(IPopupNavigation popupNavigation,
            IHomePageViewModel viewModel, AsyncCommand rightButtonCommand, string title, string contentText,
            string leftButtonText, string rightButtonText)
        {
            return ShowDialogAlertFunc.Invoke(popupNavigation, viewModel, rightButtonCommand, title, contentText,
                leftButtonText, rightButtonText);
        }

        internal static System.Threading.Tasks.Task ShowPumpReplacementUpdateDialogAlertAsync(IPopupNavigation popupNavigation,
            IHomePageViewModel viewModel, string title, string contentText, string buttonText)
        {
            // These checks throw before the Func runs, so viewModel.DialogAlertSingle stays
            // unchanged when an argument is null.
            if (popupNavigation is null)
                throw new ArgumentNullException(nameof(popupNavigation));
            if (viewModel is null)
                throw new ArgumentNullException(nameof(viewModel));
            return ShowPumpReplacementUpdateDialogAlertFunc.Invoke(popupNavigation, viewModel, title, contentText,
                buttonText);
        }


        internal static System.Threading.Tasks.Task ShowFirmwareUpdateDialogAsync(IPopupNavigation popupNavigation)
        {
            if (popupNavigation is null)
                throw new ArgumentNullException(nameof(popupNavigation));

            return ShowFirmwareUpdateDialogFunc.Invoke(popupNavigation);
        }
    }

    public class HomePageViewModel : ViewModelBase, IHomePageViewModel
    {
        private readonly IKeyboardHelper _keyboardHelper;
        private readonly SubscriptionToken _connectionLostSubToken;
        private readonly SubscriptionToken _connectionEstablishedSubToken;
        private readonly ISettingsManager _settingsManager;
        private readonly ILocalRegionService _localRegionService;
        private readonly IHomeViewModelUpdatesHandler _homeViewModelUpdatesHandler;
        /// <summary>
        /// Initial and maximum count of 1; OnConnectionLost and OnConnectionEstablished take it
        /// with a zero timeout, so at most one of them runs its body at a time.
        /// </summary>
        private readonly SemaphoreSlim _connectionManagementThrottle = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Read by UnsubscribeFromCharacteristicNotifications, which sets it back to null on every
        /// call, whether or not notifications were disabled.
        /// </summary>
        private IGattCharacteristic _characteristic;

        /// <summary>
        /// Becomes true only after the lost-connection popup has been pushed.
        /// RemoveAlertForLostConnection requires it before removing that page, and sets it back to
        /// false afterwards.
        /// </summary>
        protected internal bool IsDialogAlertDisplayed = false;

        public HomePageViewModel(INavigationService navigationService,
            INavigationHelperService navigationHelperService,
            IAppCenterCustomService appCenterService,
            IUserDialogs userDialogs,
            IEventAggregator eventAggregator,
            IPopupNavigation popupNavigation,
            IKeyboardHelper keyboardHelper,
            ISettingsManager settingsManager,
            IBleManager bleManager,
            ILocalRegionService localRegionService) : base(navigationService, navigationHelperService, appCenterService,
            userDialogs, eventAggregator, popupNavigation, bleManager)
        {
            _keyboardHelper = keyboardHelper;
            _settingsManager = settingsManager;
            _localRegionService = localRegionService;
            // With allowsMultipleExecutions false, a command cannot start again while its previous
            // task is still running, so a double tap does not publish two navigation events.
            ToggleMenuCommand = new AsyncCommand(OnToggleMenuTapped, allowsMultipleExecutions: false);
            SearchDocumentCommand = new AsyncCommand(OnSearchDocumentTapped, allowsMultipleExecutions: false);
            PumpReplacementCommand = new AsyncCommand(OnPumpReplacementTapped, allowsMultipleExecutions: false);
            ConfigurationCommand = new AsyncCommand(OnConfigurationTapped, allowsMultipleExecutions: false);
            DocumentsCommand = new AsyncCommand(OnDocumentsTapped, allowsMultipleExecutions: false);
            CockpitCommand = new AsyncCommand(OnCockpitTapped, allowsMultipleExecutions: false);
            LogCommand = new AsyncCommand(OnLogTapped, allowsMultipleExecutions: false);
            OpenShopCommand = new AsyncCommand(OpenShop, allowsMultipleExecutions: false);

            // The async lambda is converted to an Action, so Publish does not wait for
            // OnConnectionLost to finish. The token is kept so that Destroy can unsubscribe.
            _connectionLostSubToken = EventAggregator.GetEvent<ConnectionLostEvent>()
                .Subscribe(async () => { await OnConnectionLost(); });

            _connectionEstablishedSubToken = EventAggregator.GetEvent<ConnectionEstablishedEvent>()
                .Subscribe(async () => { await OnConnectionEstablished(); });

            // Runs in the constructor, so IsSwitzerland is already set when OnNavigatedTo computes
            // the red dot and calls TryDisplayNewFeatureAsync.
            GetDeviceRegion();

            _homeViewModelUpdatesHandler = ViewModelHandlersStaticFactory<IHomeViewModelUpdatesHandler>.HandlerFactory();
        }

        /// <summary>
        /// Starts as an empty string rather than null, so the Trim call in OnSearchDocumentTapped
        /// works before the user types anything.
        /// </summary>
        private string _documentSearchQuery = string.Empty;

        public string DocumentSearchQuery
        {
            get => _documentSearchQuery;
            set => SetProperty(ref _documentSearchQuery, value);
        }

        /// <summary>
        /// Non-null from the moment a lost-connection popup is created until its OK button runs or
        /// it is removed; AlertUserOfLostConnection checks it so that popups do not stack up.
        /// </summary>
        private DialogAlertSingle _lostConnectionAlertDialog;

        public DialogAlertSingle LostConnectionAlertDialog
        {
            get => _lostConnectionAlertDialog;
            set => SetProperty(ref _lostConnectionAlertDialog, value);
        }

        private bool _isRedDotVisible;

        public bool IsRedDotVisible
        {
            get => _isRedDotVisible;
            set => SetProperty(ref _isRedDotVisible, value);
        }

        private DialogAlertSingle _dialogAlertSingle;

        public DialogAlertSingle DialogAlertSingle
        {
            get => _dialogAlertSingle;
            set => SetProperty(ref _dialogAlertSingle, value);
        }

        private DialogAlert _dialogAlert;

        public DialogAlert DialogAlert
        {
            get => _dialogAlert;
            set => SetProperty(ref _dialogAlert, value);
        }

        private bool _isConnected;

        public bool IsConnected
        {
            get => _isConnected;
            set => SetProperty(ref _isConnected, value);
        }

        public AsyncCommand ToggleMenuCommand { get; }

        public AsyncCommand SearchDocumentCommand { get; }

        public AsyncCommand PumpReplacementCommand { get; }

        public AsyncCommand ConfigurationCommand { get; }

        public AsyncCommand DocumentsCommand { get; }

        public AsyncCommand CockpitCommand { get; }

        public AsyncCommand LogCommand { get; }

        public AsyncCommand OpenShopCommand { get; }

        /// <summary>
        /// Hides the keyboard first, then signals the menu to toggle. Any exception is shown to the
        /// user in an untitled alert with a close button and is not rethrown.
        /// </summary>
        private async System.Threading.Tasks.Task OnToggleMenuTapped()
        {
            try
            {
                _keyboardHelper.HideKeyboard();
                EventAggregator.GetEvent<HamburgerTappedEvent>().Publish();
            }
            catch (Exception e)
            {
                await UserDialogs.AlertAsync(e.Message, null, AppResources.Alert_Message_Control_Close);
            }
        }

        private async System.Threading.Tasks.Task OnSearchDocumentTapped()
        {
            try
            {
                _keyboardHelper.HideKeyboard();
                var parameters = new NavigationParameters();
                // The trimmed text is written back to the bound property. For example, "  pump "
                // becomes "pump", and that becomes both Id and Name of the filter; whitespace-only
                // input becomes empty, so Documents opens without a filter.
                DocumentSearchQuery = DocumentSearchQuery.Trim();
                if (!string.IsNullOrEmpty(DocumentSearchQuery))
                {
                    var searchFilter = new SearchFilterEntity { Id = DocumentSearchQuery, Name = DocumentSearchQuery };
                    var filters = new System.Collections.ObjectModel.ObservableCollection<SearchFilterEntity>();
                    filters.Add(searchFilter);
                    // The key "DocumentSelectedFilter" must match the key that the Documents page
                    // reads from its navigation parameters; the value is a one-item collection.
                    parameters.Add("DocumentSelectedFilter", filters);
                }

                EventAggregator.GetEvent<HamburgerMenuItemExecuteEvent>()
                    .Publish(new HamburgerMenuModel
                    {
                        Menu = HamburgerMenuValue.Documents,
                        Parameters = parameters
                    });
            }
            catch (Exception e)
            {
                await UserDialogs.AlertAsync(e.Message, null, AppResources.Alert_Message_Control_Close);
            }
        }

        private async System.Threading.Tasks.Task OnPumpReplacementTapped()
        {
            try
            {
                _keyboardHelper.HideKeyboard();

                // Saves the current IsEshopIntroduced value without changing it, then asks the
                // menu to open pump replacement.
                _settingsManager.SetValue("IsEshopIntroduced", IsEshopIntroduced);

                EventAggregator.GetEvent<HamburgerMenuItemExecuteEvent>()
                    .Publish(new HamburgerMenuModel
                    {
                        Menu = HamburgerMenuValue.PumpReplacement,
                    });
            }
            catch (Exception e)
            {
                await UserDialogs.AlertAsync(e.Message, null, AppResources.Alert_Message_Control_Close);
            }
        }

        private async System.Threading.Tasks.Task OnConfigurationTapped()
        {
            try
            {
                _keyboardHelper.HideKeyboard();
                EventAggregator.GetEvent<HamburgerMenuItemExecuteEvent>()
                    .Publish(new HamburgerMenuModel
                    {
                        Menu = HamburgerMenuValue.Configuration
                    });
            }
            catch (Exception e)
            {
                // Besides the alert, the exception is also written to the console, which the
                // toggle, search and pump handlers do not do.
                await UserDialogs.AlertAsync(e.Message, null, AppResources.Alert_Message_Control_Close);
                Console.WriteLine(e);
            }
        }

        private async System.Threading.Tasks.Task OnDocumentsTapped()
        {
            try
            {
                _keyboardHelper.HideKeyboard();
                EventAggregator.GetEvent<HamburgerMenuItemExecuteEvent>()
                    .Publish(new HamburgerMenuModel
                    {
                        Menu = HamburgerMenuValue.Documents
                    });
            }
            catch (Exception e)
            {
                await UserDialogs.AlertAsync(e.Message, null, AppResources.Alert_Message_Control_Close);
                Console.WriteLine(e);
            }
        }

        private async System.Threading.Tasks.Task OnCockpitTapped()
        {
            try
            {
                _keyboardHelper.HideKeyboard();
                EventAggregator.GetEvent<HamburgerMenuItemExecuteEvent>()
                    .Publish(new HamburgerMenuModel
                    {
                        Menu = HamburgerMenuValue.Cockpit
                    });
            }
            catch (Exception e)
            {
                await UserDialogs.AlertAsync(e.Message, null, AppResources.Alert_Message_Control_Close);
                Console.WriteLine(e);
            }
        }

        private async System.Threading.Tasks.Task OnLogTapped()
        {
            try
            {
                _keyboardHelper.HideKeyboard();
                EventAggregator.GetEvent<HamburgerMenuItemExecuteEvent>()
                    .Publish(new HamburgerMenuModel
                    {
                        Menu = HamburgerMenuValue.Log
                    });
            }
            catch (Exception e)
            {
                await UserDialogs.AlertAsync(e.Message, null, AppResources.Alert_Message_Control_Close);
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// Steps run in order: the e-shop flag and red dot, the first-run popup, then the update
        /// handler, and last the firmware check. Each await finishes before the next settings are
        /// read.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // display menu red dot until the user opens the newly introduced eshop feature
            IsEshopIntroduced = _settingsManager.GetValue<bool>("IsEshopIntroduced");
            // The red dot appears only when the e-shop has not been introduced and the region is
            // CH. For example, introduced=false with IsSwitzerland=true shows it; outside CH it is
            // never shown.
            IsRedDotVisible = !IsEshopIntroduced && IsSwitzerland;

            IsNotFirstRun = _settingsManager.IsNotFirstRun("NotFirstRun");
            await TryDisplayNewFeatureAsync();
            
            // ContainsKey is checked first, so a missing "HasUpdate" key counts as false instead
            // of being read from absent data.
            var alreadyIdentifiedUpdate = parameters.ContainsKey("HasUpdate") && parameters.GetValue<bool>("HasUpdate");
            await _homeViewModelUpdatesHandler.ProcessAllUpdatesAsync(this, alreadyIdentifiedUpdate);

            SelectedCloudBranch = _settingsManager.GetValue<string>("CloudBranch");
            IsDfuActivated = _settingsManager.GetValue<bool>("IsDfuActivated");
            IsDismessaDeviceConnected =
                _settingsManager.GetValue<bool>("IsDismessaDeviceConnected");
            // A firmware update starts only when the device is connected, or the saved flag says a
            // device was connected, and DFU is activated.
            if (IsConnected || IsDismessaDeviceConnected)
            {
                if (IsDfuActivated)
                {
                    // The saved flag is cleared before UpdateFirmware runs, so a later navigation
                    // does not start an update again from the saved value alone.
                    _settingsManager.SetValue("IsDismessaDeviceConnected", false);
                    await _homeViewModelUpdatesHandler.UpdateFirmware();
                }
            }
        }

        /// <summary>
        /// Does nothing after the first run or outside CH. Otherwise it shows a loading indicator
        /// for two seconds and marks the app as run. Only then does it push the popup, so the popup
        /// is offered at most once even if the push fails.
        /// </summary>
        public async System.Threading.Tasks.Task TryDisplayNewFeatureAsync()
        {
            if (IsNotFirstRun || !IsSwitzerland)
                return;

            UserDialogs.ShowLoading(AppResources.Alert_Message_Loading);
            await System.Threading.Tasks.Task.Delay(2000);
            UserDialogs.HideLoading();

            _settingsManager.SetToNotFirstRun("NotFirstRun");

            var dialogAlertSingle = new CustomControls.DialogAlertSingle
            {
                Title = AppResources.Alert_Message_NewFeature_Popup_Title,
                ContentText = AppResources.Alert_Message_NewFeature_Popup_Content,
                ButtonText = AppResources.Alert_Message_Control_Close,
                ImageSourceText = AppResources.Alert_Message_NewFeature_Popup_ImageSourceText
            };

            await PopupNavigation.PushAsync(dialogAlertSingle, false);
        }

        public async System.Threading.Tasks.Task OnConnectionLost()
        {
            // WaitAsync(0) returns false at once when the slot is taken, so this event is ignored
            // rather than queued. For example, a lost event arriving while OnConnectionEstablished
            // holds the slot has no effect.
            if (!await _connectionManagementThrottle.WaitAsync(0))
            {
                return;
            }

            // Read before the alert is built, because it decides which message the lost-connection
            // popup shows.
            IsManualDisconnect = _settingsManager.GetValue<bool>("IsBluetoothManualDisconnect");
            await UnsubscribeFromCharacteristicNotifications();
            await AlertUserOfLostConnection();
            // IsConnected turns false only after the popup push has been awaited.
            IsConnected = false;

            _connectionManagementThrottle.Release();
        }

        /// <summary>
        /// Returns early while a lost-connection popup already exists. The message text depends on
        /// IsManualDisconnect, so OnConnectionLost must set that flag first.
        /// </summary>
        public async System.Threading.Tasks.Task AlertUserOfLostConnection()
        {
            if (LostConnectionAlertDialog != null)
            {
                return;
            }

            var content = IsManualDisconnect
                ? Talrovel.AppResources.Alert_Message_BLE_ManualDisconnect
                : Talrovel.AppResources.Alert_MessageBody_BLE_LostConnection;

            LostConnectionAlertDialog = DialogAlertSingle.Create(
                Talrovel.AppResources.Alert_Message_OK,
                content,
                Talrovel.AppResources.Alert_MessageHeader_BLE_LostConnection
            );

            // OK clears the dialog reference and then asks the menu to open Connect.
            // IsDialogAlertDisplayed is not reset here, so a later RemoveAlertForLostConnection
            // finds a null dialog and skips removal.
            LostConnectionAlertDialog.ButtonCommand = new DelegateCommand(() =>
            {
                LostConnectionAlertDialog = null;

                EventAggregator.GetEvent<HamburgerMenuItemExecuteEvent>()
                    .Publish(new HamburgerMenuModel
                    {
                        Menu = HamburgerMenuValue.Connect
                    });
            });

            await PopupNavigation.PushAsync(LostConnectionAlertDialog, false);
            // Set only after PushAsync completes, so a connection-established event that arrives
            // during the push does not remove the page.
            IsDialogAlertDisplayed = true;
        }

        /// <summary>
        /// Disables notifications only when the characteristic is notifying and the connected
        /// device reports Connected. Exceptions are ignored, and the finally block always clears
        /// the field.
        /// </summary>
        async System.Threading.Tasks.Task UnsubscribeFromCharacteristicNotifications()
        {
            try
            {
                if (_characteristic != null && _characteristic.IsNotifying)
                {
                    var device = await BleManager.GetConnectedDevice();
                    if (device != null
                        && device.Status == ConnectionStatus.Connected)
                    {
                        await _characteristic.DisableNotifications();
                    }
                }
            }
            catch (Exception)
            {
                // swallow exceptions
            }
            finally
            {
                _characteristic = null;
            }
        }

        /// <summary>
        /// Uses the same zero-timeout throttle as OnConnectionLost. The try/finally releases the
        /// slot even if removing the popup throws.
        /// </summary>
        async System.Threading.Tasks.Task OnConnectionEstablished()
        {
            if (!await _connectionManagementThrottle.WaitAsync(0))
            {
                return;
            }

            try
            {
                await RemoveAlertForLostConnection();
                IsConnected = true;
            }
            finally
            {
                _connectionManagementThrottle.Release();
            }
        }

        public async System.Threading.Tasks.Task RemoveAlertForLostConnection()
        {
            // The popup is only removed when IsDialogAlertDisplayed is true, which
            // AlertUserOfLostConnection sets once it has pushed the lost-connection dialog.
            if (LostConnectionAlertDialog != null && IsDialogAlertDisplayed)
            {
                // Removes the popup page, then clears the reference and the displayed flag, so the
                // next lost event can create a fresh dialog.
                await PopupNavigation.RemovePageAsync(LostConnectionAlertDialog);
                LostConnectionAlertDialog = null;
                IsDialogAlertDisplayed = false;
            }
        }

        /// <summary>
        /// Unsubscribes using the tokens saved in the constructor. The updates handler is disposed
        /// only if it implements IDisposable.
        /// </summary>
        public override async void Destroy()
        {
            await UnsubscribeFromCharacteristicNotifications();
            LostConnectionAlertDialog = null;
            EventAggregator.GetEvent<ConnectionEstablishedEvent>().Unsubscribe(_connectionEstablishedSubToken);
            EventAggregator.GetEvent<ConnectionLostEvent>().Unsubscribe(_connectionLostSubToken);
            (_homeViewModelUpdatesHandler as IDisposable)?.Dispose();
        }

        void GetDeviceRegion()
        {
            var region = _localRegionService.GetLocalRegion();
            // Exact ordinal comparison, so only "CH" matches; "ch" or " CH" leave IsSwitzerland
            // false.
            IsSwitzerland = "CH" == region;
        }


        /// <summary>
        /// On the first tap it only marks the e-shop as introduced, hides the red dot, saves true
        /// and shows the introduction popup; the shop then opens from that popup's button. Later
        /// taps open the shop directly for UriPerLanguage.
        /// </summary>
        async System.Threading.Tasks.Task OpenShop()
        {
            if (!IsEshopIntroduced)
            {
                IsEshopIntroduced = true;
                IsRedDotVisible = false;
                _settingsManager.SetValue("IsEshopIntroduced", IsEshopIntroduced);
                await EshopIntroductionPopup();
                return;
            }

            await _settingsManager.OpenShop(UriPerLanguage);
        }

        async System.Threading.Tasks.Task EshopIntroductionPopup()
        {
            // Assigning through the property raises change notification and keeps a reference to
            // the popup. Its button command opens the same shop URI as a later direct tap.
            DialogAlertSingle = new CustomControls.DialogAlertSingle
            {
                Title = AppResources.Alert_Message_Eshop_Title,
                ContentText = AppResources.Alert_Message_ContentText,
                ButtonText = AppResources.Alert_Message_OK,
                ImageSourceText = AppResources.Alert_Message_NewFeature_Popup_ImageSourceText,
                ButtonCommand = new AsyncCommand(async () => { await _settingsManager.OpenShop(UriPerLanguage); })
            };

            await PopupNavigation.PushAsync(DialogAlertSingle, false);
        }
    }
}
