/*
 * Lets the user narrow a document search. It receives the grouped filter options and the current
 * selection from the search page, filters the options by typed text, and returns the updated
 * selection when the user goes back. Typing updates SearchQuery, and a Rx subscription on
 * PropertyChanged waits for a 250 ms pause before calling ExecuteTextChangedCommand, which
 * rebuilds FilterItems from OriginalFilterItems. Tapping an option either adds it to
 * SelectedFilterItems and goes back, or, for catalog entries, fetches the catalog link and opens
 * DocumentViewPage. Submitting the typed text adds it as a manual filter whose Id and Name both
 * hold the query.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using AlvaNex.Common.Exceptions;
using AlvaNex.Common.Utilities;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.Entities.DocumentSearch;
using AlvaNex.Localization.Resources;
using AlvaNex.Managers;
using AlvaNex.Managers.Abstractions;
using Prism.Navigation;
using Xamarin.CommunityToolkit.ObjectModel;

namespace AlvaNex.ViewModels.Documents
{
    public class DocumentSearchFilterPageViewModel : ViewModelBase
    {
        private readonly IDocumentsManager _documentsManager;
        private readonly IKeyboardHelper _keyboardHelper;
        /// <summary>
        /// Holds the throttled SearchQuery subscription. It is disposed in Destroy so the handler
        /// stops running after the page is torn down.
        /// </summary>
        private readonly CompositeDisposable _subscriptions;
        private string _searchQuery;
        /// <summary>
        /// Unfiltered groups as received from the search page. ExecuteTextChangedCommand reads from
        /// it and never changes it.
        /// </summary>
        private ObservableCollection<Grouping<string, SearchFilterEntity>> _originalFilterItems;
        /// <summary>
        /// What the list shows: either OriginalFilterItems itself, when the query is empty, or a
        /// new filtered collection.
        /// </summary>
        private ObservableCollection<Grouping<string, SearchFilterEntity>> _filterItems;
        /// <summary>
        /// A copy of the search page's selection, made in OnNavigatedTo. Additions here reach the
        /// search page only when they are passed back as DocumentSelectedFilter.
        /// </summary>
        private ObservableCollection<SearchFilterEntity> _selectedFilterItems;

        public DocumentSearchFilterPageViewModel(
            INavigationService navigationService,
            INavigationHelperService navigationHelperService,
            IAppCenterCustomService appCenterService,
            IUserDialogs userDialogs,
            IKeyboardHelper keyboardHelper,
            IDocumentsManager documentsManager)
            : base(navigationService, navigationHelperService, appCenterService, userDialogs)
        {
            _documentsManager = documentsManager;
            _keyboardHelper = keyboardHelper;

            BackCommand = new AsyncCommand(OnBack);
            SelectedFilterItemCommand = new AsyncCommand<SearchFilterEntity>(OnSelectedFilterItem);
            SearchDocumentCommand = new AsyncCommand(OnSearchDocument);

            _subscriptions = new CompositeDisposable();

            // Listens to this view model's own PropertyChanged and keeps only SearchQuery changes.
            // Throttle emits once the query has stayed unchanged for 250 ms, so typing "pump"
            // quickly causes one filter pass rather than four.
            _subscriptions.Add(Observable.FromEventPattern<PropertyChangedEventArgs>(this, nameof(PropertyChanged))
                .Where(x => x.EventArgs.PropertyName == nameof(SearchQuery))
                .Throttle(TimeSpan.FromMilliseconds(250))
                .Subscribe(foundList =>
                {
                    ExecuteTextChangedCommand();
                }));
        }

        public string SearchQuery
        {
            set => SetProperty(ref _searchQuery, value);
            get => _searchQuery;
        }

        public ObservableCollection<Grouping<string, SearchFilterEntity>> OriginalFilterItems
        {
            set => SetProperty(ref _originalFilterItems, value);
            get => _originalFilterItems;
        }

        public ObservableCollection<Grouping<string, SearchFilterEntity>> FilterItems
        {
            set => SetProperty(ref _filterItems, value);
            get => _filterItems;
        }

        public ObservableCollection<SearchFilterEntity> SelectedFilterItems
        {
            set => SetProperty(ref _selectedFilterItems, value);
            get => _selectedFilterItems;
        }

        // The search box takes the focus when the page opens.
        public bool IsSearchFocus => true;

        public AsyncCommand BackCommand { get; }

        public AsyncCommand<SearchFilterEntity> SelectedFilterItemCommand { get; }

        public AsyncCommand SearchDocumentCommand { get; }

        private async Task OnBack()
        {
            _keyboardHelper.HideKeyboard();
            await NavigationUtilities.GoBackAsync(NavigationService);
        }

        private async Task OnSelectedFilterItem(SearchFilterEntity item)
        {
            // Null when the search page passed no selection; it is created here so the Add below
            // has a target.
            if (SelectedFilterItems == null)
            {
                SelectedFilterItems = new ObservableCollection<SearchFilterEntity>();
            }

            // A selected catalog entry opens the catalog document directly.
            var catalogId = item.Id.ToLower();
            // Lower-casing makes the prefix check case-insensitive. An Id such as "Catalog_42"
            // becomes "catalog_42", passes both tests, and Split('_')[1] yields "42", the segment
            // after the first underscore.
            if (catalogId.StartsWith("catalog_") && catalogId.Any(char.IsDigit))
            {
                try
                {
                    UserDialogs.ShowLoading(AppResources.Document_Search_Opening);
                    var catalog = await _documentsManager.GetCatalogDetails("2025044", catalogId.Split('_')[1]);
                    if (catalog != null)
                    {
                        // The catalog's download URL gets "&inline=true" appended before it is
                        // resolved to a viewable link.
                        var downloadUrl = $"{catalog.CatalogDownloadUrl}&inline=true";
                        var catalogPdfPath = await _documentsManager.GetLink(downloadUrl);
                        if (catalogPdfPath != null)
                        {
                            UserDialogs.HideLoading();
                            // Opens the viewer at page 0 with no highlighted text. The catalog
                            // entry is never added to the selection.
                            await ViewDocumentNavigation(item.Name, catalogPdfPath, 0, string.Empty);
                        }
                        else
                        {
                            UserDialogs.HideLoading();
                            await UserDialogs.AlertAsync(AppResources.Document_Search_CantLoadDocument);
                        }
                    }

                    // Also reached when the catalog details come back null: the loading dialog is
                    // dismissed and the user stays on this page with no message.
                    UserDialogs.HideLoading();
                }
                catch (NoInternetConnectivityException)
                {
                    UserDialogs.HideLoading();
                    await UserDialogs.AlertAsync(AppResources.Document_Search_NoInternetConnection);
                }
                finally
                {
                    // Runs as well for exceptions other than NoInternetConnectivityException,
                    // which still propagate out of the command.
                    UserDialogs.HideLoading();
                }
            }
            else
            {
                // Unlike the typed query in OnSearchDocument, a tapped entry is added without
                // checking whether it is already selected.
                SelectedFilterItems.Add(item);

                var navigationParams = new NavigationParameters
                {
                    { "DocumentSelectedFilter", SelectedFilterItems }
                };

                // Returning with DocumentSelectedFilter makes the search page run a new search
                // with the updated selection.
                await NavigationUtilities.GoBackAsync(NavigationService, navigationParams);
            }
        }

        private async Task OnSearchDocument()
        {
            var navigationParams = new NavigationParameters();

            if (SelectedFilterItems == null)
            {
                SelectedFilterItems = new ObservableCollection<SearchFilterEntity>();
            }

            // Add manually searched filters
            if (!string.IsNullOrEmpty(SearchQuery) && SelectedFilterItems.All(x => x.Id != SearchQuery))
            {
                var manualSearchSelection = new SearchFilterEntity { Id = SearchQuery, Name = SearchQuery };
                SelectedFilterItems.Add(manualSearchSelection);
                // The parameter is added only in this branch. Going back with an empty query, or
                // with one already selected, passes nothing, so the search page keeps its current
                // results without searching again.
                navigationParams.Add("DocumentSelectedFilter", SelectedFilterItems);
            }

            await NavigationUtilities.GoBackAsync(NavigationService, navigationParams);
            // Cleared after navigating back. The throttled subscription then fires, and since the
            // query is empty, FilterItems is reset to the original groups.
            SearchQuery = string.Empty;
        }

        /// <summary>
        /// Rebuilds FilterItems from OriginalFilterItems by a case-insensitive substring match on
        /// each entry's Name. It keeps group keys and drops groups with no match. For example,
        /// query "pu" against group "A" holding "Pump" and "Valve" gives group "A" holding only
        /// "Pump".
        /// </summary>
        public void ExecuteTextChangedCommand()
        {
            // Repopulate with data if search query is cleared
            if (string.IsNullOrEmpty(SearchQuery))
            {
                // Assigns the original collection itself, not a copy.
                FilterItems = OriginalFilterItems;
                return;
            }

            var newFilters = new List<Grouping<string, SearchFilterEntity>>();
            // When no groups were received, a non-empty query yields an empty list.
            if (OriginalFilterItems != null)
            {
                foreach (var group in OriginalFilterItems)
                {
                    var filteredList = group.Where(x => x.Name.ToUpper().Contains(SearchQuery.ToUpper())).ToList();
                    if (filteredList.Any())
                    {
                        newFilters.Add(new Grouping<string, SearchFilterEntity>(group.Key, filteredList));
                    }
                }
            }

            FilterItems = new ObservableCollection<Grouping<string, SearchFilterEntity>>(newFilters);
        }

        /// <summary>
        /// Opens DocumentViewPage with the four parameters that DocumentViewPageViewModel reads in
        /// its OnNavigatedTo.
        /// </summary>
        public async Task ViewDocumentNavigation(string title, string pdfLink, long pageNumber, string highlightedText)
        {
            var navigationParams = new NavigationParameters();
            navigationParams.Add("DocumentTitle", title);
            navigationParams.Add("DocumentFilePath", pdfLink);
            navigationParams.Add("DocumentPageNumber", pageNumber);
            navigationParams.Add("DocumentHighlightedText", highlightedText);
            await NavigationUtilities.NavigateAsync(NavigationService, nameof(Views.Documents.DocumentViewPage), navigationParams);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            if (parameters.ContainsKey("DocumentFilter"))
            {
                // OriginalFilterItems and FilterItems are separate new collections built from the
                // received one. Changes to one instance therefore never show up in the other or in
                // the search page's collection.
                OriginalFilterItems = new ObservableCollection<Grouping<string, SearchFilterEntity>>(parameters
                    .GetValue<ObservableCollection<Grouping<string, SearchFilterEntity>>>("DocumentFilter"));
                FilterItems = new ObservableCollection<Grouping<string, SearchFilterEntity>>(OriginalFilterItems);
            }

            if (parameters.ContainsKey("DocumentSelectedFilter"))
            {
                // Copied into a new collection, so adding items here does not change the search
                // page's collection until it is passed back.
                SelectedFilterItems = new ObservableCollection<SearchFilterEntity>(parameters
                    .GetValue<ObservableCollection<SearchFilterEntity>>("DocumentSelectedFilter"));
            }
        }

        public override void Destroy()
        {
            base.Destroy();
            _subscriptions.Dispose();
        }
    }
}
