/*
 * Checks the pump catalogue update end to end: Home offers it once the terms are accepted, the
 * result popup reports success or failure, and the database rows and the
 * PumpReplacementLastModified preference change only on success. The second test runs its own web
 * server process on a temporary copy of the shipped data, so it can delete a market file and later
 * stop the server between the offer and the update. Helpers wait for popups by their label text
 * and read the SQLite file directly from the data folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using AlvaNex.CustomControls;
using AlvaNex.Localization.Resources;
using AlvaNex.Phone;
using AlvaNex.Views;
using AlvaNex.Views.Settings;
using SQLite;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace AlvaNex.Tests
{
    public class CatalogueUpdateTests
    {
        [Fact]
        public async Task Home_offers_the_newer_catalogue_and_installing_it_replaces_the_rows_and_settings_then_find_no_newer_one()
        {
            var data = Ui.NewDataFolder();
            var host = Ui.Start(data);
            // This check runs just before Update is tapped, so UPS 40-120 must arrive with the
            // update.
            Assert.Equal(AppResources.PumpReplacement_Update_Popup_UpdateSuccess, await UpdateFromHome(host, () => Assert.DoesNotContain("UPS 40-120", Types(data))));
            Assert.Contains("UPS 40-120", Types(data));
            var stored = DateTimeOffset.Parse(Preferences.Get("PumpReplacementLastModified", null));
            // The preference holds the install time; lying within a minute of now shows that this
            // update wrote it.
            Assert.True(DateTimeOffset.UtcNow - stored < TimeSpan.FromMinutes(1));

            var settings = await OpenSettings(host);
            // App settings shows that time in local time as day.month.year - hour:minute.
            Assert.True(await host.OnMain(() => Shows(settings, stored.ToLocalTime().ToString("dd.MM.yyyy - HH:mm"))));
            await host.Tap(settings, AppResources.PumpReplacement_Update_Popup_Update);
            // Asking again right after installing must find nothing newer.
            Assert.True(await Popup(host, AppResources.PumpReplacement_Update_Popup_NoUpdateAvailable));
        }

        [Fact]
        public async Task A_market_file_missing_or_the_server_gone_fails_the_update_and_keeps_the_old_catalogue()
        {
            using var server = new CatalogueServer();
            var exchangeDe = File.ReadAllText(server.File("exchange_de.json"));
            // The file's text is kept so it can be put back later; without the file the first
            // update fails.
            File.Delete(server.File("exchange_de.json"));
            var data = Ui.NewDataFolder();
            var host = Ui.Start(data, baseUrl: server.Url);
            string[] before = null;

            // before is read just before Update is tapped, giving the rows that a failed update
            // must leave as they were.
            Assert.Equal(AppResources.PumpReplacement_Update_Popup_UpdateFailed, await UpdateFromHome(host, () => before = Types(data)));
            Assert.Equal(before, Types(data));
            Assert.Contains("SQ 3-65", before);
            Assert.Null(Preferences.Get("PumpReplacementLastModified", null));

            // App settings still offers it; the server goes away before the user taps Update.
            File.WriteAllText(server.File("exchange_de.json"), exchangeDe);
            var settings = await OpenSettings(host);
            // With no update ever installed, app settings shows a dash for the install time.
            Assert.True(await host.OnMain(() => Shows(settings, "-")));
            await host.Tap(settings, AppResources.PumpReplacement_Update_Popup_Update);
            Assert.True(await Popup(host, AppResources.PumpReplacement_Update_Popup_NewUpdateAvailable));
            // The server process stops while the offer popup is open, so the update that follows
            // finds no server.
            server.Dispose();
            await host.Tap(host.CurrentPopup, AppResources.PumpReplacement_Update_Popup_Update);
            Assert.True(await Popup(host, AppResources.PumpReplacement_Update_Popup_UpdateFailed));
            Assert.Equal(before, Types(data));
            await host.Tap(host.CurrentPopup, AppResources.PumpReplacement_Update_Popup_Okay);

            // With the host's network flag off, Update reports that there is no internet
            // connection.
            PhoneStandIn.NetworkAvailable = false;
            await host.Tap(settings, AppResources.PumpReplacement_Update_Popup_Update);
            Assert.True(await Popup(host, AppResources.PumpReplacement_Update_Popup_NoInternetConnection));
        }

        /// <summary>Accepts the terms and the update offer on Home; gives the result popup's text and closes it.</summary>
        private static async Task<string> UpdateFromHome(PhoneHost host, Action beforeUpdate = null)
        {
            // The failure message is taken after the wait, whatever its result, and describes what
            // the screen shows.
            Assert.True(await host.WaitFor(() => host.CurrentPage is HomePage && host.CurrentPopup is DialogAlertSingleContent), await host.OnMain(host.DescribeScreen));
            await host.Tap(host.CurrentPopup, AppResources.Alert_Message_BLE_Permission_Accept);
            Assert.True(await Popup(host, AppResources.PumpReplacement_Update_Popup_NewUpdateAvailable));
            beforeUpdate?.Invoke();
            // The user taps Update twice in a row; the offer closes on the first tap and the update runs once.
            await host.OnMain(() =>
            {
                var update = (IButtonController)Ui.Find<Button>(host.CurrentPopup, b => b.Text == AppResources.PumpReplacement_Update_Popup_Update);
                update.SendClicked();
                update.SendClicked();
            });
            // Allows up to 60 seconds for the update to end in the result popup that carries the
            // update title.
            Assert.True(await host.WaitFor(() => host.CurrentPopup is DialogAlertSingle result && result.Title == AppResources.PumpReplacement_Update_Popup_Title, 60000));
            var text = await host.OnMain(() => ((DialogAlertSingle)host.CurrentPopup).ContentText);
            await host.Tap(host.CurrentPopup, AppResources.PumpReplacement_Update_Popup_Okay);
            // No such popup may appear for three seconds after Okay, which also shows that the
            // second tap started no second run.
            Assert.False(await host.WaitFor(() => host.CurrentPopup is DialogAlertSingle result && result.Title == AppResources.PumpReplacement_Update_Popup_Title, 3000));
            return text;
        }

        private static async Task<AppSettingsPage> OpenSettings(PhoneHost host)
        {
            await host.TapMenu(AppResources.Hamburger_Menu_AppSettings);
            Assert.True(await host.WaitFor(() => host.CurrentPage is AppSettingsPage), await host.OnMain(host.DescribeScreen));
            return (AppSettingsPage)await host.OnMain(() => host.CurrentPage);
        }

        private static bool Shows(Element root, string text) => Ui.Find<Label>(root, l => l.Text == text) != null;

        /// <summary>
        /// The default wait is 20 seconds; any label under the current popup may carry the text.
        /// </summary>
        private static Task<bool> Popup(PhoneHost host, string text, int timeoutMs = 20000) =>
            host.WaitFor(() => host.CurrentPopup != null && Shows(host.CurrentPopup, text), timeoutMs);

        private static string[] Types(string data)
        {
            using var db = new SQLiteConnection(Path.Combine(data, "files", "alvanex.db3"));
            return db.Query<Row>("select Type from PumpReplacementDataObject").Select(r => r.Type).ToArray();
        }

        /// <summary>A web server stand-in of this test alone, serving a copy of the shipped data on a free port.</summary>
        private sealed class CatalogueServer : IDisposable
        {
            private readonly Process _process;
            private readonly string _root = Path.Combine(Path.GetTempPath(), "alvanex-web", Guid.NewGuid().ToString("N"));

            public CatalogueServer()
            {
                var repo = AppContext.BaseDirectory;
                // Walks up from the test output folder to the first parent holding
                // stubs/WebServer, where the server's data and build output live.
                while (!Directory.Exists(Path.Combine(repo, "stubs", "WebServer")))
                {
                    repo = Path.GetDirectoryName(repo.TrimEnd(Path.DirectorySeparatorChar));
                }
                Directory.CreateDirectory(Path.Combine(_root, "data"));
                foreach (var file in Directory.GetFiles(Path.Combine(repo, "stubs", "WebServer", "data")))
                {
                    System.IO.File.Copy(file, File(Path.GetFileName(file)));
                }
                // Port 0 makes the operating system pick a free loopback port; the listener stops
                // at once so the server process can bind that port.
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                Url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/";
                listener.Stop();
                var dll = Path.Combine(repo, "stubs", "WebServer", "bin", "Debug", "net10.0", "AlvaNex.WebServer.dll");
                // Output is redirected and read asynchronously so the server's log is drained
                // rather than left in the pipe.
                _process = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" --urls {Url} --contentRoot \"{_root}\"") { RedirectStandardOutput = true });
                _process.BeginOutputReadLine();
                using var client = new System.Net.Http.HttpClient();
                // At most 100 tries 200 ms apart, about 20 seconds, ending early if the process
                // exits; a failed request surfaces from Wait as AggregateException.
                for (var i = 0; i < 100 && !_process.HasExited; i++)
                {
                    try
                    {
                        client.GetStringAsync(Url + "uploads/tx_pumpexchange/1.0/sortiment.json").Wait();
                        return;
                    }
                    catch (AggregateException)
                    {
                        Task.Delay(200).Wait();
                    }
                }
                throw new InvalidOperationException("The web server stand-in did not start");
            }

            public string Url { get; }

            public string File(string name) => Path.Combine(_root, "data", name);

            public void Dispose()
            {
                // The second test disposes the server by hand and again at the end of its using,
                // so a process that is already gone is left alone.
                if (!_process.HasExited)
                {
                    _process.Kill();
                    _process.WaitForExit();
                }
            }
        }

        private class Row
        {
            public string Type { get; set; }
        }
    }
}
