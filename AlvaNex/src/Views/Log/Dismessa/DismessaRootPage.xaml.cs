/*
 * A tabbed page that hands one injected view model to its three child tabs and relays Prism
 * lifecycle calls to it. Initialize sets the binding contexts before passing the parameters on.
 * Navigation and destroy calls reach the view model only if it implements the matching interface,
 * and are skipped otherwise. Tab switches report the new tab's position to the view model.
 */
using System.Diagnostics.CodeAnalysis;
using AlvaNex.ViewModels.Log.Dismessa;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Navigation;
using Xamarin.CommunityToolkit.UI.Views;

namespace AlvaNex.Views.Log.Dismessa
{
    [ExcludeFromCodeCoverage]
    public partial class DismessaRootPage : MobileContentPageBase, IInitialize, INavigatedAware, IDestructible
    {
        public DismessaRootPage(IDismessaLogPageViewModel dismessaLogPageViewModel)
        {
            InitializeComponent();
            DismessaLogPageViewModel = dismessaLogPageViewModel;
        }

        protected virtual IDismessaLogPageViewModel DismessaLogPageViewModel { get; }

        public virtual void Initialize(INavigationParameters parameters)
        {
            // All three tabs bind to the same instance, so state changed through one tab shows in
            // the others.
            DismessaLogPage.BindingContext = DismessaLogPageViewModel;
            DismessaAlarmPage.BindingContext = DismessaLogPageViewModel;
            DismessaWarningPage.BindingContext = DismessaLogPageViewModel;
            (DismessaLogPageViewModel as IInitialize)?.Initialize(parameters);
        }

        public virtual void OnNavigatedFrom(INavigationParameters parameters)
        {
            (DismessaLogPageViewModel as INavigationAware)?.OnNavigatedFrom(parameters);
        }

        public virtual void OnNavigatedTo(INavigationParameters parameters)
        {
            (DismessaLogPageViewModel as INavigationAware)?.OnNavigatedTo(parameters);
        }

        public virtual void Destroy()
        {
            (DismessaLogPageViewModel as IDestructible)?.Destroy();
        }

        private void TabView_SelectionChanged(object sender, TabSelectionChangedEventArgs e)
        {
            // NewPosition is the index of the newly selected tab; the null check skips the call
            // when the property returns null.
            DismessaLogPageViewModel?.SelectionChanged(e.NewPosition);
        }
    }
}
