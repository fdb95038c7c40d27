/*
 * Builds a tabbed log page whose only tab, the event page, is created on the first Initialize
 * call, and passes that page's view model to the root page's view model. Each Initialize call then
 * forwards its navigation parameters to every tab's page and view model. When the selected tab
 * changes, the new tab's header is shown in bold and all other headers in the regular font.
 */
using System.Linq;

using Prism.Mvvm;
using Prism.Navigation;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using System.Diagnostics.CodeAnalysis;

using AlvaNex.Common.Utilities;
using AlvaNex.CustomControls;
using PositionChangedEventArgs = AlvaNex.CustomControls.PositionChangedEventArgs;
using AlvaNex.ViewModels.Log.ControlUnit;

using AlvaNex.Localization.Resources;

namespace AlvaNex.Views.Log.ControlUnit
{
    /// <summary>
    /// Control Unit Log Root Page.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class ControlUnitLogRootPage : MobileContentPageBase, IInitialize
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ControlUnitLogRootPage"/> class.
        /// </summary>
        public ControlUnitLogRootPage()
        {
            // Creates the XAML-declared controls, including tabViewControl, which Initialize and
            // the position handler both rely on.
            this.InitializeComponent();
        }

        /// <inheritdoc cref="IInitialize.Initialize(INavigationParameters)"/>
        public void Initialize(INavigationParameters parameters)
        {
            // Adds the tab only while the list is empty, so repeated Initialize calls do not add
            // duplicate tabs.
            if (!tabViewControl.ItemSource.Any())
            {
                CustomTabItem eventTabItem = new CustomTabItem(AppResources.ControlUnitLog_Tabbed_Title_Event.ToTitleCase(), new ControlUnitLogEventPage())
                {
                    HeaderTabTextFontAttributes = FontAttributes.Bold,
                    HeaderTabTextFontFamily = Application.Current.Resources["HelveticaNeue-Bold"].ToString()
                };

                tabViewControl.AddTab(eventTabItem);

                // Index 0 is the tab just added, since the list was empty; the cast throws if that
                // page's BindingContext is another type.
                ControlUnitLogEventPageViewModel eventEventPageViewModel =
                    (ControlUnitLogEventPageViewModel)tabViewControl.ItemSource[0].Content.BindingContext;

                ((ControlUnitLogRootPageViewModel)BindingContext).SetControlUnitLogEventPageViewModel(eventEventPageViewModel);

            }

            // Forwards to both the page and its BindingContext, and each gets Initialize before
            // OnNavigatedTo when it implements both.
            foreach (CustomTabItem customTab in tabViewControl.ItemSource)
            {
                (customTab.Content as IInitialize)?.Initialize(parameters);
                (customTab.Content as INavigationAware)?.OnNavigatedTo(parameters);
                (customTab.Content?.BindingContext as IInitialize)?.Initialize(parameters);
                (customTab.Content?.BindingContext as INavigationAware)?.OnNavigatedTo(parameters);
            }
        }

        private void TabViewControl_PositionChanged(object sender, PositionChangedEventArgs e)
        {
            int n = tabViewControl.ItemSource.Count;
            // With three tabs and NewPosition 1, tabs 0 and 2 are set to the regular font here.
            for (int i = 0; i < n; i++)
            {
                if (e.NewPosition != i)
                {
                    tabViewControl.ItemSource[i].HeaderTabTextFontAttributes = FontAttributes.None;
                    tabViewControl.ItemSource[i].HeaderTabTextFontFamily = Application.Current.Resources["HelveticaNeue"].ToString();
                }
            }

            // NewPosition must lie within 0 to Count-1, or the indexer throws.
            tabViewControl.ItemSource[e.NewPosition].HeaderTabTextFontAttributes = FontAttributes.Bold;
            tabViewControl.ItemSource[e.NewPosition].HeaderTabTextFontFamily = Application.Current.Resources["HelveticaNeue-Bold"].ToString();

        }
    }
}
