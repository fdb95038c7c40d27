/*
 * Exercises a simulated pump through the cockpit, configuration wizard, log and connection loss
 * flows. Connect opens a menu entry, picks the pump by name from the connect list and waits for
 * the loading dialog to appear and vanish. It then returns the simulated device, so tests can
 * change its values with SetValue and read with Value what the app wrote back. Texts joins every
 * label's text, so assertions match "caption | value" pairs. Three of the four tests check a mail
 * sent from a share or finish action, and two assert that host.Errors stayed empty.
 */
using System.Linq;
using System.Threading.Tasks;
using AlvaNex.CustomControls;
using AlvaNex.Localization.Resources;
using AlvaNex.Phone;
using AlvaNex.Phone.Devices;
using AlvaNex.ViewModels.Cockpit.Pumps.VariAE;
using AlvaNex.ViewModels.Configuration.Pumps.VariAE;
using AlvaNex.ViewModels.Log.Pumps;
using AlvaNex.Views;
using AlvaNex.Views.Cockpit.Pumps.VariAE;
using AlvaNex.Views.Configuration.Pumps.VariAE;
using AlvaNex.Views.Gateway;
using AlvaNex.Views.Log.Pumps;
using Xamarin.Forms;
using Xunit;
using V = AlvaNex.Common.Enum.External.ExternalPumpVariAParameterIdValue;

namespace AlvaNex.Tests
{
    /// <summary>Cockpit, wizard, log and report of the simulated VariA-E pump "VARIA-E 03".</summary>
    public class VariAEPumpTests
    {
        /// <summary>Taps the menu entry, picks the pump from the connect list and waits for the page of type T.</summary>
        private static async Task<StandardDevice> Connect<T>(PhoneHost host, string menuTitle)
        {
            await host.TapMenu(menuTitle);
            // The connect list may take up to 60 s to appear.
            Assert.True(await host.WaitFor(() => host.CurrentPage is ConnectToGatewayListPage, 60000), await host.OnMain(host.DescribeScreen));
            await host.Tap(host.CurrentPage, "VARIA-E 03");
            // The page restarts the link under a loading dialog; it is ready once that is gone.
            Assert.True(await host.WaitFor(() => host.CurrentPage is T, 30000), await host.OnMain(host.DescribeScreen));
            // The loading dialog may show late or not at all; this 2 s wait's result is ignored,
            // and it keeps the next wait from passing before the dialog has appeared.
            await host.WaitFor(() => host.Dialogs.LoadingText != null, 2000);
            Assert.True(await host.WaitFor(() => host.Dialogs.LoadingText == null, 30000), await host.OnMain(host.DescribeScreen));
            // Single fails if no device, or more than one, has this name, and the cast requires a
            // StandardDevice.
            return (StandardDevice)host.Devices.Single(d => d.Name == "VARIA-E 03");
        }

        /// <summary>Every label's text under root (formatted labels as their spans read).</summary>
        private static string Texts(Element root) =>
            string.Join(" | ", root.Descendants().OfType<Label>().Select(l => l.Text ?? l.FormattedText?.ToString()));

        /// <summary>
        /// Finds the wizard picker with this title on the current page, or null if there is none.
        /// </summary>
        private static WizardPopupPicker Picker(PhoneHost host, string title) => Ui.Find<WizardPopupPicker>(host.CurrentPage, p => p.Title == title);

        /// <summary>
        /// Looks for an entry label in the hamburger menu's master page.
        /// </summary>
        private static bool MenuShows(string title) =>
            Ui.Find<Label>(((MasterDetailPage)Application.Current.MainPage).Master, l => l.Text == title) != null;

        /// <summary>
        /// Returns the simulated pump's value for this parameter id, or null when the pump holds
        /// none.
        /// </summary>
        private static long? Value(StandardDevice pump, V id) => pump.Values.TryGetValue((int)id, out var value) ? (long)value : null;

