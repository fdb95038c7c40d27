/*
 * Both methods pass their arguments unchanged to the given service and return its task without
 * awaiting it, so the caller awaits the INavigationResult.
 */
using System.Threading.Tasks;
using Prism.Navigation;

namespace AlvaNex.Common.Utilities
{
    /// <summary>
    /// Navigation through the page's INavigationService with Prism's defaults for the optional
    /// arguments.
    /// </summary>
    public static class NavigationUtilities
    {
        /// <summary>
        /// navigationService is used without a null check, and a null useModalNavigation leaves the
        /// modal-or-not choice to the service.
        /// </summary>
        public static Task<INavigationResult> NavigateAsync(INavigationService navigationService, string name,
            INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
        {
            return navigationService.NavigateAsync(name, parameters, useModalNavigation, animated);
        }

        /// <summary>
        /// No page name is taken, so the service itself picks the page to return to.
        /// </summary>
        public static Task<INavigationResult> GoBackAsync(INavigationService navigationService,
            INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
        {
            return navigationService.GoBackAsync(parameters, useModalNavigation, animated);
        }
    }
}
