/*
 * Code-behind for a Xamarin.Forms view whose content is defined in XAML.
 */
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;

namespace AlvaNex.Views.Cockpit.Pumps.ModulA
{
    [ExcludeFromCodeCoverage]
    public partial class CockpitPumpsModulAStatusPage : ContentView
    {
        public CockpitPumpsModulAStatusPage()
        {
            // Builds the view's XAML-declared content.
            InitializeComponent();
        }
    }
}
