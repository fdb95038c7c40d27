/*
 * Drives the simulated ModulA pump through its cockpit, configuration wizard and log. OpenCockpit
 * starts at Home, connects "MODULA-D 02" from the scan list, and returns the host with that
 * device. Tests change the pump's registers with SetValue and the M parameter ids, then wait for
 * the screen to follow. Writes made by the app are read back with Value. Screen text is gathered
 * from labels, joining the spans of formatted labels. Taps go to the nearest ancestor that has a
 * tap recognizer, so a label or an icon can be tapped as the user would.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using AlvaNex.CustomControls;
using AlvaNex.Localization.Resources;
using AlvaNex.Phone;
using AlvaNex.Phone.Devices;
using AlvaNex.ViewModels.Configuration.Pumps.ModulA;
using AlvaNex.Views.Cockpit.Pumps.ModulA;
using AlvaNex.Views.Configuration.Pumps.ModulA;
using AlvaNex.Views.Gateway;
using AlvaNex.Views.Log.Pumps;
using Xamarin.Forms;
using Xunit;
using M = AlvaNex.Common.Enum.External.ExternalPumpModulAParameterIdValue;

namespace AlvaNex.Tests
{
    /// <summary>Cockpit, wizard, log and report of the simulated ModulA pump, started from the menu.</summary>
    public class ModulAPumpTests
    {
        [Fact]
        public async Task Cockpit_shows_the_pumps_values_follows_its_changes_explains_and_acknowledges_an_alarm()
        {
            var (host, pump) = await OpenCockpit();
            // These texts come from the pump's starting values and must all be shown at once,
            // including units and formatting.
            foreach (var text in new[] { "ModulA-D 32-80", "MA2311-004512", "4.2 m³/h", "3.8 m", "21 °C", "86 W", "2850 1/min", "8760 h", "753 kWh", "GOOD" })
            {
                Assert.Contains(text, await Texts(host));
            }

            // A raw flow rate of 77 is expected to show as 7.7 m³/h, that is, in tenths.
            pump.SetValue((int)M.FlowRate, 77);
            pump.SetValue((int)M.SystemStatus, 4);
            pump.SetValue((int)M.CurrentAlarm, 4);
            pump.SetValue((int)M.CurrentWarning, 9);
            // After the status, alarm and warning changes, the screen must show Sensor fault once
            // and Dry running twice.
            Assert.True(await host.WaitFor(() => Texts(host.CurrentPage).Contains("7.7 m³/h") && Texts(host.CurrentPage).Contains("Sensor fault")
                && Texts(host.CurrentPage).Count(t => t == "Dry running") == 2));
            // Dry running must also appear in upper case.
            Assert.Contains("DRY RUNNING", await Texts(host));

            // The failure code opens its help: title, cause and measure.
            await TapText(host, host.CurrentPage, "Dry running");
            Assert.True(await host.WaitFor(() => host.CurrentPopup is DialogInformationOverlay));
            var help = await host.OnMain(() => (DialogInformationOverlay)host.CurrentPopup);
            Assert.Equal(AppResources.PumpStatus_DryRunning_Title, help.Title);
            Assert.Contains(AppResources.PumpStatus_DryRunning_Cause, await host.OnMain(() => Texts(help)));
            Assert.Contains(AppResources.PumpStatus_DryRunning_Measure, await host.OnMain(() => Texts(help)));
            // The help popup is closed straight through the popup service, not through a button.
            await host.OnMain(() => Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync());

            // Acknowledge (overview, then settings tab): pressed writes 1 to the pump, which clears its alarm; released writes 0.
            var buttons = await host.OnMain(() => host.CurrentPage.Descendants().OfType<CustomEventButton>().ToList());
            // One acknowledge button is on the overview and one on the settings tab, in that order
            // in the visual tree.
            Assert.Equal(2, buttons.Count);
            await host.OnMain(() => buttons[0].OnPressed());
            // Pressing writes 1 to the confirm command; the simulated pump then clears its current
            // alarm.
            Assert.True(await host.WaitFor(() => Value(pump, M.CmdSystemConfirmAlarm) == 1 && Value(pump, M.CurrentAlarm) == 0));
            await host.OnMain(() => buttons[0].OnReleased());
            Assert.True(await host.WaitFor(() => Value(pump, M.CmdSystemConfirmAlarm) == 0));
            // A new alarm is raised so the second button can be shown to clear it too.
            pump.SetValue((int)M.CurrentAlarm, 17);
            await host.OnMain(() => buttons[1].OnPressed());
            Assert.True(await host.WaitFor(() => Value(pump, M.CmdSystemConfirmAlarm) == 1 && Value(pump, M.CurrentAlarm) == 0));

            // A code the app has no text for shows as its number and opens no help.
            pump.SetValue((int)M.SystemStatus, 99);
            // The unknown status code is displayed as its bare number.
            Assert.True(await host.WaitFor(() => Texts(host.CurrentPage).Contains("99")));
            await TapText(host, host.CurrentPage, "99");
            // A 1 s wait with no popup shows that the tap opened no help.
            Assert.False(await host.WaitFor(() => host.CurrentPopup != null, 1000));

            // The pump going away shows the lost-connection popup, whose OK opens Connect.
            pump.SwitchOff();
            Assert.True(await host.WaitFor(() => (host.CurrentPopup as DialogAlertSingle)?.ContentText == AppResources.Alert_MessageBody_BLE_LostConnection));
            // The popup comes from the cockpit at once; the menu's poll (1 s) notices the drop before the user taps OK.
            await Task.Delay(1500);
            await host.Tap(host.CurrentPopup, AppResources.Alert_Message_OK);
            // OK on the lost-connection popup leads to the Connect page rather than the scan list.
            Assert.True(await host.WaitFor(() => host.CurrentPage is ConnectToGatewayPage), await host.OnMain(host.DescribeScreen));
            // No errors may have been recorded on the host during the whole run.
            Assert.Empty(host.Errors);
        }

        [Fact]
        public async Task Wizard_writes_each_saved_field_to_the_pump_and_mails_the_system_description()
        {
            var (host, pump) = await OpenCockpit();
            await host.TapMenu(AppResources.Hamburger_Menu_Configuration);
            // The configuration menu opens the ModulA wizard's first form, once the pump is known.
            Assert.True(await host.WaitFor(() => host.CurrentPage is PumpConfigurationModulAForm1Page, 30000), await host.OnMain(host.DescribeScreen));
            var form1 = await host.OnMain(() => (PumpConfigurationModulAForm1PageViewModel)host.CurrentPage.BindingContext);
            // Ready once the pump's values are read and shown (no batch of them still being applied).
            Assert.True(await host.WaitFor(() => form1.ShouldAcquireNewData && host.Dialogs.LoadingText == null && !form1.IsUpdating && !form1.IsInitializing, 30000));
            // The three pickers start with the pump's control type, operation type and pump
            // number.
            Assert.Equal(new[] { "Proportional pressure", "Normal", "1" }, await host.OnMain(() => Pickers(host).Select(p => p.Text).ToArray()));

            // A local time is set, so the expected register value depends on the machine's time
            // zone.
            var time = new DateTime(2030, 1, 2, 10, 30, 0, DateTimeKind.Local);
            await host.OnMain(() =>
            {
                ((IButtonController)Ui.Find<Button>(host.CurrentPage, b => b.Text == "+")).SendClicked();
                Pickers(host)[2].Text = "5";
                Ui.Find<Switch>(host.CurrentPage).IsToggled = true;
                Ui.Find<DatePicker>(host.CurrentPage).Date = time.Date;
                Ui.Find<TimePicker>(host.CurrentPage).Time = time.TimeOfDay;
            });
            // The time is expected in the pump as Unix seconds of that local moment; Dump lists
            // the read-back values if the wait fails.
            Assert.True(await host.WaitFor(() => Value(pump, M.NominalValue) == 41 && Value(pump, M.PumpNumber) == 5
                && Value(pump, M.KeyLock) == 1 && Value(pump, M.Time) == new DateTimeOffset(time).ToUnixTimeSeconds()), Dump(pump));
            // Pickers are changed by setting their text.
            await host.OnMain(() => { Pickers(host)[0].Text = "Constant speed"; Pickers(host)[1].Text = "Manual"; });
            // The test expects Constant speed as 2 and Manual as 1 in the pump.
            Assert.True(await host.WaitFor(() => Value(pump, M.ControlType) == 2 && Value(pump, M.TypeOfOperation) == 1, 30000), Dump(pump));
            // The loading dialog must be gone before Next, or the wizard might still be writing.
            Assert.True(await host.WaitFor(() => host.Dialogs.LoadingText == null));

            await host.Tap(host.CurrentPage, AppResources.InitialStartup_Wizard_Next);
            Assert.True(await host.WaitFor(() => host.CurrentPage is PumpConfigurationModulAForm2SystemDescriptionPage));
            // A text over 200 characters is refused with the entry-limit message.
            var entries = await host.OnMain(() => host.CurrentPage.Descendants().OfType<WizardEntryControl>().ToList());
            // 201 characters is one over the limit of 200.
            await host.OnMain(() => entries[0].Text = new string('x', 201));
            await host.Tap(host.CurrentPage, AppResources.InitialStartup_Wizard_Finish);
            Assert.Contains(AppResources.PumpConfiguration_Error_Message_Entry_Limit_200, await Texts(host));
            // A refused entry shows its message inline and opens no finish popup.
            Assert.False(await host.WaitFor(() => host.CurrentPopup != null, 1000));
            // The first and fourth wizard entries are filled; the others stay as they are.
            await host.OnMain(() => { entries[0].Text = "Pumping station North"; entries[3].Text = "Anna Muster"; });
            await host.Tap(host.CurrentPage, AppResources.InitialStartup_Wizard_Finish);
            Assert.True(await host.WaitFor(() => host.CurrentPopup is DialogAlert d && d.Title == AppResources.PumpConfiguration_Wizard_Popup_Finish_Title));
            // The finish popup offers to send the system description by mail.
            await host.Tap(host.CurrentPopup, AppResources.PumpConfiguration_Wizard_Popup_Finish_SendEmail);

            Assert.True(await host.WaitFor(() => host.Messaging.Email.Sent.Any()));
            var mail = host.Messaging.Email.Sent.Single();
            // The subject begins with the pump's serial number followed by an underscore.
            Assert.StartsWith("MA2311-004512_", mail.Subject);
            // The mail carries the entered texts, the chosen settings and the current alarm.
            foreach (var line in new[] { "Pumping station North", "Anna Muster", "Serial number: MA2311-004512", "Control type: Constant speed", "Type of operation: Manual", "Dry running" })
            {
                Assert.Contains(line, mail.Body);
            }
            // The attachment holds exactly the same text as the body.
            Assert.Equal(mail.Body, mail.Attachments.Single().Text);
        }

        [Fact]
        public async Task Log_lists_the_pumps_alarms_and_warnings_newest_first_with_help_and_mails_the_report()
        {
            var (host, pump) = await OpenCockpit();
            await host.TapMenu(AppResources.Hamburger_Menu_Log);
            Assert.True(await host.WaitFor(() => host.CurrentPage is PumpLogRootPage, 30000), await host.OnMain(host.DescribeScreen));

            var texts = await Texts(host);
            var rows = new[] { "Overload", "Dry running", "Sensor fault", "Undervoltage" };
            // Only the four known rows are kept, in their on-screen order, which must match the
            // newest-first order given.
            Assert.Equal(rows, texts.Where(rows.Contains));

            await TapText(host, host.CurrentPage, "Sensor fault");
            Assert.True(await host.WaitFor(() => host.CurrentPopup is DialogInformationOverlay));
            var help = await host.OnMain(() => (DialogInformationOverlay)host.CurrentPopup);
            Assert.Equal(AppResources.PumpStatus_SensorFault_Title, help.Title);
            Assert.Contains(AppResources.PumpStatus_SensorFault_Measure, await host.OnMain(() => Texts(help)));
            await host.OnMain(() => Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync());

            // Without a mail account the share icon only tells so.
            host.Messaging.Email.CanSendEmail = false;
            // With mail unavailable, the share icon only logs the failed-mail message.
            await TapIcon(host, "ic_share.png");
            Assert.True(await host.WaitFor(() => host.Dialogs.Log.Any(d => d.Message == AppResources.Alert_Message_FailedToCreateMail_Message)));
            host.Messaging.Email.CanSendEmail = true;
            await TapIcon(host, "ic_share.png");
            Assert.True(await host.WaitFor(() => host.Messaging.Email.Sent.Any()));
            var mail = host.Messaging.Email.Sent.Single();
            // The report holds pump values and one line per log entry, each ending in ": " and the
            // entry's name.
            foreach (var line in new[] { "Serial number: MA2311-004512", "Flow rate: 4.2 m³/h", "Electrical energy: 753 kWh", ": Overload", ": Dry running", ": Sensor fault", ": Undervoltage" })
            {
                Assert.Contains(line, mail.Body);
            }
            Assert.Equal(mail.Body, mail.Attachments.Single().Text);
        }

        [Fact]
        public async Task A_left_cockpit_raises_no_lost_connection_popup_over_the_cockpit_of_the_pump_connected_next()
        {
            var (host, pump) = await OpenCockpit();
            pump.SetValue((int)M.FlowRate, 77);
            // The menu is the Master of the app's MasterDetailPage, so its texts can be read like
            // any page's.
            var master = await host.OnMain(() => ((MasterDetailPage)Application.Current.MainPage).Master);
            // Disconnect appears in the menu only once it sees the pump connected.
            Assert.True(await host.WaitFor(() => Texts(host.CurrentPage).Contains("7.7 m³/h") && Texts(master).Contains(AppResources.Hamburger_Menu_Disconnect)));
            await host.TapMenu(AppResources.Hamburger_Menu_Disconnect);
            // The user reads the popup while the menu's poll sees the drop.
            Assert.True(await host.WaitFor(() => (host.CurrentPopup as DialogAlertSingle)?.ContentText == AppResources.Alert_Message_BLE_ManualDisconnect
                && Texts(master).Contains(AppResources.Hamburger_Menu_Connect)));
            await host.Tap(host.CurrentPopup, AppResources.Alert_Message_OK);
            // After a manual disconnect, OK leads to the scan list.
            Assert.True(await host.WaitFor(() => host.CurrentPage is ConnectToGatewayListPage, 30000), await host.OnMain(host.DescribeScreen));
            await host.Tap(host.CurrentPage, "VARIA-E 03");
            // The second pump is taken from the simulated devices, so its connection state can be
            // watched.
            var variAE = host.Devices.Single(d => d.Name == "VARIA-E 03");
            // The connect pages close over the ModulA cockpit, which sets up the pump now connected (restarting it);
            // meanwhile the user goes Home.
            Assert.True(await host.WaitFor(() => host.CurrentPage is CockpitPumpsModulARootPage && !variAE.IsConnected, 30000), await host.OnMain(host.DescribeScreen));
            await host.TapMenu(AppResources.Hamburger_Menu_Home);
            Assert.True(await host.WaitFor(() => host.CurrentPage is AlvaNex.Views.HomePage && variAE.IsConnected, 30000), await host.OnMain(host.DescribeScreen));
            // One second on Home before the cockpit opens, so that any popup left over from the
            // ModulA cockpit would have time to appear.
            await Task.Delay(1000);

            await host.TapMenu(AppResources.Hamburger_Menu_Cockpit);
            Assert.True(await host.WaitFor(() => host.CurrentPage is AlvaNex.Views.Cockpit.Pumps.VariAE.CockpitPumpsVariAERootPage && host.Dialogs.LoadingText == null, 30000), await host.OnMain(host.DescribeScreen));
            // For 5 s no popup may open over the VariA-E cockpit.
            Assert.False(await host.WaitFor(() => host.CurrentPopup != null, 5000), await host.OnMain(host.DescribeScreen));
            // The newly connected pump is still connected after the wait.
            Assert.True(variAE.IsConnected);
        }

        /// <summary>Starts at Home, opens Cockpit, picks the ModulA pump from the scan and waits for its cockpit.</summary>
        private static async Task<(PhoneHost, ModulADevice)> OpenCockpit()
        {
            var host = await Ui.StartAtHome();
            await host.TapMenu(AppResources.Hamburger_Menu_Cockpit);
            Assert.True(await host.WaitFor(() => host.CurrentPage is ConnectToGatewayListPage), await host.OnMain(host.DescribeScreen));
            await host.Tap(host.CurrentPage, "MODULA-D 02");
            // The cockpit counts as ready once its loading text is cleared; connecting can take up
            // to 30 s.
            Assert.True(await host.WaitFor(() => host.CurrentPage is CockpitPumpsModulARootPage && host.Dialogs.LoadingText == null, 30000), await host.OnMain(host.DescribeScreen));
            return (host, (ModulADevice)host.Devices.Single(d => d.Name == "MODULA-D 02"));
        }

        /// <summary>The texts of the labels under root, a formatted label's spans joined.</summary>
        private static string[] Texts(Element root) => root.Descendants().OfType<Label>().Select(Text).ToArray();

        /// <summary>
        /// A formatted label's text is the concatenation of its spans; a plain label gives its
        /// Text, which may be null.
        /// </summary>
        private static string Text(Label label) => label.FormattedText == null ? label.Text : string.Concat(label.FormattedText.Spans.Select(s => s.Text));

        /// <summary>
        /// Renders the wizard's written registers as id=value pairs for failure messages.
        /// </summary>
        private static string Dump(ModulADevice pump) => string.Join(",", new[] { M.NominalValue, M.PumpNumber, M.KeyLock, M.Time, M.ControlType, M.TypeOfOperation }.Select(i => $"{i}={Value(pump, i)}"));

        /// <summary>
        /// Returns −1 when the pump holds no value for the id; otherwise the value is converted to
        /// long.
        /// </summary>
        private static long Value(ModulADevice pump, M id) => pump.Values.TryGetValue((int)id, out var value) ? Convert.ToInt64(value) : -1;

        /// <summary>
        /// Label texts of the current page, read on the main thread.
        /// </summary>
        private static Task<string[]> Texts(PhoneHost host) => host.OnMain(() => Texts(host.CurrentPage));

        /// <summary>
        /// Wizard pickers in visual tree order: control type, operation type, pump number.
        /// </summary>
        private static WizardPopupPicker[] Pickers(PhoneHost host) => host.CurrentPage.Descendants().OfType<WizardPopupPicker>().ToArray();

        /// <summary>Taps the nearest tappable view around the (first tappable) label with this text or spans.</summary>
        private static Task TapText(PhoneHost host, Element root, string text) => host.OnMain(() =>
            Tap(root.Descendants().OfType<Label>().Where(l => Text(l) == text).Select(TapTarget).First(v => v != null)));

        /// <summary>
        /// Finds the first image whose file source is the given icon name.
        /// </summary>
        private static Task TapIcon(PhoneHost host, string icon) => host.OnMain(() =>
            Tap(TapTarget(Ui.Find<Image>(host.CurrentPage, i => (i.Source as FileImageSource)?.File == icon))));

        /// <summary>
        /// Climbs through parents until it reaches a View with a tap recognizer; it returns null
        /// once the climb reaches an element that is not a View, such as the page.
        /// </summary>
        private static View TapTarget(Element element)
        {
            while (element is View view && !view.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
            {
                element = element.Parent;
            }
            return element as View;
        }

        /// <summary>
        /// Fires the view's first tap recognizer. First throws if there is none.
        /// </summary>
        private static void Tap(View view) => view.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(view);
    }
}
