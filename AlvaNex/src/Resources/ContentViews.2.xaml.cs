/*
 * Resource dictionary whose entries are declared in XAML, compiled at build time and loaded on
 * construction.
 */
using AlvaNex.Common;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlvaNex.Resources
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContentViews : ResourceDictionary
    {
        public ContentViews()
        {
            // Without this call, none of the XAML-declared resources are added to the dictionary.
            InitializeComponent();
        }
    }
}
