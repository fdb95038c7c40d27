using System.Diagnostics.CodeAnalysis;

using AlvaNex.ViewModels.Configuration.Pumps.ModulA;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlvaNex.Views.Configuration.Pumps.ModulA
{
    /// <summary>
    /// Defines a class that represents the Pump Configuration - Form 2 System Description page.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class PumpConfigurationModulAForm2SystemDescriptionPage : MobileContentPageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PumpConfigurationModulAForm2SystemDescriptionPage" /> class.
        /// </summary>
        public PumpConfigurationModulAForm2SystemDescriptionPage()
        {
            // Loads the XAML, whose AutowireViewModel setting has Prism assign the view model that
            // OnBackButtonPressed casts the binding context to.
            InitializeComponent();
        }

        /// <summary>
        /// The override for when the Back button has been pressed.
        /// </summary>
        /// <returns>A value indicating whether or not we will run business logic when pressing the Back button.</returns>
        protected override bool OnBackButtonPressed()
        {
            ((PumpConfigurationModulAForm2SystemDescriptionPageViewModel)this.BindingContext).WizardCloseCommand.ExecuteAsync();

            // Returning true cancels the default back navigation, so the wizard's close command
            // alone decides how the page closes. The command is started without waiting for it to
            // finish.
            return true;
        }
    }
}
