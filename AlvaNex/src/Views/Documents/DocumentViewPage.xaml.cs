/*
 * Code-behind for a compiled-XAML Xamarin.Forms page that hands the hardware back button to its
 * bound view model's back command.
 */
using System.Diagnostics.CodeAnalysis;
using AlvaNex.ViewModels.Documents;
using Xamarin.Forms.Xaml;

namespace AlvaNex.Views.Documents
{
	[ExcludeFromCodeCoverage]
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DocumentViewPage : MobileContentPageBase
	{
		public DocumentViewPage()
		{
			InitializeComponent();
		}

		protected override bool OnBackButtonPressed()
		{
			((DocumentViewPageViewModel) BindingContext).BackCommand.ExecuteAsync();

			// Returning true marks the press as handled, so the page is not popped by default and
			// navigation is left to the command.
			return true;
		}
	}
}
