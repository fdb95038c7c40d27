using System;
using Prism;
using Prism.Ioc;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using AlvaNex.Views;

[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
namespace AlvaNex
{
    /// <summary>
    /// The app's start: registers the services, managers and pages, then opens the loading page.
    /// The phone hands in its own parts (Bluetooth adapter, dialogs, mail, permissions, ...)
    /// through the platform initializer before RegisterTypes runs.
    /// </summary>
    public partial class App : PrismApplicationBase
    {
        public App(Action<IContainerRegistry> platformInitializer = null)
            : base(platformInitializer)
        {
        }

        public static T Resolve<T>()
        {
            return ((PrismApplicationBase)Current).Container.Resolve<T>();
        }

        protected override async void OnInitialized()
        {
            InitializeComponent();

            await NavigationService.NavigateAsync(nameof(LoadingPage));
        }

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            AppRegistrations.RegisterServices(containerRegistry);
            AppRegistrations.RegisterPages(containerRegistry);
        }
    }
}
