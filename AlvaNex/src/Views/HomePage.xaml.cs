/*
 * Code-behind for a XAML page that builds its markup when constructed and ignores the hardware
 * back button.
 */
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms.Xaml;

namespace AlvaNex.Views
{
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : MobileContentPageBase
    {
        public HomePage()
        {
            this.InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so navigation does not leave this
            // page.
            return true;
        }
    }
}
