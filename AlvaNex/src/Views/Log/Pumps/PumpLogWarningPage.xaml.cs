/*
 * A Xamarin.Forms view whose whole layout comes from its XAML, compiled at build time and excluded
 * from coverage measurement.
 */
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlvaNex.Views.Log.Pumps
{
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PumpLogWarningPage : ContentView
    {
        public PumpLogWarningPage()
        {
            // Builds the child elements declared in the XAML; without this call the view would
            // show nothing.
            InitializeComponent();
        }
    }
}
