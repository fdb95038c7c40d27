/*
 * Code-behind for a timing configuration step of the initial startup wizard; it loads the XAML
 * layout and sends the device back button to the bound view model.
 */
using System.Diagnostics.CodeAnalysis;
using AlvaNex.ViewModels.InitialStartup;
using Xamarin.Forms.Xaml;

namespace AlvaNex.Views.InitialStartup
{
    [ExcludeFromCodeCoverage]
    public partial class InitialStartupForm5TimingConfigurationPage : MobileContentPageBase
    {
        public InitialStartupForm5TimingConfigurationPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            //when back button is pressed -> returns left over wizzard button as back navigation
            InitialStartupForm5TimingConfigurationPageViewModel vm = ((InitialStartupForm5TimingConfigurationPageViewModel)BindingContext);
            // The call is not awaited, so the handler returns before the command finishes.
            vm.WizardLeftButtonCommand.ExecuteAsync();
            // Returning true marks the press as handled, so Xamarin.Forms does not run its default
            // back navigation.
            return true;
        }
    }
}
