using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using AlvaNex.Localization.Resources;
using AlvaNex.Phone;
using Xamarin.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace AlvaNex.Tests
{
    /// <summary>Drives the app the way a user does: finds what is on the screen and taps it.</summary>
    internal static class Ui
    {
        public static string NewDataFolder() => Path.Combine(Path.GetTempPath(), "alvanex-tests", Guid.NewGuid().ToString("N"));

        public static PhoneHost Start(string dataFolder = null, string region = "de-CH", string baseUrl = "http://127.0.0.1:5080/")
        {
            var host = PhoneHost.Start(dataFolder ?? NewDataFolder(), region, baseUrl);
            host.Output = _ => { };
            return host;
        }

        public static T Find<T>(Element root, Func<T, bool> match = null) where T : Element =>
            root.Descendants().OfType<T>().FirstOrDefault(e => match == null || match(e));

        /// <summary>Opens the hamburger menu's entry with the given title, as the user taps it.</summary>
        public static Task TapMenu(this PhoneHost host, string title) =>
            host.Tap(((MasterDetailPage)Application.Current.MainPage).Master, title);

        /// <summary>
        /// Waits for Home after the start and closes the start popups (terms, news, connection lost) as the user does;
        /// the catalogue-update offer is declined, or accepted (and its result closed) with acceptUpdate. The
        /// lost-connection popup's OK opens Connect: the user leaves its device list with the back key.
        /// </summary>
        public static async Task<PhoneHost> StartAtHome(string dataFolder = null, string region = "de-CH", bool acceptUpdate = false)
        {
            var host = Start(dataFolder, region);
            if (!await host.WaitFor(() => host.CurrentPage is AlvaNex.Views.HomePage && host.CurrentPopup is AlvaNex.CustomControls.DialogAlertSingleContent))
            {
                throw new InvalidOperationException("Home with the terms did not appear: " + await host.OnMain(host.DescribeScreen));
            }
            var lost = false;
            while (await host.OnMain(() => host.CurrentPopup) is Rg.Plugins.Popup.Pages.PopupPage popup)
            {
                lost |= popup is AlvaNex.CustomControls.DialogAlertSingle alert && alert.Title == AppResources.Alert_MessageHeader_BLE_LostConnection;
                var text = popup is AlvaNex.CustomControls.DialogAlert
                    ? (acceptUpdate ? AppResources.PumpReplacement_Update_Popup_Update : AppResources.PumpReplacement_Update_Popup_Cancel) : null;
                var button = await host.OnMain(() => Find<Button>(popup, b => text == null || b.Text == text));
                await host.OnMain(() => ((IButtonController)button).SendClicked());
                if (acceptUpdate && text != null)
                {
                    await host.WaitFor(() => host.CurrentPopup is AlvaNex.CustomControls.DialogAlertSingle d && d.Title == AppResources.PumpReplacement_Update_Popup_Title, 60000);
                }
                await host.WaitFor(() => host.CurrentPopup != popup);
            }
            if (lost)
            {
                if (!await host.WaitFor(() => host.CurrentPage is AlvaNex.Views.Gateway.ConnectToGatewayListPage, 30000))
                {
                    throw new InvalidOperationException("Connect did not list the devices: " + await host.OnMain(host.DescribeScreen));
                }
                await host.OnMain(() => host.CurrentPage.SendBackButtonPressed());
            }
            if (!await host.WaitFor(() => host.CurrentPage is AlvaNex.Views.HomePage && host.CurrentPopup == null))
            {
                throw new InvalidOperationException("Back did not return Home: " + await host.OnMain(host.DescribeScreen));
            }
            return host;
        }

        /// <summary>Taps the button, or the view with a tap gesture, whose text is the given one.</summary>
        public static Task Tap(this PhoneHost host, Element root, string text) => host.OnMain(() =>
        {
            var button = Find<Button>(root, b => b.Text == text);
            if (button != null)
            {
                ((IButtonController)button).SendClicked();
                return;
            }
            var label = Find<Label>(root, l => l.Text == text) ?? throw new InvalidOperationException($"'{text}' is not on the screen");
            Element element = label;
            while (element is View view && !view.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
            {
                element = element.Parent;
            }
            var tapped = (View)element ?? throw new InvalidOperationException($"'{text}' cannot be tapped");
            tapped.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(tapped);
        });
    }
}
