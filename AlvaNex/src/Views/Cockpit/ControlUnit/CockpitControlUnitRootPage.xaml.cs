/*
 * Builds the control unit cockpit's overview, status and settings tabs the first time the page is
 * initialized through navigation, then gives each tab page's view model to the root page's view
 * model. Later initializations reuse those tabs and only pass the navigation parameters on to each
 * tab's content. The root page's BindingContext must already be its view model when Initialize
 * runs.
 */
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using AlvaNex.Common.Utilities;
using AlvaNex.CustomControls;
using AlvaNex.Localization.Resources;
using AlvaNex.ViewModels.Cockpit.ControlUnit;
using Prism.Navigation;
using Xamarin.Forms;

namespace AlvaNex.Views.Cockpit.ControlUnit
{
    [ExcludeFromCodeCoverage]
    public partial class CockpitControlUnitRootPage : MobileContentPageBase, IInitialize
    {
        public CockpitControlUnitRootPage() => InitializeComponent();

        public void Initialize(INavigationParameters parameters)
        {
            // Tabs are built only while the tab list is empty, so repeated initialization does not
            // add duplicate tabs or new pages.
            if (!tabViewControl.ItemSource.Any())
            {
                var overviewTab = new CustomTabItem(AppResources.Cockpit_Tabbed_Title_Overview.ToTitleCase(), new CockpitControlUnitOverviewPage())
                {
                    HeaderTabTextFontAttributes = FontAttributes.Bold,
                    HeaderTabTextFontFamily = Application.Current.Resources["HelveticaNeue-Bold"].ToString()
                };

                var statusTab = new CustomTabItem(AppResources.Cockpit_Tabbed_Title_Status.ToTitleCase(), new CockpitControlUnitStatusPage());

                var settingsTab = new CustomTabItem(AppResources.Cockpit_Tabbed_Title_Settings.ToTitleCase(), new CockpitControlUnitSettingsPage());

                tabViewControl.AddTab(overviewTab);
                tabViewControl.AddTab(statusTab);
                tabViewControl.AddTab(settingsTab);

                // Indices 0, 1 and 2 follow the AddTab order above. Each cast assumes the page's
                // BindingContext is already that exact view model type, or it throws
                // InvalidCastException.
                var overviewPageViewModel = (CockpitControlUnitOverviewPageViewModel) tabViewControl.ItemSource[0].Content.BindingContext;
                var statusPageViewModel = (CockpitControlUnitStatusPageViewModel) tabViewControl.ItemSource[1].Content.BindingContext;
                var settingsPageViewModel = (CockpitControlUnitSettingsPageViewModel) tabViewControl.ItemSource[2].Content.BindingContext;

                var viewModel = (CockpitControlUnitRootPageViewModel) BindingContext;
                viewModel.SetCockpitControlUnitOverviewPageViewModel(overviewPageViewModel);
                viewModel.SetCockpitControlUnitStatusPageViewModel(statusPageViewModel);
                viewModel.SetCockpitControlUnitSettingsPageViewModel(settingsPageViewModel);
            }

            // This sits outside the check so that every navigation, not just the first, forwards
            // its parameters to the tab contents.
            tabViewControl.InitializeEachTabItemContent(parameters);
        }
    }
}
