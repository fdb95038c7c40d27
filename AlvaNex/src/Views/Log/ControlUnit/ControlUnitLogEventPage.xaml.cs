/*
 * A reusable view for control unit log events, whose layout InitializeComponent builds from its
 * XAML.
 */
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlvaNex.Views.Log.ControlUnit
{
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ControlUnitLogEventPage : ContentView
    {
        public ControlUnitLogEventPage()
        {
            InitializeComponent();
        }
    }
}
