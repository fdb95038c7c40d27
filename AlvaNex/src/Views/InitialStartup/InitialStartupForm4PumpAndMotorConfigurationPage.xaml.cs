/*
 * Loads the page's XAML and sends the hardware back button to the view model's wizard left-button
 * command, so going back uses the wizard's own step logic.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using AlvaNex.Common.Enum.ControlUnit;
using AlvaNex.ViewModels.InitialStartup;
using ReactiveUI;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlvaNex.Views.InitialStartup
{
    [ExcludeFromCodeCoverage]
    public partial class InitialStartupForm4PumpAndMotorConfigurationPage : MobileContentPageBase
    {
        public InitialStartupForm4PumpAndMotorConfigurationPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            ((InitialStartupForm4PumpAndMotorConfigurationPageViewModel)BindingContext).WizardLeftButtonCommand.ExecuteAsync();
            // True marks the press as handled, so the page is not popped by default.
            return true;
        }
    }
}
