/*
 * Settings page whose back button press runs the bound view model's back command.
 */
namespace AlvaNex.Views.Settings {
    
    public partial class AboutPage : AlvaNex.Views.MobileContentPageBase {
        
        public AboutPage() {
            this.InitializeComponent();
        }
        
        protected override bool OnBackButtonPressed() {
            ((AlvaNex.ViewModels.Settings.AboutPageViewModel)(this.BindingContext)).BackCommand.ExecuteAsync();
            // Returning true marks the press handled, so default back navigation does not run.
            return true;
        }
    }
}
