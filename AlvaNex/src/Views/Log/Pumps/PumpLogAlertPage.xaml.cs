/*
 * Code-behind for a XAML view that derives from ContentView despite its page name, so it embeds
 * inside another page.
 */
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlvaNex.Views.Log.Pumps
{
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PumpLogAlertPage : ContentView
    {
        public PumpLogAlertPage()
        {
            // Builds the controls declared in the XAML, so named elements exist only after this
            // call.
            InitializeComponent();
        }
    }
}
