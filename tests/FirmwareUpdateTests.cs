/*
 * Checks the firmware download that Home starts once a control unit is connected and the firmware
 * switch is stored as on. The cloud branch setting chooses which remote folder is read. Staging
 * yields a newer package, which is saved under the cache folder and recorded in preferences. Dev
 * yields an integrity error, and a missing branch yields a request error. Each test stores the
 * settings first, connects through the Connect menu, and then returns to Home via About to trigger
 * the check again. Until turns a timed-out wait into a failure that shows the screen and the
 * dialog log.
 */
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Acr.UserDialogs;
using AlvaNex.CustomControls;
using AlvaNex.Localization.Resources;
using AlvaNex.Managers;
using AlvaNex.Phone;
using AlvaNex.Views;
using AlvaNex.Views.Gateway;
using AlvaNex.Views.Settings;
using Xamarin.Essentials;
using Xunit;

namespace AlvaNex.Tests
{
    /// <summary>Firmware update; needs the firmware blob storage stand-in (Azurite filled by stubs/FirmwareBlobSetup), as tests/run.sh starts it.</summary>
    public class FirmwareUpdateTests
    {
        /// <summary>
        /// Download target: the firmware subfolder of the app's cache directory.
        /// </summary>
        private static string Folder => Path.Combine(FileSystem.CacheDirectory, "firmware");

        [Fact]
        public async Task Home_with_a_device_downloads_newer_firmware_once_and_shows_the_on_hold_popup()
        {
            var host = await StartWithDeveloperOptions("Staging");
            await ConnectControlUnit(host);

            // When a download succeeds, Home ends by showing the on-hold popup.
            await Until(host, () => host.CurrentPopup is DialogAlertSingle d && d.ContentText == "This feature is put on hold.");
            // The package is read straight from the blob emulator, so the stored file can be
            // compared byte for byte.
            var blob = await new HttpClient().GetByteArrayAsync("http://127.0.0.1:10000/devstoreaccount1/firmwareremote/staging/AlvaNex_FW_1.2.0.zip");
            Assert.Equal(blob, File.ReadAllBytes(Path.Combine(Folder, "AlvaNex_FW_1.2.0.zip")));
            // A JSON file saved next to the zip carries the package's SHA-256.
            Assert.Contains("\"Sha256\"", File.ReadAllText(Path.Combine(Folder, "AlvaNex_FW_1.2.0.json")));
            // The package info is also kept in preferences, with the version written as 1.2.0-1.
            Assert.Contains("\"Version\":\"1.2.0-1\"", Preferences.Get("FirmwareJsonInfo", null));
            // A single toast names both downloaded files.
            Assert.Contains(host.Dialogs.Log, d => d.Kind == DialogKind.Toast && d.Message == $"{AppResources.Firmware_FileDownloaded_Toast}: AlvaNex_FW_1.2.0.zip, AlvaNex_FW_1.2.0.json");
            await host.Tap(host.CurrentPopup, "close");
            await Until(host, () => host.CurrentPopup == null);

            // Nothing newer on the second arrival: the check runs, nothing is downloaded or shown.
            Directory.Delete(Folder, true);
            // The number of check spinners counted before going back to Home.
            var checks = Checks(host);
            await ArriveOnHomeAgain(host);
            // A new spinner that has closed again marks a finished check.
            await Until(host, () => Checks(host) > checks && !host.Dialogs.IsLoading);
            Assert.False(Directory.Exists(Folder));
            // The total is still one toast, so the second check downloaded nothing.
            Assert.Single(host.Dialogs.Log, d => d.Kind == DialogKind.Toast && d.Message.StartsWith(AppResources.Firmware_FileDownloaded_Toast));
            Assert.Null(host.CurrentPopup);
        }

