/*
 * Shows a list of log lines that arrives through navigation and offers a back command. On arrival
 * the view model puts the list from the "Logs" navigation parameter into LogDataList. If no list
 * comes back, it runs the back command at once, so the page does not stay open with nothing to
 * show.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Acr.UserDialogs;
using AlvaNex.Common.Utilities;
using AlvaNex.Common.Utilities.Abstractions;
using Prism.Events;
using Prism.Navigation;
using Xamarin.CommunityToolkit.ObjectModel;

namespace AlvaNex.ViewModels.Cockpit.ControlUnit
{
    public class CockpitControlUnitLogPageViewModel : ViewModelBase
    {
        private List<string> _logDataList;

        public CockpitControlUnitLogPageViewModel(INavigationService navigationService, 
                                                  INavigationHelperService navigationHelperService, 
                                                  IAppCenterCustomService appCenterService, 
                                                  IUserDialogs userDialogs,
                                                  IEventAggregator eventAggregator) :
                                                        base(navigationService,
                                                             navigationHelperService,
                                                             appCenterService,
                                                             userDialogs,
                                                             eventAggregator)
        {
            // Multiple executions are allowed, so a back tap can start even while an earlier back
            // navigation, such as the automatic one from OnNavigatedTo, is still running.
            BackCommand = new AsyncCommand(OnBack, allowsMultipleExecutions: true);
        }


        #region -- Public properties --
        /// <summary>
        /// Only assigning a new list goes through SetProperty; adding items to the existing list
        /// raises no property change from this class.
        /// </summary>
        public List<string> LogDataList
        {
            get => _logDataList;
            set => SetProperty(ref _logDataList, value);
        }

        public AsyncCommand BackCommand { get; }
        #endregion

        #region -- Private helper methods --
        private async Task OnBack()
        {
            await NavigationUtilities.GoBackAsync(NavigationService, null, null, false);            
        }
        #endregion

        #region -- Overrides --
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            var logList = parameters.GetValue<List<string>>("Logs");
            if (logList != null)
            {
                LogDataList = logList;
            }
            else
            {
                // The command is started without being awaited, so OnNavigatedTo returns before
                // the back navigation finishes.
                BackCommand?.ExecuteAsync();
            }

        }
        #endregion
    }
}
