/*
 * Starts the app twice on one new data folder. On the first start Home must show the terms popup,
 * and accepting it must store HasGtcConfirmed and leave the catalogue rows in the database. The
 * second start must reach Home without that popup.
 */
using System.Linq;
using System.Threading.Tasks;
using AlvaNex.CustomControls;
using AlvaNex.Localization.Resources;
using AlvaNex.Views;
using Rg.Plugins.Popup.Services;
using SQLite;
using Xunit;

namespace AlvaNex.Tests
{
    public class AppStartTests
    {
        [Fact]
        public async Task First_start_shows_home_with_the_terms_and_a_second_start_does_not()
        {
            var data = Ui.NewDataFolder();
            var host = Ui.Start(data);

            Assert.True(await host.WaitFor(() => host.CurrentPage is HomePage && host.CurrentPopup is DialogAlertSingleContent));
            await host.Tap(host.CurrentPopup, AppResources.Alert_Message_BLE_Permission_Accept);
            Assert.True(await host.WaitFor(() => !PopupNavigation.Instance.PopupStack.OfType<DialogAlertSingleContent>().Any()));
            Assert.NotNull(Xamarin.Essentials.Preferences.Get("HasGtcConfirmed", null));

            // Opens the app's SQLite file directly from the files subfolder of the data folder.
            using (var db = new SQLiteConnection(System.IO.Path.Combine(data, "files", "alvanex.db3")))
            {
                Assert.Contains(db.Query<Row>("select Type from PumpReplacementDataObject"), r => r.Type == "SQ 3-65");
            }

            var again = Ui.Start(data);
            Assert.True(await again.WaitFor(() => again.CurrentPage is HomePage));
            // Waits three seconds so that a terms popup opening some time after Home appears would
            // still be caught below.
            await Task.Delay(3000);
            Assert.DoesNotContain(PopupNavigation.Instance.PopupStack, p => p is DialogAlertSingleContent);
        }

        private class Row
        {
            public string Type { get; set; }
        }
    }
}
