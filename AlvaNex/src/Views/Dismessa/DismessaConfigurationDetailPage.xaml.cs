/*
 * Code-behind for a XAML page that builds its controls when constructed and sends the hardware
 * back button to its view model's back command instead of the default navigation.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlvaNex.Views.Dismessa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public partial class DismessaConfigurationDetailPage : MobileContentPageBase
    {
        public DismessaConfigurationDetailPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            ((ViewModels.Dismessa.DismessaConfigurationDetailViewModel)BindingContext).BackCommand.ExecuteAsync();
            // Returning true marks the press as handled, so the platform does not pop the page
            // itself; the back command is started but not awaited.
            return true;
        }
    }
}
