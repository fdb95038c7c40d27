/*
 * Code-behind for a XAML resource dictionary that is compiled at build time and filled when
 * constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlvaNex.Resources
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContentViews : ResourceDictionary
    {
        public ContentViews()
        {
            // Loads the resources declared in the XAML; without it the dictionary stays empty.
            InitializeComponent();            
        }        
    }
}
