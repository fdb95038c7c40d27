/*
 * Code-behind for a Xamarin.Forms page that loads its XAML layout and hands the hardware back
 * button to its view model's back command.
 */
using Xamarin.Forms;

namespace AlvaNex.Views.PumpReplacement
{
    public partial class PumpFittingProductsPage
    {
        public PumpFittingProductsPage()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The BindingContext must be a PumpFittingProductsPageViewModel, or the cast throws.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            ((ViewModels.PumpReplacement.PumpFittingProductsPageViewModel)this.BindingContext).BackCommand.ExecuteAsync();
            // Returning true marks the press as handled, so Xamarin.Forms skips its default back
            // navigation.
            return true;
        }
    }
}