        [Fact]
        public async Task Cockpit_follows_the_pump_live_confirms_its_alarm_on_it_and_mails_the_report()
        {
            var host = await Ui.StartAtHome();
            var pump = await Connect<CockpitPumpsVariAERootPage>(host, AppResources.Hamburger_Menu_Cockpit);
            // The overview and status pages are child pages of the cockpit root page.
            var overview = await host.OnMain(() => Ui.Find<CockpitPumpsVariAEOverviewPage>(host.CurrentPage));
            var status = await host.OnMain(() => Ui.Find<CockpitPumpsVariAEStatusPage>(host.CurrentPage));
            // Waits for the first live readings; on failure the message shows every text on the
            // page.
            Assert.True(await host.WaitFor(() => Texts(overview).Contains("Nominal value | 3 m") && Texts(status).Contains("Serial number: | VE2402-001876")),
                await host.OnMain(() => Texts(host.CurrentPage)));

            // Raw values are in tenths: 333 shows as 33.3 m³/h and 45 as 4.5 m.
            pump.SetValue((int)V.FlowRate, 333);
            pump.SetValue((int)V.NominalValue, 45);
            pump.SetValue((int)V.CurrentAlarm, 11);
            Assert.True(await host.WaitFor(() => Texts(status).Contains("Flow rate: | 33.3 m³/h") && Texts(overview).Contains("Nominal value | 4.5 m")
                && Texts(status).Contains("Rotor blocked")), await host.OnMain(() => Texts(host.CurrentPage)));

            // The overview's acknowledge button is held down and let go; the pump clears its alarm.
            var confirm = await host.OnMain(() => Ui.Find<CustomEventButton>(overview));
            // Pressing writes 1 to the confirm command, after which the simulated pump clears its
            // current alarm.
            await host.OnMain(() => confirm.OnPressed());
            Assert.True(await host.WaitFor(() => Value(pump, V.CmdSystemConfirmAlarm) == 1 && Value(pump, V.CurrentAlarm) == 0));
            // Releasing writes 0 back, after which the alarm text disappears from the status page.
            await host.OnMain(() => confirm.OnReleased());
            Assert.True(await host.WaitFor(() => Value(pump, V.CmdSystemConfirmAlarm) == 0 && !Texts(status).Contains("Rotor blocked")));

            // The share command is run directly on the root page's view model.
            await host.OnMain(() => ((CockpitPumpsVariAERootPageViewModel)host.CurrentPage.BindingContext).ShareCommand.Execute(null));
            Assert.True(await host.WaitFor(() => host.Messaging.Email.Sent.Count == 1));
            var mail = host.Messaging.Email.Sent[0];
            // The subject starts with the serial number followed by an underscore.
            Assert.StartsWith("VE2402-001876_", mail.Subject);
            Assert.Contains("Serial number: VE2402-001876", mail.Body);
            Assert.Contains("Flow rate: 33.3 m³/h", mail.Body);
            Assert.Contains("Relay 2: Alarm relay", mail.Body);
            Assert.Contains(": Rotor blocked", mail.Body);
            // The attachment text must equal the mail body.
            Assert.Equal(mail.Body, mail.Attachments.Single().Text);
            Assert.Empty(host.Errors);
        }

