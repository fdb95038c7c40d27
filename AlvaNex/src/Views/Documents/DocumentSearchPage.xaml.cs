/*
 * Code-behind for a XAML page that routes the hardware back button to its view model's back
 * command.
 */
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms.Xaml;

namespace AlvaNex.Views.Documents
{
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DocumentSearchPage
    {
        public DocumentSearchPage() => InitializeComponent();

        protected override bool OnBackButtonPressed()
        {
            var viewModel = ((ViewModels.Documents.DocumentSearchPageViewModel)BindingContext);
            // The command starts without being awaited, and returning true cancels the platform's
            // default back navigation.
            _ = viewModel.BackCommand.ExecuteAsync();
            return true;
        }
    }
}
