/*
 * Code-behind for a popup page whose layout and content come entirely from its XAML, compiled at
 * build time.
 */
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlvaNex.Views.FirmwareUpdate 
{
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FinishFirmwareUpdatePopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        public FinishFirmwareUpdatePopupPage()
        {
            // Builds the XAML-defined content; without this call the popup shows nothing.
            InitializeComponent();
        }
    }
}
