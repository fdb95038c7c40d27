/*
 * Code-behind for a Xamarin.Forms view whose layout is compiled from XAML and left out of code
 * coverage.
 */
using System.Diagnostics.CodeAnalysis;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlvaNex.Views.Cockpit.Pumps.ModulA
{
    [ExcludeFromCodeCoverage, XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CockpitPumpsModulAOverviewPage : ContentView
    {
        public CockpitPumpsModulAOverviewPage()
        {
            // Builds the children declared in the XAML; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