        [Fact]
        public async Task A_hash_mismatch_and_a_missing_branch_are_reported_and_nothing_is_stored()
        {
            var host = await StartWithDeveloperOptions("Dev");
            await ConnectControlUnit(host);
            await Until(host, () => host.Dialogs.Log.Any(d => d.Message == AppResources.Firmware_DownloadedFirmwareIntegrity_Error));

            // Production is switched in after the first check, to hit a branch that the remote
            // store does not have.
            App.Resolve<ISettingsManager>().SetValue("CloudBranch", "Production");
            await ArriveOnHomeAgain(host);
            await Until(host, () => host.Dialogs.Log.Any(d => d.Message == AppResources.Firmware_CloudServiceRequest_Error));

            // After the failed checks, preferences hold no package info.
            Assert.Null(Preferences.Get("FirmwareJsonInfo", null));
            Assert.DoesNotContain(host.Dialogs.Log, d => d.Kind == DialogKind.Toast && d.Message.StartsWith(AppResources.Firmware_FileDownloaded_Toast));
            Assert.Null(host.CurrentPopup);
        }

        [Fact]
        public async Task Home_removes_its_lost_connection_popup_once_the_poll_sees_the_unit_so_none_stays_over_the_cockpit()
        {
            var host = await StartWithDeveloperOptions("Dev");
            await ConnectControlUnit(host);
            await Until(host, () => host.Dialogs.Log.Any(d => d.Message == AppResources.Firmware_DownloadedFirmwareIntegrity_Error));

            // Home's firmware check cleared the stored device flag, so the cockpit's menu page starts by announcing a
            // lost connection; Home's popup for it goes at the poll's next tick, which sees the unit connected.
            await host.TapMenu(AppResources.Hamburger_Menu_Cockpit);
            await Until(host, () => host.CurrentPage is AlvaNex.Views.Cockpit.ControlUnit.CockpitControlUnitRootPage && !host.Dialogs.IsLoading && host.CurrentPopup == null);
            // WaitFor returns false if no popup appears within 3 s; if one does appear, the screen
            // description becomes the failure message.
            Assert.False(await host.WaitFor(() => host.CurrentPopup != null, 3000), await host.OnMain(host.DescribeScreen));
        }

        /// <summary>Home, with the firmware switch and branch stored as the Developer options page stores them.</summary>
        private static async Task<PhoneHost> StartWithDeveloperOptions(string branch)
        {
            var host = await Ui.StartAtHome();
            var settings = App.Resolve<ISettingsManager>();
            // The switch and the branch are written under the same keys the Developer options page
            // uses, before any connection is made.
            settings.SetValue("IsDfuActivated", true);
            settings.SetValue("CloudBranch", branch);
            return host;
        }

        private static async Task ConnectControlUnit(PhoneHost host)
        {
            await host.TapMenu(AppResources.Hamburger_Menu_Connect);
            await Until(host, () => host.CurrentPage is ConnectToGatewayListPage);
            // The control unit is chosen by its scanned name; connecting can take long, hence the
            // 40 s wait for Home.
            await host.Tap(host.CurrentPage, "BRATEVEL CU-01");
            await Until(host, () => host.CurrentPage is HomePage, 40000);
        }

        private static async Task ArriveOnHomeAgain(PhoneHost host)
        {
            await host.TapMenu(AppResources.Hamburger_Menu_About);
            await Until(host, () => host.CurrentPage is AboutPage);
            // The About page's back command, rather than the menu, returns to Home, so Home's
            // arrival handling runs once more.
            await host.OnMain(() => ((AlvaNex.ViewModels.Settings.AboutPageViewModel)host.CurrentPage.BindingContext).BackCommand.ExecuteAsync());
            await Until(host, () => host.CurrentPage is HomePage);
        }

        private static async Task Until(PhoneHost host, System.Func<bool> condition, int timeoutMs = 20000)
        {
            if (!await host.WaitFor(condition, timeoutMs))
            {
                // On timeout, the failure shows the screen and every logged dialog, one per line.
                Assert.Fail(await host.OnMain(host.DescribeScreen) + "\n" + string.Join("\n", host.Dialogs.Log));
            }
        }

        /// <summary>
        /// Loading dialogs with an empty message are counted, each taken as one firmware check.
        /// </summary>
        private static int Checks(PhoneHost host) => host.Dialogs.Log.Count(d => d.Kind == DialogKind.Loading && d.Message == "");
    }
}
