/*
 * Tests the control-unit cockpit, its event log, its raw parameter list and its mailed report
 * against one simulated unit, which each test first reaches through the menu's connect flow. Open
 * picks the unit and waits for the wanted page, and OpenCockpit also waits until the overview
 * shows the unit's starting current. The tests then change values on the unit with SetValue and
 * poll the page's labels through Texts. Commands go the other way: Press fires a button's press or
 * release handler, and the tests read the value the unit stores under the command's parameter id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using AlvaNex.Common.Utilities;
using AlvaNex.CustomControls;
using AlvaNex.Localization.Resources;
using AlvaNex.Phone;
using AlvaNex.Phone.Devices;
using AlvaNex.ViewModels.Cockpit.ControlUnit;
using AlvaNex.Views.Cockpit.ControlUnit;
using AlvaNex.Views.Gateway;
using AlvaNex.Views.Log.ControlUnit;
using Xamarin.Forms;
using Xunit;
using P = AlvaNex.Common.Enum.External.ExternalControlUnitParameterIdValue;

namespace AlvaNex.Tests
{
    /// <summary>Cockpit, commands, event log, raw parameter list and report of the simulated control unit "BRATEVEL CU-01", started from the hamburger menu.</summary>
    public class ControlUnitCockpitTests
    {
        /// <summary>
        /// The simulated unit is listed and found under this name; Open taps it and casts the
        /// host's peripheral of that name to ControlUnitDevice.
        /// </summary>
        private const string Unit = "BRATEVEL CU-01";

        /// <summary>Menu entry with no device yet: the connect flow lists the devices, the unit is picked and the page opens.</summary>
        private static async Task<(PhoneHost Host, ControlUnitDevice Device)> Open<TPage>(string menuTitle)
        {
            var host = await Ui.StartAtHome();
            await host.TapMenu(menuTitle);
            Assert.True(await host.WaitFor(() => host.CurrentPage is ConnectToGatewayListPage), await host.OnMain(host.DescribeScreen));
            await host.Tap(host.CurrentPage, Unit);
            // The page type alone is not enough, because the loading text must also be gone; 40000
            // leaves room for the scan, the connect and the read.
            Assert.True(await host.WaitFor(() => host.CurrentPage is TPage && host.Dialogs.LoadingText == null, 40000), await host.OnMain(host.DescribeScreen));
            return (host, (ControlUnitDevice)host.Devices.Single(d => d.Name == Unit));
        }

        private static async Task<(PhoneHost Host, ControlUnitDevice Device)> OpenCockpit()
        {
            var opened = await Open<CockpitControlUnitRootPage>(AppResources.Hamburger_Menu_Cockpit);
            // Once the overview shows "4.2 [A]", the unit's starting values have arrived, so every
            // test begins from a filled page.
            Assert.True(await opened.Host.WaitFor(() => Texts<CockpitControlUnitOverviewPage>(opened.Host).Contains("4.2 [A]")));
            return opened;
        }

        /// <summary>The label texts of the shown page's part T (a tab or the page itself), in order.</summary>
        private static List<string> Texts<T>(PhoneHost host) where T : Element =>
            Ui.Find<T>(host.CurrentPage)?.Descendants().OfType<Label>().Select(l => l.Text).ToList() ?? new List<string>();

        /// <summary>
        /// Runs on the main thread and calls the button's handler directly, so a press can be held
        /// across several awaits and released later, or never.
        /// </summary>
        private static Task Press<T>(PhoneHost host, string text, bool release) where T : Element => host.OnMain(() =>
        {
            var button = Ui.Find<CustomEventButton>(Ui.Find<T>(host.CurrentPage), b => b.Text == text);
            if (release)
            {
                button.OnReleased();
            }
            else
            {
                button.OnPressed();
            }
        });

        /// <summary>Taps the header icon showing the given image file.</summary>
        private static Task TapIcon(PhoneHost host, string file) => host.OnMain(() =>
        {
            // The image is found by its file name, and the loop climbs its parents to the first
            // view that has any gesture recognizer; that view's first recognizer is then tapped.
            Element element = Ui.Find<Image>(host.CurrentPage, i => (i.Source as FileImageSource)?.File == file);
            while (!((View)element).GestureRecognizers.Any())
            {
                element = element.Parent;
            }
            ((TapGestureRecognizer)((View)element).GestureRecognizers[0]).SendTapped((View)element);
        });

        /// <summary>
        /// Log dates are compared as day.month.year text, counted back from today.
        /// </summary>
        private static string Date(int daysAgo) => DateTime.Now.AddDays(-daysAgo).ToString("dd.MM.yyyy");

        [Fact]
        public async Task The_cockpit_shows_the_units_values_and_follows_what_the_unit_changes()
        {
            var (host, unit) = await OpenCockpit();
            var overview = await host.OnMain(() => Texts<CockpitControlUnitOverviewPage>(host));
            Assert.Contains(AppResources.CockpitControlUnitStatusPage_Label_Status_Good, overview);
            Assert.Contains("Running", overview);
            Assert.Contains("CU2405-000123", await host.OnMain(() => Texts<CockpitControlUnitStatusPage>(host)));

            // The raw value 57 is expected to show as "5.7 [A]", so the page shows the current in
            // tenths.
            unit.SetValue((int)P.MotorPhase1CurrentMotor0, 57);
            unit.SetValue((int)P.SystemFailure, 2);
            unit.SetValue((int)P.LevelActiveLevel, 3);

            // Both changes must appear in the same snapshot of labels, which the pattern variable
            // t holds; failure value 2 brings up the failure-code status text.
            Assert.True(await host.WaitFor(() => Texts<CockpitControlUnitOverviewPage>(host) is var t && t.Contains("5.7 [A]")
                && t.Contains(AppResources.CockpitControlUnitStatusPage_Label_Status_FailureCode)), await host.OnMain(host.DescribeScreen));
            // The overview's view model is fetched once on the main thread, and its segment flags
            // are then polled directly.
            var model = await host.OnMain(() => (CockpitControlUnitOverviewPageViewModel)Ui.Find<CockpitControlUnitOverviewPage>(host.CurrentPage).BindingContext);
            // Active level 3 must fill segment 3 but leave segment 4 empty.
            Assert.True(await host.WaitFor(() => model.IsSegmentLevel3Filled && !model.IsSegmentLevel4Filled));
            Assert.Empty(host.Errors);
        }

        [Fact]
        public async Task Acknowledging_an_alarm_and_the_settings_tests_are_written_to_the_unit_as_press_and_release()
        {
            var (host, unit) = await OpenCockpit();
            // Alarm 3 removes the no-alarm text from the status tab, which the confirm press below
            // must bring back.
            unit.SetValue((int)P.SystemAlarm, 3);
            Assert.True(await host.WaitFor(() => !Texts<CockpitControlUnitStatusPage>(host).Contains(AppResources.ControlUnit_SystemAlarm_NO_ALARM)));

            // Held: the unit sees the confirm command set and clears its alarm, which the status tab then shows.
            await Press<CockpitControlUnitOverviewPage>(host, AppResources.Cockpit_Tabbed_Settings_Confirm_Alarm, release: false);
            // The pattern is 1L matches only a boxed long equal to 1, so a missing key (null) or a
            // value of another type fails.
            Assert.True(await host.WaitFor(() => unit.Values.GetValueOrDefault((int)P.CmdSystemConfirmAlarm) is 1L));
            Assert.True(await host.WaitFor(() => Texts<CockpitControlUnitStatusPage>(host).Contains(AppResources.ControlUnit_SystemAlarm_NO_ALARM)));
            await Press<CockpitControlUnitOverviewPage>(host, AppResources.Cockpit_Tabbed_Settings_Confirm_Alarm, release: true);
            // Releasing writes 0 under the same id, so a press and its release are two separate
            // writes.
            Assert.True(await host.WaitFor(() => unit.Values.GetValueOrDefault((int)P.CmdSystemConfirmAlarm) is 0L));

            // The settings tab is found by its title converted with ToTitleCase.
            await host.Tap(host.CurrentPage, AppResources.Cockpit_Tabbed_Title_Settings.ToTitleCase());
            await Press<CockpitControlUnitSettingsPage>(host, AppResources.Cockpit_Tabbed_Settings_Test_Alarm_Horn, release: false);
            Assert.True(await host.WaitFor(() => unit.Values.GetValueOrDefault((int)P.CmdHmiTestAlarmHorn) is 1L));
            await Press<CockpitControlUnitSettingsPage>(host, AppResources.Cockpit_Tabbed_Settings_Test_Alarm_Horn, release: true);
            // Reset statistics and custom relay 2 are pressed but never released, so their
            // commands stay at 1.
            await Press<CockpitControlUnitSettingsPage>(host, AppResources.Cockpit_Tabbed_Settings_Reset_Statistics, release: false);
            await Press<CockpitControlUnitSettingsPage>(host, AppResources.Cockpit_Tabbed_Settings_Test_Custom_Relay_2, release: false);
            Assert.True(await host.WaitFor(() => unit.Values.GetValueOrDefault((int)P.CmdStatisticReset) is 1L
                && unit.Values.GetValueOrDefault((int)P.CmdM2mTestCustomRelay2) is 1L));

            // Only the pressed commands reached the unit, each under its own id.
            var written = unit.Values.Where(v => v.Key >= (int)P.CmdSystemConfirmAlarm).ToDictionary(v => (P)v.Key, v => v.Value);
            // Every key at or above the confirm-alarm id counts as a command. The confirm and horn
            // commands must be back at 0 after their release, and the two held ones must still be
            // at 1; any other command written would add a key and fail the equality.
            Assert.Equal(new Dictionary<P, object> { [P.CmdSystemConfirmAlarm] = 0L, [P.CmdHmiTestAlarmHorn] = 0L, [P.CmdStatisticReset] = 1L, [P.CmdM2mTestCustomRelay2] = 1L }, written);
            Assert.Empty(host.Errors);
        }

        [Fact]
        public async Task The_event_log_lists_the_units_entries_newest_first_with_their_times()
        {
            var (host, _) = await Open<ControlUnitLogRootPage>(AppResources.Hamburger_Menu_Log);
            // More than one label means that entries have arrived beyond the first label, which
            // the read below skips.
            Assert.True(await host.WaitFor(() => Texts<ControlUnitLogEventPage>(host).Count > 1));

            // Entries of all three kinds are listed (an alarm's and a failure's code has no name in the app).
            var texts = await host.OnMain(() => Texts<ControlUnitLogEventPage>(host).Skip(1).ToList());
            // Each entry gives two labels in turn, its time and then its text; the first pair must
            // be dated one day back with text "2", an alarm code that the app shows as a number.
            var expected = new (int DaysAgo, string Text)[]
            {
                (1, "2"), (4, AppResources.ControlUnit_SystemWarning_MOTOR_FLOW_RATE_MOTOR_0), (9, "3"),
                (12, AppResources.ControlUnit_SystemWarning_MOTOR_OSK), (30, AppResources.ControlUnit_SystemWarning_SYSTEM_MAINTENANCE),
            };
            // Odd indexes of the skipped list hold the texts, so with five entries indexes 1, 3,
            // 5, 7 and 9 are compared.
            Assert.Equal(expected.Select(e => e.Text), texts.Where((_, i) => i % 2 == 1));
            // Even indexes hold the times; Substring(0, 10) keeps exactly the ten characters that
            // "dd.MM.yyyy" produces and drops the time of day.
            Assert.Equal(expected.Select(e => Date(e.DaysAgo)), texts.Where((_, i) => i % 2 == 0).Select(t => t.Substring(0, 10)));
            Assert.Empty(host.Errors);
        }

        [Fact]
        public async Task The_raw_parameter_list_shows_the_values_received_and_back_the_cockpit_follows_the_unit_again()
        {
            var (host, unit) = await OpenCockpit();
            // The current is set first so that the raw list has a value, 57, that this test chose.
            unit.SetValue((int)P.MotorPhase1CurrentMotor0, 57);
            Assert.True(await host.WaitFor(() => Texts<CockpitControlUnitOverviewPage>(host).Contains("5.7 [A]")));

            await TapIcon(host, "ic_log.png");

            Assert.True(await host.WaitFor(() => host.CurrentPage is CockpitControlUnitLogPage), await host.OnMain(host.DescribeScreen));
            var lines = await host.OnMain(() => ((CockpitControlUnitLogPageViewModel)host.CurrentPage.BindingContext).LogDataList);
            // A line is matched whole: the enum name, a colon, the raw value 57 and a trailing
            // space.
            Assert.Contains($"{P.MotorPhase1CurrentMotor0}: 57 ", lines);
            // For the serial number, "0" comes before the text value.
            Assert.Contains($"{P.FactorySerialNumber}: 0 CU2405-000123", lines);
            Assert.True(lines.Count >= 124);

            // Going back must reach the cockpit root page with no loading text before the next
            // value is set.
            await TapIcon(host, "ic_back");
            Assert.True(await host.WaitFor(() => host.CurrentPage is CockpitControlUnitRootPage && host.Dialogs.LoadingText == null, 30000), await host.OnMain(host.DescribeScreen));
            // 61 must show as "6.1 [A]", so the cockpit reads the unit again after leaving the raw
            // list.
            unit.SetValue((int)P.MotorPhase1CurrentMotor0, 61);
            Assert.True(await host.WaitFor(() => Texts<CockpitControlUnitOverviewPage>(host).Contains("6.1 [A]")), await host.OnMain(host.DescribeScreen));
        }

        [Fact]
        public async Task Share_emails_a_report_of_the_units_values_and_log_and_without_a_mail_account_only_alerts()
        {
            var (host, unit) = await OpenCockpit();
            // The mail stub reports that it cannot send, so sharing must only raise the
            // failed-mail alert and send nothing.
            host.Messaging.Email.CanSendEmail = false;
            await TapIcon(host, "ic_share.png");
            Assert.True(await host.WaitFor(() => host.Dialogs.Log.Any(d => d.Kind == DialogKind.Alert && d.Message == AppResources.Alert_Message_FailedToCreateMail_Message)));
            Assert.Empty(host.Messaging.Email.Sent);

            host.Messaging.Email.CanSendEmail = true;
            unit.SetValue((int)P.MotorPhase1CurrentMotor0, 57);
            Assert.True(await host.WaitFor(() => Texts<CockpitControlUnitOverviewPage>(host).Contains("5.7 [A]")));
            // Taken before the share, so the time in the subject can be checked against a window
            // that starts here.
            var before = DateTime.Now;
            await TapIcon(host, "ic_share.png");
            Assert.True(await host.WaitFor(() => host.Messaging.Email.Sent.Count == 1));
            // The report carries the current as 5.7 A, the value set just before.
            Assert.Contains("Motor 0 phase 1 current: 5.7 A", host.Messaging.Email.Sent[0].Body);

            // From the event log page the report goes out with the values read when connecting.
            await host.TapMenu(AppResources.Hamburger_Menu_Log);
            Assert.True(await host.WaitFor(() => host.CurrentPage is ControlUnitLogRootPage), await host.OnMain(host.DescribeScreen));
            await TapIcon(host, "ic_share.png");
            Assert.True(await host.WaitFor(() => host.Messaging.Email.Sent.Count == 2));

            // Both mails, the one from the cockpit and the one from the log page, must share this
            // layout.
            foreach (var mail in host.Messaging.Email.Sent)
            {
                // Serial number and the time of sending, on the 24-hour clock.
                Assert.StartsWith("CU2405-000123_", mail.Subject);
                // Index 14 is just past the 14-character serial and underscore, and the 14 digits
                // that follow parse from year down to second; the window starts one second before
                // "before" because the subject carries no fractions of a second.
                Assert.InRange(DateTime.ParseExact(mail.Subject.Substring(14), "yyyyMMddHHmmss", null), before.AddSeconds(-1), DateTime.Now);
                Assert.Contains("Customer name: Muster AG", mail.Body);
                Assert.Contains($"{AppResources.ControlUnit_SystemWarning_MOTOR_OSK}", mail.Body);
                // The attachment's path ends with the subject plus ".txt", and its text must equal
                // the body.
                Assert.EndsWith($"{mail.Subject}.txt", mail.Attachments.Single().FilePath);
                Assert.Equal(mail.Body, mail.Attachments.Single().Text);
            }
            Assert.Empty(host.Errors);
        }
    }
}
