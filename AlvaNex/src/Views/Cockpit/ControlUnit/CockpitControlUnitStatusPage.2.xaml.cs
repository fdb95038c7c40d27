/*
 * Code-behind for a XAML-defined content view, compiled at build time and excluded from coverage
 * measurement.
 */
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlvaNex.Views.Cockpit.ControlUnit
{
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CockpitControlUnitStatusPage : ContentView
    {
        public CockpitControlUnitStatusPage()
        {
            // Builds the view's element tree from its XAML; named elements stay null until this
            // runs.
            InitializeComponent();
        }
    }
}
