/*
 * Resource dictionary built from XAML, compiled at build time like its sibling dictionaries.
 */
namespace AlvaNex.Resources {
    using Xamarin.Forms.Xaml;
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class Fonts : global::Xamarin.Forms.ResourceDictionary {
        
        public Fonts() {
            // Adds the XAML-declared resources; skipping it leaves nothing to look up.
            this.InitializeComponent();
        }
    }
}
