/*
 * Builds the control unit overview from its XAML, then gives each of its four image elements a
 * file name through the shared ImageProvider instance.
 */
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlvaNex.Views.Cockpit.ControlUnit
{
    using Common.Common;

    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CockpitControlUnitOverviewPage : ContentView
    {
        public CockpitControlUnitOverviewPage()
        {
            // Must come before the SetSource calls, because it creates the named image elements
            // from XAML; until then they are null.
            InitializeComponent();
            ImageProvider.Instance.SetSource(HmiBoardImage, "HmiBoard.jpg");
            ImageProvider.Instance.SetSource(AuxiliariesControlImage, "AuxiliariesControl.png");
            ImageProvider.Instance.SetSource(GeneratorControlImage, "GeneratorControl.png");
            ImageProvider.Instance.SetSource(BatteryChargerImage, "BatteryCharger.jpg");
        }
    }
}
