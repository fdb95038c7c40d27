/*
 * A Xamarin.Forms view whose code-behind only loads the layout declared in its matching XAML.
 */
using Prism.Mvvm;
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlvaNex.Views.Cockpit.Pumps.VariAE
{
    [ExcludeFromCodeCoverage]
    public partial class CockpitPumpsVariAESettingsPage : ContentView
    {
        public CockpitPumpsVariAESettingsPage()
        {
            // Named XAML elements stay null until this builds them, so it runs before anything
            // touches them.
            InitializeComponent();
        }
    }
}
