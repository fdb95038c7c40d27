/*
 * The Dismessa page's commands: navigating to a chosen item or to the log, sharing, and toggling
 * the menu, plus a busy flag.
 */
using AlvaNex.ItemModels;
using Xamarin.CommunityToolkit.ObjectModel;

namespace AlvaNex.ViewModels.Dismessa
{
    public interface IDismessaPageViewModel
    {
        AsyncCommand<NavigationItemModel> NavigateCommand { get; }

        AsyncCommand NavigateToDismessaLogCommand { get; }

        AsyncCommand ShareCommand { get; }

        AsyncCommand ToggleMenuCommand { get; }

        bool IsBusy { get; }
    }
}
