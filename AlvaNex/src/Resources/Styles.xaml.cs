/*
 * Code-behind for a XAML resource dictionary, compiled at build time instead of parsed at runtime.
 */
using Xamarin.Forms.Xaml;

namespace AlvaNex.Resources {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Styles : Xamarin.Forms.ResourceDictionary {
        public Styles() {
            // Fills this dictionary with the entries declared in the paired XAML.
            InitializeComponent();
        }
    }
}
