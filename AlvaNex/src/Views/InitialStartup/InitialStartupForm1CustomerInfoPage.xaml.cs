using System.Diagnostics.CodeAnalysis;
using AlvaNex.ViewModels.InitialStartup;
using Xamarin.Forms;

namespace AlvaNex.Views.InitialStartup
{
    /// <summary>
    /// Page for the customer information registration page
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class InitialStartupForm1CustomerInfoPage : MobileContentPageBase
    {
        /// <summary>
        /// Constructor of the class
        /// </summary>
        public InitialStartupForm1CustomerInfoPage()
        {
            // BindingContext comes from Prism view model autowiring in the XAML; the back handler
            // casts it to this step's view model.
            InitializeComponent();
        }

        /// <summary>
        /// Called when the back button of the device is pressed.
        /// If it is not handled, by returning true, the default behavior is executed.
        /// </summary>
        /// <returns></returns>
        protected override bool OnBackButtonPressed()
        {
            ((InitialStartupForm1CustomerInfoPageViewModel) BindingContext).WizardCloseCommand.ExecuteAsync();
            // Returning true stops Xamarin.Forms from popping the page; leaving the step is left
            // entirely to the wizard close command.
            return true;
        }
    }
}
