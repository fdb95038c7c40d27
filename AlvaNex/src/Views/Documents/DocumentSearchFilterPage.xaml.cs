/*
 * Xamarin.Forms page for document search filters that sends the hardware back button to its view
 * model's BackCommand instead of default navigation.
 */
using AlvaNex.CustomControls;
using AlvaNex.ViewModels.Documents;
using Xamarin.Forms.Xaml;

namespace AlvaNex.Views.Documents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DocumentSearchFilterPage : MobileContentPageBase
    {
        public DocumentSearchFilterPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            ((DocumentSearchFilterPageViewModel)BindingContext).BackCommand.ExecuteAsync();
            // Returning true marks the press handled, so the page is not popped automatically;
            // BackCommand runs un-awaited.
            return true;
        }
    }
}
