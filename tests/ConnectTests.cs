/*
 * Drives the app's hamburger menu against a host of simulated Bluetooth peripherals and checks
 * connecting, disconnecting and lost links. Each test starts a fresh host at Home, taps menu items
 * and polls the screen with WaitFor, asserting on the result so a condition that is never reached
 * fails the test; most failure messages are the screen description read on the main thread.
 * PickFromMenu is the shared path from a menu tap to the list page and a tap on one device.
 * ConnectTitle reads the menu item whose text switches between Connect and Disconnect.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using AlvaNex.CustomControls;
using AlvaNex.Localization.Resources;
using AlvaNex.Phone;
using AlvaNex.Phone.Devices;
using AlvaNex.ViewModels;
using AlvaNex.ViewModels.Gateway;
using AlvaNex.Views;
using AlvaNex.Views.Gateway;
using Microsoft.AppCenter.Analytics;
using Plugin.BluetoothLE;
using Plugin.BluetoothLE.Simulation;
using Xamarin.Forms;
using Xunit;

namespace AlvaNex.Tests
{
    /// <summary>Connect / disconnect and lost connection, driven from the hamburger menu.</summary>
    public class ConnectTests
    {
        /// <summary>
        /// Single throws unless exactly one simulated peripheral carries the name, so a missing or
        /// duplicated device fails the test at once.
        /// </summary>
        private static SimulatedPeripheral Device(PhoneHost host, string name) => host.Devices.Single(d => d.Name == name);

        /// <summary>The Connect / Disconnect menu item's text (read on the main thread, e.g. inside WaitFor).</summary>
        private static string ConnectTitle() => Ui.Find<Label>(((MasterDetailPage)Application.Current.MainPage).Master,
            l => l.Text == AppResources.Hamburger_Menu_Connect || l.Text == AppResources.Hamburger_Menu_Disconnect).Text;

        /// <summary>Taps the menu item, waits for the scan's list (7 s scan) and picks the device by its name.</summary>
        private static async Task<ConnectToGatewayListPageViewModel> PickFromMenu(PhoneHost host, string menuTitle, string device)
        {
            await host.TapMenu(menuTitle);
            // The page type is checked first so that the cast of the binding context below cannot
            // hit another page's view model.
            Assert.True(await host.WaitFor(() => host.CurrentPage is ConnectToGatewayListPage), await host.OnMain(host.DescribeScreen));
            var list = await host.OnMain(() => (ConnectToGatewayListPageViewModel)host.CurrentPage.BindingContext);
            // The view model was captured before this tap, so callers can still check what the
            // list held after the app has moved on to the device's page.
            await host.Tap(host.CurrentPage, device);
            return list;
        }

        [Theory]
        [InlineData("BRATEVEL CU-01", typeof(AlvaNex.Views.Cockpit.ControlUnit.CockpitControlUnitRootPage))]
        [InlineData("MODULA-D 02", typeof(AlvaNex.Views.Cockpit.Pumps.ModulA.CockpitPumpsModulARootPage))]
        [InlineData("VARIA-E 03", typeof(AlvaNex.Views.Cockpit.Pumps.VariAE.CockpitPumpsVariAERootPage))]
        [InlineData("DISMESSA 04", typeof(AlvaNex.Views.Dismessa.DismessaPage))]
        public async Task Connecting_from_the_menu_lists_the_devices_and_opens_the_page_of_the_picked_ones_kind(string device, Type page)
        {
            var host = await Ui.StartAtHome();
            // The event count is taken before any tap so that Skip(telemetry) later sees only
            // events caused by this test.
            var telemetry = Analytics.TrackedEvents.Count;
            // Only the Dismessa row starts from Connect and the other three start from Cockpit;
            // the same flag later expects an MTU of 256 for this row alone.
            var dismessa = device == "DISMESSA 04";

            // Cockpit with no device opens the connect flow, which then opens the cockpit of the kind the init frame's
            // profile names; a Dismessa (name and custom service) opens its own page, here from Connect (no page named).
            var list = await PickFromMenu(host, dismessa ? AppResources.Hamburger_Menu_Connect : AppResources.Hamburger_Menu_Cockpit, device);
            // With the four simulated devices found, the label reads "(4) " followed by the
            // localized found text.
            Assert.Equal($"(4) {AppResources.ConnectToGateway_Devices_Found_Label}", list.DevicesFound);
            // Names are sorted before comparing, so the check does not depend on the order in
            // which the list holds them.
            Assert.Equal(new[] { "BRATEVEL CU-01", "DISMESSA 04", "MODULA-D 02", "VARIA-E 03" }, list.GatewayList.Select(g => g.Name).OrderBy(n => n));

            Assert.True(await host.WaitFor(() => host.CurrentPage?.GetType() == page, 30000), await host.OnMain(host.DescribeScreen));
            Assert.Equal(ConnectionStatus.Connected, Device(host, device).Status);
            Assert.True(await host.WaitFor(() => ConnectTitle() == AppResources.Hamburger_Menu_Disconnect));
            // This compares two booleans: for the Dismessa row the peripheral's MTU must be 256,
            // and for the other three rows it must not be.
            Assert.Equal(dismessa, Device(host, device).Mtu == 256);
            // No CheckDeviceIfAllowed event with IsConnected "false" may come from this test; the
            // null-conditional lets events without properties pass.
            Assert.DoesNotContain(Analytics.TrackedEvents.Skip(telemetry), e => e.Key == "GatewaySubPage - CheckDeviceIfAllowed" && e.Value?["IsConnected"] == "false");
        }

        [Fact]
        public async Task A_pump_switched_on_during_the_scan_is_listed_beside_the_devices_found_before_it()
        {
            var host = await Ui.StartAtHome();
            await host.TapMenu(AppResources.Hamburger_Menu_Connect);
            Assert.True(await host.WaitFor(() => host.Adapter.IsScanning));
            // The scan hands its results on each second; the pump comes in a later batch than the others.
            await Task.Delay(2500);
            // By 2.5 s at least two one-second batches have been handed on, so the pump can only
            // arrive in a later one.
            host.Adapter.Add(new ModulADevice("MODULA-D 05", "5A1B0C00-0000-4000-8000-000000000005"));
            Assert.True(await host.WaitFor(() => host.CurrentPage is ConnectToGatewayListPage, 30000), await host.OnMain(host.DescribeScreen));
            var list = await host.OnMain(() => (ConnectToGatewayListPageViewModel)host.CurrentPage.BindingContext);
            // Five sorted names are expected, the four found first plus the late pump, so a later
            // batch adds to the list instead of replacing it.
            Assert.Equal(new[] { "BRATEVEL CU-01", "DISMESSA 04", "MODULA-D 02", "MODULA-D 05", "VARIA-E 03" }, list.GatewayList.Select(g => g.Name).OrderBy(n => n));
        }

        [Fact]
        public async Task Connect_without_the_Bluetooth_permission_says_it_is_required_and_closes_without_scanning()
        {
            var host = await Ui.StartAtHome();
            var telemetry = Analytics.TrackedEvents.Count;
            var permissions = (Plugin.Permissions.PermissionsImplementation)Plugin.Permissions.CrossPermissions.Current;
            // Location is stubbed to Denied; the write takes the dictionary's own lock, the same
            // one the finally block takes.
            lock (permissions.Statuses) permissions.Statuses[Plugin.Permissions.Abstractions.Permission.Location] = Plugin.Permissions.Abstractions.PermissionStatus.Denied;
            try
            {
                await host.TapMenu(AppResources.Hamburger_Menu_Connect);
                Assert.True(await host.WaitFor(() => host.Dialogs.Log.Any(d => d.Title == AppResources.Permissions_Required && d.Message == AppResources.ConnectToGateway_GPS_Needed)));
                Assert.True(await host.WaitFor(() => host.CurrentPage is HomePage), await host.OnMain(host.DescribeScreen));
                // The close event must be tracked and the scan-command event must not be, which
                // shows that the scan never started.
                Assert.Contains(Analytics.TrackedEvents.Skip(telemetry), e => e.Key == "ConnectToGatewayPage - CloseConnectionPage");
                Assert.DoesNotContain(Analytics.TrackedEvents.Skip(telemetry), e => e.Key == "ConnectToGatewayPage - ExecuteScanCommand");
            }
            finally
            {
                // The entry is removed even when an assert throws, so the Denied status does not
                // carry over to later tests through the shared permissions object.
                lock (permissions.Statuses) permissions.Statuses.Remove(Plugin.Permissions.Abstractions.Permission.Location);
            }
        }

        [Fact]
        public async Task Connect_switches_the_radio_on_when_asked_and_Disconnect_drops_the_Dismessa_says_so_and_the_item_reads_Connect_again()
        {
            var host = await Ui.StartAtHome();
            // With the adapter off, connecting first has to ask for the radio to be switched on.
            host.Adapter.SetAdapterState(false);
            await PickFromMenu(host, AppResources.Hamburger_Menu_Connect, "DISMESSA 04");
            // The logged BLE dialog must have Answer true: the stub accepted, and the flow went on
            // to connect.
            Assert.Contains(host.Dialogs.Log, d => d.Message == AppResources.Alert_Message_BLE_Permission && d.Answer == true);
            Assert.True(await host.WaitFor(() => host.CurrentPage is AlvaNex.Views.Dismessa.DismessaPage && ConnectTitle() == AppResources.Hamburger_Menu_Disconnect, 30000));

            await host.TapMenu(AppResources.Hamburger_Menu_Disconnect);

            Assert.True(await host.WaitFor(() => ConnectTitle() == AppResources.Hamburger_Menu_Connect));
            // The status is read from the peripheral itself, so the link must really be dropped
            // and not only relabelled in the menu.
            Assert.Equal(ConnectionStatus.Disconnected, Device(host, "DISMESSA 04").Status);
            // The null-conditional keeps the check false while no popup, or a popup of another
            // type, is shown.
            Assert.True(await host.WaitFor(() => (host.CurrentPopup as DialogAlertSingle)?.ContentText == AppResources.Alert_Message_BLE_ManualDisconnect));
            await host.Tap(host.CurrentPopup, AppResources.Alert_Message_OK);
            Assert.True(await host.WaitFor(() => host.CurrentPage is HomePage), await host.OnMain(host.DescribeScreen));
            Assert.Empty(host.Errors);
        }

        [Fact]
        public async Task The_item_reads_Connect_after_a_Disconnect_on_Home_and_after_the_device_goes_away_and_Disconnect_after_a_reconnect()
        {
            var host = await Ui.StartAtHome();
            await PickFromMenu(host, AppResources.Hamburger_Menu_Connect, "BRATEVEL CU-01");
            // Picked from Connect, the control unit leaves the app on Home rather than opening a
            // page; the menu item must still read Disconnect.
            Assert.True(await host.WaitFor(() => host.CurrentPage is HomePage && ConnectTitle() == AppResources.Hamburger_Menu_Disconnect, 30000), await host.OnMain(host.DescribeScreen));

            await host.TapMenu(AppResources.Hamburger_Menu_Disconnect);
            Assert.True(await host.WaitFor(() => ConnectTitle() == AppResources.Hamburger_Menu_Connect, 5000));
            Assert.Equal(ConnectionStatus.Disconnected, Device(host, "BRATEVEL CU-01").Status);

            await PickFromMenu(host, AppResources.Hamburger_Menu_Connect, "BRATEVEL CU-01");
            Assert.True(await host.WaitFor(() => host.CurrentPage is HomePage && ConnectTitle() == AppResources.Hamburger_Menu_Disconnect, 30000), await host.OnMain(host.DescribeScreen));
            // SwitchOff drops the device without any tap in the app, so only the lost-connection
            // handling can turn the item back to Connect.
            Device(host, "BRATEVEL CU-01").SwitchOff();
            Assert.True(await host.WaitFor(() => ConnectTitle() == AppResources.Hamburger_Menu_Connect, 5000), await host.OnMain(host.DescribeScreen));
        }

        [Theory]
        [InlineData("MODULA-D 02", typeof(AlvaNex.Views.Cockpit.Pumps.ModulA.CockpitPumpsModulARootPage))]
        [InlineData("VARIA-E 03", typeof(AlvaNex.Views.Cockpit.Pumps.VariAE.CockpitPumpsVariAERootPage))]
        public async Task A_pump_connected_first_opens_its_cockpit_without_a_lost_connection_popup_and_Home_again_sees_it_connected(string device, Type page)
        {
            var host = await Ui.StartAtHome();
            await PickFromMenu(host, AppResources.Hamburger_Menu_Connect, device);
            Assert.True(await host.WaitFor(() => host.CurrentPage is HomePage && ConnectTitle() == AppResources.Hamburger_Menu_Disconnect, 30000));

            // The cockpit restarts the pump on purpose: its link drops for at least 2 s, which is no lost connection.
            await host.TapMenu(AppResources.Hamburger_Menu_Cockpit);
            Assert.True(await host.WaitFor(() => host.CurrentPage?.GetType() == page && host.Dialogs.LoadingText == null, 30000), await host.OnMain(host.DescribeScreen));
            // WaitFor must return false here: no popup may appear within 5000, a window longer
            // than the 2 s drop described above.
            Assert.False(await host.WaitFor(() => host.CurrentPopup != null, 5000), await host.OnMain(host.DescribeScreen));
            Assert.Equal(ConnectionStatus.Connected, Device(host, device).Status);
            Assert.Equal(AppResources.Hamburger_Menu_Disconnect, await host.OnMain(ConnectTitle));

            // The cockpit opens in the menu page; its Home is a new Home, which learns from the poll that the pump is
            // connected (Home's firmware check depends on it).
            await host.TapMenu(AppResources.Hamburger_Menu_Home);
            // The new Home's own view model must report IsConnected; polling gives its poll time
            // to run.
            Assert.True(await host.WaitFor(() => host.CurrentPage is HomePage && ((HomePageViewModel)host.CurrentPage.BindingContext).IsConnected), await host.OnMain(host.DescribeScreen));
            Assert.Null(await host.OnMain(() => host.CurrentPopup));
        }

        [Fact]
        public async Task Only_the_apps_devices_are_listed_a_foreign_link_does_not_block_and_a_device_without_the_service_is_refused()
        {
            var host = await Ui.StartAtHome();
            // Two nameless peripherals that differ only in the byte array passed to them, and a
            // named one without the service, are added beside the four simulated devices.
            host.Adapter.Add(new SimulatedPeripheral(null, Guid.NewGuid(), new byte[] { 0xC0, 0x07 }));
            host.Adapter.Add(new SimulatedPeripheral(null, Guid.NewGuid(), new byte[] { 0xC0, 0x00 }));
            host.Adapter.Add(new SimulatedPeripheral("BRATEVEL X-99", Guid.NewGuid()));
            // Another app holds a device of another make on the standard service.
            var foreign = new ControlUnitDevice("ACME SENSOR", Guid.NewGuid().ToString());
            host.Adapter.Add(foreign);
            // The foreign device is connected directly, outside the app, before the scan starts.
            foreign.Connect();
            Assert.True(await host.WaitFor(() => foreign.IsConnected));

            var list = await PickFromMenu(host, AppResources.Hamburger_Menu_Connect, "BRATEVEL X-99");
            // Six entries with exactly one nameless one, so only one of the two nameless
            // peripherals is listed.
            Assert.Equal(6, list.GatewayList.Count);
            Assert.Single(list.GatewayList, g => g.Name == null);

            // Tapping the device without the service must raise the not-compatible alert, and the
            // app must stay on the list page.
            Assert.True(await host.WaitFor(() => host.Dialogs.Log.Any(d => d.Message == AppResources.Alert_Message_BLE_NotCompatible)));
            Assert.True(await host.WaitFor(() => host.CurrentPage is ConnectToGatewayListPage));
            // The foreign link must not be mistaken for a connection already held by the app.
            Assert.DoesNotContain(host.Dialogs.Log, d => d.Message == AppResources.Alert_Message_DeviceAlreadyConnected);
        }
    }
}
