/*
 * Page code-behind that loads its XAML layout and sends the back button to the bound view model's
 * wizard close command instead of default navigation.
 */
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlvaNex.Views.Configuration.Pumps.VariAE
{
    [ExcludeFromCodeCoverage]
    public partial class PumpConfigurationVariAForm2SystemDescriptionPage : MobileContentPageBase
    {
        public PumpConfigurationVariAForm2SystemDescriptionPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// BindingContext must be this wizard view model, or the cast throws; returning true marks
        /// the press handled, so the page is not popped.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            ((ViewModels.Configuration.Pumps.VariAE.PumpConfigurationVariAForm2SystemDescriptionPageViewModel)BindingContext).WizardCloseCommand.ExecuteAsync();
            return true;
        }
    }
}
