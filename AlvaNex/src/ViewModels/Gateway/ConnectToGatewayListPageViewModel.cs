/*
 * Shows the gateways found by an earlier scan and lets the user pick one. On a new navigation,
 * OnNavigatedTo copies the passed list into GatewayList and derives the count label and help key
 * from it. If the exit flag is present, it goes straight back instead. The page name it receives
 * is stored and passed on unchanged. Selecting a gateway sends the gateway forward to
 * GatewaySubPage. Back sends the exit flag to the previous page, while Try Again goes back with no
 * parameters.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Prism.Navigation;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials.Interfaces;
using Xamarin.Forms;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.ItemModels;
using AlvaNex.Events;
using AlvaNex.Localization.Resources;
using AlvaNex.Common.Utilities;
using AlvaNex.Views.Gateway;
using Prism.Events;

namespace AlvaNex.ViewModels.Gateway
{
    public class ConnectToGatewayListPageViewModel : ViewModelBase
    {
        #region -- Public properties --
        /// <summary>
        /// Bound by the view to enable commands. OnToggleMenu clears it while it publishes the menu
        /// event and sets it again afterwards.
        /// </summary>
        private bool _canExecuteCommand = true;
        public bool CanExecuteCommand
        {
            get => _canExecuteCommand;
            set => SetProperty(ref _canExecuteCommand, value);
        }


        private List<GatewayDeviceItemModel> _gatewayList;
        public List<GatewayDeviceItemModel> GatewayList
        {
            get => _gatewayList;
            set => SetProperty(ref _gatewayList, value);
        }


        /// <summary>
        /// Count label in the form "(count) label text". For example, three gateways give "(3) "
        /// followed by the localized devices-found text.
        /// </summary>
        private string _devicesFound = string.Empty;
        public string DevicesFound
        {
            get => _devicesFound;
            set => SetProperty(ref _devicesFound, value);
        }


        /// <summary>
        /// Resource key picked in OnNavigatedTo. A list with any items selects the devices-found
        /// help, and an empty list selects the no-devices help.
        /// </summary>
        private string _helpResourceKey;
        public string HelpResourceKey
        {
            get => _helpResourceKey;
            set => SetProperty(ref _helpResourceKey, value);
        }
        #endregion

        #region -- Private field --
        /// <summary>
        /// Page name taken from navigation parameters and passed unchanged by Back and by gateway
        /// selection. It stays empty if none was ever received.
        /// </summary>
        private string _pageNameParam = string.Empty;
        #endregion

        #region -- ICommand --
        public AsyncCommand BackCommand { get; private set; }
        public AsyncCommand ToggleMenuCommand { get; private set; }
        public AsyncCommand<GatewayDeviceItemModel> SelectGatewayCommand { get; private set; }
        public AsyncCommand TryAgainCommand { get; private set; }
        #endregion

        #region -- Constructor --
        public ConnectToGatewayListPageViewModel(INavigationService navigationService,
                                      INavigationHelperService navigationHelperService,
                                      IAppCenterCustomService appCenterService,
                                      IUserDialogs userDialogs,
                                      IEventAggregator eventAggregator) : 
                                      base(navigationService, navigationHelperService, appCenterService, userDialogs, eventAggregator)
        {
            // Back, menu and Try Again reject overlapping runs. SelectGatewayCommand keeps the
            // AsyncCommand default for multiple executions.
            BackCommand = new AsyncCommand(OnBack, allowsMultipleExecutions: false);
            ToggleMenuCommand = new AsyncCommand(OnToggleMenu, allowsMultipleExecutions: false);
            SelectGatewayCommand = new AsyncCommand<GatewayDeviceItemModel>(OnSelectGateway);
            TryAgainCommand = new AsyncCommand(OnTryAgain, allowsMultipleExecutions: false);
        }
        #endregion

        #region -- Overrides --
        /// <summary>
        /// This is an async void override, so the navigation framework does not wait for the
        /// awaited calls inside it.
        /// </summary>
        public async override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            AppCenterService.TrackEvent("ConnectToGatewayPage - OnNavigatedTo");

            // The exit flag arrives when a page opened later goes back with it. The same
            // parameters are forwarded on, so the flag keeps moving back through the stack.
            if (parameters.ContainsKey(NavigationConstants.ShouldExitConnection))
            {
                AppCenterService.TrackEvent("ConnectToGatewayPage - OnNavigatedTo", new Dictionary<string, string>() { { "Behavior", $"{NavigationConstants.ShouldExitConnection}: true" } });
                await NavigationUtilities.GoBackAsync(NavigationService, parameters);
                return;
            }

            // The page name is read before the mode check, so a back navigation that carries it
            // also updates the stored value.
            if (parameters.ContainsKey(NavigationConstants.PageNameParameter))
            {
                _pageNameParam = parameters.GetValue<string>(NavigationConstants.PageNameParameter);
            }

            // The list and labels are built only on a new navigation. Returning from a later page
            // keeps what is already shown.
            if (NavigationHelperService.GetNavigationMode(parameters) == NavigationMode.New)
            {
                AppCenterService.TrackEvent("ConnectToGatewayPage - OnNavigatedTo", new Dictionary<string, string>() { { "Behavior", "NavigationMode: New" } });

                // The list starts empty so the count works when no list parameter is passed. For
                // example, no parameter gives "(0) " plus the label and the no-devices help key.
                GatewayList = new List<GatewayDeviceItemModel>();
                if (parameters.ContainsKey(NavigationConstants.GatewayConnectionListModel))
                {
                    GatewayList = parameters.GetValue<List<GatewayDeviceItemModel>>(NavigationConstants.GatewayConnectionListModel);
                }

                DevicesFound = $"({GatewayList.Count}) {AppResources.ConnectToGateway_Devices_Found_Label}";

                if (GatewayList.Count != 0)
                {
                    HelpResourceKey = "ConnectToGateway.DevicesFound.Help";
                }
                else
                {
                    HelpResourceKey = "ConnectToGateway.NoDevicesFound.Help";
                }
            }
        }
        #endregion

        #region -- ICommand Async action --
        private async Task OnBack()
        {
            AppCenterService.TrackEvent("ConnectToGatewayPage - ExecuteBackCommand");

            // ShouldExitConnection is sent with an empty value because receivers only test whether
            // the key is present.
            NavigationParameters parameters = new NavigationParameters
            {
                { NavigationConstants.ShouldExitConnection, string.Empty },
                { NavigationConstants.PageNameParameter, _pageNameParam }
            };
            INavigationResult result = await NavigationUtilities.GoBackAsync(NavigationService, parameters);

            // A null result is ignored, and a failed result rethrows its exception inside the
            // command.
            if (result != null && !result.Success)
            {
                throw result.Exception;
            }
        }

        /// <summary>
        /// Publishes HamburgerTappedEvent for whichever subscriber opens the menu. Any exception is
        /// shown in an alert and written to the console rather than leaving the command.
        /// </summary>
        public async Task OnToggleMenu()
        {
            try
            {
                CanExecuteCommand = false;
                EventAggregator.GetEvent<HamburgerTappedEvent>().Publish();
                CanExecuteCommand = true;
            }
            catch (Exception ex)
            {
                await UserDialogs.AlertAsync(ex.Message, okText: AppResources.Alert_Message_Control_Close);
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// The device's DeviceUuid is logged before navigating forward with the gateway object and
        /// the stored page name.
        /// </summary>
        private async Task OnSelectGateway(GatewayDeviceItemModel gateway)
        {
            AppCenterService.TrackEvent("ConnectToGatewayPage - ExecuteSelectGatewayCommand", new Dictionary<string, string>() { { "DeviceUUid", gateway.DeviceUuid } });

            INavigationParameters parameters = new NavigationParameters
            {
                { NavigationConstants.SelectedGatewayDevice, gateway },
                { NavigationConstants.PageNameParameter, _pageNameParam }
            };
            INavigationResult result = await NavigationUtilities.NavigateAsync(NavigationService,
                                                                             nameof(GatewaySubPage),
                                                                             parameters,
                                                                             animated: true);

            if (result != null && !result.Success)
            {
                throw result.Exception;
            }
        }

        /// <summary>
        /// Goes back with no parameters, so the previous page receives no exit flag.
        /// </summary>
        private async Task OnTryAgain()
        {
            AppCenterService.TrackEvent("ConnectToGatewayPage - ExecuteTryAgainCommand");
            await NavigationUtilities.GoBackAsync(NavigationService, null);
        }
        #endregion
    }
}
