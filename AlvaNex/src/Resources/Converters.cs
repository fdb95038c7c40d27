/*
 * Resource dictionary whose XAML is compiled at build time instead of parsed at runtime.
 */
namespace AlvaNex.Resources {
    using Xamarin.Forms.Xaml;
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class Converters : global::Xamarin.Forms.ResourceDictionary {
        
        public Converters() {
            // Loads the XAML-declared entries; without this call the dictionary stays empty.
            this.InitializeComponent();
        }
    }
}
