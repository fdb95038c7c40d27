/*
 * Hosts the pump search screen and changes two platform behaviours: the hardware back button
 * either cancels a running OCR scan or runs the view model's back command, and while the page is
 * shown the Android keyboard resizes the window instead of panning it.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using AlvaNex.Common.Utilities;
using AlvaNex.ViewModels.PumpReplacement;
using Prism;
using Prism.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

#pragma warning disable SA1516 // Elements should be separated by blank line
namespace AlvaNex.Views.PumpReplacement
{
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchPumpPage : MobileContentPageBase
    {
        public SearchPumpPage() => this.InitializeComponent();

        protected override bool OnBackButtonPressed()
        {
            // The cast requires the binding context to be a SearchPumpPageViewModel; any other
            // type throws here.
            var viewModel = (SearchPumpPageViewModel)this.BindingContext;
            if (viewModel.IsOcrRunning)
            {
                try
                {
                    // Any exception from cancelling is swallowed so a back press cannot crash the
                    // page.
                    viewModel.CancellationTokenSource?.Cancel();
                }
                catch
                {
                    // Do nothing
                }
            }
            else
            {
                // Not awaited, so this method returns before navigation finishes.
                viewModel.BackCommand.ExecuteAsync();
            }

            // Returning true blocks the default back navigation; the page only leaves through
            // BackCommand.
            return true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            PrismApplicationBase.Current.On<Xamarin.Forms.PlatformConfiguration.Android>()
                .UseWindowSoftInputModeAdjust(Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust.Resize);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The setting is application-wide, so Pan is restored for other pages.
            PrismApplicationBase.Current.On<Xamarin.Forms.PlatformConfiguration.Android>()
                .UseWindowSoftInputModeAdjust(Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust.Pan);
        }
    }
}
