/*
 * Builds the pump log screen's alarm and warning tabs the first time Prism initializes the page,
 * hands each tab's view model to the root view model, then passes the navigation parameters to
 * every tab's content on each call.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using AlvaNex.Common.Utilities;
using AlvaNex.CustomControls;
using AlvaNex.Localization.Resources;
using AlvaNex.ViewModels.Log.Pumps;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlvaNex.Views.Log.Pumps
{
    [ExcludeFromCodeCoverage]
    public partial class PumpLogRootPage : MobileContentPageBase, IInitialize
    {
        public PumpLogRootPage()
        {
            InitializeComponent();
        }

        public void Initialize(INavigationParameters parameters)
        {
            // Tabs are only created while the tab list is empty, so later Initialize calls skip
            // straight to the content step below.
            if (!tabViewControl.ItemSource.Any())
            {
                CustomTabItem alertTab = new CustomTabItem(AppResources.PumpLog_Tabbed_Title_Alarm.ToTitleCase(), new PumpLogAlertPage())
                {
                    HeaderTabTextFontAttributes = FontAttributes.Bold,
                    HeaderTabTextFontFamily =
                        Application.Current.Resources["HelveticaNeue-Bold"].ToString()
                };
                CustomTabItem warningTab =
                    new CustomTabItem(AppResources.PumpLog_Tabbed_Title_Warning.ToTitleCase(), new PumpLogWarningPage());

                tabViewControl.AddTab(alertTab);
                tabViewControl.AddTab(warningTab);

                // Indexes follow the order of the AddTab calls above: 0 is the alert page, 1 the
                // warning page; a binding context of another type makes the cast throw.
                PumpLogAlertPageViewModel alertContentViewModel = (PumpLogAlertPageViewModel)tabViewControl.ItemSource[0].Content.BindingContext;
                PumpLogWarningPageViewModel warningContentViewModel = (PumpLogWarningPageViewModel)tabViewControl.ItemSource[1].Content.BindingContext;
                PumpLogRootPageViewModel parentViewModel = (PumpLogRootPageViewModel)BindingContext;
                parentViewModel.SetPumpLogAlertPageViewModel(alertContentViewModel);
                parentViewModel.SetPumpLogWarningPageViewModel(warningContentViewModel);
            }

            // Runs on every call, including the first.
            tabViewControl.InitializeEachTabItemContent(parameters);
        }
    }
}
