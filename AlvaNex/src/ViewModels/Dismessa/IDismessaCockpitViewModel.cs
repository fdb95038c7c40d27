using AlvaNex.ItemModels;
using Xamarin.CommunityToolkit.ObjectModel;

namespace AlvaNex.ViewModels.Dismessa
{
    /// <summary>
    /// The cockpit view model the Dismessa tab views share.
    /// </summary>
    public interface IDismessaCockpitViewModel
    {
        DismessaDeviceItemModel DismessaDeviceItem { get; }

        DismessaDeviceItemModel DismessaDeviceItemCopy { get; }

        AsyncCommand<string> NavigateToConfigurationDetailCommand { get; }

        AsyncCommand SaveCommand { get; }
    }
}
