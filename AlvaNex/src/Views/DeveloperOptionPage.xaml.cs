/*
 * Code-behind for a XAML page that builds its compiled layout and hands the hardware back button
 * to the bound view model's back command.
 */
using AlvaNex.ViewModels;
using Xamarin.Forms.Xaml;

namespace AlvaNex.Views
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeveloperOptionPage : MobileContentPageBase
    {
        public DeveloperOptionPage() => InitializeComponent();

        protected override bool OnBackButtonPressed()
        {
            ((DeveloperOptionPageViewModel)BindingContext).BackCommand.ExecuteAsync();
            // Returning true stops the default back navigation, leaving the command to decide what
            // happens.
            return true;
        }
    }
}
