/*
 * Connects the simulated Dismessa from the menu and checks its page: the shown records, the pump
 * mode switch, relay and threshold saving, the event log tabs and the mailed report. Connect waits
 * until the configuration tab is filled, and the tests change records on the device with
 * SetRecord. They read the page through Value, which takes the label after a caption, and Field,
 * which takes the number entry in a caption's row. Edit changes one field on a detail page and
 * returns, so several edits can be gathered before a single Save As.
 */
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using AlvaNex.Common.Enum.Dismessa;
using AlvaNex.Controls;
using AlvaNex.CustomControls;
using AlvaNex.Entities;
using AlvaNex.Localization.Resources;
using AlvaNex.Phone;
using AlvaNex.Phone.Devices;
using AlvaNex.Views.Dismessa;
using AlvaNex.Views.Gateway;
using AlvaNex.Views.Log.Dismessa;
using Xamarin.Forms;
using Xunit;
using E = AlvaNex.Localization.Resources.eControl.Resources;

namespace AlvaNex.Tests
{
    /// <summary>The Dismessa page after connecting the simulated Dismessa from the menu.</summary>
    public class DismessaTests
    {
        private static async Task<(PhoneHost Host, DismessaDevice Device)> Connect()
        {
            var host = await Ui.StartAtHome();
            await host.TapMenu(AppResources.Hamburger_Menu_Connect);
            Assert.True(await host.WaitFor(() => host.CurrentPage is ConnectToGatewayListPage), await host.OnMain(host.DescribeScreen));
            await host.Tap(host.CurrentPage, "DISMESSA 04");
            // Read in full once the configuration tab holds the device's settings (relay 1: code 1).
            Assert.True(await host.WaitFor(() => host.CurrentPage is DismessaPage && Ui.Find<DecimalUnitEntry>(host.CurrentPage, e => e.Text == "All Alarms") != null, 30000),
                await host.OnMain(host.DescribeScreen));
            // The peripheral is cast to DismessaDevice so that tests can set records and add log
            // entries on it.
            return (host, (DismessaDevice)host.Devices.Single(d => d.Name == "DISMESSA 04"));
        }

        /// <summary>The text shown next to (after) the caption on the current page (read on the main thread).</summary>
        private static string Value(PhoneHost host, string caption)
        {
            // A missing caption gives null rather than throwing, so Value can sit inside WaitFor.
            var label = Ui.Find<Label>(host.CurrentPage, l => l.Text == caption);
            var row = ((Layout<View>)label?.Parent)?.Children;
            // The result is the next child in the caption's layout when that child is a Label; if
            // the caption is last, or is followed by another kind of view, null is returned.
            return (row?.ElementAtOrDefault(row.IndexOf(label) + 1) as Label)?.Text;
        }

        /// <summary>The number field beside the caption on the configuration detail page.</summary>
        private static Task<DecimalUnitEntry> Field(PhoneHost host, string caption) => host.OnMain(() =>
            ((Layout<View>)Ui.Find<Label>(host.CurrentPage, l => l.Text == caption).Parent).Children.OfType<DecimalUnitEntry>().Single());

        private static async Task Edit(PhoneHost host, string section, string caption, string value)
        {
            await host.Tap(host.CurrentPage, section);
            Assert.True(await host.WaitFor(() => host.CurrentPage is DismessaConfigurationDetailPage));
            var field = await Field(host, caption);
            // The text is set on the main thread as if typed, and the back button then leaves the
            // detail page with the change kept for the later save.
            await host.OnMain(() => field.Text = value);
            await host.OnMain(() => host.CurrentPage.SendBackButtonPressed());
            Assert.True(await host.WaitFor(() => host.CurrentPage is DismessaPage));
        }

        private static Task<Button> HeaderButton(PhoneHost host, System.Func<Button, bool> match) =>
            host.OnMain(() => Ui.Find<Button>(host.CurrentPage, match));

        [Fact]
        public async Task Cockpit_and_status_tabs_show_the_devices_records_and_follow_its_status_every_few_seconds()
        {
            var (host, device) = await Connect();

            // Product, serial, firmware and run count come from the device's records as read on
            // connecting.
            Assert.Equal("Dismessa eControl 2P", await host.OnMain(() => Value(host, "Product name")));
            Assert.Equal("DM2403-000417", await host.OnMain(() => Value(host, "Serial number")));
            Assert.Equal("2.3.1", await host.OnMain(() => Value(host, "Firmware HMI")));
            Assert.Equal("842", await host.OnMain(() => Value(host, "Pump 1 run count")));
            Assert.Equal("35", await host.OnMain(() => Value(host, E.water_level_position)));
            Assert.Equal(E.auto, await host.OnMain(() => Value(host, E.p2_mode)));

            // The device starts pump 1 on a high level and raises an alarm.
            device.SetRecord(RecordId.Pump1Status, (uint)PumpStatus.Running);
            device.SetRecord(RecordId.SystemStatus, (uint)SystemStatus.Alarm);
            device.SetRecord(RecordId.WaterLevelRange, 4u);
            // Status records are shown as numbers, Running as "1" and Alarm as "2"; 8000 leaves
            // room for the page's refresh every few seconds.
            Assert.True(await host.WaitFor(() => Value(host, E.p1_status) == "1" && Value(host, E.system_status) == "2", 8000));
            Assert.Equal("4", await host.OnMain(() => Value(host, "Water level range")));
            // An alarm status on the device is shown as a value and raises no alert dialog.
            Assert.DoesNotContain(host.Dialogs.Log, d => d.Kind == DialogKind.Alert);
            Assert.Empty(host.Errors);
        }

