/*
 * Code-behind for a XAML-defined content view, excluded from code coverage metrics.
 */
using System.Diagnostics.CodeAnalysis;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlvaNex.Views.Cockpit.Pumps.VariAE
{
    [ExcludeFromCodeCoverage]
    public partial class CockpitPumpsVariAEStatusPage : ContentView
    {
        public CockpitPumpsVariAEStatusPage()
        {
            // Builds the view from its XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
