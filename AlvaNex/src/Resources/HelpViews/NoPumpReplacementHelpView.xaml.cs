/*
 * Help panel whose content comes entirely from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlvaNex.Resources.HelpViews
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NoPumpReplacementHelpView : ContentView
	{
		public NoPumpReplacementHelpView()
		{
			// Builds the XAML content tree when the view is constructed.
			InitializeComponent();
		}
	}
}
