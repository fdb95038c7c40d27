/*
 * Shows one startup wizard page and sends the hardware back button to its view model's wizard
 * left-button command instead of the default navigation.
 */
using AlvaNex.ViewModels.InitialStartup;
using System.Diagnostics.CodeAnalysis;

namespace AlvaNex.Views.InitialStartup
{
    [ExcludeFromCodeCoverage]
    public partial class InitialStartupForm6MaintenanceAndRelayConfigurationPage : MobileContentPageBase
    {
        public InitialStartupForm6MaintenanceAndRelayConfigurationPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            ((InitialStartupForm6MaintenanceAndRelayConfigurationPageViewModel)BindingContext).WizardLeftButtonCommand.ExecuteAsync();

            // Returning true marks the press as handled, so the platform does not pop the page
            // itself.
            return true;
        }
    }
}
