/*
 * Xamarin.Forms ContentView whose constructor loads its layout from the paired XAML.
 */
using Xamarin.Forms;

namespace AlvaNex.Views.Cockpit.Pumps.VariAE
{
	public partial class CockpitPumpsVariAEOverviewPage : ContentView
	{
		public CockpitPumpsVariAEOverviewPage ()
		{
			InitializeComponent ();
		}
	}
}
