/*
 * Checks the About, App settings, Developer options and Contact pages through the running app,
 * reading Xamarin.Essentials Preferences to see when settings are stored. Pages open from the
 * hamburger menu through Open, and Back presses the phone's back key and waits for the expected
 * page. The developer options test writes a preferences.json into a fresh data folder before
 * starting. It then starts a second host on the same folder to check the values after a restart.
 * SwitchBy finds a switch through the parent it shares with its caption label.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using AlvaNex.CustomControls;
using AlvaNex.Localization.Resources;
using AlvaNex.Phone;
using AlvaNex.Views;
using AlvaNex.Views.Settings;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace AlvaNex.Tests
{
    public class SettingsPagesTests
    {
        [Fact]
        public async Task About_shows_version_terms_and_contact_and_five_taps_on_the_version_unlock_developer_options_for_good()
        {
            var host = await Ui.StartAtHome();
            var about = await Open<AboutPage>(host, AppResources.Hamburger_Menu_About);

            Assert.True(await host.OnMain(() => Shows(about, "V1.0.0") && Shows(about, "Bratevel Pumpen AG") && Shows(about, "+41 44 555 01 00")));
            // Tapping the terms link hands that URL to the launcher.
            await host.Tap(about, "https://www.pumpvendor.example/ch-de/gtc");
            Assert.Contains("https://www.pumpvendor.example/ch-de/gtc", PhoneStandIn.LauncherRequests);

            // Before each of the five taps the flag is still unset, so the unlock happens exactly
            // on the fifth tap.
            for (var tap = 1; tap <= 5; tap++)
            {
                Assert.Null(Preferences.Get("IsDeveloperOptionsEnabled", null));
                await host.Tap(about, "V1.0.0");
            }
            // The fifth tap shows a confirmation popup and stores the flag as the string "True".
            Assert.True(await host.WaitFor(() => host.CurrentPopup is DialogAlertSingle popup && popup.Title == AppResources.AlertMessage_DeveloperOptions_Title));
            Assert.Equal("True", Preferences.Get("IsDeveloperOptionsEnabled", null));
            await host.OnMain(() => ((IButtonController)Ui.Find<Button>(host.CurrentPopup)).SendClicked());
            await Back<HomePage>(host);

            // A later visit to About keeps the unlock, and App settings offers the developer screen.
            await Open<AboutPage>(host, AppResources.Hamburger_Menu_About);
            await Back<HomePage>(host);
            Assert.Equal("True", Preferences.Get("IsDeveloperOptionsEnabled", null));
            var settings = await Open<AppSettingsPage>(host, AppResources.Hamburger_Menu_AppSettings);
            // The developer button shows once the flag is set; the next test sees it hidden
            // without the flag.
            Assert.True(await host.OnMain(() => Ui.Find<Button>(settings, b => b.Text == "Developer Screen").IsVisible));
        }

        [Fact]
        public async Task App_settings_opens_the_phone_settings_and_saves_demo_mode_on_back_without_a_developer_button()
        {
            var host = await Ui.StartAtHome();
            var settings = await Open<AppSettingsPage>(host, AppResources.Hamburger_Menu_AppSettings);
            // Without the flag the developer button exists but is hidden; Find must return it, or
            // IsVisible would throw.
            Assert.False(await host.OnMain(() => Ui.Find<Button>(settings, b => b.Text == "Developer Screen").IsVisible));

            // The settings screen request count goes up by exactly one for the App Info tap.
            var requests = PhoneStandIn.SettingsScreenRequests;
            await host.Tap(settings, "App Info");
            Assert.Equal(requests + 1, PhoneStandIn.SettingsScreenRequests);

            await host.OnMain(() => Ui.Find<Switch>(settings).IsToggled = true);
            // Toggling saves nothing yet: the stored value stays "False" until the back key leaves
            // the page.
            Assert.Equal("False", Preferences.Get("IsDemoMode", null));
            await Back<HomePage>(host);
            Assert.Equal("True", Preferences.Get("IsDemoMode", null));

            settings = await Open<AppSettingsPage>(host, AppResources.Hamburger_Menu_AppSettings);
            // Reopening the page reads the saved value back into the switch.
            Assert.True(await host.OnMain(() => Ui.Find<Switch>(settings).IsToggled));
        }

        [Fact]
        public async Task Developer_options_save_switches_and_branch_on_back_and_show_them_after_a_restart()
        {
            var data = Ui.NewDataFolder();
            Directory.CreateDirectory(data);
            // The fresh folder is seeded with the unlock flag, so the developer button is
            // available from the first start.
            File.WriteAllText(Path.Combine(data, "preferences.json"), "{\"IsDeveloperOptionsEnabled\":\"True\"}");
            var host = await Ui.StartAtHome(data);
            var page = await OpenDeveloperOptions(host);

            // The defaults are the first switch on, the other two off and the branch picker on
            // "Production".
            Assert.Equal(new object[] { true, false, false, "Production" }, await host.OnMain(() => Values(page)));
            await host.OnMain(() =>
            {
                SwitchBy(page, AppResources.DeveloperOptionPage_Label_ScanDismessaProducts).IsToggled = true;
                SwitchBy(page, AppResources.DeveloperOptionPage_Label_ActivateDFU).IsToggled = true;
                // Index 1 is the branch later stored as "Staging".
                Ui.Find<Picker>(page).SelectedIndex = 1;
            });
            // The branch is not stored while the page is open; it is written on back.
            Assert.Null(Preferences.Get("CloudBranch", null));
            await Back<AppSettingsPage>(host);
            Assert.Equal("Staging", Preferences.Get("CloudBranch", null));

            // A second host on the same folder checks that the values survive a restart; it only
            // waits for Home, without StartAtHome's popup handling.
            host = Ui.Start(data);
            Assert.True(await host.WaitFor(() => host.CurrentPage is HomePage));
            page = await OpenDeveloperOptions(host);
            Assert.Equal(new object[] { true, true, true, "Staging" }, await host.OnMain(() => Values(page)));
        }

        [Theory]
        [InlineData("de-DE", "Bratevel Pumpen GmbH", "tel:+49305550100", "info.de@pumpvendor.example", "https://www.pumpvendor.example/de-de")]
        [InlineData("fr-FR", "Bratevel Pumps Europe", "tel:+41445550200", "info@pumpvendor.example", "https://www.pumpvendor.example/eu-en")]
        public async Task Contact_shows_the_markets_contact_and_calls_mails_and_opens_its_site(string region, string name, string tel, string mail, string site)
        {
            var host = await Ui.StartAtHome(region: region);
            var contact = await Open<ContactPage>(host, AppResources.Hamburger_Menu_Contact);
            Assert.True(await host.OnMain(() => Shows(contact, name)));
            // The phone label is the first one whose text starts with '+'; the expected tel: URI
            // for it has no spaces.
            var phone = await host.OnMain(() => Ui.Find<Label>(contact, l => l.Text != null && l.Text.StartsWith("+")).Text);

            await host.Tap(contact, phone);
            await host.Tap(contact, mail);
            await host.Tap(contact, site);

            // The mail tap composes a mail to the market's address instead of using the launcher,
            // so the phone and site taps are the last two launcher requests.
            Assert.True(await host.WaitFor(() => PhoneStandIn.ComposedEmails.Any(m => m.To.SequenceEqual(new[] { mail }))));
            Assert.Equal(new[] { tel, site }, PhoneStandIn.LauncherRequests.TakeLast(2));
        }

        /// <summary>
        /// Unlike the Open helper in the pump replacement tests, this one does not wait for a
        /// loading text to clear.
        /// </summary>
        private static async Task<T> Open<T>(PhoneHost host, string menuTitle) where T : Page
        {
            await host.TapMenu(menuTitle);
            Assert.True(await host.WaitFor(() => host.CurrentPage is T), await host.OnMain(host.DescribeScreen));
            return (T)await host.OnMain(() => host.CurrentPage);
        }

        /// <summary>
        /// The path goes through App settings, so the developer button must already be visible,
        /// which means the flag is set.
        /// </summary>
        private static async Task<DeveloperOptionPage> OpenDeveloperOptions(PhoneHost host)
        {
            var settings = await Open<AppSettingsPage>(host, AppResources.Hamburger_Menu_AppSettings);
            await host.Tap(settings, "Developer Screen");
            Assert.True(await host.WaitFor(() => host.CurrentPage is DeveloperOptionPage));
            return (DeveloperOptionPage)await host.OnMain(() => host.CurrentPage);
        }

        /// <summary>The phone's back key.</summary>
        private static async Task Back<T>(PhoneHost host) where T : Page
        {
            await host.OnMain(() => host.CurrentPage.SendBackButtonPressed());
            Assert.True(await host.WaitFor(() => host.CurrentPage is T), await host.OnMain(host.DescribeScreen));
        }

        /// <summary>
        /// This only checks that a label with the text exists, not that it is visible.
        /// </summary>
        private static bool Shows(Page page, string text) => Ui.Find<Label>(page, l => l.Text == text) != null;

        /// <summary>
        /// Takes the caption label's parent and returns the first switch under it; this relies on
        /// the label and the switch sharing that parent.
        /// </summary>
        private static Switch SwitchBy(Page page, string label) =>
            Ui.Find<Switch>((Element)Ui.Find<Label>(page, l => l.Text == label).Parent);

        /// <summary>
        /// The order is the On switch, the scan switch, the ActivateDFU switch and the selected
        /// branch, compared element by element.
        /// </summary>
        private static object[] Values(Page page) => new object[]
        {
            SwitchBy(page, AppResources.DeveloperOptionPage_Label_On).IsToggled,
            SwitchBy(page, AppResources.DeveloperOptionPage_Label_ScanDismessaProducts).IsToggled,
            SwitchBy(page, AppResources.DeveloperOptionPage_Label_ActivateDFU).IsToggled,
            Ui.Find<Picker>(page).SelectedItem,
        };
    }
}
