using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlvaNex.Views.FirmwareUpdate
{
    [ExcludeFromCodeCoverage] //Does not contain any code
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StartFirmwareUpdatePopupPage
    {
        public StartFirmwareUpdatePopupPage()
        {
            // Loads the XAML, whose Prism autowiring supplies the Cancel and Start commands.
            InitializeComponent();
        }
    }
}
