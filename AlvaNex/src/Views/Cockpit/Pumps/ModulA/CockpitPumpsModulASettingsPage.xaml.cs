/*
 * Xamarin.Forms content view whose constructor loads its XAML-declared layout.
 */
namespace AlvaNex.Views.Cockpit.Pumps.ModulA
{
    public partial class CockpitPumpsModulASettingsPage : global::Xamarin.Forms.ContentView
    {
        public CockpitPumpsModulASettingsPage()
        {
            // Builds the XAML-declared elements, which exist only after this call.
            InitializeComponent();
        }
    }
}
