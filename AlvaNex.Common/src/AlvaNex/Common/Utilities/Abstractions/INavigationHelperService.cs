/*
 * Interface that reads the Prism navigation mode from navigation parameters.
 */
using Prism.Navigation;

namespace AlvaNex.Common.Utilities.Abstractions
{
    public interface INavigationHelperService
    {
        NavigationMode GetNavigationMode(INavigationParameters parameters);
    }
}
