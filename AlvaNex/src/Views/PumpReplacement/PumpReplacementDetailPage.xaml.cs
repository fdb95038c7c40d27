/*
 * Code-behind for a Xamarin.Forms page that loads its XAML layout and sends hardware back presses
 * to the bound view model's back command.
 */
using System.Diagnostics.CodeAnalysis;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using AlvaNex.ViewModels.PumpReplacement;


namespace AlvaNex.Views.PumpReplacement
{
    [ExcludeFromCodeCoverage]
    public partial class PumpReplacementDetailPage : MobileContentPageBase
    {
        public PumpReplacementDetailPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            var vm = ((PumpReplacementDetailPageViewModel)BindingContext);
            vm.BackCommand.ExecuteAsync();
            // Returning true marks the press as handled, so the platform does not pop the page
            // itself; the command, which is not awaited, decides navigation.
            return true;
        }
    }
}
