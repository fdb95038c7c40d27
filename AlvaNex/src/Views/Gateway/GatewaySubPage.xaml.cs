/*
 * Code-behind for a compiled XAML page that builds its markup on construction and blocks hardware
 * back navigation.
 */
using AlvaNex.CustomControls;
using Prism.Mvvm;
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms.Xaml;

namespace AlvaNex.Views.Gateway
{
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GatewaySubPage
    {
        public GatewaySubPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press as handled, so the default back navigation does not
            // run.
            return true;
        }
    }
}
