/*
 * Code-behind for a Xamarin.Forms content view whose layout comes from its paired XAML markup.
 */
using System.Diagnostics.CodeAnalysis;

using Xamarin.Forms;

namespace AlvaNex.Views.Dismessa
{
    [ExcludeFromCodeCoverage]
    public partial class DismessaCockpitView : ContentView
    {
        public DismessaCockpitView()
        {
            // Builds the XAML-declared elements; they exist only after this call.
            InitializeComponent();
        }
    }
}
