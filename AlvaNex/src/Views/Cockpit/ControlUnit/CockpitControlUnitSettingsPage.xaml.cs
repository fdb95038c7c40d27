/*
 * Code-behind for a Xamarin.Forms view whose whole layout is declared in its XAML file.
 */
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlvaNex.Views.Cockpit.ControlUnit
{
    [XamlFilePath("Views/Cockpit/ControlUnit/CockpitControlUnitSettingsPage.xaml")]
    [ExcludeFromCodeCoverage]
    public partial class CockpitControlUnitSettingsPage : ContentView
    {
        #region cstor
        public CockpitControlUnitSettingsPage()
        {
            // Without this call the XAML markup is never loaded and the view stays empty.
            this.InitializeComponent();
        }
        #endregion
    }
}
