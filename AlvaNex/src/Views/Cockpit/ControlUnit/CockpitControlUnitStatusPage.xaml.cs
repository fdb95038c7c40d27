/*
 * Xamarin.Forms view whose code-behind only builds its XAML-defined layout and is excluded from
 * coverage.
 */
using System.Diagnostics.CodeAnalysis;

namespace AlvaNex.Views.Cockpit.ControlUnit
{
    [ExcludeFromCodeCoverage]
    public partial class CockpitControlUnitStatusPage : Xamarin.Forms.ContentView
    {
        public CockpitControlUnitStatusPage()
        {
            // Loads the paired XAML markup into this view's content.
            InitializeComponent();
        }
    }
}
