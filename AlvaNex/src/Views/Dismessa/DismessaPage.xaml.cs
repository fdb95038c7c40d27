/*
 * Shares one injected cockpit view model among three child views and passes Prism's initialize,
 * navigation and destroy calls on to it, but only when it implements the matching interface. The
 * hardware back button is sent to the page's own view model's back command.
 */
using System.Diagnostics.CodeAnalysis;
using Acr.UserDialogs;
using AlvaNex.ViewModels;
using AlvaNex.ViewModels.Dismessa;
using Prism.Navigation;

namespace AlvaNex.Views.Dismessa
{
    [ExcludeFromCodeCoverage]
    public partial class DismessaPage : MobileContentPageBase, IInitialize, INavigationAware, IDestructible
    {
        public DismessaPage(IDismessaCockpitViewModel dismessaCockpitViewModel)
        {
            InitializeComponent();

            DismessaCockpitViewModel = dismessaCockpitViewModel;
        }

        protected virtual IDismessaCockpitViewModel DismessaCockpitViewModel { get; }

        public virtual void Initialize(INavigationParameters parameters)
        {
            // The child views are bound to the cockpit view model before its Initialize runs,
            // while the page's own BindingContext stays separate.
            DismessaCockpitView.BindingContext = DismessaCockpitViewModel;
            DismessaStatusView.BindingContext = DismessaCockpitViewModel;
            DismessaConfigurationView.BindingContext = DismessaCockpitViewModel;

            (DismessaCockpitViewModel as IInitialize)?.Initialize(parameters);
        }

        protected override bool OnBackButtonPressed()
        {
            ((DismessaPageViewModel)BindingContext).BackCommand.ExecuteAsync();
            // Returning true stops the default back navigation; the command is started but not
            // awaited, and the cast expects a DismessaPageViewModel binding context.
            return true;
        }

        /// <summary>
        /// The as-cast makes this a no-op when the view model lacks the interface.
        /// </summary>
        public virtual void OnNavigatedFrom(INavigationParameters parameters)
        {
            (DismessaCockpitViewModel as INavigationAware)?.OnNavigatedFrom(parameters);
        }

        public virtual void OnNavigatedTo(INavigationParameters parameters)
        {
            (DismessaCockpitViewModel as INavigationAware)?.OnNavigatedTo(parameters);
        }

        public virtual void Destroy()
        {
            (DismessaCockpitViewModel as IDestructible)?.Destroy();
        }
    }
}
