// Stand-in for Prism (Prism.Forms): application base that sets up the container and the first navigation.
using System;
using Prism.Ioc;
using Prism.Navigation;
using Xamarin.Forms;

namespace Prism
{
    public abstract class PrismApplicationBase : Application
    {
        // Order: container, platform registrations (the phone's parts), RegisterTypes, OnInitialized.
        protected PrismApplicationBase(Action<IContainerRegistry> platformInitializer = null)
        {
            var container = new UnityContainerExtension();
            Container = container;
            NavigationService = new PageNavigationService(container, null);
            platformInitializer?.Invoke(container);
            RegisterTypes(container);
            OnInitialized();
        }

        public IContainerProvider Container { get; }

        // Bound to the application: navigation starts from the page shown; absolute navigation sets MainPage.
        protected INavigationService NavigationService { get; }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract void OnInitialized();
    }
}
