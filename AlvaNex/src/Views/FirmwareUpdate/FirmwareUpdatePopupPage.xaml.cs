/*
 * A popup page whose constructor only builds its layout from the paired XAML markup.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;

namespace AlvaNex.Views.FirmwareUpdate
{
	public partial class FirmwareUpdatePopupPage : PopupPage
	{
		public FirmwareUpdatePopupPage()
		{
			InitializeComponent();
		}
	}
}
