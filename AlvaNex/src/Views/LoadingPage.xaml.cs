using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms.Xaml;

namespace AlvaNex.Views
{
    /// <summary>
    /// Start screen shown while the catalogue is seeded; its view model moves on to the home page.
    /// </summary>
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingPage : MobileContentPageBase
    {
        public LoadingPage()
        {
            InitializeComponent();
        }
    }
}
