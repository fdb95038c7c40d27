/*
 * Switches demo mode on and off in the app settings and checks which pages the menu then opens
 * while no device is connected. StartWithoutDevice switches every simulated device off and waits
 * for Home, and SetDemoMode toggles the settings switch and leaves through the back icon. The
 * tests then walk the menu, and on demo pages CloseLostConnectionPopups dismisses the
 * lost-connection alerts before the page is checked again.
 */
using System.Linq;
using System.Threading.Tasks;
using AlvaNex.CustomControls;
using AlvaNex.Localization.Resources;
using AlvaNex.Phone;
using AlvaNex.Views.Cockpit.Pumps.ModulA;
using AlvaNex.Views.Configuration.Pumps.ModulA;
using AlvaNex.Views.Gateway;
using AlvaNex.Views.Log.Pumps;
using Xamarin.Forms;
using Xunit;

namespace AlvaNex.Tests
{
    /// <summary>App settings' demo mode opens the ModulA cockpit, wizard and log without a device.</summary>
    public class DemoModeTests
    {
        [Fact]
        public async Task Demo_mode_opens_the_ModulA_cockpit_configuration_and_log_with_demo_values_and_banner()
        {
            var host = await StartWithoutDevice();
            await SetDemoMode(host, true);

            await host.TapMenu(AppResources.Hamburger_Menu_Cockpit);
            Assert.True(await host.WaitFor(() => host.CurrentPage is CockpitPumpsModulARootPage));
            // The demo pump's type text must appear among all labels of the cockpit page.
            Assert.True(await host.WaitFor(() => Texts(host).Contains("ModulA 100-12 450 RED")));
            Assert.Contains("70000000096", await host.OnMain(() => Texts(host)));
            Assert.True(await BannerShown(host));
            // The lost-connection popups' OK asks for Connect, which does nothing in demo mode.
            await CloseLostConnectionPopups(host);
            Assert.IsType<CockpitPumpsModulARootPage>(await host.OnMain(() => host.CurrentPage));

            await host.TapMenu(AppResources.Hamburger_Menu_Configuration);
            Assert.True(await host.WaitFor(() => host.CurrentPage is PumpConfigurationModulAForm1Page));
            // The wizard's first page must show three pickers with demo settings, compared in the
            // order they appear in the element tree.
            var pickers = await host.OnMain(() => host.CurrentPage.Descendants().OfType<WizardPopupPicker>().Select(p => p.Text).ToList());
            Assert.Equal(new[] { "Constant pressure", "Normal", "0" }, pickers);
            Assert.True(await BannerShown(host));

            await host.TapMenu(AppResources.Hamburger_Menu_Log);
            Assert.True(await host.WaitFor(() => host.CurrentPage is PumpLogRootPage));
            Assert.True(await BannerShown(host));
            await CloseLostConnectionPopups(host);
            Assert.IsType<PumpLogRootPage>(await host.OnMain(() => host.CurrentPage));

            // No simulated device may end up connected, and the dialog stub must log no alert of
            // any kind.
            Assert.DoesNotContain(host.Devices, d => d.IsConnected);
            Assert.Empty(host.Dialogs.Log.Where(d => d.Kind == Acr.UserDialogs.DialogKind.Alert));
        }

        [Fact]
        public async Task Demo_mode_off_again_sends_Cockpit_to_the_Connect_page()
        {
            var host = await StartWithoutDevice();
            await SetDemoMode(host, true);
            await SetDemoMode(host, false);

            await host.TapMenu(AppResources.Hamburger_Menu_Cockpit);

            // With demo mode off, Cockpit leads back to the connect page and not to the cockpit.
            Assert.True(await host.WaitFor(() => host.CurrentPage is ConnectToGatewayPage), await host.OnMain(host.DescribeScreen));
        }

        /// <summary>Starts at Home with every device switched off.</summary>
        private static async Task<PhoneHost> StartWithoutDevice()
        {
            var host = await Ui.StartAtHome();
            // Every device is switched off, so nothing can be connected while the demo pages are
            // shown.
            foreach (var device in host.Devices)
            {
                device.SwitchOff();
            }
            Assert.True(await host.WaitFor(() => host.CurrentPage is AlvaNex.Views.HomePage), await host.OnMain(host.DescribeScreen));
            return host;
        }

        private static async Task SetDemoMode(PhoneHost host, bool on)
        {
            await host.TapMenu(AppResources.Hamburger_Menu_AppSettings);
            Assert.True(await host.WaitFor(() => host.CurrentPage is AlvaNex.Views.Settings.AppSettingsPage));
            // The first Switch found on the settings page is taken as the demo-mode toggle and is
            // set on the main thread.
            await host.OnMain(() => Ui.Find<Switch>(host.CurrentPage).IsToggled = on);
            await TapIcon(host, "ic_back");
            // Waiting for the settings page to go makes sure the back navigation has finished
            // before the next menu tap.
            Assert.True(await host.WaitFor(() => !(host.CurrentPage is AlvaNex.Views.Settings.AppSettingsPage)));
        }

        private static string[] Texts(PhoneHost host) =>
            host.CurrentPage.Descendants().OfType<Label>().Select(l => l.Text).ToArray();

        /// <summary>
        /// The banner counts as shown when the parent of the "Demo mode" label is visible; the
        /// label's own IsVisible is not read.
        /// </summary>
        private static Task<bool> BannerShown(PhoneHost host) => host.OnMain(() =>
            ((VisualElement)Ui.Find<Label>(host.CurrentPage, l => l.Text == "Demo mode").Parent).IsVisible);

        private static async Task CloseLostConnectionPopups(PhoneHost host)
        {
            // The loop runs as long as the shown popup is a DialogAlertSingle, and each such popup
            // must be a lost-connection alert.
            while (await host.OnMain(() => host.CurrentPopup) is DialogAlertSingle popup)
            {
                Assert.Equal(AppResources.Alert_MessageHeader_BLE_LostConnection, popup.Title);
                await host.Tap(popup, AppResources.Alert_Message_OK);
                // Waiting until the shown popup changes keeps the next pass from tapping the same
                // one again.
                await host.WaitFor(() => host.CurrentPopup != popup);
            }
            await Task.Delay(500);
        }

        private static Task TapIcon(PhoneHost host, string icon) => host.OnMain(() =>
        {
            Element element = Ui.Find<Image>(host.CurrentPage, i => (i.Source as FileImageSource)?.File == icon);
            // Only TapGestureRecognizer instances count, so a view that has only other recognizers
            // is passed on the way up.
            while (!((View)element).GestureRecognizers.OfType<TapGestureRecognizer>().Any())
            {
                element = element.Parent;
            }
            ((View)element).GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped((View)element);
        });
    }
}
