/*
 * Base page that hides the navigation bar and turns on the iOS safe area. On iOS it also sets a
 * 20-unit top padding; other platforms get zero padding on every side.
 */
using System.Diagnostics.CodeAnalysis;

using Prism;
using Prism.Ioc;

using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace AlvaNex.Views
{
    [ExcludeFromCodeCoverage]
    public class MobileContentPageBase : ContentPage
    {
        public MobileContentPageBase()
        {
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);

            if (Device.RuntimePlatform == Device.iOS)
            {
                // Only the top gets 20 units, which pushes content below the status bar area;
                // left, right and bottom stay at zero.
                Padding = new Thickness(0, 20, 0, 0);
            }
            else
            {
                Padding = new Thickness(0);
            }
        }
    }
}
