/*
 * Code-behind for a XAML content view that only loads its markup-declared layout.
 */
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlvaNex.Views.Cockpit.Pumps.VariAE
{
	[ExcludeFromCodeCoverage]
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CockpitPumpsVariAEStatusPage : ContentView
	{
		public CockpitPumpsVariAEStatusPage()
		{
			// Builds the child elements declared in the XAML; without this call the view stays
			// empty.
			InitializeComponent();
		}
	}
}
