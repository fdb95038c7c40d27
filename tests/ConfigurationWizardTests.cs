/*
 * Drives the control unit's configuration wizard through the phone host and checks what reaches
 * the unit. Helpers open the wizard for the device named BRATEVEL CU-01, set fields by their
 * position among the current page's descendants, and step through the six forms with Next and
 * Finish, each waiting for the expected page or popup. The tests cover writing the entered values
 * to the unit, the report mail, opening the log page and the wizard from the cockpit once with the
 * unit's data, and a wrong value that holds its form with an error. Type, Pick and Slide change
 * controls inside host.OnMain.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AlvaNex.CustomControls;
using AlvaNex.Localization.Resources;
using AlvaNex.Phone;
using AlvaNex.Phone.Devices;
using AlvaNex.ViewModels.Cockpit.ControlUnit;
using AlvaNex.Views;
using AlvaNex.Views.Gateway;
using AlvaNex.Views.InitialStartup;
using Xamarin.Forms;
using Xunit;
using P = AlvaNex.Common.Enum.External.ExternalControlUnitParameterIdValue;

namespace AlvaNex.Tests
{
    /// <summary>The control unit's configuration wizard (forms 1-6), opened from the menu.</summary>
    public class ConfigurationWizardTests
    {
        /// <summary>Menu "Configuration" with no device: the connect list, the control unit picked, form 1 opens.</summary>
        private static async Task<(PhoneHost, ControlUnitDevice)> OpenWizard()
        {
            var host = await Ui.StartAtHome();
            await host.TapMenu(AppResources.Hamburger_Menu_Configuration);
            // The connect list is given up to 30 seconds, and connecting and reaching form 1 up to
            // 60.
            Assert.True(await host.WaitFor(() => host.CurrentPage is ConnectToGatewayListPage, 30000), await host.OnMain(host.DescribeScreen));
            // Taps the list entry by the device name it shows.
            await host.Tap(host.CurrentPage, "BRATEVEL CU-01");
            Assert.True(await host.WaitFor(() => host.CurrentPage is InitialStartupForm1CustomerInfoPage, 60000), await host.OnMain(host.DescribeScreen));
            // Single throws unless exactly one device has that name; the tests then read and set
            // values on that device directly.
            return (host, (ControlUnitDevice)host.Devices.Single(d => d.Name == "BRATEVEL CU-01"));
        }

        /// <summary>
        /// Position counts only controls of type T in descendant order, so Nth&lt;Slider&gt;(host,
        /// 1) is the second slider on the page; ElementAt throws when there are fewer.
        /// </summary>
        private static T Nth<T>(PhoneHost host, int index) where T : Element => host.CurrentPage.Descendants().OfType<T>().ElementAt(index);

        /// <summary>
        /// Sets the entry's Text in one assignment rather than key by key.
        /// </summary>
        private static Task Type(PhoneHost host, int entry, string text) => host.OnMain(() => Nth<WizardEntry>(host, entry).Text = text);

        private static Task Pick(PhoneHost host, int picker, string item) => host.OnMain(() =>
        {
            var p = Nth<Picker>(host, picker);
            // The item is matched by its text in ItemsSource; an item that is not there gives
            // IndexOf -1, which leaves the picker with no selection.
            p.SelectedIndex = p.ItemsSource.IndexOf(item);
        });

        private static Task Slide(PhoneHost host, int slider, double value) => host.OnMain(() => Nth<Slider>(host, slider).Value = value);

        /// <summary>Taps the footer's Next and waits for the next form.</summary>
        private static async Task Next<TPage>(PhoneHost host)
        {
            await host.Tap(host.CurrentPage, AppResources.InitialStartup_Wizard_Next);
            Assert.True(await host.WaitFor(() => host.CurrentPage is TPage), await host.OnMain(host.DescribeScreen));
        }

        private static async Task<DialogAlert> Finish(PhoneHost host)
        {
            await host.Tap(host.CurrentPage, AppResources.InitialStartup_Wizard_Finish);
            // The as cast leaves other popups out; up to 60 seconds is allowed for Finish to end
            // in its popup.
            Assert.True(await host.WaitFor(() => (host.CurrentPopup as DialogAlert)?.Title == AppResources.InitialStartup_Wizard_Popup_Finish_Title, 60000),
                await host.OnMain(host.DescribeScreen));
            return (DialogAlert)host.CurrentPopup;
        }

        /// <summary>
        /// Sorts by parameter id and renders each entry as Name=value, so 2L for SystemType gives
        /// SystemType=2; comparing these strings shows differences by name and compares values by
        /// their text, not by their runtime type.
        /// </summary>
        private static string[] Dump(IReadOnlyDictionary<int, object> values) => values.OrderBy(v => v.Key).Select(v => $"{(P)v.Key}={v.Value}").ToArray();

        [Fact]
        public async Task Going_through_the_six_forms_writes_the_entered_settings_to_the_control_unit_and_Done_closes_the_wizard()
        {
            var (host, unit) = await OpenWizard();
            // A copy of every value the unit holds before the wizard; only the keys set below may
            // change, so any other write makes the final comparison fail.
            var expected = unit.Values.ToDictionary(v => v.Key, v => v.Value);

            await Type(host, 0, "Kläranlage Nord");
            await Type(host, 3, "Winterthur");
            await Next<InitialStartupForm2SystemDataConfigurationPage>(host);
            await Type(host, 0, "Pumpwerk 3");
            await host.Tap(host.CurrentPage, AppResources.ControlUnit_SystemType_ReservoirSystem);
            await Next<InitialStartupForm3LevelProbeConfigurationPage>(host);
            await Slide(host, 0, 18);
            await Next<InitialStartupForm4PumpAndMotorConfigurationPage>(host);
            await Pick(host, 2, AppResources.ControlUnit_MotorMode_Inactive);
            await Slide(host, 0, 7.5);
            await host.OnMain(() => Nth<Switch>(host, 0).IsToggled = true);
            await Next<InitialStartupForm5TimingConfigurationPage>(host);
            // Two taps on the first number control's plus button; the result is checked as
            // MotorDelayedOffTime below.
            await host.Tap(Nth<WizardNumericUpDown>(host, 0), "+");
            await host.Tap(Nth<WizardNumericUpDown>(host, 0), "+");
            await Next<InitialStartupForm6MaintenanceAndRelayConfigurationPage>(host);
            await Slide(host, 0, 180);
            await Pick(host, 0, AppResources.ControlUnit_CustomRelayConfiguration_LEVEL_HIGH);
            var finished = await Finish(host);

            expected[(int)P.CustomerName] = "Kläranlage Nord";
            expected[(int)P.CustomerLocation] = "Winterthur";
            expected[(int)P.CustomerSystemName] = "Pumpwerk 3";
            // Reservoir system, tapped on form 2, is stored as 2.
            expected[(int)P.SystemType] = 2L;
            // The slider values arrive scaled: 18 on form 3 becomes 1800 here and 7.5 on form 4
            // becomes 75 below, while 180 on form 6 stays 180.
            expected[(int)P.LevelAnalogThreshold2Current] = 1800L;
            expected[(int)P.SystemMotorMode1] = 1L;
            expected[(int)P.MotorRatedCurrentMotor0] = 75L;
            expected[(int)P.MotorOskEnable] = 1L;
            expected[(int)P.MotorDelayedOffTime] = 32L;
            expected[(int)P.SystemMaintenanceWarningInterval] = 180L;
            expected[(int)P.M2mCustomRelay0Configuration] = 1L;
            // Equal arrays mean the unit got the entered values and kept every other one.
            Assert.Equal(Dump(expected), Dump(unit.Values));

            await host.Tap(finished, AppResources.InitialStartup_Wizard_Popup_Finish_Done);
            Assert.True(await host.WaitFor(() => host.CurrentPage is HomePage), await host.OnMain(host.DescribeScreen));

            // The cockpit, opened after, shows what the unit now holds.
            await host.TapMenu(AppResources.Hamburger_Menu_Cockpit);
            // The cockpit is given 30 seconds to show the customer name the wizard wrote.
            Assert.True(await host.WaitFor(() => (host.CurrentPage?.BindingContext as CockpitControlUnitRootPageViewModel)?.RootModel?.CustomerName == "Kläranlage Nord", 30000),
                await host.OnMain(host.DescribeScreen));
            // The 75 written for the motor's rated current reads back as 7.5 in the cockpit model.
            Assert.Equal(7.5, await host.OnMain(() => ((CockpitControlUnitRootPageViewModel)host.CurrentPage.BindingContext).RootModel.MotorRatedCurrentMotor0));
            // host.Errors must stay empty through the whole run.
            Assert.Empty(host.Errors);
        }

        [Fact]
        public async Task Send_email_hands_the_report_to_the_phones_mail_with_the_same_text_attached()
        {
            var (host, _) = await OpenWizard();
            // Only the name is typed; the later forms are passed through unchanged.
            await Type(host, 0, "Kläranlage Nord");
            await Next<InitialStartupForm2SystemDataConfigurationPage>(host);
            await Next<InitialStartupForm3LevelProbeConfigurationPage>(host);
            await Next<InitialStartupForm4PumpAndMotorConfigurationPage>(host);
            await Next<InitialStartupForm5TimingConfigurationPage>(host);
            await Next<InitialStartupForm6MaintenanceAndRelayConfigurationPage>(host);
            var finished = await Finish(host);

            await host.Tap(finished, AppResources.InitialStartup_Wizard_Popup_Finish_SendEmail);

            // Waits until the host has recorded exactly one sent mail.
            Assert.True(await host.WaitFor(() => host.Messaging.Email.Sent.Count == 1));
            var mail = host.Messaging.Email.Sent[0];
            // Subject: the unit's serial number and the time; body: the wizard's entries, the unit's values as just
            // written, its log.
            Assert.StartsWith("CU2405-000123_", mail.Subject);
            Assert.Contains($"{AppResources.InitialStartupForm1_CustomerInfoPage_ControlTitle_Name}: Kläranlage Nord", mail.Body);
            Assert.Contains("Customer name: Kläranlage Nord", mail.Body);
            Assert.Contains("CU2405-000123", mail.Body);
            Assert.Contains(AppResources.ControlUnit_SystemWarning_SYSTEM_MAINTENANCE, mail.Body);
            // The single attachment's text must match the body word for word.
            Assert.Equal(mail.Body, mail.Attachments.Single().Text);
        }

        /// <summary>How many pages of type T are open: in the menu page's stack and in the modal pages.</summary>
        private static int Opened<T>()
        {
            // Yields the page itself, then recursively the Detail of a MasterDetailPage or each
            // page on a NavigationPage's stack; other pages add nothing.
            static IEnumerable<Page> Pages(Page page) => new[] { page }.Concat(page switch
            {
                MasterDetailPage menu => Pages(menu.Detail),
                NavigationPage stack => stack.Navigation.NavigationStack.SelectMany(Pages),
                _ => Enumerable.Empty<Page>(),
            });
            var main = Application.Current.MainPage;
            // Modal pages are counted too, from the main page's modal stack, so a page pushed
            // twice anywhere gives a count above one.
            return Pages(main).Concat(main.Navigation.ModalStack.SelectMany(Pages)).OfType<T>().Count();
        }

        private static Task TapIcon(PhoneHost host, string file) => host.OnMain(() =>
        {
            View icon = Ui.Find<Image>(host.CurrentPage, i => (i.Source as FileImageSource)?.File == file);
            // Climbs from the image to the first ancestor with a gesture recognizer, since the tap
            // may be attached to a container.
            while (!icon.GestureRecognizers.Any())
            {
                icon = (View)icon.Parent;
            }
            ((TapGestureRecognizer)icon.GestureRecognizers[0]).SendTapped(icon);
        });

        [Fact]
        public async Task The_cockpit_of_a_connected_unit_opens_its_raw_list_and_its_wizard_once_with_the_units_data_through_to_Finish()
        {
            var host = await Ui.StartAtHome();
            await host.TapMenu(AppResources.Hamburger_Menu_Connect);
            Assert.True(await host.WaitFor(() => host.CurrentPage is ConnectToGatewayListPage, 30000), await host.OnMain(host.DescribeScreen));
            await host.Tap(host.CurrentPage, "BRATEVEL CU-01");
            // The menu showing Disconnect is taken as the sign that the unit is connected; 40
            // seconds is allowed for connecting.
            Assert.True(await host.WaitFor(() => host.CurrentPage is HomePage && Ui.Find<Label>(((MasterDetailPage)Application.Current.MainPage).Master,
                l => l.Text == AppResources.Hamburger_Menu_Disconnect) != null, 40000), await host.OnMain(host.DescribeScreen));

            // The cockpit follows the unit once it has restarted it.
            await host.TapMenu(AppResources.Hamburger_Menu_Cockpit);
            Assert.True(await host.WaitFor(() => host.CurrentPage is AlvaNex.Views.Cockpit.ControlUnit.CockpitControlUnitRootPage, 40000), await host.OnMain(host.DescribeScreen));
            var unit = (ControlUnitDevice)host.Devices.Single(d => d.Name == "BRATEVEL CU-01");
            // 57 set on the unit must show as 5.7 in the cockpit model, one tenth of the raw
            // value, and the loading text must be gone.
            unit.SetValue((int)P.MotorPhase1CurrentMotor0, 57);
            Assert.True(await host.WaitFor(() => host.Dialogs.LoadingText == null && ((CockpitControlUnitRootPageViewModel)host.CurrentPage.BindingContext).RootModel.MotorPhase1CurrentMotor0 == 5.7, 30000),
                await host.OnMain(host.DescribeScreen));
            await TapIcon(host, "ic_log.png");
            Assert.True(await host.WaitFor(() => host.CurrentPage is AlvaNex.Views.Cockpit.ControlUnit.CockpitControlUnitLogPage), await host.OnMain(host.DescribeScreen));
            // For two seconds no second log page may appear in any stack, so one tap opens it only
            // once.
            Assert.False(await host.WaitFor(() => Opened<AlvaNex.Views.Cockpit.ControlUnit.CockpitControlUnitLogPage>() > 1, 2000), await host.OnMain(host.DescribeScreen));
            await TapIcon(host, "ic_back");
            // A new raw value after coming back checks that the root page still refreshes: 61
            // shows as 6.1.
            unit.SetValue((int)P.MotorPhase1CurrentMotor0, 61);
            Assert.True(await host.WaitFor(() => host.Dialogs.LoadingText == null && (host.CurrentPage?.BindingContext as CockpitControlUnitRootPageViewModel)?.RootModel.MotorPhase1CurrentMotor0 == 6.1, 30000),
                await host.OnMain(host.DescribeScreen));

            await TapIcon(host, "ic_wrench.png");
            Assert.True(await host.WaitFor(() => host.CurrentPage is InitialStartupForm1CustomerInfoPage), await host.OnMain(host.DescribeScreen));
            // The wizard opened from the cockpit must not be pushed twice either.
            Assert.False(await host.WaitFor(() => Opened<InitialStartupForm1CustomerInfoPage>() > 1, 2000), await host.OnMain(host.DescribeScreen));
            // Muster AG and Shaft 1 are not typed by this test, so they come from the unit's own
            // values.
            Assert.Equal("Muster AG", await host.OnMain(() => Nth<WizardEntry>(host, 0).Text));
            await Next<InitialStartupForm2SystemDataConfigurationPage>(host);
            Assert.Equal("Shaft 1", await host.OnMain(() => Nth<WizardEntry>(host, 0).Text));
            await Next<InitialStartupForm3LevelProbeConfigurationPage>(host);
            await Next<InitialStartupForm4PumpAndMotorConfigurationPage>(host);
            await Next<InitialStartupForm5TimingConfigurationPage>(host);
            await Next<InitialStartupForm6MaintenanceAndRelayConfigurationPage>(host);
            await Finish(host);
            Assert.Empty(host.Errors);
        }

        /// <summary>Taps Next on a form with a wrong value: the form stays and shows the message.</summary>
        private static async Task Rejected<TPage>(PhoneHost host, string message)
        {
            await host.Tap(host.CurrentPage, AppResources.InitialStartup_Wizard_Next);
            // Nothing but this form may show for 1.5 seconds after Next.
            Assert.False(await host.WaitFor(() => !(host.CurrentPage is TPage), 1500));
            // dynamic reads the two error properties from whichever view model the current form
            // has; a form without them would throw at run time.
            var form = await host.OnMain(() => (dynamic)host.CurrentPage.BindingContext);
            Assert.True((bool)form.WizardErrorMessageVisibility);
            Assert.Equal(message, (string)form.WizardErrorMessage);
        }

        [Fact]
        public async Task A_wrong_value_keeps_its_form_with_the_error_until_it_is_mended()
        {
            var (host, _) = await OpenWizard();

            // Forms 1 and 2: a text over the unit's 32 characters marks its field.
            await Type(host, 0, new string('x', 33));
            await Rejected<InitialStartupForm1CustomerInfoPage>(host, AppResources.InitialStartup_Wizard_Error_Message_Entry_Limit_32);
            Assert.True(await host.OnMain(() => Nth<WizardEntryControl>(host, 0).IsError));
            // Exactly 32 characters pass.
            await Type(host, 0, new string('x', 32));
            await Next<InitialStartupForm2SystemDataConfigurationPage>(host);
            // On form 2 the third entry is checked the same way, with 40 characters.
            await Type(host, 2, new string('y', 40));
            await Rejected<InitialStartupForm2SystemDataConfigurationPage>(host, AppResources.InitialStartup_Wizard_Error_Message_Entry_Limit_32);
            await Type(host, 2, "Motor B");
            await Next<InitialStartupForm3LevelProbeConfigurationPage>(host);

            // Form 3: the level switch 2 threshold must lie above switch 1's (10 mA).
            await Slide(host, 0, 10);
            // 10 equals switch 1's threshold rather than lying above it, so it is rejected; 12
            // then passes.
            await Rejected<InitialStartupForm3LevelProbeConfigurationPage>(host, AppResources.InitialStartupForm3_LevelProbeConfigurationPage_Levelswitch2_ErrorMessage);
            await Slide(host, 0, 12);
            await Next<InitialStartupForm4PumpAndMotorConfigurationPage>(host);

            // Form 4: a pump's rated current of 0 is not set.
            await Slide(host, 1, 0);
            // Slider index 1 is the rated current that this message names; 3.2 then passes.
            await Rejected<InitialStartupForm4PumpAndMotorConfigurationPage>(host, AppResources.InitialStartupForm4_PumpAndMotorConfigurationPage_Slider_MotorRateCurrentPump2_ErrorMessage);
            await Slide(host, 1, 3.2);
            await Next<InitialStartupForm5TimingConfigurationPage>(host);
        }
    }
}