        [Fact]
        public async Task Switching_a_pump_writes_its_mode_to_the_device_and_leaves_the_other_pumps_mode_as_the_device_has_it()
        {
            var (host, device) = await Connect();

            // Pump 1 is switched off at the device's own panel; once a refresh has run, pump 2 is switched from the phone.
            device.SetRecord(RecordId.Pump1AutoMode, (uint)PumpMode.Off);
            device.SetRecord(RecordId.WaterLevelRange, 4u);
            // The range change acts as a marker: once "4" shows, a refresh has run and pump 1's
            // Off has been read as well.
            Assert.True(await host.WaitFor(() => Value(host, "Water level range") == "4", 8000));
            await host.Tap(host.CurrentPage, E.p2_mode_off_auto);
            // The test reads the device's record directly, so the write must have reached the
            // device.
            Assert.True(await host.WaitFor(() => (uint)device.Records[RecordId.Pump2AutoMode] == (uint)PumpMode.Off));
            // The busy indicator must stop before the mode label is read.
            Assert.True(await host.WaitFor(() => Ui.Find<ActivityIndicator>(host.CurrentPage, a => a.IsRunning) == null));
            Assert.Equal(E.off, await host.OnMain(() => Value(host, E.p2_mode)));
            // Pump 1 keeps the Off set at the device, so switching pump 2 did not send the page's
            // older value for pump 1.
            Assert.Equal((uint)PumpMode.Off, device.Records[RecordId.Pump1AutoMode]);

            // The cockpit read the new mode back, so a second tap switches pump 2 on again.
            await host.Tap(host.CurrentPage, E.p2_mode_off_auto);
            // The second tap leads to Auto only because the page holds Off from the read-back; a
            // stale Auto would toggle to Off again.
            Assert.True(await host.WaitFor(() => (uint)device.Records[RecordId.Pump2AutoMode] == (uint)PumpMode.Auto));
            Assert.True(await host.WaitFor(() => Ui.Find<ActivityIndicator>(host.CurrentPage, a => a.IsRunning) == null && Value(host, E.p2_mode) == E.auto));
            Assert.Equal((uint)PumpMode.Off, device.Records[RecordId.Pump1AutoMode]);
            Assert.Empty(host.Errors);
        }

        [Fact]
        public async Task Saving_a_changed_relay_writes_only_that_record_and_a_threshold_above_the_sensor_range_is_refused()
        {
            var (host, device) = await Connect();
            // The delay field reads "10" before any edit, and the device must still hold 10 after
            // saving.
            Assert.Equal("10", (await Field(host, AppResources.DismessaConfigurationPumpsDelay_Pump1)).Text);

            await Edit(host, AppResources.DismessaConfigurationRelaysConfig, AppResources.DismessaConfigurationRelaysConfig_P1, "5");
            // Meanwhile relay 2 is changed at the device; saving must not put the phone's old value back.
            device.SetRecord(RecordId.Relay2Config, 7u);
            await host.Tap(host.CurrentPage, AppResources.DismessaConfigurationSaveAs);

            // A DialogAlertWithImage popup must appear and then close within 15000 before the
            // records are checked.
            Assert.True(await host.WaitFor(() => host.CurrentPopup is DialogAlertWithImage));
            Assert.True(await host.WaitFor(() => host.CurrentPopup == null, 15000));
            Assert.Equal(5u, device.Records[RecordId.Relay1Config]);
            // Relay 2 keeps the device's 7, so the save wrote only the relay the phone changed;
            // relay 1 holds 5 and the delay keeps 10.
            Assert.Equal(7u, device.Records[RecordId.Relay2Config]);
            Assert.Equal(10u, device.Records[RecordId.Pump1DelayTime]);
            // After saving, the relay field shows text for code 5 rather than the number.
            Assert.Equal("WSK P2", (await Field(host, AppResources.DismessaConfigurationRelaysConfig_P1)).Text);

            // High high above the pressure sensor's range (100) is refused with a message and nothing is sent.
            await Edit(host, AppResources.DismessaConfigurationSensorThreshold, AppResources.DismessaConfigurationSensorThreshold_HighHigh, "150");
            await host.Tap(host.CurrentPage, AppResources.DismessaConfigurationSaveAs);
            Assert.True(await host.WaitFor(() => host.Dialogs.Log.Any(d => d.Message == "Pressure Sensor Trigger Level is not valid")));
            // The device keeps its stored 80 for high high, so nothing was written.
            Assert.Equal(80u, device.Records[RecordId.SensorThresholdPositionHigh]);
            // The refused save shows no popup; its message goes through the dialog stub instead.
            Assert.Null(host.CurrentPopup);
            Assert.Empty(host.Errors);
        }

