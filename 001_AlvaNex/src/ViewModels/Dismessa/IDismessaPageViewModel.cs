using AlvaNex.ItemModels;
using Xamarin.CommunityToolkit.ObjectModel;

namespace AlvaNex.ViewModels.Dismessa
{
    public interface IDismessaPageViewModel
    {
        AsyncCommand<NavigationItemModel> NavigateCommand { get; }
    }
}
