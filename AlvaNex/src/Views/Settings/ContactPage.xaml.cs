/*
 * Page code-behind that only loads its XAML-defined layout; coverage tools skip it.
 */
using System.Diagnostics.CodeAnalysis;

namespace AlvaNex.Views.Settings
{
	[ExcludeFromCodeCoverage]
	public partial class ContactPage : MobileContentPageBase {
		public ContactPage() {
			// Builds the controls declared in the page's XAML markup.
			InitializeComponent ();
		}
	}
}
