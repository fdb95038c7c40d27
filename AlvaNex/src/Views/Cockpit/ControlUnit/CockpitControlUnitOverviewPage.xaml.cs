/*
 * Code-behind for a Xamarin.Forms view whose layout comes from its paired XAML, excluded from
 * coverage.
 */
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlvaNex.Views.Cockpit.ControlUnit
{
    [ExcludeFromCodeCoverage]
    public partial class CockpitControlUnitOverviewPage : ContentView
    {
        public CockpitControlUnitOverviewPage() {
            // Builds the XAML-declared elements; named children stay null until this call runs.
            InitializeComponent();
        }
    }
}
