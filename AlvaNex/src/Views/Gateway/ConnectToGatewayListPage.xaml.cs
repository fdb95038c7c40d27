/*
 * Code-behind for a compiled XAML page that routes the hardware back button to its view model's
 * back command.
 */
using System.Diagnostics.CodeAnalysis;
using AlvaNex.ViewModels.Gateway;
using Xamarin.Forms.Xaml;

namespace AlvaNex.Views.Gateway
{
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConnectToGatewayListPage
    {
        public ConnectToGatewayListPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            ((ConnectToGatewayListPageViewModel)BindingContext).BackCommand.ExecuteAsync();
            // Returning true marks the press as handled, so the platform skips its default back
            // navigation; the command is not awaited.
            return true;
        }
    }
}
