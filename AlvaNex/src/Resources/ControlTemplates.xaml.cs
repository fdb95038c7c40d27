/*
 * Code-behind for a XAML-compiled resource dictionary whose entries are defined in its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlvaNex.Resources
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ControlTemplates : ResourceDictionary
    {
        public ControlTemplates()
        {
            // Loads the markup's entries; without this call the dictionary stays empty.
            InitializeComponent();
        }
    }
}
