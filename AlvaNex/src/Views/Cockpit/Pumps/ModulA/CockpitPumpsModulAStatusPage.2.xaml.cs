/*
 * Code-behind for a Xamarin.Forms ContentView whose layout is defined in its XAML partial class;
 * it has no logic of its own and is excluded from coverage.
 */
using System.Diagnostics.CodeAnalysis;
using AlvaNex.Dialogs;
using AlvaNex.Managers.Sps;
using AlvaNex.Navigation;
using AlvaNex.ReactiveObjects.Cockpit;
using Xamarin.CommunityToolkit.UI.Views.Options;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;

namespace AlvaNex.Views.Cockpit.Pumps.ModulA
{
    [ExcludeFromCodeCoverage]
    public partial class CockpitPumpsModulAStatusPage: ContentView
    {
        public CockpitPumpsModulAStatusPage()
        {
            // Builds the XAML-defined elements; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
