using Prism.Navigation;

namespace AlvaNex.ItemModels
{
    /// <summary>
    /// A navigation request: path, parameters (never null unless set so) and whether it is modal.
    /// </summary>
    public class NavigationItemModel
    {
        public string NavigationPath { get; set; }

        public INavigationParameters Parameters { get; set; } = new NavigationParameters();

        public bool IsModalNavigation { get; set; }
    }
}
