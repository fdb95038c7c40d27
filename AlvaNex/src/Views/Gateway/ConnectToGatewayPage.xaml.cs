/*
 * Code-behind for a compiled XAML page that loads its layout and stops the back button from
 * leaving it.
 */
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms.Xaml;

namespace AlvaNex.Views.Gateway
{
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConnectToGatewayPage : MobileContentPageBase
    {
        public ConnectToGatewayPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press as handled, so Xamarin.Forms does not navigate back.
            return true;
        }
    }
}
