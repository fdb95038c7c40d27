/*
 * Code-behind for a Xamarin.Forms content view whose layout comes from the XAML file named in its
 * attribute.
 */
namespace AlvaNex.Views.Dismessa
{
    using System.Diagnostics.CodeAnalysis;

    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [ExcludeFromCodeCoverage]
    [XamlFilePath("Views/Dismessa/DismessaStatusView.xaml")]
    public partial class DismessaStatusView : ContentView
    {
        public DismessaStatusView()
        {
            // Builds the view's elements from that XAML markup.
            this.InitializeComponent();
        }
    }
}
