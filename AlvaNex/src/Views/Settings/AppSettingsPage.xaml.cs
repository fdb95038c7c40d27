/*
 * Code-behind for the settings page that routes the hardware back button to the view model's back
 * command.
 */
using System.Diagnostics.CodeAnalysis;
using AlvaNex.ViewModels.Settings;

namespace AlvaNex.Views.Settings
{
    [ExcludeFromCodeCoverage]
    public partial class AppSettingsPage : MobileContentPageBase
    {
        public AppSettingsPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            ((AppSettingsPageViewModel)BindingContext).BackCommand.ExecuteAsync();
            // Returning true marks the press as handled, so the default back navigation is
            // skipped.
            return true;
        }
    }
}