        [Fact]
        public async Task Wizard_marks_the_fields_the_pump_locks_writes_a_picked_field_to_the_pump_and_mails_the_configuration()
        {
            var host = await Ui.StartAtHome();
            var pump = await Connect<CockpitPumpsVariAERootPage>(host, AppResources.Hamburger_Menu_Cockpit);
            await host.Tap(host.CurrentPage, AppResources.Cockpit_Tabbed_Settings_Configuration_Wizard);
            Assert.True(await host.WaitFor(() => host.CurrentPage is PumpConfigurationVariAForm1Page && host.Dialogs.LoadingText == null, 30000));
            var form = await host.OnMain(() => (PumpConfigurationVariAForm1PageViewModel)host.CurrentPage.BindingContext);
            var controlType = await host.OnMain(() => Picker(host, AppResources.CockpitPumps_StatusPump_Label_ControlType));
            var operation = await host.OnMain(() => Picker(host, AppResources.PumpConfiguration_Label_OperatingMode));
            var pumpNumber = await host.OnMain(() => Picker(host, AppResources.PumpConfiguration_Label_Pump_Number));
            // The form first shows the pump's current values.
            Assert.True(await host.WaitFor(() => controlType.Text == "Proportional pressure" && pumpNumber.Text == "1"));
            // HasError marks a field the pump locks; at first no field is locked.
            Assert.False(controlType.HasError || operation.HasError || pumpNumber.HasError);

            // The pump hands the settings to a remote signal and reports a pump number the list does not have.
            pump.SetValue((int)V.SignalOrigin, 2);
            pump.SetValue((int)V.PumpNumber, 70);
            // A remote signal origin locks all three fields and shows the signal origin message.
            Assert.True(await host.WaitFor(() => controlType.HasError && operation.HasError && pumpNumber.HasError
                && Texts(host.CurrentPage).Contains(AppResources.PumpConfiguration_Error_Message_SignalOrigin)));
            // Back to the pump as signal origin, but in manual operation: only the operating mode keeps the set point locked.
            pump.SetValue((int)V.SignalOrigin, 0);
            pump.SetValue((int)V.TypeOfOperation, 1);
            // The operating mode picker follows the pump's value and shows "Manual".
            Assert.True(await host.WaitFor(() => !controlType.HasError && operation.HasError && operation.Text == "Manual"
                && Texts(host.CurrentPage).Contains(AppResources.PumpConfiguration_Error_Message_SetPoint)));

            // The form takes the pump's values for 1 s after they arrive; then the user picks pump number 5.
            await Task.Delay(1200);
            // The delay covers the 1 s window, and this wait then confirms that initializing has
            // ended before the pick.
            Assert.True(await host.WaitFor(() => !form.IsInitializing));
            // Index 4 is the fifth entry, pump number 5, which the form writes to the pump.
            await host.OnMain(() => Ui.Find<Picker>(pumpNumber).SelectedIndex = 4);
            Assert.True(await host.WaitFor(() => Value(pump, V.PumpNumber) == 5));
            // A number the list holds clears the error mark.
            Assert.False(pumpNumber.HasError);

            await host.Tap(host.CurrentPage, AppResources.InitialStartup_Wizard_Next);
            Assert.True(await host.WaitFor(() => host.CurrentPage is PumpConfigurationVariAForm2SystemDescriptionPage && host.Dialogs.LoadingText == null));
            await host.OnMain(() => Ui.Find<Entry>(host.CurrentPage).Text = "Plant A");
            await host.Tap(host.CurrentPage, AppResources.InitialStartup_Wizard_Finish);
            Assert.True(await host.WaitFor(() => host.CurrentPopup is DialogAlert d && d.Title == AppResources.PumpConfiguration_Wizard_Popup_Finish_Title));
            // Choosing to send the mail sends the configuration and keeps the wizard open, so
            // Finish is tapped again below.
            await host.Tap(host.CurrentPopup, AppResources.PumpConfiguration_Wizard_Popup_Finish_SendEmail);
            Assert.True(await host.WaitFor(() => host.Messaging.Email.Sent.Count == 1));
            var mail = host.Messaging.Email.Sent[0];
            Assert.Contains("System name: Plant A", mail.Body);
            Assert.Contains("Serial number: VE2402-001876", mail.Body);
            // The attachment text must equal the mail body.
            Assert.Equal(mail.Body, mail.Attachments.Single().Text);

            // Finish again and Done leave the wizard; the cockpit shows the new pump number and still knows the nominal value's unit.
            await host.Tap(host.CurrentPage, AppResources.InitialStartup_Wizard_Finish);
            Assert.True(await host.WaitFor(() => host.CurrentPopup is DialogAlert));
            await host.Tap(host.CurrentPopup, AppResources.PumpConfiguration_Wizard_Popup_Finish_Done);
            Assert.True(await host.WaitFor(() => host.CurrentPage is CockpitPumpsVariAERootPage && host.Dialogs.LoadingText == null, 30000), await host.OnMain(host.DescribeScreen));
            // "Nominal value | 3 m" shows that the unit is still known after the wizard.
            Assert.True(await host.WaitFor(() => Texts(host.CurrentPage).Contains("Pump number: | 5") && Texts(host.CurrentPage).Contains("Nominal value | 3 m")),
                await host.OnMain(() => Texts(host.CurrentPage)));
            Assert.Empty(host.Errors);
        }

