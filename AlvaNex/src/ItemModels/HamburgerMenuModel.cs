using AlvaNex.Common.Enum;
using Prism.Navigation;

namespace AlvaNex.ItemModels
{
    /// <summary>
    /// Payload of HamburgerMenuItemExecuteEvent: the menu item to run and the parameters it gets.
    /// </summary>
    public class HamburgerMenuModel
    {
        public HamburgerMenuValue Menu { get; set; }

        public INavigationParameters Parameters { get; set; }
    }
}
