/*
 * Builds an overview, status and settings tab the first time Prism initializes this page, then
 * hands each tab's view model to the root view model. On every initialization, including later
 * ones, it passes the navigation parameters on to the content of every tab.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using AlvaNex.Localization.Resources;
using AlvaNex.ViewModels.Cockpit.Pumps.ModulA;
using Prism.Navigation;
using Xamarin.Forms.Xaml;

namespace AlvaNex.Views.Cockpit.Pumps.ModulA
{
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CockpitPumpsModulARootPage : IInitialize
    {
        public CockpitPumpsModulARootPage() : base()
        {
            InitializeComponent();
        }

        public void Initialize(INavigationParameters parameters)
        {
            // Tabs are built only while the tab control is empty, so later Initialize calls reuse
            // the existing tabs and their view models.
            if (!tabViewControl.ItemSource.Any())
            {
                var overviewTab = new CustomControls.CustomTabItem(AppResources.Cockpit_Tabbed_Title_Overview, new CockpitPumpsModulAOverviewPage())
                {
                    HeaderTabTextFontAttributes = Xamarin.Forms.FontAttributes.Bold,
                    HeaderTabTextFontFamily = Xamarin.Forms.Application.Current.Resources["HelveticaNeue-Bold"].ToString()
                };
                var statusTab = new CustomControls.CustomTabItem(AppResources.Cockpit_Tabbed_Title_Status, new CockpitPumpsModulAStatusPage());
                var settingsTab = new CustomControls.CustomTabItem(AppResources.Cockpit_Tabbed_Title_Settings, new CockpitPumpsModulASettingsPage());

                tabViewControl.AddTab(overviewTab);
                tabViewControl.AddTab(statusTab);
                tabViewControl.AddTab(settingsTab);

                // These index-based casts rely on the AddTab order above; reordering the tabs
                // would make a cast throw at runtime.
                var overviewVM = (CockpitPumpsModulAOverviewPageViewModel)tabViewControl.ItemSource[0].Content.BindingContext;
                var statusVM = (CockpitPumpsModulAStatusPageViewModel)tabViewControl.ItemSource[1].Content.BindingContext;
                var settingsVM = (CockpitPumpsModulASettingsPageViewModel)tabViewControl.ItemSource[2].Content.BindingContext;
                // The page's BindingContext must already be the root view model, or this cast
                // throws.
                var rootVM = (CockpitPumpsModulARootPageViewModel)BindingContext;
                rootVM.SetCockpitPumpsModulAOverviewPageViewModel(overviewVM);
                rootVM.SetCockpitPumpsModulAStatusPageViewModel(statusVM);
                rootVM.SetCockpitPumpsModulASettingsPageViewModel(settingsVM);
            }

            // On the first call this runs after the root view model has received all three tab
            // view models.
            tabViewControl.InitializeEachTabItemContent(parameters);
        }
    }
}
