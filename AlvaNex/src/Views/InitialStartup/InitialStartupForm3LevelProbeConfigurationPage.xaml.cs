/*
 * Code-behind for a wizard page that sends the hardware back button to the bound view model's
 * left-button command.
 */
using System.Diagnostics.CodeAnalysis;

namespace AlvaNex.Views.InitialStartup
{
    [ExcludeFromCodeCoverage]
    public partial class InitialStartupForm3LevelProbeConfigurationPage : MobileContentPageBase
    {
        public InitialStartupForm3LevelProbeConfigurationPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            ((AlvaNex.ViewModels.InitialStartup.InitialStartupForm3LevelProbeConfigurationPageViewModel)BindingContext).WizardLeftButtonCommand.ExecuteAsync();

            // Returning true marks the press as handled, so the default back navigation does not
            // also run.
            return true;
        }
    }
}
