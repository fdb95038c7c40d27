/*
 * Backs a root page whose only action is BackCommand, which navigates back through
 * NavigationUtilities.
 */
using System.Threading.Tasks;
using AlvaNex.Common.Utilities;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.ViewModels.Dismessa;
using Prism.Navigation;
using Xamarin.CommunityToolkit.ObjectModel;

namespace AlvaNex.ViewModels.Log.Dismessa
{
    public class DismessaRootPageViewModel : ViewModelBase
    {
        public DismessaRootPageViewModel(INavigationService navigationService, INavigationHelperService navigationHelperService, IAppCenterCustomService appCenterService)
        : base(navigationService, navigationHelperService, appCenterService)
        {
            // With allowsMultipleExecutions set to false, repeated taps are ignored until the
            // running back navigation finishes.
            BackCommand = new AsyncCommand(OnBack, allowsMultipleExecutions: false);
        }

        public AsyncCommand BackCommand { get; }

        private async Task OnBack()
        {
            await NavigationUtilities.GoBackAsync(NavigationService);
        }
    }
}
