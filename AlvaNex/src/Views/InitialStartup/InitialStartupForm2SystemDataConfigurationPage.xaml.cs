/*
 * Code-behind for a compiled XAML page that routes the device back button to the bound view
 * model's wizard left-button command.
 */
using AlvaNex.ViewModels.InitialStartup;
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms.Xaml;

namespace AlvaNex.Views.InitialStartup
{
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InitialStartupForm2SystemDataConfigurationPage
    {
        #region Public

        public InitialStartupForm2SystemDataConfigurationPage()
        {
            InitializeComponent();
        }

        #endregion

        #region Protected

        /// <summary>
        /// The cast requires BindingContext to be that view model.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            ((InitialStartupForm2SystemDataConfigurationPageViewModel)BindingContext).WizardLeftButtonCommand.ExecuteAsync();

            // Returning true marks the press as handled, so Xamarin.Forms skips its default back
            // navigation.
            return true;
        }

        #endregion
    }
}
