/*
 * Builds the pump cockpit's tabbed root page and ties its tab view models to the root view model.
 * When navigation initializes the page, it creates the overview, status and settings tabs only if
 * none exist yet. It then gives the root view model the view model behind each tab. Each call
 * passes the navigation parameters on to every tab's content.
 */
using AlvaNex.CustomControls;
using AlvaNex.Localization.Resources;
using Prism.Navigation;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Xamarin.Forms.Xaml;
using VariAEViewModels = AlvaNex.ViewModels.Cockpit.Pumps.VariAE;

namespace AlvaNex.Views.Cockpit.Pumps.VariAE
{
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CockpitPumpsVariAERootPage : MobileContentPageBase, IInitialize
    {
        public CockpitPumpsVariAERootPage()
        {
            InitializeComponent();
        }

        public void Initialize(INavigationParameters parameters)
        {
            // Tabs are built only while the tab list is empty, so a repeated Initialize does not
            // add a second set of tabs or re-wire the view models.
            if (!tabViewControl.ItemSource.Any())
            {
                var overviewTab = new CustomTabItem(AppResources.Cockpit_Tabbed_Title_Overview,
                                                    new CockpitPumpsVariAEOverviewPage())
                {
                    HeaderTabTextFontAttributes = Xamarin.Forms.FontAttributes.Bold,
                    HeaderTabTextFontFamily = Xamarin.Forms.Application.Current.Resources["HelveticaNeue-Bold"].ToString(),
                };

                var statusTab = new CustomTabItem(AppResources.Cockpit_Tabbed_Title_Status,
                                                  new CockpitPumpsVariAEStatusPage());

                var settingsTab = new CustomTabItem(AppResources.Cockpit_Tabbed_Title_Settings,
                                                    new CockpitPumpsVariAESettingsPage());

                tabViewControl.AddTab(overviewTab);
                tabViewControl.AddTab(statusTab);
                tabViewControl.AddTab(settingsTab);

                // Indexes 0, 1 and 2 depend on the AddTab order above; reordering those calls
                // would cast the wrong BindingContext and throw an InvalidCastException.
                var overvierPage = (VariAEViewModels.CockpitPumpsVariAEOverviewPageViewModel)tabViewControl.ItemSource[0].Content.BindingContext;

                var statusPage = (VariAEViewModels.CockpitPumpsVariAEStatusPageViewModel)tabViewControl.ItemSource[1].Content.BindingContext;

                var settingsPage = (VariAEViewModels.CockpitPumpsVariAESettingsPageViewModel)tabViewControl.ItemSource[2].Content.BindingContext;

                // The page's BindingContext must be the root view model, which keeps references to
                // the three tab view models.
                var myContextRoot = (VariAEViewModels.CockpitPumpsVariAERootPageViewModel)BindingContext;
                myContextRoot.SetCockpitPumpsVariAEOverviewPageViewModel(overvierPage);
                myContextRoot.SetCockpitPumpsVariAEStatusPageViewModel(statusPage);
                myContextRoot.SetCockpitPumpsVariAESettingsPageViewModel(settingsPage);
            }

            // This runs on every Initialize, not only the first, so each tab's content gets the
            // current parameters even when the tabs already exist.
            tabViewControl.InitializeEachTabItemContent(parameters);
        }
    }
}
