/*
 * Wraps Prism's GetNavigationMode extension in an interface, so callers can read the navigation
 * mode through an injected service.
 */
using AlvaNex.Common.Utilities.Abstractions;
using Prism.Navigation;

namespace AlvaNex.Common.Utilities
{
    public class NavigationHelperService : INavigationHelperService
    {
        public NavigationMode GetNavigationMode(INavigationParameters parameters)
        {
            return parameters.GetNavigationMode();
        }
    }
}
