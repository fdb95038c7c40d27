/*
 * Overrides the hardware back button so that it never pops a page. When the app's main page has
 * one root that is a master-detail page, and its detail is a navigation page not showing HomePage,
 * back publishes a MasterNavigationEvent to return to HomePage instead.
 */
using Prism.Events;
using Prism.Navigation;
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using AlvaNex.Events;
using AlvaNex.ItemModels;

namespace AlvaNex.Views
{
    [ExcludeFromCodeCoverage]
    public class TransitionNavigationPage:NavigationPage
    {
        public TransitionNavigationPage()
        {

        }
        public TransitionNavigationPage(Page root):base(root)
        {
        }
        protected override bool OnBackButtonPressed()
        {
            var navigationStack = Application.Current.MainPage.Navigation.NavigationStack;
            // The stack is read from the application's main page, not from this page.
            if (navigationStack.Count == 1 && navigationStack[0] is MasterDetailPage)
            {
                var mainPage = (MasterDetailPage)navigationStack[0];
                if (mainPage.Detail is NavigationPage && !((mainPage.Detail as NavigationPage).CurrentPage is HomePage))
                {
                    // The event carries the path NavigationPage/HomePage with empty parameters as
                    // non-modal navigation; the code here does not navigate itself.
                    App.Resolve<IEventAggregator>().GetEvent<MasterNavigationEvent>().Publish(new NavigationItemModel()
                    {
                        NavigationPath = $"{nameof(NavigationPage)}/{nameof(HomePage)}",
                        Parameters = new NavigationParameters(),
                        IsModalNavigation = false
                    });
                }
            }
            // Returning true marks back as handled in every case, even when nothing is published.
            return true;
        }
    }
}