        [Fact]
        public async Task Log_lists_the_pumps_alarms_and_warnings_newest_first_and_mails_them()
        {
            var host = await Ui.StartAtHome();
            // The log is opened after connecting through the cockpit, and it appears without a
            // connect list.
            await Connect<CockpitPumpsVariAERootPage>(host, AppResources.Hamburger_Menu_Cockpit);
            await host.TapMenu(AppResources.Hamburger_Menu_Log);
            Assert.True(await host.WaitFor(() => host.CurrentPage is PumpLogRootPage && host.Dialogs.LoadingText == null, 30000), await host.OnMain(host.DescribeScreen));

            var alarms = await host.OnMain(() => Texts(Ui.Find<PumpLogAlertPage>(host.CurrentPage)));
            var warnings = await host.OnMain(() => Texts(Ui.Find<PumpLogWarningPage>(host.CurrentPage)));
            // The overtemperature entry is a warning, so it must not appear among the alarms.
            Assert.Contains("Rotor blocked", alarms);
            Assert.DoesNotContain("Motor overtemperature", alarms);
            // Warning 5 appeared 3 days ago, warning 3 eight days ago.
            Assert.True(warnings.IndexOf("Motor overtemperature") >= 0 && warnings.IndexOf("Motor overtemperature") < warnings.IndexOf("External fault"), warnings);

            // The log's share command is run on its view model, and the mail must list the
            // warning.
            await host.OnMain(() => ((PumpLogRootPageViewModel)host.CurrentPage.BindingContext).ShareCommand.Execute(null));
            Assert.True(await host.WaitFor(() => host.Messaging.Email.Sent.Count == 1));
            Assert.Contains(": Motor overtemperature", host.Messaging.Email.Sent[0].Body);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public async Task Losing_the_pump_in_the_cockpit_says_whether_the_user_disconnected_and_OK_goes_Home(bool manual)
        {
            var host = await Ui.StartAtHome();
            var pump = await Connect<CockpitPumpsVariAERootPage>(host, AppResources.Hamburger_Menu_Cockpit);
            Assert.True(await host.WaitFor(() => Texts(host.CurrentPage).Contains("VE2402-001876")));

            if (manual)
            {
                // The Disconnect entry appears in the menu while the pump is connected.
                Assert.True(await host.WaitFor(() => MenuShows(AppResources.Hamburger_Menu_Disconnect)));
                // The menu's poll (1 s) sees the pump back after the cockpit's restart before the user taps Disconnect.
                await Task.Delay(1500);
                await host.TapMenu(AppResources.Hamburger_Menu_Disconnect);
            }
            else
            {
                // SwitchOff makes the simulated pump drop the link without any user action.
                pump.SwitchOff();
            }

            // The popup text tells whether the user disconnected or the link was lost.
            var text = manual ? AppResources.Alert_Message_BLE_ManualDisconnect : AppResources.Alert_MessageBody_BLE_LostConnection;
            Assert.True(await host.WaitFor(() => host.CurrentPopup is DialogAlertSingle d && d.ContentText == text), await host.OnMain(host.DescribeScreen));
            await host.Tap(host.CurrentPopup, AppResources.Alert_Message_OK);
            Assert.True(await host.WaitFor(() => host.CurrentPage is HomePage && host.CurrentPopup == null), await host.OnMain(host.DescribeScreen));
            // No further popup may appear within 2 s of reaching Home, so WaitFor is expected to
            // return false.
            Assert.False(await host.WaitFor(() => host.CurrentPopup != null, 2000), await host.OnMain(host.DescribeScreen));
        }
    }
}