        [Fact]
        public async Task The_log_shows_the_newest_page_first_loads_older_pages_and_its_alarm_and_warning_tabs_hold_only_their_kind()
        {
            var (host, device) = await Connect();
            // The device holds its log oldest first, so reversing it gives the order the page must
            // list.
            var newestFirst = device.Logs.Reverse().Select(l => l.Code).ToList();
            var logButton = await HeaderButton(host, b => b.Text == "\uF01C");
            await host.OnMain(() => ((IButtonController)logButton).SendClicked());
            Assert.True(await host.WaitFor(() => host.CurrentPage is DismessaRootPage));
            // The three ListViews are taken in tree order, and the asserts below use index 0 for
            // all entries, 1 for alarms and 2 for warnings.
            var lists = await host.OnMain(() => host.CurrentPage.Descendants().OfType<ListView>().ToList());
            // Codes reads ItemsSource on each call, so it sees the list as it stands even if the
            // page replaces the collection.
            uint[] Codes(int tab) => lists[tab].ItemsSource.Cast<LogJournalEntity>().Select(e => e.Code).ToArray();

            // The first page holds 10 entries; the footer button then loads the next 10, making 20
            // in the same newest-first order.
            Assert.True(await host.WaitFor(() => Codes(0).Length == 10));
            Assert.Equal(newestFirst.Take(10), Codes(0));
            await host.OnMain(() => ((IButtonController)lists[0].Footer).SendClicked());
            Assert.True(await host.WaitFor(() => Codes(0).Length == 20));
            Assert.Equal(newestFirst.Take(20), Codes(0));

            // A new event at the device: pulling the list down puts it on top.
            device.AddLog(LogJournalCode.INFO_KEY_LOCK_ON);
            // Running the refresh command brings in the new entry: the count goes from 20 to 21
            // and the new code sits at index 0.
            await host.OnMain(() => lists[0].RefreshCommand.Execute(null));
            Assert.True(await host.WaitFor(() => Codes(0).Length == 21 && Codes(0)[0] == (uint)LogJournalCode.INFO_KEY_LOCK_ON));

            await host.Tap(host.CurrentPage, E.alarm);
            Assert.True(await host.WaitFor(() => Codes(1).Length > 0));
            // The alarm tab lists every alarm-level entry of the device, newest first, on one
            // page.
            Assert.Equal(device.Logs.Where(l => l.Level == DismessaDevice.Alarm).Reverse().Select(l => l.Code), Codes(1));
            // The footer must be hidden or not a View, so the alarm tab offers no further page.
            Assert.False(await host.OnMain(() => lists[1].Footer is View more && more.IsVisible));
            await host.Tap(host.CurrentPage, E.warning);
            Assert.True(await host.WaitFor(() => Codes(2).Length > 0));
            Assert.Equal(device.Logs.Where(l => l.Level == DismessaDevice.Warning).Reverse().Select(l => l.Code), Codes(2));
            // The newest warning must be shown with its localized message.
            Assert.Equal(E.warning_p2_ext_lock, await host.OnMain(() => lists[2].ItemsSource.Cast<LogJournalEntity>().First().Message));
            Assert.DoesNotContain(host.Dialogs.Log, d => d.Kind == DialogKind.Alert);
            Assert.Empty(host.Errors);
        }

        [Fact]
        public async Task The_share_icon_emails_a_status_report_with_the_devices_current_values()
        {
            var (host, device) = await Connect();
            // Pump 2's run count and mode change just before sharing, so the report must carry the
            // device's current values and not the ones read on connecting.
            device.SetRecord(RecordId.Pump2RunCount, 913u);
            device.SetRecord(RecordId.Pump2AutoMode, (uint)PumpMode.Off);

            var share = await HeaderButton(host, b => b.ImageSource is FileImageSource f && f.File == "ic_share.png");
            await host.OnMain(() => ((IButtonController)share).SendClicked());

            Assert.True(await host.WaitFor(() => host.Messaging.Email.Sent.Count == 1));
            var mail = host.Messaging.Email.Sent[0];
            Assert.StartsWith("Dismessa eControl 2P_", mail.Subject);
            // Each report line ends with "\r\n", and the expected strings include that line break.
            Assert.Contains($"{E.serial_number}: DM2403-000417\r\n", mail.Body);
            Assert.Contains($"{E.p2_run_count}: 913\r\n", mail.Body);
            Assert.Contains($"{E.p2_mode}: Off\r\n", mail.Body);
            Assert.Contains($"{E.p1_mode}: Auto\r\n", mail.Body);
            // The attachment's text must equal the mail body.
            Assert.Equal(mail.Body, mail.Attachments.Single().Text);
            Assert.Empty(host.Errors);
        }
    }
}
