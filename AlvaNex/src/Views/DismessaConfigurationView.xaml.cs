/*
 * Code-behind for a Xamarin.Forms view, excluded from coverage, whose constructor only loads its
 * XAML layout.
 */
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;

namespace AlvaNex.Views
{
    [ExcludeFromCodeCoverage]
    public partial class DismessaConfigurationView : ContentView
    {
        public DismessaConfigurationView()
        {
            InitializeComponent();
        }
    }
}
