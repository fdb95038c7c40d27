/*
 * Drives the phone app's document search through its screens and checks what the user would see.
 * Each test starts at Home, enters search text or taps a menu entry, waits for the results or
 * filter page, and then reads the rendered controls directly. Groups and Results flatten the
 * result list's grouped rows into entities. Tiles rebuilds the cells the list templates, so a tile
 * can be tapped and its preview checked. Shown and Visible decide whether a label is really on
 * screen. TapFilter taps an entry on the filter page by group and name. Every read of the UI runs
 * through host.OnMain.
 */
using System.Collections;
using System.Linq;
using System.Threading.Tasks;
using AlvaNex.CustomControls;
using AlvaNex.Entities.DocumentSearch;
using AlvaNex.Localization.Resources;
using AlvaNex.Phone;
using AlvaNex.Views.Documents;
using DLToolkit.Forms.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace AlvaNex.Tests
{
    public class DocumentSearchTests
    {
        /// <summary>
        /// Base address that the expected image and PDF URIs are built on; result tiles and the
        /// viewer must point below it.
        /// </summary>
        private const string Server = "http://127.0.0.1:5080";

        [Fact]
        public async Task Home_search_box_lists_documents_by_type_a_filter_narrows_them_and_a_tap_opens_the_resolved_pdf()
        {
            // Every test starts from a fresh Home screen; the search box used here is the one on
            // Home itself.
            var host = await Ui.StartAtHome();
            var box = await host.OnMain(() => Ui.Find<SearchControl>(host.CurrentPage));
            // The padded " pump " is completed as typed; the later Shown(host, "pump") expects the
            // trimmed term to be shown.
            await host.OnMain(() => box.Text = " pump ");
            await host.OnMain(() => box.OnCompleteCommand.Execute(null));

            // The wait ends only once the navigation and the result count have both settled, here
            // 9 results spread over all document types.
            Assert.True(await host.WaitFor(() => host.CurrentPage is DocumentSearchPage && Results(host).Count == 9));
            // Group order on screen is part of the check: catalogs first, then manuals, then data
            // sheets.
            Assert.Equal(new[] { "CATALOG", "MANUAL", "DATA SHEET" }, await host.OnMain(() => Groups(host).Select(g => g.Key.ToString()).ToArray()));

            // Tapping the search placeholder label on the results page opens the filter page
            // rather than a text field.
            await host.Tap(await host.OnMain(() => host.CurrentPage), AppResources.HomePage_Documents_Placeholder_Label_Search);
            Assert.True(await host.WaitFor(() => host.CurrentPage is DocumentSearchFilterPage));
            await TapFilter(host, "TYPES", "Manual");

            Assert.True(await host.WaitFor(() => host.CurrentPage is DocumentSearchPage && Results(host).Count == 3));
            // Each remaining result must carry the Manual key, so the filter replaced the groups
            // rather than adding to them.
            Assert.All(await host.OnMain(() => Results(host)), r => Assert.Equal("Manual", r.Key));
            // Both the search term and the chosen filter stay visible on the results page.
            Assert.True(await host.OnMain(() => Shown(host, "pump") && Shown(host, "Manual")));

            // Each result is a tile with its preview picture; the user taps the tile.
            await host.OnMain(() =>
            {
                // Single makes the test fail if the tile is missing or appears twice.
                var tile = Tiles(host).Single(t => ((SearchResultItemEntity)t.BindingContext).Name == "ModulA pump operating manual");
                // The preview is loaded from the server by URI, not from a local file.
                Assert.Equal(new System.Uri($"{Server}/img/modula.png"), ((UriImageSource)Ui.Find<Image>(tile).Source).Uri);
                ((TapGestureRecognizer)tile.GestureRecognizers[0]).SendTapped(tile);
            });
            // Only after the tap opens the viewer can the resolved PDF address be checked.
            Assert.True(await host.WaitFor(() => host.CurrentPage is DocumentViewPage));
            var viewer = await host.OnMain(() => Ui.Find<CustomWebView>(host.CurrentPage));
            // The viewer receives the full server URL of the English manual.
            Assert.Equal($"{Server}/pdf/modula-manual-en.pdf", viewer.Uri);
            Assert.True(await host.OnMain(() => Shown(host, "ModulA pump operating manual")));
        }

        [Fact]
        public async Task Typed_text_without_match_shows_no_results_and_without_network_no_internet_until_try_again()
        {
            var host = await Ui.StartAtHome();
            // The Documents entry on the dashboard opens the search with no text, which lists all
            // 12 documents.
            await host.Tap(await host.OnMain(() => host.CurrentPage), AppResources.HomePage_Dashboard_Label_Documents);
            Assert.True(await host.WaitFor(() => host.CurrentPage is DocumentSearchPage && Results(host).Count == 12));

            await host.Tap(await host.OnMain(() => host.CurrentPage), AppResources.HomePage_Documents_Placeholder_Label_Search);
            Assert.True(await host.WaitFor(() => host.CurrentPage is DocumentSearchFilterPage));
            var box = await host.OnMain(() => Ui.Find<SearchControl>(host.CurrentPage));
            // The text is typed on the filter page's own box, and completing it returns to the
            // results page.
            await host.OnMain(() => box.Text = "impeller");
            await host.OnMain(() => box.OnCompleteCommand.Execute(null));
            // A term with no match shows the no-result label instead of an empty list.
            Assert.True(await host.WaitFor(() => host.CurrentPage is DocumentSearchPage && Shown(host, AppResources.Document_Search_NoResultFound)));

            // Network is switched off before the clear, so the search that the clear triggers is
            // the one that must fail.
            Xamarin.Essentials.PhoneStandIn.NetworkAvailable = false;
            // The chip's clear icon removes the typed text and searches again.
            await host.OnMain(() =>
            {
                // The typed term is shown as a chip: its label and its clear icon share a Grid,
                // and the icon is the grid's second child.
                var clear = (View)((Grid)Ui.Find<Label>(host.CurrentPage, l => l.Text == "impeller").Parent).Children[1];
                ((TapGestureRecognizer)clear.GestureRecognizers[0]).SendTapped(clear);
            });
            // Without network the no-internet message appears, and the stale no-result label must
            // be hidden.
            Assert.True(await host.WaitFor(() => Shown(host, AppResources.Document_Search_NoInternetConnection)));
            Assert.False(await host.OnMain(() => Shown(host, AppResources.Document_Search_NoResultFound)));

            // Network comes back only for Try again, which must reload all 12 documents and hide
            // the no-internet message.
            Xamarin.Essentials.PhoneStandIn.NetworkAvailable = true;
            await host.Tap(await host.OnMain(() => host.CurrentPage), AppResources.Document_Search_TryAgain);
            Assert.True(await host.WaitFor(() => Results(host).Count == 12 && !Shown(host, AppResources.Document_Search_NoInternetConnection)));
        }

        [Fact]
        public async Task Catalogue_picked_among_the_filters_opens_its_details_link_and_without_network_an_alert()
        {
            var host = await Ui.StartAtHome();
            // The hamburger menu is a third way into the search, and it also lists all 12
            // documents.
            await host.TapMenu(AppResources.Hamburger_Menu_Documents);
            Assert.True(await host.WaitFor(() => host.CurrentPage is DocumentSearchPage && Results(host).Count == 12));
            await host.Tap(await host.OnMain(() => host.CurrentPage), AppResources.HomePage_Documents_Placeholder_Label_Search);
            Assert.True(await host.WaitFor(() => host.CurrentPage is DocumentSearchFilterPage));

            // Typing narrows the filter list on the phone, without a search.
            var box = await host.OnMain(() => Ui.Find<SearchControl>(host.CurrentPage));
            await host.OnMain(() => box.Text = "nexcirc");
            // Items are counted across all groups of the filter list, so exactly one entry is left
            // in total.
            Assert.True(await host.WaitFor(() => Ui.Find<ListView>(host.CurrentPage).ItemsSource.Cast<IEnumerable>().Sum(g => g.Cast<object>().Count()) == 1));

            Xamarin.Essentials.PhoneStandIn.NetworkAvailable = false;
            // Tapping a catalogue while offline must not navigate away.
            await TapFilter(host, "CATALOGS", "NexCirc circulation pumps catalogue");
            // The offline case is reported as a dialog, found by its message in the dialog log.
            Assert.True(await host.WaitFor(() => host.Dialogs.Log.Any(d => d.Message == AppResources.Document_Search_NoInternetConnection)));
            // The user is still on the filter page, so the same entry can be tapped again.
            Assert.IsType<DocumentSearchFilterPage>(await host.OnMain(() => host.CurrentPage));

            Xamarin.Essentials.PhoneStandIn.NetworkAvailable = true;
            // With network back, the same tap opens the catalogue's PDF in the viewer.
            await TapFilter(host, "CATALOGS", "NexCirc circulation pumps catalogue");
            Assert.True(await host.WaitFor(() => host.CurrentPage is DocumentViewPage));
            Assert.Equal($"{Server}/pdf/nexcirc-catalogue-en.pdf", await host.OnMain(() => Ui.Find<CustomWebView>(host.CurrentPage).Uri));
            Assert.True(await host.OnMain(() => Shown(host, "NexCirc circulation pumps catalogue")));
        }

        /// <summary>
        /// Returns an empty array when no FlowListView is on the page or it has no items yet. This
        /// lets WaitFor poll before the page loads.
        /// </summary>
        private static FlowListView.FlowGroup[] Groups(PhoneHost host) =>
            ((IEnumerable)Ui.Find<FlowListView>(host.CurrentPage)?.ItemsSource)?.Cast<FlowListView.FlowGroup>().ToArray() ?? new FlowListView.FlowGroup[0];

        /// <summary>
        /// Each group holds rows, and each row holds the results laid out in its columns, hence the
        /// two SelectMany calls.
        /// </summary>
        private static System.Collections.Generic.List<SearchResultItemEntity> Results(PhoneHost host) =>
            Groups(host).SelectMany(g => g.SelectMany(r => r)).Cast<SearchResultItemEntity>().ToList();

        /// <summary>The result tiles, made as the list makes its rows (one column per result).</summary>
        private static System.Collections.Generic.List<View> Tiles(PhoneHost host)
        {
            // The list's templated items are read group by group, using indexes 0 to Count − 1.
            var rows = ((ITemplatedItemsView<Cell>)Ui.Find<FlowListView>(host.CurrentPage)).TemplatedItems;
            // Each row cell's view is a Grid, and its children are the tiles themselves.
            return Enumerable.Range(0, rows.Count).SelectMany(g => rows.GetGroup(g)).SelectMany(row => ((Grid)((ViewCell)row).View).Children).ToList();
        }

        /// <summary>Whether a label with the text is on the screen (it and every parent visible).</summary>
        private static bool Shown(PhoneHost host, string text) =>
            Ui.Find<Label>(host.CurrentPage, l => l.Text == text && Visible(l)) != null;

        /// <summary>
        /// A null parent ends the walk as visible. Elements that are not VisualElements pass
        /// through, and any IsVisible false on the way up hides the label.
        /// </summary>
        private static bool Visible(Element e) => e == null || ((e as VisualElement)?.IsVisible != false && Visible(e.Parent));

        /// <summary>Taps the entry with the name in the filter page's group.</summary>
        private static Task TapFilter(PhoneHost host, string group, string name) => host.OnMain(() =>
        {
            // The filter page shows a plain ListView grouped by filter kind.
            var list = Ui.Find<ListView>(host.CurrentPage);
            var groups = list.ItemsSource.Cast<AlvaNex.Managers.Grouping<string, SearchFilterEntity>>().ToList();
            // If no group has the given key, FindIndex gives −1 and groups[g] throws, which fails
            // the test.
            var g = groups.FindIndex(x => x.Key == group);
            // Tapping a row is simulated by group index and row index within that group.
            list.NotifyRowTapped(g, groups[g].ToList().FindIndex(x => x.Name == name));
        });
    }
}
