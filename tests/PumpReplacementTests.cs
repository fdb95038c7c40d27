/*
 * Drives the pump replacement feature end to end through the UI of a started app. Each test starts
 * at Home with Ui.StartAtHome and reaches the search page from a home tile or the hamburger menu.
 * It then types into the search box and taps list rows to reach the fitting products and detail
 * pages. Open and Pick wait until the expected page is current and no loading text shows,
 * TypeAndSee polls the result list, and Rows, Shows and Visible read labels from the visual tree.
 * UI reads and writes go through host.OnMain, and launcher, browser and mail checks compare
 * against counts taken before the taps.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AlvaNex.CustomControls;
using AlvaNex.Localization.Resources;
using AlvaNex.Phone;
using AlvaNex.Views;
using AlvaNex.Views.Documents;
using AlvaNex.Views.Gateway;
using AlvaNex.Views.PumpReplacement;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace AlvaNex.Tests
{
    public class PumpReplacementTests
    {
        [Fact]
        public async Task Home_tile_finds_the_old_pump_its_fitting_products_and_a_detail_whose_links_call_mail_and_shop_reach_the_phone()
        {
            var host = await Ui.StartAtHome();
            // Open runs the tile tap and returns only once the search page is current and no
            // loading dialog is left.
            var search = await Open<SearchPumpPage>(host, () => host.Tap(host.CurrentPage, AppResources.HomePage_Dashboard_Label_PumpReplacement));
            // TypeAndSee fails unless the list holds exactly these rows in this order, so a
            // lowercase part must list both matching pumps.
            await TypeAndSee(host, search, "sq", "SQ 2-55", "SQ 3-65");
            var fitting = await Pick<PumpFittingProductsPage>(host, search, "SQ 3-65");
            // Rows joins each cell's label texts with a space, so a row reads as name and category
            // together.
            Assert.Equal(new[] { "NexSub 3-60 Unterwasserpumpen", "NexSub 4-80 Unterwasserpumpen" }, await host.OnMain(() => Rows(fitting)));

            var detail = await Pick<PumpReplacementDetailPage>(host, fitting, "NexSub 3-60");
            // Every expected text must be on a label that is visible all the way up its parents,
            // not merely present in the tree.
            Assert.True(await host.OnMain(() => new[] { "4101001", "0.75 kW", "Durchmesser der Steigleitung prüfen.", "1x Adapter 1 1/4\" auf 1\" (555100)", "SQ 3-65", "0.9 kW", "Bratevel Pumpen AG" }
                .All(t => Shows(detail, t))));
            // The launcher count is taken first, so only requests from the taps below are
            // compared.
            var launched = PhoneStandIn.LauncherRequests.Count;
            foreach (var text in new[] { "Data sheet", "Operating instructions", "Other information", "+41 44 555 01 00", "info.ch@pumpvendor.example" })
            {
                // Four of the five taps go to the launcher; the mail address tap sends a mail
                // instead, hence launched + 4 and one sent mail below.
                await host.Tap(detail, text);
            }
            const string link = "https://www.pumpvendor.example/ch-de/products/4101001/";
            // Tap returns before the handlers have finished, so the test polls until all four
            // launches and the mail have arrived.
            Assert.True(await host.WaitFor(() => PhoneStandIn.LauncherRequests.Count == launched + 4 && host.Messaging.Email.Sent.Count == 1));
            // The three document links share one product base link; the phone tap becomes a tel:
            // URI that keeps the spaces of the displayed number.
            Assert.Equal(new[] { link + "datasheet", link + "operating-instructions", link + "product", "tel:+41 44 555 01 00" }, PhoneStandIn.LauncherRequests.Skip(launched));
            var mail = host.Messaging.Email.Sent.Single();
            Assert.Equal(("NexSub 3-60", "info.ch@pumpvendor.example"), (mail.Subject, mail.To.Single()));
            // The mail carries a single attachment whose text lists the data sheet link.
            Assert.Contains("Data sheet: " + link + "datasheet", mail.Attachments.Single().Text);

            // The e-shop (Switzerland only) is introduced once by a popup whose button opens it; later taps open it at once.
            var browsed = PhoneStandIn.BrowserRequests.Count;
            await host.Tap(detail, AppResources.HomePage_Dashboard_Label_Eshop);
            Assert.True(await host.WaitFor(() => host.CurrentPopup is DialogAlertSingle popup && popup.Title == AppResources.Alert_Message_Eshop_Title));
            // The first tap only raises the introduction popup; no browser request has been made
            // yet.
            Assert.Equal(browsed, PhoneStandIn.BrowserRequests.Count);
            // Clicking the popup's only button opens the shop, which is the first of the two
            // browser requests awaited below.
            await host.OnMain(() => ((IButtonController)Ui.Find<Button>(host.CurrentPopup)).SendClicked());
            await host.Tap(detail, AppResources.HomePage_Dashboard_Label_Eshop);
            Assert.True(await host.WaitFor(() => PhoneStandIn.BrowserRequests.Count == browsed + 2));
            // Both requests use the same external URL, with the old pump's name in the query and
            // its space encoded as '+'.
            Assert.All(PhoneStandIn.BrowserRequests.Skip(browsed), r => Assert.Equal(("https://shop.example/ch-de/pumpsearch/?old_pump=SQ+3-65", BrowserLaunchMode.External), r));
            // The second tap opened the shop directly, so no popup is left on screen.
            Assert.Null(await host.OnMain(() => host.CurrentPopup));
        }

        /// <summary>
        /// Each row sets the phone's region and expects that market's pumps, products, remarks,
        /// contact, data sheet link and shop button; '|' separates several expected rows.
        /// </summary>
        [Theory]
        [InlineData("fr-CH", "UPS 25-40|UPS 25-60", "NexSub 3-60 Pompes immergées|NexSub 4-80 Pompes immergées", "Vérifier le diamètre de la conduite montante.",
            "Bratevel Pompes SA", "https://www.pumpvendor.example/ch-fr/products/4101001/datasheet", true)]
        [InlineData("de-DE", "UPS 25-40|UPS 25-60|UPS 32-80", "NexSub 3-60 Unterwasserpumpen", "Durchmesser der Steigleitung prüfen.",
            "Bratevel Pumpen GmbH", "https://www.pumpvendor.example/de-de/products/4101001/datasheet", false)]
        [InlineData("es-ES", "UPS 25-40|UPS 25-60", "NexSub 4-80 Submersible pumps", "Three-phase motor.,\nCheck the diameter of the rising main.",
            "Bratevel Pumps Europe", "https://www.pumpvendor.example/eu-en/products/4101002/datasheet", false)]
        public async Task The_phones_region_and_language_pick_the_markets_pumps_products_texts_contact_links_and_shop(
            string region, string upsPumps, string products, string remarks, string contact, string dataSheet, bool shop)
        {
            // The region argument sets both the market and the language of the started app.
            var host = await Ui.StartAtHome(region: region);
            var search = await Open<SearchPumpPage>(host, () => host.TapMenu(AppResources.Hamburger_Menu_Pump_Replacement));
            // upsPumps is split on '|' into the exact rows the list must show.
            await TypeAndSee(host, search, "ups", upsPumps.Split('|'));
            await TypeAndSee(host, search, "3-65", "SQ 3-65");
            var fitting = await Pick<PumpFittingProductsPage>(host, search, "SQ 3-65");
            Assert.Equal(products.Split('|'), await host.OnMain(() => Rows(fitting)));

            // The row to open is named by the first two space-separated words of products, which
            // Pick matches against the cell's first label.
            var detail = await Pick<PumpReplacementDetailPage>(host, fitting, products.Split(' ')[0] + " " + products.Split(' ')[1]);
            // The inline data writes line breaks as \n, and they are turned into
            // Environment.NewLine before the label texts are compared.
            Assert.True(await host.OnMain(() => Shows(detail, remarks.Replace("\n", System.Environment.NewLine)) && Shows(detail, contact)));
            // Visible returns false both for a hidden shop button and for a missing one, so shop =
            // false accepts either.
            Assert.Equal(shop, await host.OnMain(() => Visible(Ui.Find<Button>(detail, b => b.Text == AppResources.HomePage_Dashboard_Label_Eshop))));
            var launched = PhoneStandIn.LauncherRequests.Count;
            await host.Tap(detail, "Data sheet");
            // The test waits for any new launcher request, then compares only the newest one.
            Assert.True(await host.WaitFor(() => PhoneStandIn.LauncherRequests.Count > launched));
            Assert.Equal(dataSheet, PhoneStandIn.LauncherRequests.Last());
        }

        [Fact]
        public async Task An_empty_or_unknown_name_lists_no_pump_and_an_old_pump_without_replacement_shows_the_no_replacement_help()
        {
            var host = await Ui.StartAtHome();
            var search = await Open<SearchPumpPage>(host, () => host.TapMenu(AppResources.Hamburger_Menu_Pump_Replacement));
            // Before anything is typed, the result list is hidden.
            var list = await host.OnMain(() => Ui.Find<ListView>(search));
            Assert.False(await host.OnMain(() => list.IsVisible));

            // Separators and case do not matter; pumps whose name holds the typed part earlier come first.
            await TypeAndSee(host, search, "sq-3/65", "SQ 3-65");
            // '5' occurs in six names: the first two rows have it at index 4, the next three at
            // index 5 and the last at index 6.
            await TypeAndSee(host, search, "5", "KP 150", "KP 250", "SQ 2-55", "UPS 25-40", "UPS 25-60", "SQ 3-65");
            // With no arguments after the text, TypeAndSee waits for an empty list, yet the list
            // itself stays visible.
            await TypeAndSee(host, search, "xyz");
            Assert.True(await host.OnMain(() => list.IsVisible));
            await host.OnMain(() => Ui.Find<Entry>(search).Text = "");
            // Clearing the box hides the list again; this happens asynchronously, hence WaitFor.
            Assert.True(await host.WaitFor(() => !list.IsVisible));

            await TypeAndSee(host, search, "2-55", "SQ 2-55");
            var fitting = await Pick<PumpFittingProductsPage>(host, search, "SQ 2-55");
            // For an old pump without replacement, the no-replacement label shows and the product
            // list is hidden, but the contact is still displayed.
            Assert.True(await host.OnMain(() => Visible(Ui.Find<Label>(fitting, l => l.Text == AppResources.PumpFittingProductsPage_Label_NoReplacementFound))));
            Assert.False(await host.OnMain(() => Visible(Ui.Find<ListView>(fitting))));
            Assert.True(await host.OnMain(() => Shows(fitting, "Bratevel Pumpen AG")));
        }

        [Fact]
        public async Task Home_tiles_open_what_their_names_say_and_the_device_tiles_ask_to_connect_when_none_is()
        {
            var host = await Ui.StartAtHome();
            await Open<DocumentSearchPage>(host, () => host.Tap(host.CurrentPage, AppResources.HomePage_Dashboard_Label_Documents));
            // These three tiles need a connected device, and with none each one opens the connect
            // page.
            foreach (var tile in new[] { AppResources.HomePage_Dashboard_Label_Cockpit, AppResources.HomePage_Dashboard_Label_Configuration, AppResources.HomePage_Dashboard_Label_Log })
            {
                // AtHome returns to Home first, so each tile is tapped from the home page.
                await AtHome(host);
                await Open<ConnectToGatewayPage>(host, () => host.Tap(host.CurrentPage, tile));
            }
        }

        /// <summary>
        /// Presses back up to 10 times, waiting up to 1 s after each press, until Home is current;
        /// it returns the host without asserting that Home was reached.
        /// </summary>
        private static async Task<PhoneHost> AtHome(PhoneHost host)
        {
            for (var i = 0; i < 10 && !(await host.OnMain(() => host.CurrentPage) is HomePage); i++)
            {
                await host.OnMain(() => host.CurrentPage.SendBackButtonPressed());
                await host.WaitFor(() => host.CurrentPage is HomePage, 1000);
            }
            return host;
        }

        private static async Task<T> Open<T>(PhoneHost host, System.Func<Task> tap) where T : Page
        {
            await tap();
            // On failure, the assertion message is the screen description, which shows where
            // navigation stopped.
            Assert.True(await host.WaitFor(() => host.CurrentPage is T && host.Dialogs.LoadingText == null), await host.OnMain(host.DescribeScreen));
            return (T)await host.OnMain(() => host.CurrentPage);
        }

        /// <summary>Types into the search box and waits until the list shows exactly these pumps.</summary>
        private static async Task TypeAndSee(PhoneHost host, Page search, string text, params string[] pumps)
        {
            await host.OnMain(() => Ui.Find<Entry>(search).Text = text);
            var list = await host.OnMain(() => Ui.Find<ListView>(search));
            // Waits up to 3 s for an exact sequence match; the failure message lists the rows
            // actually shown, joined by '|'.
            Assert.True(await host.WaitFor(() => Rows(list).SequenceEqual(pumps), 3000), string.Join("|", await host.OnMain(() => Rows(list))));
        }

        /// <summary>Taps the list row whose first text is the given one.</summary>
        private static Task<T> Pick<T>(PhoneHost host, Page page, string text) where T : Page => Open<T>(host, () => host.OnMain(() =>
        {
            var list = Ui.Find<ListView>(page);
            var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems.ToList();
            // FindIndex yields -1 when no cell's first label matches, and then cells[index]
            // throws.
            var index = cells.FindIndex(c => Ui.Find<Label>(c).Text == text);
            // NotifyRowTapped raises the list's row tap as a user's tap would; Open then waits for
            // page T.
            list.NotifyRowTapped(index, cells[index]);
        }));

        private static List<string> Rows(Element root)
        {
            // Accepts either the list itself or any element that contains one.
            var list = root as ListView ?? Ui.Find<ListView>(root);
            return ((ITemplatedItemsView<Cell>)list).TemplatedItems
                .Select(c => string.Join(" ", c.Descendants().OfType<Label>().Select(l => l.Text))).ToList();
        }

        private static bool Shows(Page page, string text) => Visible(Ui.Find<Label>(page, l => l.Text == text));

        private static bool Visible(Element element)
        {
            // Walks from the element up through all its parents; a single hidden VisualElement
            // makes the whole chain count as invisible.
            for (var e = element; e != null; e = e.Parent)
            {
                if (e is VisualElement view && !view.IsVisible)
                {
                    return false;
                }
            }
            // A null element, such as a label that was not found, counts as not visible, so Shows
            // is false for missing text.
            return element != null;
        }
    }
}
