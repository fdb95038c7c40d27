/*
 * Code-behind for a resource dictionary whose XAML is compiled at build time.
 */
namespace AlvaNex.Resources
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Colors : ResourceDictionary
    {
        public Colors()
        {
            // Fills the dictionary from its paired XAML; without this call it stays empty.
            InitializeComponent();
        }
    }
}
