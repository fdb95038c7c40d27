/*
 * Builds a ContentView whose layout comes from its XAML markup, loaded in the constructor.
 */
using System.Diagnostics.CodeAnalysis;
using AlvaNex.Common;
using AlvaNex.DataObjects.Resources;
using AlvaNex.Extensions;
using AlvaNex.Services.Dialogs;
using AlvaNex.Utilities.Inputs;
using AlvaNex.ViewModels.Cockpit.ControlUnit;
using AlvaNex.Views.Bases;
using Xamarin.CommunityToolkit.UI.Views.Options;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlvaNex.Views.Cockpit.ControlUnit
{
    [ExcludeFromCodeCoverage]
    public partial class CockpitControlUnitSettingsPage : ContentView
    {
        public CockpitControlUnitSettingsPage()
        {
            // Creates the XAML-declared elements and assigns their named fields, so it must run
            // before anything uses them.
            InitializeComponent();

        }
    }
}
