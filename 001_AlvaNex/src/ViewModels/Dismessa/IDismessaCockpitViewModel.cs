using AlvaNex.ItemModels;

namespace AlvaNex.ViewModels.Dismessa
{
    /// <summary>
    /// The cockpit view model the Dismessa tab views share.
    /// </summary>
    public interface IDismessaCockpitViewModel
    {
        DismessaDeviceItemModel DismessaDeviceItem { get; }
    }
}
